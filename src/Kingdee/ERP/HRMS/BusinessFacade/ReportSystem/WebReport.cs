/*
 * Reads and maintains custom reports and custom prints in HR_RPT_WebReport, reads fixed
 * statistical analysis reports and their pictures, and builds organisation headcount and change
 * statistics as single PostgreSQL queries. Custom reports are found by ID, or by name within a
 * category, where the newest same-named row wins. Publishing mirrors a report into HRMS_Rights so
 * that right-group grants decide who sees it. The statistics share UnitRows, which expands the
 * chosen units into unit rows x, and InUnit, which decides whether a unit falls inside a row; each
 * count column is a correlated subquery evaluated per row.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表：自定义报表（表HR_RPT_WebReport）与固定统计分析报表（t_HR_StatAnalysisRpt及其图片）
    /// </summary>
    public class WebReport
    {
        /// <summary>自定义报表：Contents（格式XML）、ReportType、Name</summary>
        public static DataTable GetReport(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name, ReportType, Contents FROM HR_RPT_WebReport WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            return dt;
        }

        /// <summary>用户可看的固定统计分析报表：FID、FName</summary>
        public static DataTable GetStatAnalysisRptList(Guid userId)
        {
            DataTable dt;
            // Rows with no FUserID are visible to every user; the others only to the matching
            // user.
            DbUtils.RunSelectCommand("SELECT FID, FName FROM t_HR_StatAnalysisRpt WHERE FUserID IS NULL OR FUserID = @user ORDER BY FID",
                out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>固定统计分析报表的内容与图片，每张图片一行：FContent、FPictureID、FSheetID（没有图片时一行，图片列为空）</summary>
        public static DataTable GetStatAnalysisRptDetail(int reportId)
        {
            DataTable dt;
            // An unknown report ID gives zero rows, since the filter is on the report side of the
            // LEFT JOIN.
            DbUtils.RunSelectCommand("SELECT r.FContent, p.FID AS FPictureID, p.FSheetID FROM t_HR_StatAnalysisRpt r"
                + " LEFT JOIN t_HR_StatAnalysisRptPicture p ON p.FRptID = r.FID WHERE r.FID = @id ORDER BY p.FID",
                out dt, DbUtils.MakeIntInParam("id", reportId));
            return dt;
        }

        /// <summary>统计分析报表的图片：FReportPictureBlob</summary>
        public static DataTable GetStatAnalysisRptPicture(int pictureId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FReportPictureBlob FROM t_HR_StatAnalysisRptPicture WHERE FID = @id", out dt, DbUtils.MakeIntInParam("id", pictureId));
            return dt;
        }

        #region 自定义报表与自定义打印
        // Category：0自定义报表，1自定义打印；IsDefault：1内置，0用户所建（OwnerID为建立的用户）；LanguageType：1简体，2英文，3繁体。
        // 发布的报表（IsIssued为1）登记为发布目录（IssueDirectoryID）下的报表权限（HRMS_Rights，ID同报表），授给角色组后可见。

        private const string PublishedRightSql = " AND (EXISTS (SELECT 1 FROM HRMS_Users u WHERE u.ID = @user AND u.UserType = 1)"
            + " OR EXISTS (SELECT 1 FROM HRMS_UserRightGroups ug JOIN HRMS_RightGroupRights gr ON gr.GroupID = ug.GroupID WHERE ug.UserID = @user AND gr.RightID = {0}))";

        /// <summary>
        /// The constructor reads Name and IsDefault once. For an unknown ID they stay null and 0,
        /// while ID still holds the argument.
        /// </summary>
        public WebReport(Guid id)
        {
            ID = id;
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name, IsDefault FROM HR_RPT_WebReport WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count > 0)
            {
                Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
                IsDefault = DbUtils.GetIntValue(dt.Rows[0]["IsDefault"]);
            }
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>1为内置报表</summary>
        public int IsDefault { get; private set; }

        /// <summary>报表名称：客户端传来的“名称|报表类型”中的名称（名称中的|写作~_~）</summary>
        private static string PlainName(string reportName)
        {
            // Only the part before the first | is the name, and ~_~ in it is turned back into |.
            // For example, A~_~B|3 gives A|B, and null gives an empty string.
            return (reportName ?? string.Empty).Split('|')[0].Replace("~_~", "|");
        }

        /// <summary>语言的名称列：1简体Name，2英文Name_EN，3繁体Name_CHT</summary>
        private static string NameColumn(int languageType)
        {
            // Any language other than 2 or 3 falls back to Name. Only these three fixed column
            // names can be returned, and the result is placed directly into SQL text.
            return languageType == 2 ? "Name_EN" : languageType == 3 ? "Name_CHT" : "Name";
        }

        /// <summary>报表设计器中的报表列表（某类的内置报表或用户自己的报表）：ID、Name、ReportType、CreateTime、IsIssued、IsDefault、IsSaved（已存格式为1）</summary>
        public static DataTable GetReportList(Guid userId, int category, int languageType, int isDefault)
        {
            DataTable dt;
            // IsSaved is 1 when Contents is neither null nor empty. Rows must match the requested
            // IsDefault, and user-built rows also need OwnerID to equal the user. So isDefault 1
            // lists all built-in reports of the category and language, while 0 lists only the
            // user's own.
            DbUtils.RunSelectCommand("SELECT ID, Name, ReportType, CreateTime, IsIssued, IsDefault, CASE WHEN coalesce(Contents, '') = '' THEN 0 ELSE 1 END AS IsSaved"
                + " FROM HR_RPT_WebReport WHERE Category = @category AND LanguageType = @lang AND IsDefault = @default AND (IsDefault = 1 OR OwnerID = @user) ORDER BY CreateTime, Name",
                out dt, DbUtils.MakeIntInParam("category", category), DbUtils.MakeIntInParam("lang", languageType),
                DbUtils.MakeIntInParam("default", isDefault), DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>职员的用户可看的某模块已发布的自定义报表：ID、Name、ReportType</summary>
        public static DataTable GetPemissionReportList(Guid employeeId, int reportType, int languageType)
        {
            // The employee is first mapped to a user through UserOfEmployee, and the user-based
            // query does the rest.
            return GetGroupPemissionReportList(UserOfEmployee(employeeId), reportType, languageType);
        }

        /// <summary>用户（集团用户）可看的某模块已发布的自定义报表：ID、Name、ReportType</summary>
        public static DataTable GetGroupPemissionReportList(Guid userId, int reportType, int languageType)
        {
            DataTable dt;
            // Lists only issued custom reports (Category 0) of one type and language. The right
            // filter, formatted with r.ID, then admits a row when the user has UserType 1, or when
            // one of the user's right groups holds a right whose ID equals the report ID.
            DbUtils.RunSelectCommand("SELECT r.ID, r.Name, r.ReportType FROM HR_RPT_WebReport r WHERE r.IsIssued = 1 AND r.Category = 0 AND r.ReportType = @type AND r.LanguageType = @lang"
                + string.Format(PublishedRightSql, "r.ID") + " ORDER BY r.Name",
                out dt, DbUtils.MakeIntInParam("type", reportType), DbUtils.MakeIntInParam("lang", languageType), DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>职员的用户有权看的内置报表（功能权限permissionId下的报表权限）：ID、Name</summary>
        public static DataTable GetBuildInPemissionReports(Guid employeeId, Guid permissionId, int languageType)
        {
            return GetGroupBuildInPemissionReports(UserOfEmployee(employeeId), permissionId, languageType);
        }

        /// <summary>用户（集团用户）有权看的内置报表（功能权限permissionId下的报表权限）：ID、Name</summary>
        public static DataTable GetGroupBuildInPemissionReports(Guid userId, Guid permissionId, int languageType)
        {
            DataTable dt;
            // The same right filter is applied to rights under permissionId that are flagged
            // IsReport, ordered by SortIndex, then name. The displayed name is taken from the
            // column chosen by NameColumn.
            DbUtils.RunSelectCommand("SELECT r.ID, r." + NameColumn(languageType) + " AS Name FROM HRMS_Rights r WHERE r.ParentID = @parent AND r.IsReport = 1"
                + string.Format(PublishedRightSql, "r.ID") + " ORDER BY r.SortIndex, r.Name",
                out dt, DbUtils.MakeGuidInParam("parent", permissionId), DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        private static Guid UserOfEmployee(Guid employeeId)
        {
            // Finds the user whose FEmpID is the employee and converts the scalar with
            // DbUtils.GetGuidValue.
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT ID FROM HRMS_Users WHERE FEmpID = @emp", DbUtils.MakeGuidInParam("emp", employeeId)));
        }

        /// <summary>报表名称，没有该报表时为空串</summary>
        public static string GetReportName(Guid id)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Name FROM HR_RPT_WebReport WHERE ID = @id", DbUtils.MakeGuidInParam("id", id)));
        }

        /// <summary>改报表的名称（已发布的报表，其报表权限也改名）</summary>
        public static void ChangeReportName(Guid id, string name)
        {
            // The new name is written to the report row and then to all three name columns of the
            // right with the same ID. For a report that was never published, the second update
            // matches no row.
            DbUtils.RunCommand("UPDATE HR_RPT_WebReport SET Name = @name WHERE ID = @id", DbUtils.MakeNVarCharInParam("name", name, 200), DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("UPDATE HRMS_Rights SET Name = @name, Name_CHT = @name, Name_EN = @name WHERE ID = @id", DbUtils.MakeNVarCharInParam("name", name, 200), DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>发布状态：1已发布，0未发布（没有该报表时为0）</summary>
        public static int GetReportIssueStatus(Guid id)
        {
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT IsIssued FROM HR_RPT_WebReport WHERE ID = @id", DbUtils.MakeGuidInParam("id", id)));
        }

        /// <summary>某类中该名称的报表（同名时为最新建的）的发布状态</summary>
        public static int GetReportIssueStatus(string reportName, int category)
        {
            // Resolves the newest same-named report of the category first, then reads its
            // IsIssued.
            return GetReportIssueStatus(GetReportId(reportName, category));
        }

        /// <summary>某类中该名称的报表（同名时为最新建的）的ID，没有时为Guid.Empty</summary>
        public static Guid GetReportId(string reportName, int category)
        {
            // The name is cleaned by PlainName, and ORDER BY CreateTime DESC with LIMIT 1 picks
            // the newest row when a name repeats within the category.
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT ID FROM HR_RPT_WebReport WHERE Name = @name AND Category = @category ORDER BY CreateTime DESC LIMIT 1",
                DbUtils.MakeNVarCharInParam("name", PlainName(reportName), 200), DbUtils.MakeIntInParam("category", category)));
        }

        /// <summary>某类中该名称的报表的所有者（建立的用户），没有时为Guid.Empty</summary>
        public static Guid GetReportOwnerId(string reportName, int category)
        {
            // A second query reads the owner of the ID that GetReportId found.
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT OwnerID FROM HR_RPT_WebReport WHERE ID = @id",
                DbUtils.MakeGuidInParam("id", GetReportId(reportName, category))));
        }

        /// <summary>新建报表：reportName为“名称|报表类型”，format为报表的格式XML</summary>
        public static void CreateReport(string reportName, Guid userId, string format, int category, int languageType)
        {
            // The part after | is parsed as the report type. A missing or non-numeric part leaves
            // 0, e.g. Sales|7 gives name Sales and type 7, while Sales|x gives type 0.
            string[] parts = (reportName ?? string.Empty).Split('|');
            int reportType = 0;
            if (parts.Length > 1)
            {
                int.TryParse(parts[1], out reportType);
            }
            Guid id = Guid.NewGuid();
            // Each call makes a new GUID, so creating the same name twice gives two rows, and
            // later name lookups take the newer one. IsIssued, IsDefault and CreateTime are not
            // set by this insert.
            DbUtils.RunCommand("INSERT INTO HR_RPT_WebReport (ID, Name, ReportType, Contents, Category, OwnerID, LanguageType) VALUES (@id, @name, @type, @contents, @category, @owner, @lang)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeNVarCharInParam("name", PlainName(reportName), 200), DbUtils.MakeIntInParam("type", reportType),
                DbUtils.MakeNVarCharInParam("contents", format, 0), DbUtils.MakeIntInParam("category", category),
                DbUtils.MakeGuidInParam("owner", userId), DbUtils.MakeIntInParam("lang", languageType));
        }

        /// <summary>覆盖保存：某类中该名称的报表换成新的格式</summary>
        public static void CoverSaveReport(string reportName, string format, int category)
        {
            // Overwrites Contents of the newest report with that name in the category, as found by
            // GetReportId.
            DbUtils.RunCommand("UPDATE HR_RPT_WebReport SET Contents = @contents WHERE ID = @id",
                DbUtils.MakeNVarCharInParam("contents", format, 0), DbUtils.MakeGuidInParam("id", GetReportId(reportName, category)));
        }

        /// <summary>发布报表到发布目录下：登记（或更新）为该目录下的报表权限</summary>
        public static void IssueReport(Guid id, Guid directoryId)
        {
            // Publishing sets IsIssued and the directory, then upserts an HRMS_Rights row with the
            // report's own ID at TreeLevel 2 under the directory. Publishing again to another
            // directory moves the right and refreshes all its names from the report.
            DbUtils.RunCommand("UPDATE HR_RPT_WebReport SET IsIssued = 1, IssueDirectoryID = @dir WHERE ID = @id",
                DbUtils.MakeGuidInParam("dir", directoryId), DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name, Name_CHT, Name_EN, IsReport) SELECT ID, @dir, 2, Name, Name, Name, 1 FROM HR_RPT_WebReport WHERE ID = @id"
                + " ON CONFLICT (ID) DO UPDATE SET ParentID = EXCLUDED.ParentID, Name = EXCLUDED.Name, Name_CHT = EXCLUDED.Name_CHT, Name_EN = EXCLUDED.Name_EN",
                DbUtils.MakeGuidInParam("dir", directoryId), DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>删除报表和它的报表权限（角色组的授权、数据范围）</summary>
        public static void DeleteReport(Guid id)
        {
            // Range and grant rows that point at the right are removed before the right and then
            // the report. The right delete is limited to IsReport rows, so a non-report right with
            // the same ID is kept.
            DbUtils.RunCommand("DELETE FROM HRMS_RightGroupRanges WHERE PermissionID = @id", DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("DELETE FROM HRMS_RightGroupRights WHERE RightID = @id", DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("DELETE FROM HRMS_Rights WHERE ID = @id AND IsReport = 1", DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("DELETE FROM HR_RPT_WebReport WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>数据字典全部重新生成之后：引用的表或字段已不存在的已发布报表改为未发布</summary>
        public static void UpdateByUpGrade()
        {
            DataTable dt;
            // Issued reports are checked one at a time through DictReport.GetIssueFailedInfo. A
            // non-empty message resets IsIssued to 0, while the report's HRMS_Rights row is left
            // in place.
            DbUtils.RunSelectCommand("SELECT ID FROM HR_RPT_WebReport WHERE IsIssued = 1", out dt);
            foreach (DataRow row in dt.Rows)
            {
                Guid id = DbUtils.GetGuidValue(row["ID"]);
                if (DictReport.GetIssueFailedInfo(id) != string.Empty)
                {
                    DbUtils.RunCommand("UPDATE HR_RPT_WebReport SET IsIssued = 0 WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
                }
            }
        }
        #endregion

        #region 组织现有人数分类统计
        /// <summary>
        /// 统计的组织单元行x（ID、Code、Name、Depth、Own）：所选组织单元（参数@codes，逗号分隔，基本组织架构@fw）及其级次
        /// （编码以“.”分级的级数）不大于@level的下级（Own为0，含下级）；有下级在内的单元另有一行只算本单元（Own为1）
        /// </summary>
        private const string UnitRows = "WITH RECURSIVE units AS (SELECT ID, Code, Name, 0 AS Depth FROM ORG_Unit"
            + " WHERE FrameworkID = @fw AND StatusID = 1 AND Code = ANY(string_to_array(@codes, ','))"
            + " UNION ALL SELECT c.ID, c.Code, c.Name, units.Depth + 1 FROM ORG_Unit c JOIN units ON c.ParentID = units.ID"
            + " WHERE c.StatusID = 1 AND length(c.Code) - length(replace(c.Code, '.', '')) + 1 <= @level),"
            + " u AS (SELECT DISTINCT ID, Code, Name, Depth FROM units),"
            + " x AS (SELECT ID, Code, Name, Depth, 0 AS Own FROM u UNION ALL SELECT ID, Code, Name, Depth, 1 FROM u"
            + " WHERE EXISTS (SELECT 1 FROM u c JOIN ORG_Unit cu ON cu.ID = c.ID WHERE cu.ParentID = u.ID))";

        /// <summary>单元行的序号与名称（按层次缩进，本单元行的名称后加“**”），按编码排列</summary>
        private const string UnitRowColumns = "row_number() OVER (ORDER BY x.Code, x.Own)::int AS FSerial,"
            + " repeat('　', x.Depth) || x.Name || CASE WHEN x.Own = 1 THEN '**' ELSE '' END AS FUnitName";

        /// <summary>单元行（x）的范围：Own为1的本单元行只含本单元，其它含下级；col为任职所在或主职所在单元的列</summary>
        private static string InUnit(string idColumn, string codeColumn)
        {
            // For an own-unit row (Own 1), the unit ID must equal the row's ID; otherwise the code
            // must start with the row's code, which covers the unit and all its descendants.
            // COALESCE turns a NULL test, as for a missing unit, into false. For example, row code
            // 0001.0002 matches 0001.0002.0003, while its own row matches only that unit's ID.
            return "COALESCE(CASE WHEN x.Own = 1 THEN " + idColumn + " = x.ID ELSE " + codeColumn + " LIKE x.Code || '%' END, false)";
        }

        /// <summary>
        /// 组织现有人数分类统计：所选组织单元（编码逗号分隔，基本组织架构）及其级次（编码以“.”分级的级数）不大于statLevel的下级，
        /// 按编码排列，每个单元一行（名称按层次缩进），有下级的单元之后另有一行“名称**”只算本单元（不含下级）。
        /// 列FSerial（序号）、FUnitName，以及在职职员（HM_Employees.Status为1）任职（ORG_Position_Employee）的人数：
        /// FRealCount实际人数（主职）、FPartTimeCount兼职人数（IsPrimary、IsBorrow都为0）、FPartTimeInCount/FPartTimeOutCount
        /// 兼职占/不占组织单元人数（IsOccupy为1/0）、FPositionCount任职人数（主职与兼职）、
        /// FBorrowInCount借调调入人数（借调任职IsBorrow为1在本单元、主职不在本单元）、FBorrowInInCount/FBorrowInOutCount其中占/不占本单元人数（IsOccupy为1/0）、
        /// FBorrowOutCount借调调出人数（主职在本单元、借调任职不在本单元）、FBorrowOutInCount/FBorrowOutOutCount其中仍占/不占本单元人数（IsOccupy为0/1）、
        /// FStatCount统计人数（实际人数 + 兼职占 + 借调调入占 − 借调调出不占）
        /// </summary>
        public static DataTable GetEmpAmoutInfoByProc(string unitCodes, int statLevel)
        {
            // inUnit tests the unit of the assignment and inHome the unit of the employee's
            // primary assignment, both against the current row of x.
            string inUnit = InUnit("h.UnitID", "h.Code"), inHome = InUnit("h.HomeID", "h.HomeCode");
            string real = "(SELECT count(*) FROM h WHERE h.IsPrimary = 1 AND " + inUnit + ")";
            // Each count is a correlated subquery over h for the current row. The {0} placeholder
            // is later formatted with 1 or 0 to select IsOccupy, so each template yields an
            // occupying and a non-occupying variant.
            string partTime = "(SELECT count(*) FROM h WHERE h.IsPrimary = 0 AND h.IsBorrow = 0 AND " + inUnit + " AND h.IsOccupy = {0})";
            string borrowIn = "(SELECT count(*) FROM h WHERE h.IsBorrow = 1 AND " + inUnit + " AND NOT " + inHome + " AND h.IsOccupy = {0})";
            string borrowOut = "(SELECT count(*) FROM h WHERE h.IsBorrow = 1 AND " + inHome + " AND NOT " + inUnit + " AND h.IsOccupy = {0})";
            // h has one row per assignment of an active employee (Status 1) to an undeleted
            // position in a base-framework unit. The LATERAL subquery adds the unit of one primary
            // assignment as the home unit, or NULLs when none exists, which InUnit counts as
            // outside. FStatCount is real plus occupying part-time plus occupying borrow-in, minus
            // borrow-out with IsOccupy 1. For example, 10 + 2 + 1 − 3 = 10.
            string sql = UnitRows + ","
                + " h AS (SELECT pe.IsPrimary, pe.IsBorrow, pe.IsOccupy, ou.ID AS UnitID, ou.Code, home.ID AS HomeID, home.Code AS HomeCode"
                + " FROM ORG_Position_Employee pe JOIN HM_Employees e ON e.EM_ID = pe.EmID AND e.Status = 1"
                + " JOIN ORG_Position p ON p.ID = pe.PositionID AND p.IsDelete = 0 JOIN ORG_Unit ou ON ou.ID = p.UnitID AND ou.FrameworkID = @fw"
                + " LEFT JOIN LATERAL (SELECT hu.ID, hu.Code FROM ORG_Position_Employee pp JOIN ORG_Position hp ON hp.ID = pp.PositionID"
                + " JOIN ORG_Unit hu ON hu.ID = hp.UnitID WHERE pp.EmID = pe.EmID AND pp.IsPrimary = 1 LIMIT 1) home ON true)"
                + " SELECT " + UnitRowColumns + ","
                + " " + real + "::int AS FRealCount,"
                + " (" + real + " + " + string.Format(partTime, 1) + " + " + string.Format(borrowIn, 1) + " - " + string.Format(borrowOut, 1) + ")::int AS FStatCount,"
                + " (" + real + " + " + string.Format(partTime, 1) + " + " + string.Format(partTime, 0) + ")::int AS FPositionCount,"
                + " (" + string.Format(partTime, 1) + " + " + string.Format(partTime, 0) + ")::int AS FPartTimeCount,"
                + " " + string.Format(partTime, 1) + "::int AS FPartTimeInCount, " + string.Format(partTime, 0) + "::int AS FPartTimeOutCount,"
                + " (" + string.Format(borrowOut, 0) + " + " + string.Format(borrowOut, 1) + ")::int AS FBorrowOutCount,"
                + " " + string.Format(borrowOut, 0) + "::int AS FBorrowOutInCount, " + string.Format(borrowOut, 1) + "::int AS FBorrowOutOutCount,"
                + " (" + string.Format(borrowIn, 1) + " + " + string.Format(borrowIn, 0) + ")::int AS FBorrowInCount,"
                + " " + string.Format(borrowIn, 1) + "::int AS FBorrowInInCount, " + string.Format(borrowIn, 0) + "::int AS FBorrowInOutCount"
                + " FROM x ORDER BY x.Code, x.Own";
            DataTable dt;
            // Codes are passed as one comma-separated string and split by string_to_array, so they
            // need no spaces around commas. @level is compared with the number of dot-separated
            // segments in a child's code: 0001.0002.0003 is level 3, so statLevel 2 stops at codes
            // like 0001.0002, while selected roots are kept at any level.
            DbUtils.RunSelectCommand(sql, out dt, DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID),
                DbUtils.MakeNVarCharInParam("codes", unitCodes, 4000), DbUtils.MakeIntInParam("level", statLevel));
            return dt;
        }

        /// <summary>
        /// 组织每月实有人数：年份year各月月末的在职人数（见EmpBaseInfoRpt.Headcount），单元行同GetEmpAmoutInfoByProc。
        /// 列：FSerial、FUnitName、M1至M12
        /// </summary>
        public static DataTable GetUnitMonthlyEmpAmount(string unitCodes, int year, int statLevel)
        {
            System.Text.StringBuilder months = new System.Text.StringBuilder();
            for (int month = 1; month <= 12; month++)
            {
                // The month end is the first of the month plus one month minus one day; for
                // example, month 2 of 2024 gives 2024-02-29. The month number is written into the
                // SQL as an integer literal.
                string end = "(make_date(@year, " + month + ", 1) + interval '1 month' - interval '1 day')::date";
                // Own rows count only the unit itself through its ID, while other rows pass a
                // code-prefix condition to EmpBaseInfoRpt.Headcount. This gives twelve columns, M1
                // to M12.
                months.Append(", CASE WHEN x.Own = 1 THEN " + EmpBaseInfoRpt.Headcount("u.ID = x.ID", end)
                    + " ELSE " + EmpBaseInfoRpt.Headcount("u.Code LIKE x.Code || '%'", end) + " END AS M" + month);
            }
            DataTable dt;
            // Unit rows, their order and FSerial come from the same UnitRows and UnitRowColumns as
            // the headcount statistics; year is the only added parameter.
            DbUtils.RunSelectCommand(UnitRows + " SELECT " + UnitRowColumns + months + " FROM x ORDER BY x.Code, x.Own", out dt,
                DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID),
                DbUtils.MakeNVarCharInParam("codes", unitCodes, 4000), DbUtils.MakeIntInParam("level", statLevel), DbUtils.MakeIntInParam("year", year));
            return dt;
        }

        /// <summary>单元行x的变动ce的离开（From）或进入（To）的单元在本行的范围内</summary>
        private static string ChangeIn(string side)
        {
            // Builds the InUnit test for one side of a change, using FromID and FromCode or ToID
            // and ToCode of ce.
            return InUnit("ce." + side + "ID", "ce." + side + "Code");
        }

        /// <summary>
        /// 职员异动情况分析：各单元行（同GetEmpAmoutInfoByProc，统计级次indentId；isNotShowDetail为1时有各单元本身的行）
        /// 在beginDate至endDate间（frequency为0时按timeType分期：0年、1季度、2月，为1时整个期间一行）的变动人数（HM_EM_ChangeRecord）。
        /// 列：FUnitName、FYear、FPeriod（年、季度或月的序号）、FBegin、FEnd（期间的起止日期），PrePeriod期初人数（期间开始前一天结束时）、
        /// EnterCount入职、IndueCount转正、RedeployCount内部异动（调动前后都在本单元）、OutCount调出、InCount调入、
        /// TempTransferOutCount借调调出、TempTransferInCount借调调入、TempTransferBackToCount借调调回（回到本单元）、
        /// TempTransferBackFromCount借调被调回（从本单元回去）、InToUnCount转不在职、UnToInCount转在职、DimmissionCount离职（含离退休）、CurPeriod期末人数
        /// </summary>
        public static DataTable GetEmpRedeployInfoByProc(string ranges, DateTime beginDate, DateTime endDate, int timeType, int frequency, int indentId, int isNotShowDetail)
        {
            // timeType 1 means quarter, 2 means month and any other value means year; part names
            // the date field and step the interval for the series.
            string part = timeType == 1 ? "quarter" : timeType == 2 ? "month" : "year";
            string step = timeType == 1 ? "3 months" : timeType == 2 ? "1 month" : "1 year";
            // With frequency 1 there is one period for the whole range, labelled with the begin
            // year and period 1. Otherwise generate_series steps from the start of the period
            // containing beginDate, and each period is clipped to the range. For example,
            // 2024-02-15 to 2024-05-10 by quarter gives 2024-02-15 to 2024-03-31 (Q1) and
            // 2024-04-01 to 2024-05-10 (Q2).
            string periods = frequency == 1
                ? "periods AS (SELECT @begin::date AS PStart, @end::date AS PStop, date_part('year', @begin)::int AS FYear, 1 AS FPeriod)"
                : "periods AS (SELECT greatest(g::date, @begin::date) AS PStart, least((g + interval '" + step + "' - interval '1 day')::date, @end::date) AS PStop,"
                    + " date_part('year', g)::int AS FYear, date_part('" + part + "', g)::int AS FPeriod"
                    + " FROM generate_series(date_trunc('" + part + "', @begin::timestamp), @end::timestamp, interval '" + step + "') g)";
            // Counts changes dated inside the period, including both ends through BETWEEN; {0} is
            // replaced by a change-type and unit test.
            string count = "(SELECT count(*) FROM ce WHERE ce.ChangeDate BETWEEN pd.PStart AND pd.PStop AND {0})::int";
            // from and to test each side of a change against the current unit row. A change is
            // internal when both sides are inside, out when only From is, and in when only To is.
            // For example, a move between two children of one row counts as RedeployCount for that
            // row, and as OutCount and InCount for the two child rows.
            string from = ChangeIn("From"), to = ChangeIn("To");
            // ce resolves the from and to positions of each change record to base-framework units;
            // a side outside the framework has NULL ID and code. PrePeriod is the headcount on the
            // day before PStart, and CurPeriod is the headcount on PStop. The final WHERE keeps
            // own-unit rows only when isNotShowDetail is 1, and rows are ordered by unit code,
            // then Own, then period start.
            string sql = UnitRows + ", " + periods + ","
                + " ce AS (SELECT c.ChangeType, c.ChangeDate, fu.ID AS FromID, fu.Code AS FromCode, tu.ID AS ToID, tu.Code AS ToCode FROM HM_EM_ChangeRecord c"
                + " LEFT JOIN ORG_Position fp ON fp.ID = c.FromPositionID LEFT JOIN ORG_Unit fu ON fu.ID = fp.UnitID AND fu.FrameworkID = @fw"
                + " LEFT JOIN ORG_Position tp ON tp.ID = c.ToPositionID LEFT JOIN ORG_Unit tu ON tu.ID = tp.UnitID AND tu.FrameworkID = @fw)"
                + " SELECT repeat('　', x.Depth) || x.Name || CASE WHEN x.Own = 1 THEN '**' ELSE '' END AS FUnitName, pd.FYear, pd.FPeriod,"
                + " to_char(pd.PStart, 'YYYY-MM-DD') AS FBegin, to_char(pd.PStop, 'YYYY-MM-DD') AS FEnd,"
                + " CASE WHEN x.Own = 1 THEN " + EmpBaseInfoRpt.Headcount("u.ID = x.ID", "(pd.PStart - 1)")
                + " ELSE " + EmpBaseInfoRpt.Headcount("u.Code LIKE x.Code || '%'", "(pd.PStart - 1)") + " END AS PrePeriod,"
                + " " + string.Format(count, "ce.ChangeType = 1 AND " + to) + " AS EnterCount,"
                + " " + string.Format(count, "ce.ChangeType = 2 AND (" + to + " OR " + from + ")") + " AS IndueCount,"
                + " " + string.Format(count, "ce.ChangeType = 5 AND " + from + " AND " + to) + " AS RedeployCount,"
                + " " + string.Format(count, "ce.ChangeType = 5 AND " + from + " AND NOT " + to) + " AS OutCount,"
                + " " + string.Format(count, "ce.ChangeType = 5 AND " + to + " AND NOT " + from) + " AS InCount,"
                + " " + string.Format(count, "ce.ChangeType = 10 AND " + from + " AND NOT " + to) + " AS TempTransferOutCount,"
                + " " + string.Format(count, "ce.ChangeType = 10 AND " + to + " AND NOT " + from) + " AS TempTransferInCount,"
                + " " + string.Format(count, "ce.ChangeType = 12 AND " + to + " AND NOT " + from) + " AS TempTransferBackToCount,"
                + " " + string.Format(count, "ce.ChangeType = 12 AND " + from + " AND NOT " + to) + " AS TempTransferBackFromCount,"
                + " " + string.Format(count, "ce.ChangeType = 8 AND " + from) + " AS InToUnCount,"
                + " " + string.Format(count, "ce.ChangeType = 9 AND " + to) + " AS UnToInCount,"
                + " " + string.Format(count, "ce.ChangeType IN (3, 4) AND " + from) + " AS DimmissionCount,"
                + " CASE WHEN x.Own = 1 THEN " + EmpBaseInfoRpt.Headcount("u.ID = x.ID", "pd.PStop")
                + " ELSE " + EmpBaseInfoRpt.Headcount("u.Code LIKE x.Code || '%'", "pd.PStop") + " END AS CurPeriod"
                + " FROM x CROSS JOIN periods pd WHERE x.Own = 0 OR @own = 1 ORDER BY x.Code, x.Own, pd.PStart";
            DataTable dt;
            // Both dates are cut to midnight before binding, and ranges and indentId fill @codes
            // and @level of UnitRows.
            DbUtils.RunSelectCommand(sql, out dt, DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID),
                DbUtils.MakeNVarCharInParam("codes", ranges, 4000), DbUtils.MakeIntInParam("level", indentId), DbUtils.MakeIntInParam("own", isNotShowDetail),
                DbUtils.MakeDateTimeInParam("begin", beginDate.Date), DbUtils.MakeDateTimeInParam("end", endDate.Date));
            return dt;
        }

        /// <summary>员工状态变动的各类（1至13，见EmpStatusChangeInfo_Select）在单元行x的范围内的条件（ce为变动）</summary>
        private static string StatusChangeKind(int kind, bool statRedeployJobLevel)
        {
            // Kinds 1, 3, 4, 8 and 9 match the same ChangeType on one side: To for 1 and 9, From
            // for the others. Kind 2 matches either side. Kinds 5 to 7 split ChangeType 5 into
            // internal, in and out, and kinds 10 and 11 split ChangeType 10 into out and in. Kind
            // 12 takes ChangeType 12 arriving in the row.
            string from = ChangeIn("From"), to = ChangeIn("To");
            switch (kind)
            {
                case 1: return "ce.ChangeType = 1 AND " + to;
                case 2: return "ce.ChangeType = 2 AND (" + to + " OR " + from + ")";
                case 3: return "ce.ChangeType = 3 AND " + from;
                case 4: return "ce.ChangeType = 4 AND " + from;
                case 5: return "ce.ChangeType = 5 AND " + from + " AND " + to;
                case 6: return "ce.ChangeType = 5 AND " + to + " AND NOT " + from;
                case 7: return "ce.ChangeType = 5 AND " + from + " AND NOT " + to;
                case 8: return "ce.ChangeType = 8 AND " + from;
                case 9: return "ce.ChangeType = 9 AND " + to;
                case 10: return "ce.ChangeType = 10 AND " + from + " AND NOT " + to;
                case 11: return "ce.ChangeType = 10 AND " + to + " AND NOT " + from;
                case 12: return "ce.ChangeType = 12 AND " + to;
                // Any other kind, including 13, counts ChangeType 13 on either side. With
                // statRedeployJobLevel, a ChangeType 5 also counts when the job IDs differ, where
                // IS DISTINCT FROM treats NULL against a value as different and two NULLs as
                // equal.
                default: return "(ce.ChangeType = 13" + (statRedeployJobLevel ? " OR (ce.ChangeType = 5 AND ce.FromJobID IS DISTINCT FROM ce.ToJobID)" : string.Empty)
                    + ") AND (" + to + " OR " + from + ")";
            }
        }

        /// <summary>
        /// 员工状态变动分布：所选组织单元（编码逗号分隔）及其级次不大于statLevel的下级中，按distribution取的单元
        /// （0只取所选单元，1公司与集团，2部门，3全部；showDeletedUnits为true时含已停用的单元），每个单元一行（含下级），
        /// 列FUnitName与所选各类变动（kinds，1至13）在beginDate至endDate间的人数K1至K13；
        /// statRedeployJobLevel为true时，职级变动（13）还算上调动前后职务不同的调动
        /// </summary>
        public static DataTable GetEmpStatusChangeInfo(string unitCodes, DateTime beginDate, DateTime endDate, int[] kinds, int distribution, int statLevel,
            bool showDeletedUnits, bool statRedeployJobLevel)
        {
            System.Text.StringBuilder columns = new System.Text.StringBuilder();
            foreach (int kind in kinds)
            {
                // One K column is added for each entry in kinds, in the given order; the kind is
                // written into the SQL as an integer, and an empty array leaves only FUnitName.
                columns.Append(", (SELECT count(*) FROM ce WHERE ce.ChangeDate BETWEEN @begin AND @end AND " + StatusChangeKind(kind, statRedeployJobLevel) + ")::int AS K" + kind);
            }
            // Builds its own unit set instead of UnitRows. @deleted 1 also admits units whose
            // StatusID is not 1, CategoryID is carried for the distribution filter, and there are
            // no own-unit rows, so every row counts its descendants by code prefix. distribution 0
            // keeps only the selected roots (Depth 0), 1 keeps CategoryID 1 or 2, 2 keeps the rest
            // and any other value keeps all.
            string sql = "WITH RECURSIVE units AS (SELECT ID, Code, Name, CategoryID, 0 AS Depth FROM ORG_Unit"
                + " WHERE FrameworkID = @fw AND (StatusID = 1 OR @deleted = 1) AND Code = ANY(string_to_array(@codes, ','))"
                + " UNION ALL SELECT c.ID, c.Code, c.Name, c.CategoryID, units.Depth + 1 FROM ORG_Unit c JOIN units ON c.ParentID = units.ID"
                + " WHERE (c.StatusID = 1 OR @deleted = 1) AND length(c.Code) - length(replace(c.Code, '.', '')) + 1 <= @level),"
                + " x AS (SELECT DISTINCT ID, Code, Name, Depth, 0 AS Own FROM units WHERE CASE @distribution WHEN 0 THEN Depth = 0"
                + " WHEN 1 THEN CategoryID IN (1, 2) WHEN 2 THEN CategoryID NOT IN (1, 2) ELSE true END),"
                + " ce AS (SELECT c.ChangeType, c.ChangeDate, fu.ID AS FromID, fu.Code AS FromCode, tu.ID AS ToID, tu.Code AS ToCode, fp.JobID AS FromJobID, tp.JobID AS ToJobID"
                + " FROM HM_EM_ChangeRecord c LEFT JOIN ORG_Position fp ON fp.ID = c.FromPositionID LEFT JOIN ORG_Unit fu ON fu.ID = fp.UnitID AND fu.FrameworkID = @fw"
                + " LEFT JOIN ORG_Position tp ON tp.ID = c.ToPositionID LEFT JOIN ORG_Unit tu ON tu.ID = tp.UnitID AND tu.FrameworkID = @fw)"
                + " SELECT repeat('　', x.Depth) || x.Name AS FUnitName" + columns + " FROM x ORDER BY x.Code";
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID),
                DbUtils.MakeNVarCharInParam("codes", unitCodes, 4000), DbUtils.MakeIntInParam("level", statLevel), DbUtils.MakeIntInParam("distribution", distribution),
                DbUtils.MakeIntInParam("deleted", showDeletedUnits ? 1 : 0), DbUtils.MakeDateTimeInParam("begin", beginDate.Date), DbUtils.MakeDateTimeInParam("end", endDate.Date));
            return dt;
        }
        #endregion

        /// <summary>年度规划实际对比表（按组织单元），见YearlyHRPlan.ToDept</summary>
        public static DataTable GetYearlyHRPlanToDept(int year, int month, string ranges, int statLevel)
        {
            // Builds a YearlyHRPlan for the year, month and ranges, and passes statLevel on to
            // ToDept.
            return new YearlyHRPlan(year, month, ranges).ToDept(statLevel);
        }

        /// <summary>年度人力资源规划表（按职位），见YearlyHRPlan.ToPosition；statLevel不用</summary>
        public static DataTable GetYearlyHRPlanToPosition(int year, int month, string ranges, int statLevel)
        {
            // statLevel is not passed on, since ToPosition takes no level.
            return new YearlyHRPlan(year, month, ranges).ToPosition();
        }
    }
}
