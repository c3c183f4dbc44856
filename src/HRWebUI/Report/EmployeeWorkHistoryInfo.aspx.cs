/*
 * Reads an employee identifier from the request on each load and keeps it in view state, so later
 * postbacks still have it even when their request omits it. Page resources are chosen for the
 * current culture before anything else runs.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace HRWebUI.Report
{
	/// <summary>
	/// 员工工作经历信息
	/// </summary>
	public class EmployeeWorkHistoryInfo : Kingdee.HR.Base.KDBasePage
	{		
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 根据当前语系环境，确定资源区
            base.PrepareResources(typeof(EmployeeWorkHistoryInfo));

            // Only a present, non-empty EmployeeID replaces the stored value; otherwise whatever
            // an earlier request saved in view state is kept.
            if(Request["EmployeeID"] != null && Request["EmployeeID"] != "" )
			{
				this.Employee = Request["EmployeeID"];
			}
		}

        #region 私有属性

        /// <summary>
        /// 该员工
        /// </summary>
        protected string Employee
        {
            get
            {
                // Returns an empty string instead of null when nothing is stored, so callers can
                // compare with "" without a null check.
                if(this.ViewState["EmployeeID"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return this.ViewState["EmployeeID"].ToString();
                }
            }
            set
            {
                this.ViewState["EmployeeID"] = value;
            }
        }

		#endregion

        #region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached to Load before the
		/// lifecycle raises it.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
