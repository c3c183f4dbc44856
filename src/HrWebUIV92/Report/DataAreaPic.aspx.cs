/*
 * Renders a stored statistical-analysis report as raw HTML and splices picture links in after the
 * tables they belong to. Render loads the report rows by the RptID query value and decodes only
 * the first row's FContent bytes as UTF-8. It cuts that text after each closing Table tag, appends
 * an img tag to the piece named by each row's picture and sheet number, and writes the joined
 * pieces out.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// StatAnalysisRptDetail 的摘要说明。
	/// </summary>
	public class StatAnalysisRptDetail: System.Web.UI.Page
	{
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

		/// <summary>
		/// Overrides rendering without calling the base method, so only the assembled report HTML
		/// reaches the response and the page's own markup does not.
		/// </summary>
		override protected void Render(HtmlTextWriter output)
		{
			int RptID = int.Parse(Request.QueryString["RptID"]);//提前报表ID
			DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetStatAnalysisRptDetail(RptID);
			string newStr="";
			StringBuilder sb = new StringBuilder();
			
			int index;

			////检查替换开始
			byte[] byteResult=(byte[])dt.Rows[0]["FContent"];
			string csResult=System.Text.Encoding.UTF8.GetString(byteResult);
			// Example: "<Table>A</Table><Table>B</Table>" splits into "<Table>A</Table>",
			// "<Table>B</Table>" and a trailing empty piece, so sheet number 2 places its image
			// after table B. The tag match is case-sensitive.
			csResult = csResult.Replace("</Table>", "</Table>~");
			string[] strs = csResult.Split('~');
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				if (dt.Rows[i]["FPictureID"].ToString().Length > 0)
				{
					newStr="\r\n" + "<img src='StatAnalysisReportPicture.aspx?PictureID=" + dt.Rows[i]["FPictureID"]
						+ "'>";  //图片链接
					newStr=newStr+"</img>";
					
					// Sheet numbers are 1-based, so sheet N lands in piece N-1. A picture row with
					// an empty sheet number adds nothing.
					if (dt.Rows[i]["FSheetID"].ToString().Length > 0)
					{
                        index = int.Parse(dt.Rows[i]["FSheetID"].ToString());
						
						strs[index-1] =strs[index-1]+ newStr;
					}
					newStr="";
				}
			}
			for (int i=0;i<strs.Length;i++)
			{
				sb.Append(strs[i]);
			}	
			output.WriteLine(sb.ToString());
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
