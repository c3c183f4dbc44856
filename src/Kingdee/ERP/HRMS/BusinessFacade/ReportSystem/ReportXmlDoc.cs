using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表定义的公用信息
    /// </summary>
    public class ReportXmlDoc
    {
        /// <summary>
        /// 不必检查职员数据权限的字段（键为“表名#字段名”）：标识职员的编码与姓名
        /// </summary>
        public static readonly Dictionary<string, string> IsNotNeedToCheckRight = new Dictionary<string, string>
        {
            { "HM_Employees#Code", "HM_Employees#Code" },
            { "HM_Employees#Name", "HM_Employees#Name" }
        };
    }
}
