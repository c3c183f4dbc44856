/*
 * The page does nothing beyond loading its resources: the constructor attaches Page_Init,
 * Page_Init registers Page_Load for the Load event, and Page_Load calls the base PrepareResources
 * with this type.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace HRWebUI.ErrHandle
{
	/// <summary>
	/// QueryError 的摘要说明。
	/// </summary>
    public class QueryError : Kingdee.HR.Base.KDBasePage
    {
        #region Web 窗体设计器生成的代码
        public QueryError()
        {
            // Subscribing in the constructor makes Page_Init run during initialization, before
            // Load fires, so Page_Load is registered in time to run.
            Page.Init += new System.EventHandler(Page_Init);
        }

        #endregion

        #region Page Event

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(QueryError));
        }

        private void Page_Init(object sender, System.EventArgs e)
        {
            InitializeComponent();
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
