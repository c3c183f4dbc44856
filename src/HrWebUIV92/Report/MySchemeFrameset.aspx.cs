/*
 * Prepares the values for a report scheme frameset page: the page title, the user id whose schemes
 * are shown and the report category type. The title can come from the title parameter on any
 * request. The other fields are set only on the first request, after the CheckDog call succeeds,
 * and stay at their initial values on postbacks.
 */
#region
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
#endregion

namespace HrWebUIV92.Report
{
	public class MySchemeFrameset : KDBasePage
	{
        /// <summary>
        /// 通过USERID找到用户
        /// </summary>
        public string currentuserid = null;
        public string emid =null;
        public string code = null;
        /// <summary>
        /// 报表库分类类型
        /// </summary>
        public string paClsTypeID;
        protected string PageTitle = "MySchemeFrameset";

		private void Page_Load(object sender, System.EventArgs e)
		{
            PrepareResources(typeof(MySchemeFrameset));
            if (!String.IsNullOrEmpty(this.Request.Params["title"]))
            {
                this.PageTitle = this.Request.Params["title"];
            }
            if (!IsPostBack)
            {
                try
                {
                    // If the check throws, the user is sent to the error page and none of the
                    // fields below are set.
                    LoginLib.CheckDog("cx");
                }
                catch (Exception ex)
                {
                    KDBasePage.RedirectErrorPage(this, ex);
                    return;
                }
                // With no emid, the current connection's user is used and emid becomes empty.
                // Otherwise the employee with that GUID supplies the user id.
                if (Request ["emid"]==null||Request ["emid"]==string.Empty)
                {
                    this.currentuserid = ConnectionInfo.UserID;
                    this.emid = string.Empty;
                }
                else
                {
                    emid = Request ["emid"].ToString();
                    Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee emp=new  Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee (new Guid (emid));
                    currentuserid = emp.userID.ToString ();
                }

                // A missing or empty PaClsTypeID defaults to "0"; any other value is kept trimmed.
                if (Request["PaClsTypeID"] == null || Request["PaClsTypeID"] == string.Empty)
                {
                    this.paClsTypeID = "0";
                }
                else
                {
                    this.paClsTypeID = Request["PaClsTypeID"].ToString().Trim();
                }
            }
		}

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
	}
}
