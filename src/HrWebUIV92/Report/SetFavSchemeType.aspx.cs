/*
 * Lets a user file a report scheme into a category of their favourites. Page_Load requires the
 * schemaId query value and stops with a client-side alert when it is missing. On the first
 * request, a 36-character id is treated as a GUID and its current name fills txtName. Clicking OK
 * saves a CategorySchemes record for that scheme under the category in the hidden field, either
 * updating the current user's existing record or creating a new one, and writes the outcome as
 * script into ltScript.
 */
namespace HrWebUIV92.Report
{
    using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.Data;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.ERP.Web.UI.WebControls;
    using Kingdee.HR.Base;
    using Kingdee.Web.UI.WebControls;
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class SetFavSchemeType : KDBasePage
    {
        protected KDErpButton imgBtn2;
        protected TextBox txtName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRefresh;
        protected KDErpButton imgBtnOk;
        protected Label lblStatus;
        protected TextBox txtCategoryID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdCategoryID;
        protected System.Web.UI.WebControls.Literal ltScript;

        private const string _rootId = "BDC25650-8BDE-1698-BA8C-169888169888";

        protected string schemeID;
        protected string ownerId;

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(SetFavSchemeType));

            if (Request["schemaId"] == null || Request["schemaId"] == string.Empty)
            {
                // Returning here leaves schemeID and ownerId unset; the emitted script alerts and
                // sends the browser back.
                this.ltScript.Text = "alert('the param of schemaId is null');window.history.back();";
                return;
            }

            this.schemeID = Request["schemaId"].ToString();

            if (Request["ownerId"] == null || Request["ownerId"] == string.Empty)
            {
                // Without an ownerId value, the connection's user id is used.
                this.ownerId = this.ConnectionInfo.UserID;
            }
            else
            {
                this.ownerId = Request["ownerId"].ToString();
            }

            if (!this.IsPostBack)
            {
                // 36 characters is the hyphenated GUID form: 32 hex digits plus 4 hyphens. Ids of
                // any other length skip the name lookup.
                if (this.schemeID != null && this.schemeID.Length == 36)//修改
                {
                    this.txtName.Text = CategorySchemes.GetSchemeName(new Guid(this.schemeID));
                }
            }
        }

        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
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
                if (this.schemeID != null && this.schemeID.Length == 36 
                    && hdCategoryID.Value != "")
                {
                    CategorySchemes sch;
                    // The existence check uses the id of the user looked up by the current login
                    // name, not the ownerId field.
                    string currpersonid = WebUtils.GetCurrentUserName();
                    Guid ownerid;
                    User nu = User.GetUser(currpersonid);
                    ownerid = nu.ID;
                    // When a record for this scheme and user exists, it is loaded and updated.
                    // Otherwise a new one gets a fresh ID, the scheme id and the chosen category's
                    // max sort code.
                    if (CategorySchemes.IsFavSchemeTypeExist(new Guid(this.schemeID), ownerid))
                    {
                        sch = new CategorySchemes(new Guid(this.schemeID), FilterOperator.Equal);
                    }
                    else
                    {
                        sch = new CategorySchemes();
                        sch.ID = System.Guid.NewGuid();
                        sch.SchemeID = new Guid(this.schemeID);
                        sch.SortCode = CategorySchemes.GetMaxSortCode(new Guid(this.hdCategoryID.Value));
                    }

                    // An all-zero hidden value is replaced by the fixed _rootId category.
                    if (hdCategoryID.Value == "" || hdCategoryID.Value == new Guid().ToString())
                    {
                        sch.CategoryID = new Guid(_rootId);
                    }
                    else
                    {
                        sch.CategoryID = new Guid(this.hdCategoryID.Value);
                    }
                    sch.Save();
                    // hdRefresh becomes "1", and the script returns true to the caller and closes
                    // the window.
                    this.hdRefresh.Value = "1";
                    this.ltScript.Text = "pageReturnValue=true;window.close();";
                }
                else
                {
                    // Reached when schemeID is not 36 characters long or no category was chosen;
                    // both cases show the same category-required message.
                    this.ltScript.Text = "alert('" + HRResource.GetResource("请选择所属类别！",
                        "009020035024") + "');";
                    return;
                }
            }
            catch
            {
                this.ltScript.Text = "alert('" + HRResource.GetResource("设定个人收藏夹类别失败！", "009020034981") + "');";
            }
        }

    }
}
