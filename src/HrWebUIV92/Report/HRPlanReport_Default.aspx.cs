/*
 * Prepares the yearly human resource planning report page. On first load it records in view state
 * whether the current user is a CC-type user and what the condition query value is. It then sets
 * the statistic type to "Unit" for an "initial" condition, or otherwise takes it from the first
 * '|'-separated part of the schema's advance text held in session. A session key sets the workflow
 * hidden flag. The save link later parses a hidden field into statistic type, unit code and level,
 * and clears the condition.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Report
{
    public class HRPlanReport_Default : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        /// <summary>
        /// Not kept in view state, so it holds a value only in requests where the first-load branch
        /// or lbSave_Click sets it.
        /// </summary>
        protected string _statType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden isInWorkflow;
        protected System.Web.UI.HtmlControls.HtmlInputHidden path;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdCondition;
        protected System.Web.UI.WebControls.LinkButton lbSave;

        /// <summary>
        /// Returns "" when unset, so the ToLower call in Page_Load never meets null.
        /// </summary>
        protected string Condition
        {
            get
            {
                if (this.ViewState["Condition"] != null)
                {
                    return (string)this.ViewState["Condition"];
                }
                return "";
            }
            set
            {
               this.ViewState["Condition"] = value;
            }
        }
        /// <summary>
        /// Stored as the string "1" or "0"; reads as "0" until SetUserType has run.
        /// </summary>
        protected string IsCCUser
        {
            get
            {
                if (this.ViewState["IsCCUser"] != null)
                {
                    return this.ViewState["IsCCUser"].ToString();
                }
                return "0";
            }
            set
            {
                this.ViewState["IsCCUser"] = value;
            }
        }
        private void SetUserType()
        {
            Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user;
            // UserID comes from the base page and must parse as a Guid.
            user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(new Guid(UserID));
            if (user.UserType == Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserTypeEnum.CC)
            {
                IsCCUser = "1";
            }
            else
            {
                IsCCUser = "0";
            }
        }
        protected string UnitCode;
        protected string StatLevel;
        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(HRPlanReport_Default));
            MyBanner1.text = HRResource.GetResource("年度人力资源规划表", "009020034772");
            if (!this.Page.IsPostBack)
            {
                 SetUserType();
                string SessionCondition = Request["condition"];
                // A missing condition becomes "", which is not "initial", so the schema path is
                // taken.
                this.Condition = SessionCondition == null ? "" : SessionCondition;
                // The comparison ignores case, so "Initial" also selects the unit statistic.
                if (this.Condition.ToLower() == "initial")
                {
                    this._statType = "Unit";
                }
                else
                {
                    // Request["Type"] picks which schema content stored in session is read.
                    System.Xml.XmlDocument schemaContentDoc = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                    SchemaContentParser scp = new SchemaContentParser(schemaContentDoc, false);
                    string _statMode = scp.Advance.InnerText;

                    // For example, advance text "Dept|x" gives a statistic type of "Dept".
                    string[] arrStat = _statMode.Split('|');
                    _statType = arrStat[0];
                }
                // Only whether the session key exists matters, not its value.
                if (Session["HRPlanViewInWf"] == null)
                {
                    this.isInWorkflow.Value = "False";
                }
                else
                {
                    this.isInWorkflow.Value = "True";

                }
                
            }
        }

        private void lbSave_Click(object sender, EventArgs e)
        {
            string[] args;
            string temp = this.hdCondition.Value;
            args = temp.Split('|');
            // Needs at least four parts; "Unit|U01|x|2" gives type Unit, unit code U01 and level
            // 2, and the third part is not read. Shorter values leave all three fields unchanged.
            if (args.Length> 3)
            {
                this._statType = args[0];
                this.UnitCode = args[1];
                this.StatLevel = args[3];
            }
            // The condition is cleared after every save click, whether or not the hidden value was
            // parsed.
            this.Condition = "";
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
            this.lbSave.Click += new System.EventHandler(this.lbSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
