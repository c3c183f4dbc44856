/*
 * Supplies the resignation report. LeaveSql selects resignation and retirement records dated in
 * the period, placed in the unit of the position left. Each public method adds its own columns and
 * joins, then runs the query through EmpBaseInfoRpt.Select or OrgCounts with parameters from
 * Parameters. Kind maps each record to a leave category; it both filters by the chosen categories
 * and is returned as dimissionType in the detail query. The period-start headcount method uses
 * EmpBaseInfoRpt.Headcount instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 离职职员基本情况统计表的数据：离职记录（HM_EM_ChangeRecord中ChangeType为3离职、4离退休，日期在统计期间内的）
    /// 按离开的职位所在的组织单元统计，一个离职记录一行。离职类别dimissionType：0辞职（离职记录SubType 0）、
    /// 1辞退（SubType 1）、2离退休；参数dimissionType为所选的类别（逗号分隔）。
    /// 年限与年龄算到离职日期为止。统计范围、职务体系同EmpBaseInfoRpt。
    /// </summary>
    public class EmpDimissionInfoRpt
    {
        /// <summary>
        /// Retirement (ChangeType 4) is always category 2 whatever its SubType. A resignation keeps
        /// its SubType, so SubType 0 is category 0 and 1 is 1.
        /// </summary>
        private const string Kind = "(CASE WHEN cr.ChangeType = 4 THEN 2 ELSE cr.SubType END)";

        /// <summary>
        /// Inner joins drop a leave whose old position or unit is missing or in another framework.
        /// columns must start with a comma and joins with a space, as both are pasted in directly.
        /// </summary>
        private static string LeaveSql(string columns, string joins, bool ofKinds)
        {
            return "SELECT u.Code AS FCode" + columns
                + " FROM HM_EM_ChangeRecord cr JOIN HM_Employees ON HM_Employees.EM_ID = cr.EM_ID"
                + " JOIN ORG_Position p ON p.ID = cr.FromPositionID JOIN ORG_Unit u ON u.ID = p.UnitID AND u.FrameworkID = @fw"
                + " LEFT JOIN HM_EM_WorkInfo ON HM_EM_WorkInfo.EM_ID = HM_Employees.EM_ID" + joins
                + " WHERE cr.ChangeType IN (3, 4) AND cr.ChangeDate BETWEEN @begin AND @end AND" + EmpBaseInfoRpt.UnitFilter
                + (ofKinds ? " AND " + Kind + "::text = ANY(string_to_array(@kinds, ','))" : string.Empty);
        }

        private static List<IDbDataParameter> Parameters(string ranges, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            // Employee type is passed empty and the summing mode fixed to 1.
            List<IDbDataParameter> parameters = EmpBaseInfoRpt.Parameters(ranges, string.Empty, jobSysId, 1);
            parameters.Add(DbUtils.MakeDateTimeInParam("begin", beginDate.Date));
            parameters.Add(DbUtils.MakeDateTimeInParam("end", endDate.Date));
            // Spaces are removed because string_to_array does not trim, so "0, 2" becomes "0,2"
            // and matches the text form of Kind.
            parameters.Add(DbUtils.MakeNVarCharInParam("kinds", (dimissionType ?? string.Empty).Replace(" ", string.Empty), 100));
            return parameters;
        }

        private static DataTable Select(string columns, string joins, string ranges, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            // Shared path for the detail queries that apply the chosen categories.
            return EmpBaseInfoRpt.Select(LeaveSql(columns, joins, true), Parameters(ranges, dimissionType, beginDate, endDate, jobSysId));
        }

        /// <summary>各组织单元所选类别的离职人数（列FUnitName、FCode、FCount），单元的取法见EmpBaseInfoRpt.OrgCounts</summary>
        public static DataTable GetOrgDimissionEmpCountWithType(string ranges, int displayLevel, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            return EmpBaseInfoRpt.OrgCounts(LeaveSql(string.Empty, string.Empty, true), displayLevel, Parameters(ranges, dimissionType, beginDate, endDate, jobSysId));
        }

        /// <summary>各组织单元期初（开始日期的前一天结束时）的在职人数（列FUnitName、FCode、FCount），见EmpBaseInfoRpt.Headcount</summary>
        public static DataTable GetOrgCurrEmpCountWithType(string ranges, int displayLevel, DateTime beginDate, DateTime endDate, string jobSysId, int sumType)
        {
            List<IDbDataParameter> parameters = EmpBaseInfoRpt.Parameters(ranges, string.Empty, jobSysId, sumType);
            // Headcount at @before, the day before beginDate, counted over each unit's code-prefix
            // subtree.
            parameters.Add(DbUtils.MakeDateTimeInParam("before", beginDate.Date.AddDays(-1)));
            return EmpBaseInfoRpt.OrgUnits(string.Empty, EmpBaseInfoRpt.Headcount("u.Code LIKE x.Code || '%'", "@before"), displayLevel, parameters);
        }

        /// <summary>全部类别的离职明细：FCode、dimissionType（0辞职 1辞退 2离退休）</summary>
        public static DataTable GetOrgDimissionInfoDtl(string ranges, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            // ofKinds false leaves out the category filter, so all three categories come back
            // whatever is selected.
            return EmpBaseInfoRpt.Select(LeaveSql(", " + Kind + " AS dimissionType", string.Empty, false), Parameters(ranges, string.Empty, beginDate, endDate, jobSysId));
        }

        /// <summary>职务明细：FCode、FCategoryID（离开的职位的职务类别）、FJobID（职务）</summary>
        public static DataTable GetOrgJobInfoDtlDtl(string ranges, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            // Job and category come from the position left. LEFT JOIN keeps positions with no job,
            // whose FCategoryID is then null.
            return Select(", j.JobCategoryID::text AS FCategoryID, p.JobID::text AS FJobID", " LEFT JOIN ORG_Job j ON j.ID = p.JobID", ranges, dimissionType, beginDate, endDate, jobSysId);
        }

        /// <summary>学历明细：FCode、FDiplomaID（最高学历）</summary>
        public static DataTable GetOrgEduInfoDtlDtl(string ranges, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            return Select(EmpBaseInfoRpt.DiplomaColumn, string.Empty, ranges, dimissionType, beginDate, endDate, jobSysId);
        }

        /// <summary>
        /// 基本信息明细（到离职日期为止）：FCode、FWorkPeriod、FSrvPeriod、FGroupSrvPeriod、FAge、FSex、FMarriedStatus，EnterType（入职类型）
        /// </summary>
        public static DataTable GetOrgBaseInfoDtl(string ranges, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            // Periods and age are measured up to each record's ChangeDate, while the new-hire
            // report uses current_date.
            return Select(EmpBaseInfoRpt.BaseColumns("cr.ChangeDate") + ", HM_EM_WorkInfo.EnterType", string.Empty, ranges, dimissionType, beginDate, endDate, jobSysId);
        }

        /// <summary>职称明细：FCode、FTitleCategoryID、FTitleID、FTitleLevelID</summary>
        public static DataTable GetOrgTitleInfoDtl(string ranges, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            return Select(EmpBaseInfoRpt.TitleColumns, EmpBaseInfoRpt.TitleJoin, ranges, dimissionType, beginDate, endDate, jobSysId);
        }

        /// <summary>离职原因明细：FCode、FItemID（离职原因类别）、ID（离职原因）</summary>
        public static DataTable GetOrgDimissionReasonInfoDtl(string ranges, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            // Reason type is looked up by code; an unmatched reason code leaves FItemID null but
            // keeps the row.
            return Select(", r.TypeID::text AS FItemID, cr.ReasonCode AS ID", " LEFT JOIN HM_EM_Code_DimmissionReason r ON r.Code = cr.ReasonCode",
                ranges, dimissionType, beginDate, endDate, jobSysId);
        }

        /// <summary>专业类别明细：FCode、FCtgyID</summary>
        public static DataTable GetOrgDimissionSpecialtyCtgyDtl(string ranges, string dimissionType, DateTime beginDate, DateTime endDate, string jobSysId)
        {
            return Select(EmpBaseInfoRpt.SpecialtyCtgyColumn, string.Empty, ranges, dimissionType, beginDate, endDate, jobSysId);
        }
    }
}
