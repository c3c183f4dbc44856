/*
 * Hosts the weighted headcount report. On each load, Page_Load prepares the page resources and
 * then sets the banner title from a localized resource. OnInit attaches Page_Load to the Load
 * event before base initialization runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.Report
{
    public class EmpCountByWeightRpt_Default : KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Resources are prepared before the title lookup on every request, including
            // postbacks.
            PrepareResources(typeof(EmpCountByWeightRpt_Default));

            //从资源文件中取得报表的标题
            MyBanner1.text = HRResource.GetResource("加权人数统计表", "009020034590");
        }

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


    }
}
