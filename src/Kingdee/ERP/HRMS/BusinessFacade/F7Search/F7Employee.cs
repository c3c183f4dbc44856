using System.Xml;
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 职员F7的字段（格式见F7Item.GetXmlDoc）
    /// </summary>
    public class F7Employee
    {
        public XmlDocument GetXmlDoc()
        {
            return F7Item.CreateXmlDoc("HM_Employees", new string[][]
            {
                new string[] { "Code", HRResource.GetResource("职员代码", "") },
                new string[] { "Name", HRResource.GetResource("姓名", "") },
                new string[] { "EMail", HRResource.GetResource("电子邮件", "") }
            });
        }
    }
}
