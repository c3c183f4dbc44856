/*
 * Builds the page for an employee change analysis report: on load it prepares the page's resources
 * and then puts a title from HRResource into the banner control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.Report
{
    /// <summary>
    /// 职员异动分析报表
    /// </summary>
    public class EmpRedeployInfo_Default : KDBasePage
    {
        /// <summary>
        /// Banner control declared in the page markup; its text is set on every load.
        /// </summary>
        protected HRMSUIV92.UserControls.framebase MyBanner1;

        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(EmpRedeployInfo_Default));
            // Runs after PrepareResources, so the banner title is set once the page's resources
            // are prepared.
            MyBanner1.text = HRResource.GetResource("职员异动情况分析表", "009020034631");
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// OnInit
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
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
    }
}
