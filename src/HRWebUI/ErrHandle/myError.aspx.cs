/*
 * Two localized error pages built on KDBasePage, and each calls PrepareResources with its own type
 * when the page loads. myError attaches its Load handler from an OnInit override. DropUserErr
 * subscribes to Init in its constructor and attaches the Load handler from that Init handler.
 */
using System;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;

namespace HRWebUI.ErrHandle
{
    public class myError : KDBasePage
    {
        #region Web 窗体设计器生成的代码
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(HRWebUI.ErrHandle.myError));                  
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent has to run before base.OnInit so that the Load handler is
            // attached before the page reaches Load.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);

        }
        #endregion
    }



    public class DropUserErr : KDBasePage
    {
        public DropUserErr()
        {
            // This class has no OnInit override, so this Init subscription is what makes
            // InitializeComponent run.
            this.Page.Init += new EventHandler(Page_Init);
        }
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(DropUserErr));
        }
         

        #region Web 窗体设计器生成的代码
        private void Page_Init(object sender, EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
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
