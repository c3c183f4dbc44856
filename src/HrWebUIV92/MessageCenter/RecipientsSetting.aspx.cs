/*
 * Lists the recipients of one recipient list and adds to it. The list is chosen by Category and
 * OwnerID, which are kept in view state so they survive postbacks and are refreshed from the query
 * string whenever it carries them. dgItemList_GetDataSource supplies the grid with
 * RecipientList.GetRecipient for the current pair. The insert button passes the hidden hdEmIDs
 * value to RecipientList.AddRecipient and rebinds.
 */
namespace HrWebUIV92.MessageCenter
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
    using Kingdee.HR.Base;
    using Kingdee.Web.UI.WebControls;
    using Kingdee.ERP.HRMS.Common;

    public class RecipientsSetting : KDBasePage
    {
        #region 两个数据筷子
        public HtmlInputHidden hdSolutionID;
        /// <summary>
        /// Read as one string on insert; its format is left to AddRecipient.
        /// </summary>
        public HtmlInputHidden hdEmIDs;
        #endregion

        protected LinkButton lbnInsertRecipients;
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        /// <summary>
        /// Defaults to Contact when view state holds no value.
        /// </summary>
        protected RecipientListCategory Category
        {
            get
            {
                return (RecipientListCategory)(this.ViewState["Category"] ?? RecipientListCategory.Contact);
            }
            set
            {
                this.ViewState["Category"] = value;
            }
        }
        /// <summary>
        /// Guid.Empty until an owner has been given.
        /// </summary>
        protected Guid OwnerID
        {
            get
            {
                return (Guid)(this.ViewState["OwnerID"] ?? Guid.Empty);
            }
            set
            {
                this.ViewState["OwnerID"] = value;
            }
        }
        /// <summary>
        /// Empty string when unset; stored as text.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (this.ViewState["RangesCode"] == null) return string.Empty;
                return this.ViewState["RangesCode"].ToString();
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }
        #region Web 窗体设计器生成的代码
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
            this.lbnInsertRecipients.Click += new System.EventHandler(this.lbnInsertRecipients_Click);
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request["Category"]))
            {
                // int.Parse throws on non-numeric text; numbers outside the enum fall back to
                // Contact, so Category=99 gives Contact unless 99 is defined.
                int category = int.Parse(Request["Category"]);
                if (Enum.IsDefined(typeof(RecipientListCategory), category))
                {
                    Category = (RecipientListCategory)category;
                }
                else
                {
                    Category = RecipientListCategory.Contact;
                }
            }
            if (!string.IsNullOrEmpty(Request["OwnerID"]))
            {
             
                // A malformed OwnerID makes the Guid constructor throw; an absent one keeps the
                // view-state value.
                OwnerID = new Guid(Request["OwnerID"]);

            }

            if (!string.IsNullOrEmpty(Request["RangesCode"]))
            {
             
                RangesCode = Request["RangesCode"];

            }

            if (!IsPostBack)
            {
                // Page size and the first binding happen once; later rebinds come from the insert
                // button.
                dgItemList.PageSize = 15;
                dgItemList.DataBind();
            }
        }
        protected DataTable GetDatasource()
        {
            return RecipientList.GetRecipient(Category, OwnerID);
        }

        /// <summary>
        /// Headers are reset each time the grid asks for data, then rows are keyed by FID.
        /// </summary>
        private void dgItemList_GetDataSource(object sender, EventArgs e)
        {
            this.dgItemList.Columns[1].HeaderText =
                HRResource.GetResource("收件人","009020036282");
            this.dgItemList.Columns[2].HeaderText = 
                HRResource.GetResource("职位", "009020033765");
            this.dgItemList.Columns[3].HeaderText =
                HRResource.GetResource("电子邮箱", "009020053744");

            dgItemList.DataSource = GetDatasource();
            dgItemList.DataKeyField = "FID";

        }

        private void lbnInsertRecipients_Click(object sender, EventArgs e)
        {
            string ids = hdEmIDs.Value;
            // Nothing is added when no IDs were chosen.
            if (ids == string.Empty) return;
            RecipientList.AddRecipient(Category, OwnerID, ids);
            dgItemList.DataBind();
        }
    }
}
