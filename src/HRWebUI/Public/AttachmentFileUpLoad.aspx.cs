using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.WebUI;
using HRMSUIV92.UserControls;

namespace HRWebUI.Public
{
    public class AttachmentFileUpLoad : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected System.Web.UI.WebControls.Label lblStatus;
        protected System.Web.UI.HtmlControls.HtmlInputFile UploadedFile;
        protected System.Web.UI.HtmlControls.HtmlInputHidden selectedids;
        protected System.Web.UI.WebControls.LinkButton lbDelete;
        protected System.Web.UI.WebControls.LinkButton lbUpload;
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected System.Web.UI.WebControls.Panel container;

        protected String sourceid;
        protected String isVisual;
        protected string type;

        private void InitialGrid()
        {
            dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("管理","009020035422");//管理
            dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("文件名","009020035423");//文件名
            dgItemList.Columns[3].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("大小(KB)","009020035424");//大小(KB)
            dgItemList.Columns[4].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("上传时间","009020035425");//上传时间
        }
        private void Page_Load(object sender, System.EventArgs e)
        {

            this.PrepareResources(typeof(AttachmentFileUpLoad));
            this.MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("附件管理","009020035420");//附件管理

            if (Request.QueryString["type"] != "" && Request.QueryString["type"] != null)
            {
                type = Request.QueryString["type"];
            }
            else
            {
                type = "ALL";
            }

            if (Request.QueryString["sourceid"] != "" && Request.QueryString["sourceid"] != null)
            {
                sourceid = Request.QueryString["sourceid"];
            }

            

            if (Request.QueryString["flag"] != "" && Request.QueryString["flag"] != null)
            {
                if (Request.QueryString["flag"] == "0")
                {
                    isVisual = "none";
                }
                else if (Request.QueryString["flag"] == "1")
                {
                    isVisual = "online";
                }
            }

            if (!IsPostBack)
            {
                InitialGrid();
                dgItemList.RegisteRequireGenerateAttribute("fileName", "FFileName");
               
            }


            dgItemList.DataBind();
        }


        protected string GetDownLoadUrl(string fileID)
        {
            return String.Format("AttachmentFileDownload.aspx?FileID={0}", fileID);
        }

        protected string ShowControl(object fid)
        {
            string str = "<a style=\"COLOR: blue;cursor:hand; TEXT-DECORATION: underline\" onclick=\"javascript:GOTO(encodeURI('" + GetDownLoadUrl(fid.ToString()) + "'))\">" +
                Kingdee.ERP.HRMS.Common.HRResource.GetResource("下载","009020035427")+"</a>&nbsp;";

            return str;
        }


        protected System.Data.DataTable dgItemList_GetDatasource()
        {
            System.Data.DataTable dt = PubAttachmentFile.GetListBySourceId(type,sourceid);
            return dt;
        }

       
        private void GetDataSource(object sender, System.EventArgs e)
        {
            dgItemList.DataSource = dgItemList_GetDatasource();
            dgItemList.DataKeyField = "FID";
        }

        private void lbUpload_Click(object sender, System.EventArgs e)
        {
            System.Web.HttpPostedFile postedFile = null;
            try
            {
                postedFile = this.UploadedFile.PostedFile;
            }
            catch (Exception)
            {
                this.lblStatus.ForeColor = System.Drawing.Color.Red;
                this.lblStatus.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("文件大小超过4兆，上传失败！","009020035429") ;//文件大小超过4兆，上传失败！
                return;
            }
            if (postedFile != null)
            {
                if (postedFile.ContentLength == 0)
                {
                    this.lblStatus.ForeColor = System.Drawing.Color.Red;
                    this.lblStatus.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("文件大小为0，上传失败！","009020035428");//文件大小为0，上传失败！
                    return;
                }
                else if (postedFile.ContentLength > 4 * 1024 * 1024)
                {
                    this.lblStatus.ForeColor = System.Drawing.Color.Red;
                    this.lblStatus.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("文件大小超过4兆，上传失败！","009020035429");//文件大小超过4兆，上传失败！
                    return;
                }
                try
                {
                    PubAttachmentFile attFile = new PubAttachmentFile();
                    attFile.ID = System.Guid.NewGuid();
                    attFile.FileSize = postedFile.ContentLength;
                    byte[] fileContent = new byte[attFile.FileSize];
                    postedFile.InputStream.Read(fileContent, 0, attFile.FileSize);
                    attFile.Content = fileContent;
                    attFile.ContentType = postedFile.ContentType;
                    string parStr = postedFile.FileName;
                    if (parStr.IndexOf(@"\") != -1)
                    {
                        string[] strS1 = parStr.Split('\\');
                        parStr = strS1[strS1.Length - 1];
                    }
                    if (parStr.Length > 255)
                    {
                        this.lblStatus.ForeColor = System.Drawing.Color.Red;
                        this.lblStatus.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("文件名过长，上传失败！", "009020035434");//文件名过长，上传失败
                        return;
                    }
                    attFile.Name = parStr;
                    attFile.FileName = parStr;
                    attFile.UploadDate = System.DateTime.Now;

                    attFile.SourceID = new Guid(sourceid);
                    attFile.Type = type;
                    Guid emp;
                    try
                    {
                        emp = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee.ID;
                    }
                    catch
                    {
                        emp = Guid.Empty;
                    }
                    attFile.EM_ID = emp;
                    attFile.Save();
                    this.lblStatus.ForeColor = System.Drawing.Color.Green;
                    this.lblStatus.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("上传成功！", "009039057114");//上传成功
                    this.dgItemList.DataBind();
                }
                catch (Exception ex)
                {
                    this.lblStatus.ForeColor = System.Drawing.Color.Red;
                    this.lblStatus.Text = ex.Message;
                }
            }
            else
            {
                this.lblStatus.ForeColor = System.Drawing.Color.Red;
                this.lblStatus.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("文件不存在，请重新选择！","009020035431");//文件不存在，请重新选择！
                return;
            }
        }

        private void lbDelete_Click(object sender, System.EventArgs e)
        {
            string keys = this.selectedids.Value;
            System.Data.DataTable dt = dgItemList_GetDatasource();
            foreach (string s in keys.Split(','))
            {
                Guid id = new Guid(s);
                if (!BelongsToSource(dt, id))
                {
                    continue;
                }
                PubAttachmentFile attFile = new PubAttachmentFile();
                attFile.ID = id;
                attFile.Delete();
            }
            this.dgItemList.DataBind();
            this.lblStatus.Text = "";
        }

        private bool BelongsToSource(System.Data.DataTable dt, Guid id)
        {
            foreach (System.Data.DataRow row in dt.Rows)
            {
                if (string.Equals(Convert.ToString(row["FID"]), id.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        #region Web Form Designer generated code


        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
            this.lbUpload.Click += new System.EventHandler(this.lbUpload_Click);
            this.lbDelete.Click += new System.EventHandler(this.lbDelete_Click);
        }
        #endregion

    }
}
