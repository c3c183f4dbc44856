using System;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
namespace HrWebUIV92.Report
{
	/// <summary>
	/// 组织现有人数分类统计表
	/// </summary>
	public class EmpAmountStat_Default : KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		/// <summary>
		/// Defaults to true; a value that Convert.ToBoolean cannot parse is ignored and leaves it
		/// true.
		/// </summary>
		public bool displayback = true;
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(EmpAmountStat_Default));
			this.MyBanner1.text  =HRResource.GetResource("组织现有人数分类统计表","009020034334");

			// An absent or empty displayback parameter keeps the default.
			if(Request["displayback"]!=null&&Request["displayback"]!=String.Empty)
			{
				try
				{
					this.displayback =System.Convert.ToBoolean( Request["displayback"].ToString());
				}
				catch{}
			}

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
