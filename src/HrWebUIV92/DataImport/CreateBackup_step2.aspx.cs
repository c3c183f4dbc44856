/*
 * Sets up the second step of creating a backup. The labels come from resources, and the backup
 * person field shows the signed-in user's identity name and cannot be edited.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.DataImport
{
	public class CreateBackup_step2 : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_cancel_1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_next_1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_last_1;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorName;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtBackupPerson;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(CreateBackup_step2));

			// These lines run on every load, postbacks included, so the person field is reset to
			// the current user each time.
			RequiredFieldValidatorName.ErrorMessage = HRResource.GetResource("备份名称不可以为空！", "009020036679");
			this.txtBackupPerson.Text = HttpContext.Current.User.Identity.Name;
			this.txtBackupPerson.ReadOnly = true;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent, called before the base Init, wires Page_Load and sets the captions
		/// of the cancel, next and previous buttons.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

			this.btn_cancel_1.Text = HRResource.GetResource("取消", "009020033877");
			this.btn_next_1.Text = HRResource.GetResource("下一步", "009020036676");
			this.btn_last_1.Text = HRResource.GetResource("上一步", "009020036680");
		}
		#endregion
	}
}
