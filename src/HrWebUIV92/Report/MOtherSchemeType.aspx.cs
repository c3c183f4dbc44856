/*
 * Lets the current user choose another user whose personal favorite-scheme categories are to be
 * maintained. On first load it stores a permission code string in view state through RangesCode.
 * When the confirm link is clicked, it checks that a user ID has been chosen in a hidden field and
 * writes a script into a literal. The script either shows an alert asking for a user to be chosen
 * or redirects to MySchemeFrameset.aspx, carrying the user ID and the category type ID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.HR.Base;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
namespace HrWebUIV92.Report
{
	/// <summary>
	/// MOtherSchemeType 的摘要说明。
	/// </summary>
	public class MOtherSchemeType : KDBasePage
    {
        protected KDErpButton btnSure;
        protected KDErpButton btnCancel;
        protected TextBox txtUserName;
        protected HtmlInputHidden hdUserID;
        protected LinkButton lbSure;
        protected Literal ltscript;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            PrepareResources(typeof(MOtherSchemeType));
            if (!IsPostBack)
            {
                             
                // Computed only on first load; view state carries it through later postbacks.
                RangesCode = WebUtils.GetPermissionCodeString(new Guid("6569CA45-130C-4909-B8AB-5E26FF7C53A2"));               
            }
		}

        /// <summary>
        /// Reads as an empty string until a value has been stored.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                return this.ViewState["RangesCode"].ToString();
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.lbSure.Click += new System.EventHandler(this.lbSure_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            btnSure.Text = HRResource.GetResource("确定", "009020034896");
            btnCancel.Text = HRResource.GetResource("取消", "009020033877");
        }

        private void lbSure_Click(object sender, System.EventArgs e)
        {
            string strPaClsTypeID;
            // A missing or empty PaClsTypeID becomes "0".
            if (Request["PaClsTypeID"] == null || Request["PaClsTypeID"].ToString() == "")
            {
                strPaClsTypeID = "0";
            }
            else
            {
                strPaClsTypeID = Request["PaClsTypeID"].ToString().Trim();
            }

            // With no user chosen, only the alert script is emitted and no redirect happens.
            if (hdUserID.Value == string.Empty || hdUserID.Value == null)
            {
                ltscript.Text = "alert('" + HRResource.GetResource("要维护其它用户的个人收藏夹类别，必须先选择要维护的用户！", "009020034894") + "');";
                return;
            }
            
            string strScheUserID = hdUserID.Value.ToString().Trim();

            // Each value is URL-escaped first and then JavaScript-string encoded, so it fits the
            // query string inside the single-quoted script literal.
            ltscript.Text = "location.href = 'MySchemeFrameset.aspx?emid=" + HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(strScheUserID)) + "&PaClsTypeID=" + HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(strPaClsTypeID)) + "';";
        }
	}
}
