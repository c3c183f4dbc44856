using System.Xml;
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 职位F7的字段（格式见F7Item.GetXmlDoc）
    /// </summary>
    public class F7Position
    {
        public XmlDocument GetXmlDoc()
        {
            return F7Item.CreateXmlDoc("ORG_Position", new string[][]
            {
                new string[] { "Code", HRResource.GetResource("职位代码", "") },
                new string[] { "Name", HRResource.GetResource("职位名称", "") }
            });
        }
    }
}
