using System.Xml;
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 组织单元F7的字段（格式见F7Item.GetXmlDoc）
    /// </summary>
    public class F7OrgUnit
    {
        public XmlDocument GetXmlDoc()
        {
            return F7Item.CreateXmlDoc("ORG_Unit", new string[][]
            {
                new string[] { "Code", HRResource.GetResource("组织单元代码", "") },
                new string[] { "Name", HRResource.GetResource("组织单元名称", "") }
            });
        }
    }
}
