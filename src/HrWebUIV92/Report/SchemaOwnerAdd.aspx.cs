/*
 * Adds an owner to a filter scheme from a dialog page. Page_Load requires a schemaId in the
 * request and throws without one. On first load it stores the permission string in view state,
 * shows the scheme name, and localises the owner-type drop-down and label. Clicking lbSure checks
 * the chosen owner; for type value "0" it also needs a favourites category, records the scheme in
 * that category, and then inserts the owner through SchemaOwnersManager. Every outcome is reported
 * by writing JavaScript into ltscript, and changing the type to any entry but the first hides the
 * category fields and clears earlier choices.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;

namespace HrWebUIV92.Report {
    /// <summary>
    /// SchemaOwnerAdd 的摘要说明。
    /// </summary>
    public class SchemaOwnerAdd : KDBasePage {
        protected KDErpButton btnSure;
        protected KDErpButton btnCancel;
        protected DropDownList ddlType;
        protected TextBox txtOwnerName;
        protected TextBox txtSchemaName;
        protected HtmlInputHidden hdOwnerID;
        protected HtmlInputHidden hdTypeID;
        protected HtmlInputHidden hdUserID;
        protected LinkButton lbSure;
        protected Literal ltscript;
        protected TextBox txtFavTypeName;
        protected Label lbltype;

        /// <summary>
        /// Kept in view state; returns an empty string when nothing has been stored.
        /// </summary>
        protected string RangesCode {
            get {
                if (ViewState["RangesCode"] == null) {
                    return string.Empty;
                }

                return ViewState["RangesCode"].ToString();
            }

            set {
                ViewState["RangesCode"] = value;
            }
        }

        public string ownerId;
        public string schemaId;
        public string emid;

        private void Page_Load(object sender, System.EventArgs e) {
            
            base.PrepareResources(typeof(SchemaOwnerAdd));

            if (Request["schemaId"] == null || Request["schemaId"] == String.Empty) {
                // The scheme ID is needed on every request, postbacks included, so the page fails
                // at once without it.
                throw new Exception("the param of schemaId is null");
            }
            // With no ownerId in the request, the current user's ID is used.
            if (Request["ownerId"] == null || Request["ownerId"] == String.Empty) {
                this.ownerId = this.ConnectionInfo.UserID;
            } else {
                this.ownerId = Request["ownerId"].ToString();
            }
            this.schemaId = Request["schemaId"].ToString();

            if (!IsPostBack) {
                //设置可授权方案类型
                this.RangesCode = WebUtils.GetPermissionCodeString(new Guid("6569CA45-130C-4909-B8AB-5E26FF7C53A2"));

                //给文本框进行赋值
                FilterSchema schema = new FilterSchema(new Guid(this.schemaId));
                this.txtSchemaName.Text = schema.Name;

                // Requires the markup to supply at least three items in this order: employee,
                // position, organisational unit.
                ddlType.Items[0].Text = HRResource.GetResource("员工", "009020034153");
                ddlType.Items[1].Text = HRResource.GetResource("职位", "009020034042");
                ddlType.Items[2].Text = HRResource.GetResource("组织单元", "009020033857");
                lbltype.Text = HRResource.GetResource("个人收藏夹类别：", "009020034982");
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {
            lbSure.Click += new System.EventHandler(this.lbSure_Click);
            ddlType.SelectedIndexChanged += new EventHandler(ddlType_SelectedIndexChanged);
            base.Load += new System.EventHandler(this.Page_Load);
            btnSure.Text = HRResource.GetResource("确定", "009020034896");
            btnCancel.Text = HRResource.GetResource("取消", "009020033877");
        }
        #endregion

        private void lbSure_Click(object sender, System.EventArgs e) {
            //拥有者
            emid = this.hdOwnerID.Value;

            // Nothing is saved until an owner is chosen; the message is shown through the script
            // literal and the handler stops.
            if (this.hdOwnerID.Value == null || this.hdOwnerID.Value == "") {
                ltscript.Text = "alert('" + HRResource.GetResource(" 请先选择拥有者！ ", "009020034976") + "');";
                return;
            }
            // Only owner type "0" needs a favourites category.
            if (ddlType.SelectedValue == "0") {
                if (hdTypeID.Value == string.Empty || hdTypeID.Value == null) {
                    ltscript.Text = "alert('" + HRResource.GetResource("请选择个人收藏夹类别！", "009020034983") + "');";
                    return;
                } else {
                    try {
                        //构建方案查看的
                        CategorySchemes categorySchemes;
                        if (this.schemaId != null) {
                            // If the scheme already has a favourites entry, that record is loaded
                            // and updated. Otherwise a new link is built with a fresh ID and the
                            // next sort code for the chosen category.
                            if (CategorySchemes.IsFavSchemeType(new Guid(this.schemaId))) {
                                categorySchemes = new CategorySchemes(new Guid(this.schemaId), 1);
                            } else {
                                categorySchemes = new CategorySchemes();
                                categorySchemes.ID = System.Guid.NewGuid();
                                categorySchemes.SchemeID = new Guid(this.schemaId);
                                categorySchemes.SortCode = CategorySchemes.GetMaxSortCode(new Guid(this.hdTypeID.Value));
                            }
                            //如果类别为空 类型就是空值
                            if (this.hdTypeID.Value == "" || this.hdTypeID.Value == Guid.Empty.ToString()) {
                                categorySchemes.CategoryID = new Guid("BDC25650-8BDE-1698-BA8C-169888169888");
                            } else {
                                categorySchemes.CategoryID = new Guid(this.hdTypeID.Value);
                            }
                            categorySchemes.Save();
                        }
                    } catch {
                        // Any failure while building or saving the category link stops the
                        // handler, so no owner is inserted.
                        ltscript.Text = "alert('" + HRResource.GetResource("设定个人收藏夹类别失败！", "009020034981") + "');";
                        return;
                    }
                }
            }
            if (WebUtils.CurrentEmployee.ID.Equals(emid)) {
                ltscript.Text = "alert('" + HRResource.GetResource(" 您已经拥有了该方案，请先选择其它拥有者！ ", "009020034977") + "');";
                return;
            }
            //开始保存拥有者
            FilterSchema filterSchema = new FilterSchema(new Guid(this.schemaId));
            //验证该拥有者是否已经存在
            if (SchemaOwnersManager.Instance.IsExistOwner(filterSchema, new Guid(emid)) == true) {
                // A duplicate owner is rejected before Insert is reached.
                ltscript.Text = "alert('" + HRResource.GetResource(" 该拥有者已经存在，请重新选择！ ", "009020034978") + "');";
                return;
            }
            //保存拥有者
            try {
                // The drop-down value is parsed as an integer and stored as the owner type.
                SchemaOwnersManager.Instance.Insert(filterSchema, new Guid(emid), int.Parse(this.ddlType.SelectedValue));
            } catch (Exception E) {
                // The exception message is added to the localised failure text in the alert.
                ltscript.Text = "alert('" + HRResource.GetResource(" 添加拥有者失败！", "009020034979") + E.Message.ToString() + "');";
                return;
            }
            // Sets pageReturnValue to true before the alert and closes the dialog.
            ltscript.Text = "pageReturnValue=true;alert('" + HRResource.GetResource(" 添加拥有者成功！", "009020034980") + "');window.close();";
        }

        private void ddlType_SelectedIndexChanged(System.Object sender, System.EventArgs e) {
            // The first type shows the category fields. Any other type hides them and clears the
            // owner, category and pending script, so earlier choices do not carry over.
            if (ddlType.SelectedIndex == 0) {
                lbltype.Visible = true;
                txtFavTypeName.Visible = true;
            } else {
                ltscript.Text = "";
                hdTypeID.Value = "";
                txtFavTypeName.Text = "";
                hdOwnerID.Value = "";
                txtOwnerName.Text = "";
                txtFavTypeName.Visible = false;
                lbltype.Visible = false;

            }
        }
    }
}
