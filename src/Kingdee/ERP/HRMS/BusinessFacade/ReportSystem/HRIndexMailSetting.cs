using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 人力指标邮件的设置：方案的接收人（表HR_IndexMailRecipient）
    /// </summary>
    public class HRIndexMailSetting
    {
        /// <summary>方案是否已有接收人</summary>
        public static bool IsHasReciver(string schemeId)
        {
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_IndexMailRecipient WHERE SchemeID = @id",
                DbUtils.MakeGuidInParam("id", new Guid(schemeId)))) > 0;
        }
    }
}
