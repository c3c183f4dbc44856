/*
 * Builds and runs the lookup queries behind the selection dialogs. Employee, unit and position
 * searches go through Query, which puts the caller's strDic pieces (extra select columns, extra
 * joins, extra condition) into the {0}, {1} and {2} slots of a fixed SQL template, after a
 * data-range condition on unit codes. DbUtils.MakeCodeRangeCondition builds that range condition
 * and is given the parameter list that then goes with the query. The other lookups go through
 * Select, which adds the caller's condition as a WHERE clause and a fixed ORDER BY.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 查询选择：职员、组织单元、职位及职务、职等、职称、员工类别等基础资料的查询。
    /// 职员、组织单元、职位的查询由界面给出附加的strDic = [选择列, 连接, 条件]，其中用到的表别名如下；
    /// 其它查询由界面给出条件（表别名A为所查的表）。
    /// </summary>
    public class SearchSelect
    {
        /// <summary>
        /// 职员：A职员 B主职任职 C主职职位 D职务 M组织单元 U工作信息 V员工类别 F职等 W职级 X性别
        /// </summary>
        private const string EmployeeSql = "SELECT A.EM_ID::text AS EM_ID, A.Name AS EMPLOYEENAME, C.Name AS POSITIONNAME, D.Name AS JOBNAME,"
            + " M.Name AS UNITNAME, X.SexType AS SEX, A.Code AS CODE, A.Status AS Status, F.Name AS GRADENAME, W.Name AS LEVELNAME,"
            + " C.Code AS PositionCode, M.Code AS UnitOrderCode{0}"
            + " FROM HM_Employees A"
            + " LEFT JOIN ORG_Position_Employee B ON B.EmID = A.EM_ID AND B.IsPrimary = 1"
            + " LEFT JOIN ORG_Position C ON C.ID = B.PositionID"
            + " LEFT JOIN ORG_Job D ON D.ID = C.JobID"
            + " LEFT JOIN ORG_Unit M ON M.ID = C.UnitID"
            + " LEFT JOIN HM_EM_WorkInfo U ON U.EM_ID = A.EM_ID"
            + " LEFT JOIN HM_EM_WorkType V ON V.ID = U.Type_"
            + " LEFT JOIN ORG_JobGrade F ON F.ID = U.GradeID"
            + " LEFT JOIN ORG_JobLevel W ON W.ID = U.JobLevelID"
            + " LEFT JOIN HM_EM_Sex_Code X ON X.ID = A.Sex"
            + " {1} WHERE {2} ORDER BY M.Code, A.Code";

        /// <summary>组织单元：A组织单元（在用）</summary>
        private const string OrganizationalUnitSql = "SELECT A.ID::text AS ID, A.Name AS NAME, A.FullName AS FULLNAME, A.K3UnitCode AS K3UNITCODE,"
            + " A.SelfCode AS SELFCODE, A.Code AS ACode{0} FROM ORG_Unit A {1} WHERE A.StatusID = 1 AND {2} ORDER BY A.Code";

        /// <summary>职位：A职位 M组织单元 P上级职位 D职务 E职务类别 G职等</summary>
        private const string PositionSql = "SELECT A.ID::text AS ID, A.Name AS NAME, M.Name AS UNITNAME, P.Name AS PARENTNAME, A.Number_ AS NUMBER{0}"
            + " FROM ORG_Position A"
            + " JOIN ORG_Unit M ON M.ID = A.UnitID"
            + " LEFT JOIN ORG_Position P ON P.ID = A.ParentID"
            + " LEFT JOIN ORG_Job D ON D.ID = A.JobID"
            + " LEFT JOIN ORG_JobCategory E ON E.ID = D.JobCategoryID"
            + " LEFT JOIN ORG_JobGrade G ON G.ID = A.GradeID"
            + " {1} WHERE A.IsDelete = 0 AND {2} ORDER BY M.Code, A.Code, A.Name";

        #region 职员、组织单元、职位
        /// <summary>数据范围（所在组织单元的编码）内、符合条件的职员</summary>
        public DataTable GetEmp(string[] strDic, string[] ranges)
        {
            // The list starts empty and is passed to MakeCodeRangeCondition before ToArray runs.
            // C# evaluates arguments left to right, so the array holds whatever the range builder
            // added.
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            return GetEmployees(strDic, DbUtils.MakeCodeRangeCondition("M.Code", ranges, parameters), parameters.ToArray());
        }

        /// <summary>数据范围内、符合条件的在用组织单元</summary>
        public DataTable GetOrg(string[] strDic, string[] ranges)
        {
            // The always-true 1 = 1 gives GetOrganizationalUnits a base condition that it can join
            // to its range with AND, without a separate case for having no condition.
            return GetOrganizationalUnits(strDic, "1 = 1", ranges);
        }

        /// <summary>数据范围（所在组织单元的编码）内、符合条件的职位</summary>
        public DataTable GetPos(string[] strDic, string[] ranges)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            return Query(PositionSql, strDic, DbUtils.MakeCodeRangeCondition("M.Code", ranges, parameters), parameters.ToArray());
        }

        /// <summary>
        /// Callers in the assembly pass their own condition and parameters instead of a unit-code
        /// range. That condition comes first in the WHERE slot, before any strDic condition.
        /// </summary>
        internal static DataTable GetEmployees(string[] strDic, string condition, params IDbDataParameter[] parameters)
        {
            return Query(EmployeeSql, strDic, condition, parameters);
        }

        /// <summary>
        /// The caller's parameters are copied into a new list so that the range parameters can be
        /// added without touching the passed array. The final filter reads A.StatusID = 1 AND
        /// condition AND range, followed by any strDic condition.
        /// </summary>
        internal static DataTable GetOrganizationalUnits(string[] strDic, string condition, string[] ranges, params IDbDataParameter[] parameters)
        {
            List<IDbDataParameter> list = new List<IDbDataParameter>(parameters);
            string range = DbUtils.MakeCodeRangeCondition("A.Code", ranges, list);
            return Query(OrganizationalUnitSql, strDic, condition + " AND " + range, list.ToArray());
        }

        /// <summary>把附加的选择列、连接、条件放进查询</summary>
        private static DataTable Query(string sql, string[] strDic, string condition, IDbDataParameter[] parameters)
        {
            // Every strDic piece is optional. For example, strDic = null fills all three slots
            // with nothing, and the query runs with only the base condition.
            string columns = Part(strDic, 0);
            string where = Part(strDic, 2);
            // Extra columns get a leading comma so they follow the template's last column. The
            // join text goes in as it is. The extra condition is wrapped in parentheses so that an
            // OR inside it cannot regroup the base condition. Example: columns 'A.Sex' and
            // condition 'A.Status = 1' give '..., A.Sex FROM ...' and 'WHERE <range> AND (A.Status
            // = 1)'.
            sql = string.Format(sql, columns.Length == 0 ? "" : ", " + columns, Part(strDic, 1),
                condition + (where.Length == 0 ? "" : " AND (" + where + ")"));
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, parameters);
            return dt;
        }

        private static string Part(string[] strDic, int index)
        {
            // A missing array, a too-short array or a null entry gives an empty string. Each piece
            // is trimmed, so a whitespace-only piece also counts as absent in Query.
            return strDic == null || strDic.Length <= index || strDic[index] == null ? string.Empty : strDic[index].Trim();
        }
        #endregion

        #region 基础资料
        /// <summary>职务：A职务 B职务类别 C职务体系</summary>
        public DataTable GetJob(string condition)
        {
            // The category and system are LEFT JOINed, so jobs without them still appear, with
            // null names.
            return Select("SELECT A.ID::text AS ID, A.Name AS jobname, B.Name AS categoryname, A.Description AS description, C.JobSystemName AS systemname"
                + " FROM ORG_Job A LEFT JOIN ORG_JobCategory B ON B.ID = A.JobCategoryID LEFT JOIN JobSystem C ON C.JobSystemID = B.JobSystemID", condition, "A.Name");
        }

        /// <summary>职务类别：A职务类别 C职务体系</summary>
        public DataTable GetJobCategory(string condition)
        {
            return Select("SELECT A.ID::text AS ID, A.Name AS categoryname, C.JobSystemName AS systemname"
                + " FROM ORG_JobCategory A LEFT JOIN JobSystem C ON C.JobSystemID = A.JobSystemID", condition, "A.Name");
        }

        /// <summary>职等：A职等 C职务体系</summary>
        public DataTable GetGrade(string condition)
        {
            // Unlike the other lookups, grades sort by A.Index_ rather than by name, and the
            // system is matched on A.PositionSystemKey.
            return Select("SELECT A.ID::text AS ID, A.Index_ AS number, A.Name AS gradename, C.JobSystemName AS systemname"
                + " FROM ORG_JobGrade A LEFT JOIN JobSystem C ON C.JobSystemID = A.PositionSystemKey", condition, "A.Index_");
        }

        /// <summary>职称：A职称 B职称类别 C职称级别</summary>
        public DataTable GetSpeciality(string condition)
        {
            return Select("SELECT A.ID::text AS ID, A.Name AS SpecialityName, B.Name AS SpecialityCategoryName, C.Name AS SpecialityLevelName,"
                + " A.Description AS description FROM HM_EM_Speciality A LEFT JOIN HM_EM_Speciality_Category B ON B.ID = A.CategoryID"
                + " LEFT JOIN HM_EM_Speciality_Level C ON C.ID = A.LevelID", condition, "A.Name");
        }

        /// <summary>职称类别：A职称类别</summary>
        public DataTable GetSpecialityCategory(string condition)
        {
            return Select("SELECT A.ID::text AS ID, A.Name AS NAME, A.Description AS description FROM HM_EM_Speciality_Category A", condition, "A.Name");
        }

        /// <summary>职称级别：A职称级别</summary>
        public DataTable GetSpecialityLevel(string condition)
        {
            return Select("SELECT A.ID::text AS ID, A.Name AS NAME, A.Description AS description FROM HM_EM_Speciality_Level A", condition, "A.Name");
        }

        /// <summary>员工类别：A员工类别</summary>
        public DataTable GetEmpType(string condition)
        {
            return Select("SELECT A.ID::text AS ID, A.Name AS name FROM HM_EM_WorkType A", condition, "A.Name");
        }

        /// <summary>字段的枚举值：FieldValue值，Text_显示文本</summary>
        public DataTable GetNomEnum(string fieldId)
        {
            DataTable dt;
            // fieldId must be a GUID string. new Guid throws a FormatException for any other text
            // and an ArgumentNullException for null, before any query runs.
            DbUtils.RunSelectCommand("SELECT FieldValue, Text_ FROM HRMS_FieldEnums WHERE FieldID = @id ORDER BY FieldValue", out dt,
                DbUtils.MakeGuidInParam("id", new Guid(fieldId)));
            return dt;
        }

        private static DataTable Select(string sql, string condition, string order)
        {
            // A null, empty or whitespace-only condition leaves the query unfiltered. Any other
            // condition is added verbatim after WHERE, so it must use the aliases listed on each
            // method.
            if (condition != null && condition.Trim().Length > 0)
            {
                sql += " WHERE " + condition;
            }
            DataTable dt;
            // ORDER BY always comes after the optional WHERE, so the clause order is valid in both
            // cases.
            DbUtils.RunSelectCommand(sql + " ORDER BY " + order, out dt);
            return dt;
        }
        #endregion
    }
}
