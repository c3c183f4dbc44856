/*
 * Frameset page. On its first request it loads the page's language resources, runs the
 * LoginLib.CheckDog dongle check, and redirects to the error page if that check throws. When the
 * check passes, it stores a fixed project ID in view state. Postbacks only reload the resources.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.MessageCenter
{
	/// <summary>
	/// PreviseCustomFrameset 的摘要说明。
	/// </summary>
	public class PreviseCustomFrameset : Kingdee.HR.Base.KDBasePage
	{
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Reads Guid.Empty when nothing, or an empty string, is stored. Otherwise it parses the
		/// stored text, which must be in GUID form.
		/// </summary>
		protected System.Guid ProjectID
		{
			get
			{
				if (ViewState["ProjectID"] == null || ViewState["ProjectID"].ToString() == string.Empty)
				{
					return System.Guid.Empty;
				}
				return new Guid(ViewState["ProjectID"].ToString());
			}
			set
			{
				ViewState["ProjectID"] = value;
			}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            //加载资源文件中的语言资源
            base.PrepareResources(typeof(PreviseCustomFrameset));

            if (!IsPostBack)
            {
                try
                { //检查加密狗
                    Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog("rs");
                }
                catch (Exception ex)
                {
                    //跳转到出错页面
                    RedirectErrorPage(this, ex);
                    // Returning after the redirect skips the assignment below, so ProjectID stays
                    // Guid.Empty.
                    return;
                }
                ProjectID = new Guid("D2F74236-22CD-4BEE-9F57-EB8EB7C1BC5C");
            }
		}
        /// <summary>
        /// 设计器生成的方法。不能使用代码编辑器修改此方法的内容。
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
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
