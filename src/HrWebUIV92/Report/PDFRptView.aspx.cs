/*
 * Shows a PDF report page. It escapes the requested report name into reportTitle. For a history
 * report whose id arrives in "fieName", it loads the stored bytes and first purges files older
 * than one day from the HistoryRpt folder, keeping Readme.txt. It then writes the PDF as
 * "{id}.pdf" if it is not already there and sets historyRptName to that relative path.
 */
using System;
using System.Web;
using System.Web.UI;
using System.IO;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.HR.Base;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// PDF报表展示
	/// </summary>
	public class PDFRptView : KDBasePage
	{
		protected string reportTitle=string.Empty;
		protected string historyRptName;
		protected void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(PDFRptView));
			if(!this.Page.IsPostBack)
			{
				if(Request["ReportName"]!=null)
				{
					this.reportTitle =  EscapeString(Request["ReportName"].ToString());
				}
				//如果是历史报表
				if(Request["fieName"]!=null)
				{
					historyRptName = Request["fieName"].ToString();
					// new Guid throws if "fieName" is not in GUID format.
					Guid id = new Guid(historyRptName);
					byte[] pdfBytes  = CategorySchemes.GetHistoryRptFileByID(id);
				    // With no stored file, historyRptName keeps the raw id and no file is written.
				    if(pdfBytes==null)
					{
				    	return;
					}

			
					string filePath = HttpContext.Current.Server.MapPath(".")+"\\HistoryRpt";
					DirectoryInfo di = new DirectoryInfo(filePath);
					FileInfo[] fis = di.GetFiles();
					if(fis!=null && fis.Length>0)						
					{
						DateTime dateLimit = DateTime.Now.AddDays(-1);
						//delete old file
						foreach(FileInfo fi in fis)
						{
							if(fi.CreationTime<dateLimit && fi.Name!="Readme.txt")
							{
								fi.Delete();
							}
						}
					}
					string pdfPath = filePath+"//"+id.ToString()+".pdf";
                    //判断该历史报表文件是否存在，如果不存在则生成文件
					if(!File.Exists(pdfPath))
					{
                        using(FileStream fs = new FileInfo(pdfPath).OpenWrite())
                        {
                            fs.Write(pdfBytes,0,pdfBytes.Length);
                            fs.Close();
                        }
					}
					this.historyRptName = "HistoryRpt\\"+this.historyRptName+".pdf";
				}
			}
		}
	}
}
