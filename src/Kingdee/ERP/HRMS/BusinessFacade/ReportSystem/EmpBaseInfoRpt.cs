using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 职员基本情况统计表的数据：在职职员（HM_Employees.Status为1）按其任职（主职位；sumType为2时含兼职，
    /// 一个任职一行）所在的组织单元（基本组织架构）统计。
    /// 参数：ranges为统计的组织单元编码（逗号分隔，含下级）；empType为职员类别（HM_EM_WorkInfo.Type_，逗号分隔，空为全部）；
    /// jobSysId为职务体系（空为不限，否则只统计使用该职务体系的组织单元，见JobSystem）；
    /// sqlJoin、sqlWhere为报表条件给出的连接与条件（引用HM_Employees、HM_EM_WorkInfo等表）。
    /// 明细表每个任职一行，FCode为所在组织单元的编码；各ID列为文本。
    /// </summary>
    public class EmpBaseInfoRpt
    {
        /// <summary>编码为{0}的组织单元使用的职务体系：本单元或最近的上级单元的PositionSystemKey</summary>
        internal const string JobSystemOfUnit = "(SELECT a.PositionSystemKey FROM ORG_Unit a WHERE a.FrameworkID = @fw AND {0} LIKE a.Code || '%'"
            + " AND a.PositionSystemKey IS NOT NULL ORDER BY length(a.Code) DESC LIMIT 1)";

        /// <summary>组织单元u在统计范围内、在所选职务体系下</summary>
        internal static readonly string UnitFilter = " EXISTS (SELECT 1 FROM unnest(string_to_array(@ranges, ',')) AS r(code) WHERE u.Code LIKE r.code || '%')"
            + " AND (@jobSys = '' OR " + string.Format(JobSystemOfUnit, "u.Code") + "::text = lower(@jobSys))";

        /// <summary>职员类别的条件</summary>
        internal const string EmpTypeFilter = " (@empTypes = '' OR HM_EM_WorkInfo.Type_::text = ANY(string_to_array(@empTypes, ',')))";

        /// <summary>年数（按整月计，两位小数）：从日期{0}到{1}</summary>
        internal const string Years = "round((date_part('year', age({1}, {0})) + date_part('month', age({1}, {0})) / 12.0)::numeric, 2)";

        private const string From = " FROM HM_Employees JOIN ORG_Position_Employee pe ON pe.EmID = HM_Employees.EM_ID AND (pe.IsPrimary = 1 OR @sumType = 2)"
            + " JOIN ORG_Position p ON p.ID = pe.PositionID AND p.IsDelete = 0 JOIN ORG_Unit u ON u.ID = p.UnitID AND u.FrameworkID = @fw"
            + " LEFT JOIN HM_EM_WorkInfo ON HM_EM_WorkInfo.EM_ID = HM_Employees.EM_ID";

        /// <summary>在职职员的任职：SELECT columns FROM ... joins sqlJoin WHERE ...</summary>
        private static string EmployeeSql(string columns, string joins, string sqlJoin, string sqlWhere)
        {
            string sql = "SELECT u.Code AS FCode" + columns + From + joins + " " + (sqlJoin ?? string.Empty)
                + " WHERE HM_Employees.Status = 1 AND" + UnitFilter + " AND" + EmpTypeFilter;
            if (sqlWhere != null && sqlWhere.Trim().Length > 0)
            {
                sql += " AND (" + sqlWhere + ")";
            }
            return sql;
        }

        /// <summary>查询的公共参数：基本组织架构、统计范围、职员类别、职务体系、归集方式</summary>
        internal static List<IDbDataParameter> Parameters(string ranges, string empType, string jobSysId, int sumType)
        {
            List<string> types = new List<string>();
            foreach (string type in (empType ?? string.Empty).Split(','))
            {
                if (type.Trim().Length > 0)
                {
                    types.Add(type.Trim());
                }
            }
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID));
            parameters.Add(DbUtils.MakeNVarCharInParam("ranges", ranges ?? string.Empty, 4000));
            parameters.Add(DbUtils.MakeNVarCharInParam("empTypes", string.Join(",", types.ToArray()), 4000));
            parameters.Add(DbUtils.MakeNVarCharInParam("jobSys", (jobSysId ?? string.Empty).Trim(), 50));
            parameters.Add(DbUtils.MakeIntInParam("sumType", sumType));
            return parameters;
        }

        internal static DataTable Select(string sql, List<IDbDataParameter> parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, parameters.ToArray());
            return dt;
        }

        /// <summary>
        /// 统计的各组织单元（列FUnitName、FCode、FCount，按编码排列）：统计范围的组织单元，displayLevel为0时只有它们，
        /// 为1时加上直接下级，更大时加上更多层的下级；有职务体系时只留使用它的单元。
        /// FCount为employeeSql（有FCode列）中编码以单元编码开头的行数（含下级）。
        /// </summary>
        internal static DataTable OrgCounts(string employeeSql, int displayLevel, List<IDbDataParameter> parameters)
        {
            return OrgUnits(", emp AS (" + employeeSql + ")", "(SELECT count(*) FROM emp WHERE emp.FCode LIKE x.Code || '%')::int", displayLevel, parameters);
        }

        /// <summary>统计的各组织单元（同OrgCounts），FCount为表达式count（以x.Code为单元的编码），with为另加的公用表</summary>
        internal static DataTable OrgUnits(string with, string count, int displayLevel, List<IDbDataParameter> parameters)
        {
            parameters.Add(DbUtils.MakeIntInParam("level", displayLevel));
            return Select("WITH RECURSIVE units AS (SELECT ID, Code, Name, 0 AS Depth FROM ORG_Unit"
                + " WHERE FrameworkID = @fw AND StatusID = 1 AND Code = ANY(string_to_array(@ranges, ','))"
                + " UNION ALL SELECT c.ID, c.Code, c.Name, units.Depth + 1 FROM ORG_Unit c JOIN units ON c.ParentID = units.ID"
                + " WHERE c.StatusID = 1 AND units.Depth < @level)" + with
                + " SELECT x.Name AS FUnitName, x.Code AS FCode, " + count + " AS FCount"
                + " FROM (SELECT DISTINCT ID, Code, Name FROM units) x"
                + " WHERE @jobSys = '' OR " + string.Format(JobSystemOfUnit, "x.Code") + "::text = lower(@jobSys) ORDER BY x.Code", parameters);
        }

        /// <summary>
        /// 组织单元u（条件unit，如“u.Code LIKE x.Code || '%'”为单元x及其下级）在日期date（参数或表达式）当天结束时的在职人数：
        /// 现在在职（主职位在该单元）的人数，减去此后进入该单元的（入职、调动调入、不在职转在职），
        /// 加上此后离开的（离职、离退休、调动调出、在职转不在职），变动见HM_EM_ChangeRecord
        /// </summary>
        internal static string Headcount(string unit, string date)
        {
            return "((SELECT count(*) FROM HM_Employees e JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1"
                + " JOIN ORG_Position p ON p.ID = pe.PositionID AND p.IsDelete = 0 JOIN ORG_Unit u ON u.ID = p.UnitID AND u.FrameworkID = @fw"
                + " WHERE e.Status = 1 AND " + unit + ")"
                + " - (SELECT count(*) FROM HM_EM_ChangeRecord c JOIN ORG_Position p ON p.ID = c.ToPositionID JOIN ORG_Unit u ON u.ID = p.UnitID AND u.FrameworkID = @fw"
                + " WHERE c.ChangeType IN (1, 5, 9) AND c.ChangeDate > " + date + " AND " + unit + ")"
                + " + (SELECT count(*) FROM HM_EM_ChangeRecord c JOIN ORG_Position p ON p.ID = c.FromPositionID JOIN ORG_Unit u ON u.ID = p.UnitID AND u.FrameworkID = @fw"
                + " WHERE c.ChangeType IN (3, 4, 5, 8) AND c.ChangeDate > " + date + " AND " + unit + "))::int";
        }

        /// <summary>各组织单元的在职人数</summary>
        public static DataTable GetOrgCurrEmpCountWithType(string ranges, int displayLevel, string empType, string jobSysId, int sumType, string sqlJoin, string sqlWhere)
        {
            return OrgCounts(EmployeeSql(string.Empty, string.Empty, sqlJoin, sqlWhere), displayLevel, Parameters(ranges, empType, jobSysId, sumType));
        }

        /// <summary>职务明细：FCode、FCategoryID（职务类别）、FJobID（职务）、FJobClassID（职级）、FGradeID（职等）</summary>
        public static DataTable GetOrgJobInfoDtl(string ranges, string empType, string jobSysId, int sumType, string sqlJoin, string sqlWhere)
        {
            return Select(EmployeeSql(", j.JobCategoryID::text AS FCategoryID, p.JobID::text AS FJobID, HM_EM_WorkInfo.JobLevelID::text AS FJobClassID,"
                + " HM_EM_WorkInfo.JobGradeID::text AS FGradeID", " LEFT JOIN ORG_Job j ON j.ID = p.JobID", sqlJoin, sqlWhere),
                Parameters(ranges, empType, jobSysId, sumType));
        }

        /// <summary>学历的列表（HM_EM_Degree_Code）：ID、DiplomaType</summary>
        public static DataTable GetAllDiplomaTypeList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Degree AS DiplomaType FROM HM_EM_Degree_Code ORDER BY ID", out dt);
            return dt;
        }

        /// <summary>职员的最高学历（列FDiplomaID）</summary>
        internal const string DiplomaColumn = ", (SELECT d.DegreeID FROM HM_EM_Diploma d WHERE d.EM_ID = HM_Employees.EM_ID AND d.IsMain = 1 LIMIT 1) AS FDiplomaID";

        /// <summary>学历明细：FCode、FDiplomaID（最高学历）</summary>
        public static DataTable GetOrgEduInfoDtl(string ranges, string empType, string jobSysId, int sumType, string sqlJoin, string sqlWhere)
        {
            return Select(EmployeeSql(DiplomaColumn, string.Empty, sqlJoin, sqlWhere), Parameters(ranges, empType, jobSysId, sumType));
        }

        /// <summary>
        /// 基本信息的各列（到日期{0}为止）：FWorkPeriod工作年限（自参加工作）、FSrvPeriod本公司服务年限（自入职）、
        /// FGroupSrvPeriod集团服务年限（自进入集团）、FAge年龄（整岁）、FSex性别、FMarriedStatus婚姻状况；没有日期的年数为空
        /// </summary>
        internal static string BaseColumns(string date)
        {
            return ", " + string.Format(Years, "HM_Employees.StartWorkTime", date) + " AS FWorkPeriod"
                + ", " + string.Format(Years, "HM_EM_WorkInfo.EnterDate", date) + " AS FSrvPeriod"
                + ", " + string.Format(Years, "HM_EM_WorkInfo.GroupEnterDate", date) + " AS FGroupSrvPeriod"
                + ", date_part('year', age(" + date + ", HM_Employees.Birthday))::numeric AS FAge"
                + ", HM_Employees.Sex::text AS FSex, HM_Employees.MarriedStatus::text AS FMarriedStatus";
        }

        /// <summary>基本信息明细：FCode、FWorkPeriod、FSrvPeriod、FGroupSrvPeriod、FAge、FSex、FMarriedStatus（到今天为止）</summary>
        public static DataTable GetOrgBaseInfoDtl(string ranges, string empType, string jobSysId, int sumType, string sqlJoin, string sqlWhere)
        {
            return Select(EmployeeSql(BaseColumns("current_date"), string.Empty, sqlJoin, sqlWhere), Parameters(ranges, empType, jobSysId, sumType));
        }

        /// <summary>性别的列表（HM_EM_Sex_Code）：ID、SexType</summary>
        public static DataTable GetSexCodeList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, SexType FROM HM_EM_Sex_Code ORDER BY ID", out dt);
            return dt;
        }

        /// <summary>婚姻状况的列表（HM_EM_MarriedStatus_Code）：ID、MarridStatus</summary>
        public static DataTable GetMarriedStatusList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, MarridStatus FROM HM_EM_MarriedStatus_Code ORDER BY ID", out dt);
            return dt;
        }

        /// <summary>职员的职称（最近获得的一个）：FTitleCategoryID类别、FTitleID职称、FTitleLevelID级别</summary>
        internal const string TitleColumns = ", t.CategoryID::text AS FTitleCategoryID, t.ID::text AS FTitleID, t.LevelID::text AS FTitleLevelID";

        internal const string TitleJoin = " LEFT JOIN LATERAL (SELECT s.ID, s.CategoryID, s.LevelID FROM HM_EM_Speciality_Employee se JOIN HM_EM_Speciality s ON s.ID = se.SpecialityID"
            + " WHERE se.EM_ID = HM_Employees.EM_ID ORDER BY se.AwardDate DESC NULLS LAST LIMIT 1) t ON true";

        /// <summary>职称明细：FCode、FTitleCategoryID、FTitleID、FTitleLevelID</summary>
        public static DataTable GetOrgTitleInfoDtl(string ranges, string empType, string jobSysId, int sumType, string sqlJoin, string sqlWhere)
        {
            return Select(EmployeeSql(TitleColumns, TitleJoin, sqlJoin, sqlWhere), Parameters(ranges, empType, jobSysId, sumType));
        }

        /// <summary>职员最高学历所学专业的类别（列FCtgyID）</summary>
        internal const string SpecialtyCtgyColumn = ", (SELECT d.SpecialtyCategoryID::text FROM HM_EM_Diploma d WHERE d.EM_ID = HM_Employees.EM_ID AND d.IsMain = 1 LIMIT 1) AS FCtgyID";

        /// <summary>专业类别明细：FCode、FCtgyID（最高学历所学专业的类别）</summary>
        public static DataTable GetSpecialtyCtgyDtl(string ranges, string empType, string jobSysId, int sumType, string sqlJoin, string sqlWhere)
        {
            return Select(EmployeeSql(SpecialtyCtgyColumn, string.Empty, sqlJoin, sqlWhere), Parameters(ranges, empType, jobSysId, sumType));
        }

        /// <summary>专业类别的列表（HM_EM_SpecialtyCategory_Code）：ID、Name</summary>
        public static DataTable GetSpecialtyCtgyCodeList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM HM_EM_SpecialtyCategory_Code ORDER BY Name", out dt);
            return dt;
        }

        /// <summary>
        /// 职位类型明细：FCode、FID（岗位）、FCategoryID（岗位的职位类型）、FCategoryCode（职位类型的编码）
        /// </summary>
        public static DataTable GetOrgPositionProperty(string ranges, string empType, string jobSysId, int sumType, string sqlJoin, string sqlWhere)
        {
            List<IDbDataParameter> parameters = Parameters(ranges, empType, jobSysId, sumType);
            parameters.Add(DbUtils.MakeGuidInParam("class", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Position.PositionTypeClassID));
            return Select(EmployeeSql(", p.ID::text AS FID, lower(p.Type) AS FCategoryID, pt.FNumber AS FCategoryCode",
                " LEFT JOIN HR_Base_Item pt ON pt.FItemID::text = lower(p.Type) AND pt.FClassID = @class", sqlJoin, sqlWhere), parameters);
        }
    }
}
