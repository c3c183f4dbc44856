/*
 * Supplies the new-hire report. HireSql selects hire records (ChangeType 1) dated in the period
 * and places them in the unit of the position hired into. It also applies EmpBaseInfoRpt's unit
 * and employee-type filters. Each public method adds its own columns and joins, then runs the
 * query through EmpBaseInfoRpt.Select or OrgCounts. Parameters extends EmpBaseInfoRpt's parameter
 * list with the @begin and @end dates. GetAllEnterTypeList gives the lookup for the EnterType
 * values returned by the base-info detail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 新入职职员基本情况统计表的数据：入职记录（HM_EM_ChangeRecord中ChangeType为1、日期在统计期间内的）
    /// 按入职的职位所在的组织单元统计，一个入职记录一行。参数同EmpBaseInfoRpt，另有期间beginDate至endDate；
    /// 一次入职只有一个职位，归集方式sumType不影响结果。
    /// </summary>
    public class EmpNewInfoRpt
    {
        /// <summary>
        /// Inner joins drop hires whose position or unit is missing or outside the base framework.
        /// columns must start with a comma and joins with a space, as they are pasted in directly.
        /// </summary>
        private static string HireSql(string columns, string joins)
        {
            return "SELECT u.Code AS FCode" + columns
                + " FROM HM_EM_ChangeRecord cr JOIN HM_Employees ON HM_Employees.EM_ID = cr.EM_ID"
                + " JOIN ORG_Position p ON p.ID = cr.ToPositionID JOIN ORG_Unit u ON u.ID = p.UnitID AND u.FrameworkID = @fw"
                + " LEFT JOIN HM_EM_WorkInfo ON HM_EM_WorkInfo.EM_ID = HM_Employees.EM_ID" + joins
                + " WHERE cr.ChangeType = 1 AND cr.ChangeDate BETWEEN @begin AND @end AND" + EmpBaseInfoRpt.UnitFilter + " AND" + EmpBaseInfoRpt.EmpTypeFilter;
        }

        private static List<IDbDataParameter> Parameters(string ranges, string empType, DateTime beginDate, DateTime endDate, string jobSysId, int sumType)
        {
            List<IDbDataParameter> parameters = EmpBaseInfoRpt.Parameters(ranges, empType, jobSysId, sumType);
            // Time of day is dropped, and BETWEEN includes both ends.
            parameters.Add(DbUtils.MakeDateTimeInParam("begin", beginDate.Date));
            parameters.Add(DbUtils.MakeDateTimeInParam("end", endDate.Date));
            return parameters;
        }

        /// <summary>各组织单元的入职人数（列FUnitName、FCode、FCount），单元的取法见EmpBaseInfoRpt.OrgCounts</summary>
        public static DataTable GetOrgCurrEmpCountWithType(string ranges, int displayLevel, string empType, DateTime beginDate, DateTime endDate, string jobSysId, int sumType)
        {
            // No extra columns are added, so each selected row carries only FCode.
            return EmpBaseInfoRpt.OrgCounts(HireSql(string.Empty, string.Empty), displayLevel, Parameters(ranges, empType, beginDate, endDate, jobSysId, sumType));
        }

        /// <summary>职务明细：FCode、FCategoryID（入职职位的职务类别）、FJobID（职务）</summary>
        public static DataTable GetOrgJobInfoDtlDtl(string ranges, string empType, DateTime beginDate, DateTime endDate, string jobSysId, int sumType)
        {
            // Job and its category come from the position hired into; LEFT JOIN keeps positions
            // without a job.
            return EmpBaseInfoRpt.Select(HireSql(", j.JobCategoryID::text AS FCategoryID, p.JobID::text AS FJobID", " LEFT JOIN ORG_Job j ON j.ID = p.JobID"),
                Parameters(ranges, empType, beginDate, endDate, jobSysId, sumType));
        }

        /// <summary>学历明细：FCode、FDiplomaID（最高学历）</summary>
        public static DataTable GetOrgEduInfoDtlDtl(string ranges, string empType, DateTime beginDate, DateTime endDate, string jobSysId, int sumType)
        {
            return EmpBaseInfoRpt.Select(HireSql(EmpBaseInfoRpt.DiplomaColumn, string.Empty), Parameters(ranges, empType, beginDate, endDate, jobSysId, sumType));
        }

        /// <summary>
        /// 基本信息明细：FCode、FWorkPeriod、FSrvPeriod、FGroupSrvPeriod、FAge、FSex、FMarriedStatus（到今天为止），
        /// EnterType（入职类型，HM_EM_WorkInfo.EnterType）
        /// </summary>
        public static DataTable GetOrgBaseInfoDtl(string ranges, string empType, DateTime beginDate, DateTime endDate, string jobSysId, int sumType)
        {
            // Periods and age run to current_date, so the same period rerun later shows older ages
            // and longer service.
            return EmpBaseInfoRpt.Select(HireSql(EmpBaseInfoRpt.BaseColumns("current_date") + ", HM_EM_WorkInfo.EnterType", string.Empty),
                Parameters(ranges, empType, beginDate, endDate, jobSysId, sumType));
        }

        /// <summary>职称明细：FCode、FTitleCategoryID、FTitleID、FTitleLevelID</summary>
        public static DataTable GetOrgTitleInfoDtl(string ranges, string empType, DateTime beginDate, DateTime endDate, string jobSysId, int sumType)
        {
            return EmpBaseInfoRpt.Select(HireSql(EmpBaseInfoRpt.TitleColumns, EmpBaseInfoRpt.TitleJoin), Parameters(ranges, empType, beginDate, endDate, jobSysId, sumType));
        }

        /// <summary>专业类别明细：FCode、FCtgyID</summary>
        public static DataTable GetOrgCodeSpecialtyCtgyDtl(string ranges, string empType, DateTime beginDate, DateTime endDate, string jobSysId, int sumType)
        {
            return EmpBaseInfoRpt.Select(HireSql(EmpBaseInfoRpt.SpecialtyCtgyColumn, string.Empty), Parameters(ranges, empType, beginDate, endDate, jobSysId, sumType));
        }

        /// <summary>入职类型的列表（HM_EM_EnterType_Code）：FID、Name</summary>
        public static DataTable GetAllEnterTypeList()
        {
            DataTable dt;
            // Ordered by ID with no filter, so every enter type is listed.
            DbUtils.RunSelectCommand("SELECT ID AS FID, Name FROM HM_EM_EnterType_Code ORDER BY ID", out dt);
            return dt;
        }
    }
}
