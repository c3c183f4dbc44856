/*
 * Serves a stored statistical-analysis report picture as raw bytes: Render replaces normal page
 * output, loads the picture row for the numeric PictureID query value and writes its
 * FReportPictureBlob column straight to the response.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HRWebUI.Report
{
	/// <summary>
	/// StatAnalysisReportPicture 的摘要说明。
	/// </summary>
	public class StatAnalysisReportPicture : Kingdee.HR.Base.KDBasePage
	{

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// No base.Render call is made, so none of the page's markup is emitted and the response
        /// body is only the blob bytes.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            // A missing or non-numeric PictureID makes int.Parse throw, and an empty result table
            // makes Rows[0] throw.
            int id = int.Parse(Request.QueryString["PictureID"]);
            DataTable dtTemp = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetStatAnalysisRptPicture(id);
            byte[] bytPic = (byte[])dtTemp.Rows[0]["FReportPictureBlob"];
            MemoryStream stream = new MemoryStream(bytPic);
            System.Drawing.Image.FromStream(stream);
            Response.BinaryWrite(bytPic);
        }
	}
}
