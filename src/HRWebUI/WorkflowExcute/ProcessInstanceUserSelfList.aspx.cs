/*
 * Page for listing the current user's own process instances. On first load it writes the current
 * employee's ID into a hidden input, which is rendered into the page for client-side use.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;

namespace HRWebUI.WorkflowExcute
{
	/// <summary>
	/// ProcessInstanceUserSelfList 的摘要说明。
	/// </summary>
	public class ProcessInstanceUserSelfList : Kingdee.HR.Base.KDBasePage
	{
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

        /// <summary>
        /// Hidden input that carries the current employee ID into the rendered page. It is left
        /// empty when no employee can be resolved.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden CurrentUserId;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            // 加载当前资源文件
            base.PrepareResources(typeof(ProcessInstanceUserSelfList));

			if(!IsPostBack)
			{
                try
                {
                    // Any exception while resolving the current employee leaves the field empty
                    // instead of failing the page. The field is filled only on the first request,
                    // not on postbacks.
                    this.CurrentUserId.Value = WebUtils.CurrentEmployee.ID.ToString();
                }
                catch
                {
                    this.CurrentUserId.Value = string.Empty;
                }
            }
		}
	}
}
