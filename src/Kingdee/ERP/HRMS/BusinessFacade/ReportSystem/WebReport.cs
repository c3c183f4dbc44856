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
            DbUtils.RunSelectCommand("SELECT FID, FName FROM t_HR_StatAnalysisRpt WHERE FUserID IS NULL OR FUserID = @user ORDER BY FID",
                out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>固定统计分析报表的内容与图片，每张图片一行：FContent、FPictureID、FSheetID（没有图片时一行，图片列为空）</summary>
        public static DataTable GetStatAnalysisRptDetail(int reportId)
        {
            DataTable dt;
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
            return (reportName ?? string.Empty).Split('|')[0].Replace("~_~", "|");
        }

        /// <summary>语言的名称列：1简体Name，2英文Name_EN，3繁体Name_CHT</summary>
        private static string NameColumn(int languageType)
        {
            return languageType == 2 ? "Name_EN" : languageType == 3 ? "Name_CHT" : "Name";
        }

        /// <summary>报表设计器中的报表列表（某类的内置报表或用户自己的报表）：ID、Name、ReportType、CreateTime、IsIssued、IsDefault、IsSaved（已存格式为1）</summary>
        public static DataTable GetReportList(Guid userId, int category, int languageType, int isDefault)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name, ReportType, CreateTime, IsIssued, IsDefault, CASE WHEN coalesce(Contents, '') = '' THEN 0 ELSE 1 END AS IsSaved"
                + " FROM HR_RPT_WebReport WHERE Category = @category AND LanguageType = @lang AND IsDefault = @default AND (IsDefault = 1 OR OwnerID = @user) ORDER BY CreateTime, Name",
                out dt, DbUtils.MakeIntInParam("category", category), DbUtils.MakeIntInParam("lang", languageType),
                DbUtils.MakeIntInParam("default", isDefault), DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>职员的用户可看的某模块已发布的自定义报表：ID、Name、ReportType</summary>
        public static DataTable GetPemissionReportList(Guid employeeId, int reportType, int languageType)
        {
            return GetGroupPemissionReportList(UserOfEmployee(employeeId), reportType, languageType);
        }

        /// <summary>用户（集团用户）可看的某模块已发布的自定义报表：ID、Name、ReportType</summary>
        public static DataTable GetGroupPemissionReportList(Guid userId, int reportType, int languageType)
        {
            DataTable dt;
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
            DbUtils.RunSelectCommand("SELECT r.ID, r." + NameColumn(languageType) + " AS Name FROM HRMS_Rights r WHERE r.ParentID = @parent AND r.IsReport = 1"
                + string.Format(PublishedRightSql, "r.ID") + " ORDER BY r.SortIndex, r.Name",
                out dt, DbUtils.MakeGuidInParam("parent", permissionId), DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        private static Guid UserOfEmployee(Guid employeeId)
        {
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
            return GetReportIssueStatus(GetReportId(reportName, category));
        }

        /// <summary>某类中该名称的报表（同名时为最新建的）的ID，没有时为Guid.Empty</summary>
        public static Guid GetReportId(string reportName, int category)
        {
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT ID FROM HR_RPT_WebReport WHERE Name = @name AND Category = @category ORDER BY CreateTime DESC LIMIT 1",
                DbUtils.MakeNVarCharInParam("name", PlainName(reportName), 200), DbUtils.MakeIntInParam("category", category)));
        }

        /// <summary>某类中该名称的报表的所有者（建立的用户），没有时为Guid.Empty</summary>
        public static Guid GetReportOwnerId(string reportName, int category)
        {
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT OwnerID FROM HR_RPT_WebReport WHERE ID = @id",
                DbUtils.MakeGuidInParam("id", GetReportId(reportName, category))));
        }

        /// <summary>新建报表：reportName为“名称|报表类型”，format为报表的格式XML</summary>
        public static void CreateReport(string reportName, Guid userId, string format, int category, int languageType)
        {
            string[] parts = (reportName ?? string.Empty).Split('|');
            int reportType = 0;
            if (parts.Length > 1)
            {
                int.TryParse(parts[1], out reportType);
            }
            Guid id = Guid.NewGuid();
            DbUtils.RunCommand("INSERT INTO HR_RPT_WebReport (ID, Name, ReportType, Contents, Category, OwnerID, LanguageType) VALUES (@id, @name, @type, @contents, @category, @owner, @lang)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeNVarCharInParam("name", PlainName(reportName), 200), DbUtils.MakeIntInParam("type", reportType),
                DbUtils.MakeNVarCharInParam("contents", format, 0), DbUtils.MakeIntInParam("category", category),
                DbUtils.MakeGuidInParam("owner", userId), DbUtils.MakeIntInParam("lang", languageType));
        }

        /// <summary>覆盖保存：某类中该名称的报表换成新的格式</summary>
        public static void CoverSaveReport(string reportName, string format, int category)
        {
            DbUtils.RunCommand("UPDATE HR_RPT_WebReport SET Contents = @contents WHERE ID = @id",
                DbUtils.MakeNVarCharInParam("contents", format, 0), DbUtils.MakeGuidInParam("id", GetReportId(reportName, category)));
        }

        /// <summary>发布报表到发布目录下：登记（或更新）为该目录下的报表权限</summary>
        public static void IssueReport(Guid id, Guid directoryId)
        {
            DbUtils.RunCommand("UPDATE HR_RPT_WebReport SET IsIssued = 1, IssueDirectoryID = @dir WHERE ID = @id",
                DbUtils.MakeGuidInParam("dir", directoryId), DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name, Name_CHT, Name_EN, IsReport) SELECT ID, @dir, 2, Name, Name, Name, 1 FROM HR_RPT_WebReport WHERE ID = @id"
                + " ON CONFLICT (ID) DO UPDATE SET ParentID = EXCLUDED.ParentID, Name = EXCLUDED.Name, Name_CHT = EXCLUDED.Name_CHT, Name_EN = EXCLUDED.Name_EN",
                DbUtils.MakeGuidInParam("dir", directoryId), DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>删除报表和它的报表权限（角色组的授权、数据范围）</summary>
        public static void DeleteReport(Guid id)
        {
            DbUtils.RunCommand("DELETE FROM HRMS_RightGroupRanges WHERE PermissionID = @id", DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("DELETE FROM HRMS_RightGroupRights WHERE RightID = @id", DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("DELETE FROM HRMS_Rights WHERE ID = @id AND IsReport = 1", DbUtils.MakeGuidInParam("id", id));
            DbUtils.RunCommand("DELETE FROM HR_RPT_WebReport WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>数据字典全部重新生成之后：引用的表或字段已不存在的已发布报表改为未发布</summary>
        public static void UpdateByUpGrade()
        {
            DataTable dt;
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
    }
}
