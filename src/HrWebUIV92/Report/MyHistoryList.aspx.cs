/*
 * Lists saved history reports for the user given by the userid query value in a searchable grid,
 * and opens a chosen one as a PDF. Viewing fetches the stored bytes and clears files older than a
 * day from the HistoryRpt folder beside the page. It then writes the PDF there under the report's
 * GUID, if it is not already present, and emits a script that opens the PDF viewer page in a new
 * window. Portal logins get different grid borders and header styling than direct logins.
 */
#region
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using System.Web.UI;
using System.IO;
using Kingdee.K3.PUBLIC.PassportService;

#endregion

namespace HrWebUIV92.Report
{
    public class MyHistoryList : KDBasePage
    {
        protected System.Web.UI.WebControls.Button bntViewRpt;
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected System.Web.UI.WebControls.LinkButton lbWizard;
        protected System.Web.UI.WebControls.LinkButton lbReportDetail;
        protected System.Web.UI.WebControls.Label CurrentLocal;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaId;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.WebControls.LinkButton lbRadioChanged;
        protected System.Web.UI.HtmlControls.HtmlInputHidden availHeight;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRadio;
        protected System.Web.UI.HtmlControls.HtmlInputHidden availWidth;

        #region 控件和页面事件
        /// <summary>
        /// TrimForPortal runs on every request; grid setup and binding run only on the first.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(MyHistoryList));

            TrimForPortal();
            if (!IsPostBack)
            {
                this.InitialGrid();

                this.dgItemList.DataBind();
            }
        }

        private void InitialGrid()
        {
            this.CurrentLocal.Text = HRResource.GetResource("历史报表列表", "009020034911");
            // The grid emits itemHistoryID and itemHistoryName attributes filled from the
            // FRptHistoryID and FHistoryName fields.
            this.dgItemList.RequireGenerateAttributes.Add("itemHistoryID", "FRptHistoryID");
            this.dgItemList.RequireGenerateAttributes.Add("itemHistoryName", "FHistoryName");
            this.dgItemList.ShowSearchTextBox = true;
            if (IsLoginFromPortal)
            {
                dgItemList.BorderWidth = Unit.Pixel(0);
                dgItemList.BorderStyle =BorderStyle.None;
                dgItemList.BorderColor =Color.FromName("#A2B2BC");
                dgItemList.Style.Add("table-layout", "fixed");
                dgItemList.Style.Add("border-top", "0px none #A2B2BC");
                dgItemList.Style.Add("border-bottom", "1px solid #A2B2BC");
                dgItemList.Style.Add("border-left", "0px none #A2B2BC");
                dgItemList.Style.Add("border-right", "0px none #A2B2BC");
                // Styles the first seven columns, so the grid must define at least seven. Column 0
                // also gets a fixed 27-pixel header width.
                for (int i = 0; i < 7; i++)
                {
                    dgItemList.Columns[i].HeaderStyle.Wrap = false;
                    dgItemList.Columns[i].ItemStyle.CssClass = "cellBorder";
                    dgItemList.Columns[i].HeaderStyle.CssClass = "headerBorder";

                }
                dgItemList.Columns[0].HeaderStyle.Width =Unit.Pixel(27);
            }


            // Column 0 keeps its markup header; columns 1 to 6 get localized captions.
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("编号", "009020035260");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("报表名称", "009020035031");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("报表类型", "009020035240");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("创建用户", "009020049730");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("创建日期", "009020049731");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("报表说明", "009020049732");
        }

