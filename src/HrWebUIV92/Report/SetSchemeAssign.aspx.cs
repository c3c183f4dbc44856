/*
 * Marks the scheme named by the request's SchemeID as an assignable scheme under a chosen
 * category. On first load it shows the scheme's name. On OK it loads the existing category-scheme
 * record when IsSchemeType reports one. Otherwise it builds a new record with a fresh ID and a
 * sort code from GetMaxSortCode. It then sets the category, saves, and writes script that alerts
 * and closes the window.
 */
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessObjects.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.HR.Base;
using System;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
namespace HrWebUIV92.Report
{
	public class SetSchemeAssign : KDBasePage
	{
		/// <summary>
		/// Fallback category ID, used when hdCategoryID is empty, both for the sort-code lookup and
		/// for the saved CategoryID.
		/// </summary>
		private const string _rootId = "BDC25650-8BDE-1698-BA8C-169888169888";
		protected KDErpButton imgBtn2;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdRefresh;
		protected KDErpButton imgBtnOk;
		protected System.Web.UI.WebControls.Label lblStatus;
		protected System.Web.UI.WebControls.TextBox txtCategoryID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdCategoryID;
		protected System.Web.UI.WebControls.Literal ltScript;
		protected string schemeID;
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(SetSchemeAssign));
			// Read again on every request, including postbacks, because the OK handler depends on
			// it; when the request has no SchemeID it is null and the handler does nothing.
			this.schemeID = base.Request["SchemeID"];
			if (!base.IsPostBack && this.schemeID != null)
			{
				this.txtName.Text = CategorySchemes.GetSchemeName(new Guid(this.schemeID));
			}
		}
		protected override void OnInit(System.EventArgs e)
		{
			this.InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.imgBtnOk.Click += new System.EventHandler(this.imgBtnOk_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
			this.imgBtnOk.Text = HRResource.GetResource("确定", "009020033598");
		}
		private void imgBtnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.schemeID != null)
				{
					CategorySchemes schemes;
					if (CategorySchemes.IsSchemeType(new Guid(this.schemeID)))
					{
						schemes = new CategorySchemes(new Guid(this.schemeID), ObjectState.Existed);
					}
					else
					{
						schemes = new CategorySchemes();
						schemes.ID = Guid.NewGuid();
						schemes.SchemeID = new Guid(this.schemeID);
						// A new record takes its sort code from GetMaxSortCode on the selected
						// category, or on the root ID when no category was chosen.
						schemes.SortCode = CategorySchemes.GetMaxSortCode(this.hdCategoryID.Value != "" ? new Guid(this.hdCategoryID.Value) : new Guid(_rootId));
					}
					if (this.hdCategoryID.Value != "" && !(this.hdCategoryID.Value == Guid.Empty.ToString()))
					{
						schemes.CategoryID = new Guid(this.hdCategoryID.Value);
					}
					else
					{
						schemes.CategoryID = new Guid(_rootId);
					}
					schemes.Save();
					this.hdRefresh.Value = "1";
					this.ltScript.Text = "alert('" + HRResource.GetResource("此方案已成功设置为可分配方案！", "009020035004") + "');window.close();";
				}
			}
			catch
			{
				// Any exception from GUID parsing, loading or saving lands here; the window stays
				// open.
				this.ltScript.Text = "alert('" + HRResource.GetResource("设定个人收藏夹类别失败！", "009020034981") + "');";
			}
		}
	}
}
