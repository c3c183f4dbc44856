/*
 * Entry page for the report of actual headcount per organization unit at each month's end. Each
 * load prepares the page resources and sets the banner control's title to a localized caption.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using HRMSUIV92.UserControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// 统计月末实有人数 的摘要说明。
	/// </summary>
	public class UnitMonthlyEmpAmount_Default : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Banner user control at the top of the page, whose text is set to the report title on
        /// each load.
        /// </summary>
        protected framebase MyBanner1;

        private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            // 加载当前资源文件
            base.PrepareResources(typeof(UnitMonthlyEmpAmount_Default));
            // The title is assigned on every request, postbacks included, so the banner always
            // shows the localized caption.
            MyBanner1.text = HRResource.GetResource("组织每月实有人数统计","009020035035");
           bool isbak=this.Page.IsPostBack;
		}

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
