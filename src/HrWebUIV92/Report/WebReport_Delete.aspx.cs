using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.HR.Base;

namespace HrWebUIV92.Report
{
    public class WebReport_Delete : KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgHightLevel;
        protected System.Web.UI.WebControls.Label lbShowText;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnSave;
        protected System.Web.UI.WebControls.Literal ltDeleteItemInfo;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.WebControls.Literal ltShowMessage;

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
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.imgHightLevel.Text = HRResource.GetResource("高级>>", "009020034986");
            this.btnSave.Text = HRResource.GetResource("确定", "009020033598");
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(WebReport_Delete));
            if (!this.Page.IsPostBack)
            {
                string ids = "";
                string strid = Request.Params["ItemsID"];
                string[] strArray = strid.Split(',');

                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport rep;

                foreach (string str in strArray)
                {
                    rep = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport(new Guid(str));

                    if (rep != null)
                    {
                        if (ids != "")
                        {
                            ids += ",";
                        }
                        ids += HttpUtility.HtmlEncode(rep.Name);
                    }
                    else
                    {
                        throw new Exception(str);
                    }
                }
                ltDeleteItemInfo.Text = HRResource.GetResource("已选报表：", "009020035173") + "<br>" + ids;
                lbShowText.Text = HRResource.GetResource("您确定要删除所选报表吗？", "009020035174");

            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string strid = Request.Params["ItemsID"];
            string[] strArray = strid.Split(',');
            Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport rep;

            foreach (string str in strArray)
            {
                rep = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport(new Guid(str));
                if ((rep != null) && (rep.IsDefault != 1))
                {
                    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.DeleteReport(rep.ID);
                }
            }
            this.WindowClose();
        }

        /// <summary>
        /// 关闭当前窗口
        /// </summary>
        private void WindowClose()
        {
            this.ltscript.Text = "m_dictReturn = true;window.close();";
        }
    }
}
