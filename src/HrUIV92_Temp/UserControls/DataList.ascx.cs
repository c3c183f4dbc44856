/*
 * An abstract user control whose code only subscribes Page_Load to the Load event during
 * initialisation; Page_Load itself is empty, so loading this control runs no code from this class.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.HR.Base;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using System.Web.UI.WebControls.WebParts;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;

namespace HrUIV92_Temp.UserControls
{
    public abstract class DataList : System.Web.UI.UserControl
    {
        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so the Load handler is attached before
            // the base initialisation continues.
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

        #region Event Handlers
        /// <summary>
        /// Empty handler; any per-load behaviour would be added here.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        } 
        #endregion

        


    }
}
