/*
 * Code-behind for a page with no server controls of its own. OnInit attaches Page_Load to the Load
 * event, and on load the page only calls the base page's PrepareResources with its own type.
 */
namespace HRWebUI.BehaviorLibrary.Ledger {
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// Chart 的摘要说明。
    /// </summary>
    public class VALRINORChart : Kingdee.HR.Base.KDBasePage {
        private void Page_Load(object sender, System.EventArgs e) {
            // 在此处放置用户代码以初始化页面
            PrepareResources(typeof(VALRINORChart));
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(System.EventArgs e) {
            //
            // CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base OnInit, so the Load handler is attached before
            // the lifecycle reaches Load.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
