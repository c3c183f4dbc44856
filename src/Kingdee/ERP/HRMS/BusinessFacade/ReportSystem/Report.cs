/*
 * Answers whether schemas of a report type may be assigned to others by counting HR_RPT_ReportType
 * rows that match the type case-insensitively with IsAllowAssign 1; a null type is sent as an
 * empty string.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表类型的设置（表HR_RPT_ReportType）
    /// </summary>
    public class Report
    {
        /// <summary>该报表类型的方案能否分配给他人</summary>
        public static bool IsAllowAssign(string reportType)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_RPT_ReportType WHERE lower(ReportType) = lower(@type) AND IsAllowAssign = 1",
                DbUtils.MakeNVarCharInParam("type", reportType ?? string.Empty, 100))) > 0;
        }
    }
}
