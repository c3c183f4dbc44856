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
    }
}
