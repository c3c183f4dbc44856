/*
 * Code-behind for a page with a required name text box that stores query-string settings across
 * postbacks. Page_Load picks the banner and title text from the GroupType query value on every
 * request. On the first request only, it copies type, GroupType and IsShowDetail into
 * ViewState-backed properties, builds FItemClassKey from them, and sets the validator message.
 * OnInit attaches Page_Load to the Load event.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.Public
{
    public class F7Schema : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.WebControls.TextBox txtSchemaname;
        protected System.Web.UI.WebControls.Literal lbscript;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected string title = "";
        /// <summary>
        /// Backed by ViewState, so a value set on the first request survives postbacks; it reads
        /// "F7" until set.
        /// </summary>
        public string Type
        {
            get
            {
                if (this.ViewState["Type"] != null)
                {
                    return this.ViewState["Type"].ToString();
                }
                return "F7";
            }
            set
            {
                this.ViewState["Type"] = value;
            }
        }
        /// <summary>
        /// Reads "Schema" until a non-empty GroupType query value is stored.
        /// </summary>
        public string GroupType
        {
            get
            {
                if (this.ViewState["GroupType"] != null)
                {
                    return this.ViewState["GroupType"].ToString();
                }
                return "Schema";
            }
            set { this.ViewState["GroupType"] = value; }
        }

        /// <summary>
        /// Holds the key built in Page_Load; before that it reads the fallback "F7".
        /// </summary>
        public string FItemClassKey
        {
            get
            {
                if (this.ViewState["FItemClassKey"] != null)
                {
                    return this.ViewState["FItemClassKey"].ToString();
                }
                return "F7";
            }
            set { this.ViewState["FItemClassKey"] = value; }
        }
        protected bool IsShowDetail
        {
            get
            {
                if (this.ViewState["IsShowDetail"] != null)
                {
                    // bool.Parse throws on any stored text other than "True" or "False".
                    return bool.Parse(this.ViewState["IsShowDetail"].ToString());
                }
                return false;
            }
            set
            {
                this.ViewState["IsShowDetail"] = value;
            }
        }
        private void Page_Load(object sender, EventArgs e)
        {
            this.PrepareResources(typeof(F7Schema));
            // Checked on every load, postbacks included, against the raw query string rather than
            // the stored GroupType; only an exact, case-sensitive "Schema" takes the first branch.
            if (Request["GroupType"] != null && Request["GroupType"] == "Schema")
            {
                this.MyBanner1.text = HRResource.GetResource("添加到收藏夹", "009020035563");
                this.title = HRResource.GetResource("添加到收藏夹", "009020035563");
            }
            else
            {
                this.MyBanner1.text = HRResource.GetResource("添加到群组", "009020035565");
                this.title = HRResource.GetResource("添加到群组", "009020035565");
            }
            if (!IsPostBack)
            {
                if (Request["type"] != null && Request["type"] != string.Empty)
                {
                    this.Type = Request["type"];
                }
                if (Request["GroupType"] != null && Request["GroupType"] != string.Empty)
                {
                    this.GroupType = Request["GroupType"];
                }

                if (Request["IsShowDetail"] != null && Request["IsShowDetail"] != string.Empty)
                {
                    // bool.Parse accepts only "true" or "false" in any letter case and throws
                    // FormatException otherwise.
                    IsShowDetail = bool.Parse(Request["IsShowDetail"]);
                }

                // With ?type=Emp and no GroupType this gives "Emp_F7_Schema"; with neither it
                // gives "F7_F7_Schema".
                this.FItemClassKey = this.Type + "_F7_" + this.GroupType;
                this.RequiredFieldValidator1.ErrorMessage = HRResource.GetResource("名称不能为空", "009020035572");
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Registers Page_Load before the base class raises Init, so it is in place when Load
            // fires.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
