using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 台账的默认方案（表HR_LedgerSetup）：每人每个台账页面一个，记下所用的方案及其设置（FXmlElse）
    /// </summary>
    public class LedgerSetup
    {
        /// <summary>
        /// 人（用户或职员的ID）在台账页面（页面类名或菜单ID）的默认方案的设置，没有时为空串
        /// </summary>
        public string GetDefaultSchema(string ownerId, string url)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT FXmlElse FROM HR_LedgerSetup WHERE FUserID = @user AND FURL = @url",
                DbUtils.MakeGuidInParam("user", new Guid(ownerId)), DbUtils.MakeNVarCharInParam("url", url, 400)));
        }
    }
}