        protected void bntViewRpt_Click(object sender, EventArgs e)
        {
            // hdSchemaId must hold a GUID in text form for the Guid constructor.
            if (this.hdSchemaId.Value != null)
            {
                string strTmpFilePath = Server.MapPath(".") + "\\HistoryRpt";
                Guid id = new Guid(hdSchemaId.Value);
                //先找出历史报表的数据流
                byte[] rptByteArray = CategorySchemes.GetHistoryRptFileByID(id);
                
                //删除目录下已经存在的X天以前的文件
                DirectoryInfo d = new DirectoryInfo(strTmpFilePath);
                // Deletes any file in the folder whose creation time is more than one day before
                // now. For example, a file made yesterday at 9:00 is removed when the page runs
                // today at 10:00. This runs before the existence check, so a stale copy of the
                // requested report is deleted and written again.
                FileInfo[] Files = d.GetFiles();
                if (Files != null && Files.Length > 0)
                {
                    DateTime dateLimit = System.DateTime.Now.AddDays(-1);
                    foreach (FileInfo file in Files)
                    {
                        if (file.CreationTime < dateLimit)
                            file.Delete();
                    }
                }
                //文件最终的路径
                string filePath = strTmpFilePath + "//" + id.ToString() + ".pdf";
                // An existing fresh copy is reused as is; the stored bytes are written only when
                // no file with this GUID exists.
                if (!File.Exists(filePath))
                {
                    FileInfo s = new FileInfo(filePath);
                    FileStream MyFile = s.OpenWrite();
                    //PDF 二进制写到指定路径下
                    MyFile.Write(rptByteArray, 0, rptByteArray.Length);
                    MyFile.Close();
                }
                //真正显示的时候的文件名
                string fileName = id.ToString();
                // The viewer receives the bare GUID as the fieName parameter.
                string gotoURL = "../Report/PDFRptView.aspx?fieName=" + fileName;
                string otherPara ="width=800,height=600,status=no,toolbar=no,center=yes,help=no,resizable=yes,status=no,scroll=yes";

                string strScript = "<script language=javascript>" +
                                   "window.open('" + gotoURL + "','_blank','" + otherPara + "')</script>";
                Response.Write(strScript);
            }
        }

        #endregion

        #region DataGrid Events

        #region DataGrid 绑定
        /// <summary>
        /// Builds a DataTable filter expression from the search text. Quotes are doubled so the
        /// text stays inside the literals, and the text is matched with LIKE against code, name,
        /// user, description and category. The grid's SearchKeyword is then replaced by that
        /// expression when rows exist, or cleared otherwise.
        /// </summary>
        protected void dgItemList_GetDataSource(object sender, EventArgs e)
        {
            DataTable dtItemList = this.GetDataSource();
            string strFilter = "";
            if (dgItemList.SearchKeyword == "")
                strFilter = "";
            else
                strFilter = dgItemList.SearchKeyword;
            
            strFilter = strFilter.Replace("'", "''");
            strFilter = strFilter == "" ? "" : "FHistoryCode like'%" + strFilter + "%' or FHistoryName like'%" + strFilter + "%' or FUserName like'%" + strFilter +"%'" + " or FDescript like'%" + strFilter +"%'"+ " or RptCategory like'%" + strFilter + "%'";

            if (dtItemList != null && dtItemList.Rows.Count > 0)
            {
                dgItemList.SearchKeyword = strFilter;
            }
            else
            {
                dgItemList.SearchKeyword = "";
            }

            if (dtItemList != null)
            {
                try
                {
                    this.dgItemList.DataSource = dtItemList;
                    // FRptHistoryID is the key for each grid row.
                    this.dgItemList.DataKeyField = "FRptHistoryID";
                }
                catch (System.Exception)
                {
                    throw new System.Exception("dgItemList_GetDataSource is error!");
                }
            }
        }

        /// <summary>
        /// Without a userid query value, the result is an empty table with no columns. Otherwise it
        /// is that user's history list.
        /// </summary>
        protected DataTable GetDataSource()
        {
            DataTable dtExceSchema = new DataTable();
            Guid userID = Guid.Empty;
            if (!string.IsNullOrEmpty(Request["userid"]))
            {
                userID = new Guid(Request["userid"].ToString());
                dtExceSchema = CategorySchemes.GetRptHistoryList(userID);
            }

            return dtExceSchema;
        }

        #endregion

        #endregion

        /// <summary>
        /// Portal logins get a solid grid border and 18-pixel header rows; other logins get a bold
        /// blue location label.
        /// </summary>
        private void TrimForPortal()
        {
            if (IsLoginFromPortal)//判断是不是在Portal系统中登陆
            {
                this.dgItemList.BorderStyle = BorderStyle.Solid;
                this.dgItemList.HeaderStyle.Height = Unit.Pixel(18);
            }
            else
            {
                this.CurrentLocal.ForeColor = Color.Blue;
                this.CurrentLocal.Font.Bold = true;
            }
        }

    }
}
