/*
 * Code-behind for a dialog page that creates, edits or copies a warning rule ("PreviseRule") and
 * the filter schema that goes with it. On first load, init_page reads the query-string Mode and
 * fills the form. It uses the project ID, the optional existing rule and the logged-in user's
 * permission range. Page state that must survive postbacks is kept in view state through the
 * properties below. On save, lbSave_click picks the same mode again. SchemaSave first creates,
 * updates or drops the schema from hidden-field data, then the matching PreviseRule.Create or
 * Update overload is called, and a script closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.HR.Base;

namespace HrWebUIV92.MessageCenter
{
    public class PreviseRuleCreate1 : KDBasePage
    {
        /// <summary>
        /// Shows the selected unit names joined with "\r"; the matching IDs go into hdUnitIds,
        /// joined with "~".
        /// </summary>
        protected KDTextBox txtUnits;
        /// <summary>
        /// Shows recipient employee names joined with "\r"; the matching IDs go into
        /// hdRecipientIds, joined with "~", and are passed to Create/Update as one string.
        /// </summary>
        protected KDTextBox txtRecipients;
        protected KDTextBox txtName;
        protected KDTextBox txtComment;
        /// <summary>
        /// The number part of the "ahead of" setting; its unit index comes from
        /// ddlAheadPreviseUnit. On save it goes through ToString and int.Parse.
        /// </summary>
        protected KDUpDown txtAheadDays;
        protected KDUpDown txtStatisticFrequency;
        protected KDTextBox txtCertificates;
        protected KDTextBox txtAccessories;
        protected System.Web.UI.WebControls.CheckBox cbxIsSendParty;
        protected System.Web.UI.WebControls.CheckBox IsShowEngOrNickName;
        /// <summary>
        /// Holds the start date as a short date string: today on a new rule, the stored
        /// StartDateTime on edit. It is read back with DateTime.Parse on save.
        /// </summary>
        protected HtmlInputHidden hdStartDateTime;
        protected HtmlInputHidden hdRecipientIds;
        protected HtmlInputHidden hdUnitIds;
        /// <summary>
        /// Holds one attachment GUID as a string, or is empty. Save_Add and Save_Edit turn it into
        /// Guid.Empty when empty.
        /// </summary>
        protected HtmlInputHidden hdAccessoryIDs;
        protected System.Web.UI.WebControls.LinkButton lbSave;
        protected System.Web.UI.WebControls.Literal ltscript;
        /// <summary>
        /// Certificate class IDs joined with "~", filled from the rule's CertificateClass pairs. It
        /// is passed only in the certificate-project branch.
        /// </summary>
        protected HtmlInputHidden hdCertificateIds;
        protected HtmlTable mainTable;
        protected KDTextBox txtTitle;
        protected KDTextBox txtBody;
        protected KDTextBox txtSender;
        /// <summary>
        /// Sender GUID string. It is loaded only when the rule sends to the party and has a sender;
        /// otherwise save uses Guid.Empty.
        /// </summary>
        protected HtmlInputHidden hdSenderId;
        protected System.Web.UI.WebControls.LinkButton lbDelete;
        /// <summary>
        /// ID of the filter schema tied to the rule. SchemaSave may replace it with a new ID or
        /// clear it, and the save methods read it after that.
        /// </summary>
        protected HtmlInputHidden hdSchemaID;
        protected HtmlInputHidden hdProjectXml;
        protected HtmlInputHidden hdWhereID;
        protected HtmlInputHidden hdRelationID;
        /// <summary>
        /// Holds the condition text split on '$'. An empty first part means "no condition". Create
        /// and Edit also read the second and third parts, so when the first part is set the value
        /// needs at least three parts.
        /// </summary>
        protected HtmlInputHidden constr;
        /// <summary>
        /// These five hidden fields carry URL-encoded pieces of the schema (columns, sort, where,
        /// advanced condition, statistic mode). CreateSchemaContent decodes them.
        /// </summary>
        protected HtmlInputHidden hdSchemaSelect;
        protected HtmlInputHidden hdSchemaSort;
        protected HtmlInputHidden hdSchemaWhere;
        protected HtmlInputHidden hdSchemaAdvance;
        protected HtmlInputHidden hdSchemaStatMode;
        protected System.Web.UI.WebControls.RadioButton rbnRetireDatePrevise;
        protected System.Web.UI.WebControls.RadioButton rbnRetireAgePrevise;
        protected KDUpDown txtAgeValue;
        /// <summary>
        /// The three unit drop-downs are filled in Init_ddlPreviseUnit with values "0" to "4" in
        /// index order. That lets edit mode set SelectedIndex straight from the stored int, and
        /// lets save parse Value as the same int.
        /// </summary>
        protected KDDropDownList ddlAheadPreviseUnit;
        protected KDDropDownList ddlFreqPreviseUnit;
        /// <summary>
        /// Filled only when the query string has agePrevise=true. Its values "0", "1" and "2" stand
        /// for "=", "&gt;=" and "&gt;".
        /// </summary>
        protected KDDropDownList ddlRetireRelation;
        /// <summary>
        /// Plain fields, not view state: they are set only during first-load initialisation and are
        /// false again on every postback.
        /// </summary>
        protected bool showRetireAgePreviseSetting;
        protected bool showBirthdayPreviseSetting;
        protected KDTextBox txtOwnerUnitCode;
        /// <summary>
        /// Owner unit codes sent to Create/Update as one string. It is either the RangesCode string
        /// from Init_DefaultUnit or codes joined with "," from Init_OwnerUnit.
        /// </summary>
        protected HtmlInputHidden hdOwnerUnitCode;
        /// <summary>
        /// The date span number; Save_Add and Save_Edit parse it into nFlag. Its unit index comes
        /// from ddlDateSpan and is parsed into step.
        /// </summary>
        protected KDUpDown txtDateSpan;
        protected KDDropDownList ddlDateSpan;
        /// <summary>
        /// The tab captions are set by index in init_Add_page. Only odd item positions get text.
        /// </summary>
        protected KDTabStrip tbsSelect;
        protected System.Web.UI.WebControls.Label lbmessage;
        protected KDErpButton btnOk;
        protected KDErpButton btnCancel;

        /// <summary>
        /// 机构范围
        /// </summary>
        protected string RangesCode
        {
            // Returns an empty string until init_Add_page stores the permission code string. View
            // state keeps it across postbacks.
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return this.ViewState["RangesCode"].ToString();
                }
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }

        protected string Mode
        {
            // Holds the lower-cased, trimmed query-string mode. lbSave_click runs on a postback
            // where the query string is not re-read, and it relies on this view-state copy to pick
            // the same add/edit/copy path.
            get
            {
                if (this.ViewState["Mode"] == null)
                {
                    return String.Empty;
                }

                else
                {
                    return this.ViewState["Mode"].ToString();
                }
            }
            set
            {
                this.ViewState["Mode"] = value;
            }
        }

        /// <summary>
        /// 处理是否选择了认证类预警项目
        /// </summary>
        protected string IsCertificate
        {
            // Only ever set to "true", for the certificate project; otherwise it stays an empty
            // string.
            get
            {
                if (this.ViewState["IsCertificate"] == null)
                {
                    return String.Empty;
                }
                else
                {
                    return this.ViewState["IsCertificate"].ToString();
                }
            }
            set
            {
                this.ViewState["IsCertificate"] = value;
            }
        }
        /// <summary>
        /// 选择的预警项目
        /// </summary>
        protected Guid ProjectId
        {
            // Stored as a Guid but read back by parsing its string form. An empty or missing entry
            // gives Guid.Empty, which Create uses to fall back to the generic schema name.
            get
            {
                if (this.ViewState["ProjectId"] != null
                    && this.ViewState["ProjectId"].ToString() != string.Empty)
                {
                    // Guid.ToString gives lower-case hex, which is why every comparison against
                    // the upper-case project literals calls ToUpper first.
                    return new Guid(this.ViewState["ProjectId"].ToString());
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                this.ViewState["ProjectId"] = value;
            }
        }

        /// <summary>
        /// 创建者ID
        /// </summary>
        protected Guid UserId
        {
            // Read-only: on first access it caches the current user's ID in view state, so later
            // requests reuse the same ID. Create passes it as the schema owner.
            get
            {
                if (this.ViewState["UserId"] != null)
                {
                    return new Guid(this.ViewState["UserId"].ToString());
                }
                else
                {
                    Guid id = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser.ID;
                    this.ViewState["UserId"] = id;
                    return id;
                }
            }
        }

        /// <summary>
        /// 要修改预警规则的ID
        /// </summary>
        protected Guid PreviseRuleID
        {

            // Empty on add; set from the query string in init_Edit_page. Save_Edit reloads the
            // rule by this ID on postback.
            get
            {
                if (this.ViewState["PreviseRuleID"] != null
                    && this.ViewState["PreviseRuleID"].ToString() != string.Empty)
                {
                    return new Guid(this.ViewState["PreviseRuleID"].ToString());
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                this.ViewState["PreviseRuleID"] = value;
            }
        }

        /// <summary>
        /// Runs on every request: it loads the page's resources and sets localised captions and
        /// styling on the option controls and buttons. It also clears ltscript, so the close script
        /// appears only on the response where a save finished.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(PreviseRuleCreate1));
            ltscript.Text = "";
            rbnRetireDatePrevise.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("离退休日期预警", "009020036502");
            rbnRetireDatePrevise.Font.Underline = true;
            rbnRetireDatePrevise.ForeColor = System.Drawing.Color.FromName("00479D");
            rbnRetireAgePrevise.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("离退休年龄预警", "009020036503");
            rbnRetireAgePrevise.Font.Underline = true;
            rbnRetireAgePrevise.ForeColor = System.Drawing.Color.FromName("00479D");
            cbxIsSendParty.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("发送给当事人", "009020036350");
            cbxIsSendParty.Font.Underline = true;
            cbxIsSendParty.ForeColor = System.Drawing.Color.FromName("00479D");
            IsShowEngOrNickName.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("生日祝福邮件中显示英文名或者昵称", "009020036519");
            IsShowEngOrNickName.Font.Underline = true;
            IsShowEngOrNickName.ForeColor = System.Drawing.Color.FromName("00479D");

            btnOk.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
            btnCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
            // Form fields are filled only on the first GET. On postback the posted values and view
            // state are kept, so the user's edits are not overwritten before lbSave_click reads
            // them.
            if (!base.IsPostBack)
            {
                init_page();
            }
        }

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent must run before base.OnInit so the Load and Click handlers are
        /// attached before those events fire.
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
            this.lbSave.Click += new System.EventHandler(this.lbSave_click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.ID = "PreviseRuleCreate1";
        }

        #endregion

        /// <summary>
        /// Request lookups are case-insensitive, so "Mode" and "mode" read the same value. A
        /// missing mode leaves Mode empty, and the default branch still builds an add page.
        /// </summary>
        private void init_page()
        {
            if (Request["Mode"] != null
                && Request["mode"] != string.Empty)
            {
                Mode = Request["Mode"].ToLower().Trim();
            }

            // Example: ?Mode=Edit becomes "edit" and runs init_Edit_page. Any other or missing
            // value falls to init_Add_page, the same as "add".
            switch (Mode)
            {
                case "add":
                    init_Add_page();
                    break;
                case "edit":
                    init_Edit_page();
                    break;
                case "copy":
                    init_Copy_page();
                    break;
                default:
                    init_Add_page();
                    break;
            }

        }

        /// <summary>
        /// 初始化默认的机构
        /// </summary>
        private void Init_DefaultUnit()
        {
            // GetUnitByRangeCodes returns rows with a Name column. With rows "A" and "B", the text
            // box shows "A\rB". The whole RangesCode string is then appended to the hidden field
            // in one piece, not per row.
            DataTable dtUnits = new DataTable();
            dtUnits = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetUnitByRangeCodes(RangesCode);
            if (dtUnits != null
                && dtUnits.Rows.Count > 0)
            {
                for (int i = 0; i < dtUnits.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        txtOwnerUnitCode.Text = dtUnits.Rows[i]["Name"].ToString();
                    }
                    else
                    {
                        txtOwnerUnitCode.Text += "\r" + dtUnits.Rows[i]["Name"].ToString();
                    }
                }
                hdOwnerUnitCode.Value += RangesCode;
            }
        }
        /// <summary>
        /// Shared base for all three modes: init_Edit_page and so init_Copy_page call it first. A
        /// missing ProjectID throws, and a malformed one makes new Guid throw a FormatException.
        /// </summary>
        private void init_Add_page()
        {
            if (Request["ProjectID"] != null
                && Request["ProjectID"] != string.Empty)
            {
                ProjectId = new Guid(Request["ProjectID"]);
            }
            else
            {
                throw new Exception("ProjectID is null");
            }

            // Per the inline comments, these four IDs are the birthday projects. They turn on the
            // birthday-only setting that Save_Add and Save_Edit pass on as IsShowEngOrNickName.
            switch (ProjectId.ToString().ToUpper())
            {
                case "0F026F0D-704C-434E-B76C-1083362EA8F9"://生日祝福
                case "0501D831-D105-44E2-A129-17C2693C2481":
                case "AF6453FD-5FD4-43B7-8047-DD39D2E23DC3":
                case "95E33B6B-8117-4067-B728-EC9546C84B56": //生日祝福 测试
                    showBirthdayPreviseSetting = true;
                    break;
                default:
                    showBirthdayPreviseSetting = false;
                    break;
            }
          
            // The permission code string for this fixed function ID becomes the organisation range
            // for the default owner units.
            RangesCode = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCodeString(new Guid("2F980784-4DC4-4570-8034-80030DA9602E"));
            // Default owner units are filled here only in "add" mode. Edit and copy fill them from
            // the stored rule instead, and an empty Mode gets no default units.
            if (Mode == "add")
            {
                Init_DefaultUnit();
            }

            this.hdStartDateTime.Value = DateTime.Now.ToShortDateString();

            // The resource returns captions separated by "|". The five-entry default writes items
            // 1, 3, 5, 7 and 9. A translation with more entries than the strip has odd slots would
            // index past the end.
            string tabText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("说明|名称|接收人|职员范围|条件", "009020036511");
            string[] tabName = tabText.Split('|');
            for (int i = 0; i < tabName.Length; i++)
            {
                tbsSelect.Items[i * 2 + 1].Text = tabName[i];
            }

            // The certificate project is the only one that sets IsCertificate here, and the edit
            // and save paths check the same ID.
            if (ProjectId.ToString().ToUpper() == "C5E30888-D1F0-4372-9688-7435598B7B11")
            {
                IsCertificate = "true";
            }
            // The retire relation list is filled only for age-warning pages. Both the edit branch
            // that sets its SelectedIndex and the save branch that reads its Value depend on this.
            if (Request.Params["agePrevise"] != null && Request.Params["agePrevise"].ToString() != string.Empty && Request["agePrevise"].ToString() == "true")
            {
                showRetireAgePreviseSetting = true;
                Init_ddlRetireRelation();
            }
            // The unit lists are always filled here, before init_Edit_page sets their
            // SelectedIndex from the stored rule.
            Init_ddlPreviseUnit();

        }

        /// <summary>
        /// init_Add_page runs first so that ProjectId, the range code and every drop-down's items
        /// exist before the stored rule's values are copied onto them.
        /// </summary>
        private void init_Edit_page()
        {
            init_Add_page();

            if (Request["PreviseRuleID"] != null
                && Request["PreviseRuleID"] != string.Empty)
            {
                PreviseRuleID = new Guid(Request["PreviseRuleID"]);
            }
            else
            {
                throw new Exception("PreviseRuleID is null");
            }

            // A malformed SchemaId makes new Guid throw. An all-zero GUID is treated the same as
            // no schema and leaves the hidden field empty.
            if (Request["SchemaId"] != null
                && Request["SchemaId"] != string.Empty
                && new Guid(Request["SchemaId"]) != Guid.Empty)
            {
                hdSchemaID.Value = Request["SchemaId"];
            }
            else
            {
                hdSchemaID.Value = "";
            }

            PreviseRule previse = PreviseRule.GetPreviseRule(PreviseRuleID);
            // Owner units stored on the rule win. A rule with no OwnertUnitCodes rows falls back
            // to the permission-range defaults.
            if (previse.OwnertUnitCodes != null && previse.OwnertUnitCodes.Rows.Count > 0)
            {
                Init_OwnerUnit(previse.OwnertUnitCodes);
            }
            else
            {
                Init_DefaultUnit();
            }
            txtName.Text = previse.Name;
            txtComment.Text = previse.Comment;

            cbxIsSendParty.Checked = previse.IsSendParty;
            IsShowEngOrNickName.Checked = previse.IsShowEngOrNickName;
            Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnitCollection uc = previse.Units;

            // The loop joins names with "\r" for display and IDs with "~" for saving. The empty
            // check picks out the first item, so no leading separator is written.
            for (int i = 0; i < uc.Count; i++)
            {
                if (hdUnitIds.Value == null || hdUnitIds.Value == string.Empty)
                {
                    hdUnitIds.Value = uc[i].ID.ToString();
                }
                else
                {
                    hdUnitIds.Value += "~" + uc[i].ID.ToString();
                }
                if (txtUnits.Text == null || txtUnits.Text == string.Empty)
                {
                    txtUnits.Text = uc[i].Name;
                }
                else
                {
                    txtUnits.Text += "\r" + uc[i].Name;
                }
            }

            // The recipient ID written is the user's Owner ID, not the user record's own ID, and
            // the display text is EmployeeName. A null collection leaves both fields empty.
            Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserCollection users = previse.Recipients;
            if (users != null)
                for (int i = 0; i < users.Count; i++)
                {
                    if (hdRecipientIds.Value == null || hdRecipientIds.Value == string.Empty)
                    {
                        hdRecipientIds.Value = users[i].Owner.ID.ToString();
                    }
                    else
                    {
                        hdRecipientIds.Value += "~" + users[i].Owner.ID.ToString();
                    }
                    if (txtRecipients.Text == null || txtRecipients.Text == string.Empty)
                    {
                        txtRecipients.Text = users[i].EmployeeName;
                    }
                    else
                    {
                        txtRecipients.Text += "\r" + users[i].EmployeeName;
                    }
                }

            // Only for age-warning pages: a rule not marked IsWorkFlow is shown as an age warning
            // with its stored age and relation index. A workflow rule selects the retire-date
            // option instead.
            if (Request.Params["agePrevise"] != null
                   && Request.Params["agePrevise"].ToString() != string.Empty
                   && Request["agePrevise"].ToString() == "true")
            {
                if (!previse.IsWorkFlow)
                {
                   
                    rbnRetireAgePrevise.Checked = true;
                    txtAgeValue.Value = float.Parse(previse.RetirePreviseAge.ToString());
                    ddlRetireRelation.SelectedIndex = previse.AgeRelation;
                }
                else
                {
                    rbnRetireDatePrevise.Checked = true;
                }
            }

            // Sender, subject, body and attachment are loaded only when the rule sends to the
            // party. If Accessory.GetInstance returns null, the attachment name box is left empty.
            if (cbxIsSendParty.Checked)
            {
                if (previse.Sender != null)
                {
                    this.hdSenderId.Value = previse.SenderID.ToString();
                    this.txtSender.Text = previse.Sender;
                }
                this.txtTitle.Text = previse.PartySbject;
                this.txtBody.Text = previse.PartyBody;
                hdAccessoryIDs.Value = previse.AttachmentID.ToString();
                Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Accessory accInstance = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Accessory.GetInstance(previse.AttachmentID);
                txtAccessories.Text = accInstance == null ? "" : accInstance.Name;
            }
            //如果项目为11种类认证，则显示证书面板
            if (ProjectId.ToString().ToUpper() == "C5E30888-D1F0-4372-9688-7435598B7B11")
            {
                IsCertificate = "true";
                // Each pair holds the certificate name in First and its ID in Second. They are
                // joined with "\r" for display and "~" for the hidden ID list, which save passes
                // back.
                foreach (System.Web.UI.Pair p in previse.CertificateClass)
                {
                    if (txtCertificates.Text == null || txtCertificates.Text == "")
                    {
                        txtCertificates.Text = p.First.ToString();
                    }
                    else
                    {
                        txtCertificates.Text += "\r" + p.First.ToString();
                    }

                    if (hdCertificateIds.Value == null || hdCertificateIds.Value == "")
                    {
                        hdCertificateIds.Value = p.Second.ToString();
                    }
                    else
                    {
                        hdCertificateIds.Value += "~" + p.Second.ToString();
                    }
                }

            }


            // Numbers are converted through their string form into the float Value of the up-down
            // controls. Save turns them back with int.Parse, so a whole number like 3 round-trips
            // as "3".
            txtAheadDays.Value = float.Parse(previse.AheadOfNum.ToString());
            txtStatisticFrequency.Value = float.Parse(previse.StatisticFrequency.ToString());
            txtDateSpan.Value = float.Parse(previse.Range.ToString());
            hdStartDateTime.Value = previse.StartDateTime.ToShortDateString();

            // Direct index use assumes each stored unit int is 0 to 4, matching the item order
            // added in Init_ddlPreviseUnit.
            ddlAheadPreviseUnit.SelectedIndex = previse.AheadPreviseUnit;
            ddlFreqPreviseUnit.SelectedIndex = previse.FreqPreviseUnit;
            ddlDateSpan.SelectedIndex = previse.RangePreviseUnit;

        }

        /// <summary>
        /// Loads the source rule like edit, then replaces the name with GetCopyRuleName. Saving in
        /// "copy" mode goes through Save_Add, so a new rule is created and the source is left as it
        /// was.
        /// </summary>
        private void init_Copy_page()
        {
            init_Edit_page();
            txtName.Text = PreviseRule.GetCopyRuleName(txtName.Text);
        }
        /// <summary>
        /// Runs on postback, after Page_Load has cleared ltscript. Mode comes from view state, so
        /// the save path matches the mode chosen on first load.
        /// </summary>
        private void lbSave_click(object sender, System.EventArgs e)
        {
            switch (Mode)
            {
                case "add":
                    Save_Add();
                    break;
                case "edit":
                    Save_Edit();
                    break;
                case "copy":
                    Save_Copy();
                    break;
                default:
                    Save_Add();
                    break;
            }
        }

        /// <summary>
        /// Creates the rule. These int.Parse and Guid conversions, and SchemaSave, run before the
        /// try block, so their exceptions are not sent to the error page. A date span value of 2.5
        /// becomes "2.5", and int.Parse on it throws a FormatException.
        /// </summary>
        private void Save_Add()
        {
            int nFlag;
            int step;
            string ownerUnitCodes;

            nFlag = int.Parse(txtDateSpan.Value.ToString());
            step = int.Parse(ddlDateSpan.Value);
            ownerUnitCodes = hdOwnerUnitCode.Value;

            Guid gAttachmentID = Guid.Empty;
            if (hdAccessoryIDs != null && hdAccessoryIDs.Value != "")
            {
                gAttachmentID = new Guid(hdAccessoryIDs.Value);
            }
            Guid sender = Guid.Empty;
            if (hdSenderId != null && hdSenderId.Value != "")
            {
                sender = new Guid(hdSenderId.Value);
            }

            Guid schemaId = Guid.Empty;
            // SchemaSave runs first because it may create, replace or clear hdSchemaID. The ID
            // read right after it is the one stored on the new rule; if no condition was entered
            // it is Guid.Empty.
            SchemaSave();
            if (hdSchemaID.Value != null && hdSchemaID.Value != "")
            {
                schemaId = new Guid(hdSchemaID.Value);
            }

            try
            {
                //如果项目为11种类认证，则创建时包含证书
                if (ProjectId.ToString().ToUpper() == "C5E30888-D1F0-4372-9688-7435598B7B11")
                {
                    //创建证书类预警规则
                    PreviseRule.Create(ProjectId
                                            , txtName.Text
                                            , txtComment.Text
                                            , hdUnitIds.Value
                                            , hdRecipientIds.Value
                                            , hdCertificateIds.Value
                                            , cbxIsSendParty.Checked
                                            , int.Parse(txtAheadDays.Value.ToString())
                                            , int.Parse(txtStatisticFrequency.Value.ToString())
                                            , DateTime.Parse(hdStartDateTime.Value)
                                            , gAttachmentID
                                            , txtTitle.Text
                                            , txtBody.Text
                                            , schemaId
                                            , sender
                                            , int.Parse(ddlAheadPreviseUnit.Value)
                                            , int.Parse(ddlFreqPreviseUnit.Value)
                                            , nFlag
                                            , step
                                            , ownerUnitCodes
                        );
                }
                else if (ProjectId.ToString().ToUpper() == "49147766-3FAA-4574-BFD7-43379E692E98" && rbnRetireAgePrevise.Checked)
                {
                    //离退休年龄预警规则
                    PreviseRule.Create(ProjectId
                                            , txtName.Text
                                            , txtComment.Text
                                            , hdUnitIds.Value
                                            , hdRecipientIds.Value
                                            , cbxIsSendParty.Checked
                                            , int.Parse(txtAheadDays.Value.ToString())
                                            , int.Parse(txtStatisticFrequency.Value.ToString())
                                            , DateTime.Parse(hdStartDateTime.Value)
                                            , gAttachmentID
                                            , txtTitle.Text
                                            , txtBody.Text
                                            , schemaId
                                            , false//保存时，需要设置“工作流邮件”为否
                                            , int.Parse(txtAgeValue.Value.ToString())
                                            , sender
                                            , int.Parse(ddlAheadPreviseUnit.Value)
                                            , int.Parse(ddlFreqPreviseUnit.Value)
                                            , int.Parse(ddlRetireRelation.Value)
                                            , nFlag
                                            , step
                                            , ownerUnitCodes
                        );
                }
                else if (ProjectId.ToString().ToUpper() == "0F026F0D-704C-434E-B76C-1083362EA8F9"//生日祝福
                    || ProjectId.ToString().ToUpper() == "0501D831-D105-44E2-A129-17C2693C2481"
                    || ProjectId.ToString().ToUpper() == "AF6453FD-5FD4-43B7-8047-DD39D2E23DC3"
                     || ProjectId.ToString().ToUpper() == "95E33B6B-8117-4067-B728-EC9546C84B56") //生日祝福 测试
                {
                    //生日祝福
                    PreviseRule.Create(ProjectId
                                            , txtName.Text
                                            , txtComment.Text
                                            , hdUnitIds.Value
                                            , hdRecipientIds.Value
                                            , cbxIsSendParty.Checked
                                            , int.Parse(txtAheadDays.Value.ToString())
                                            , int.Parse(txtStatisticFrequency.Value.ToString())
                                            , DateTime.Parse(hdStartDateTime.Value)
                                            , gAttachmentID
                                            , txtTitle.Text
                                            , txtBody.Text
                                            , schemaId
                                            , sender
                                            , int.Parse(ddlAheadPreviseUnit.Value)
                                            , int.Parse(ddlFreqPreviseUnit.Value)
                                            , nFlag
                                            , step
                                            , ownerUnitCodes
                                            , IsShowEngOrNickName.Checked
                        );
                }
                else
                {
                    //创建普通预警规则
                    PreviseRule.Create(ProjectId
                                            , txtName.Text
                                            , txtComment.Text
                                            , hdUnitIds.Value
                                            , hdRecipientIds.Value
                                            , cbxIsSendParty.Checked
                                            , int.Parse(txtAheadDays.Value.ToString())
                                            , int.Parse(txtStatisticFrequency.Value.ToString())
                                            , DateTime.Parse(hdStartDateTime.Value)
                                            , gAttachmentID
                                            , txtTitle.Text
                                            , txtBody.Text
                                            , schemaId
                                            , sender
                                            , int.Parse(ddlAheadPreviseUnit.Value)
                                            , int.Parse(ddlFreqPreviseUnit.Value)
                                            , nFlag
                                            , step
                                            , ownerUnitCodes
                        );
                }
            }
            catch (Exception ex)
            {
                // Title and exception message are each URL-encoded and joined with "~" into one
                // ErrMsg parameter. Server.Transfer ends this request, so the close script below
                // is set only after a successful Create.
                string errTitle = Server.UrlEncode(Kingdee.ERP.HRMS.Common.HRResource.GetResource("创建预警规则失败！", "009020036497"));
                string errMsg = Server.UrlEncode(ex.Message.ToString());
                string url = "../ErrHandle/HumanSystemError.aspx?ErrMsg=" + errTitle
                    + "~" + errMsg;
                Server.Transfer(url);
            }
            // Sets a script that returns true to the opener and closes the dialog window.
            ltscript.Text = "window.returnValue=true;window.close();";
        }

        /// <summary>
        /// Same input handling as Save_Add, but it updates the rule loaded by PreviseRuleID. The
        /// schema ID is set on the rule object before Update. The Update overloads take no project
        /// ID, and the branch is still chosen by ProjectId.
        /// </summary>
        private void Save_Edit()
        {
            Guid id = Guid.Empty;
            int nFlag;
            int step;
            string ownerUnitCodes;
            nFlag = int.Parse(txtDateSpan.Value.ToString());
            step = int.Parse(ddlDateSpan.Value);
            ownerUnitCodes = hdOwnerUnitCode.Value;
            if (hdAccessoryIDs != null && hdAccessoryIDs.Value != "")
            {
                id = new Guid(hdAccessoryIDs.Value);
            }
            Guid sender = Guid.Empty;
            if (hdSenderId != null && hdSenderId.Value != "")
            {
                sender = new Guid(hdSenderId.Value);
            }
            Guid schemaId = Guid.Empty;

            SchemaSave();
            if (hdSchemaID.Value != null && hdSchemaID.Value != "")
            {
                schemaId = new Guid(hdSchemaID.Value);
            }
            try
            {
                // The rule is re-read on this postback instead of taken from view state. A changed
                // SchemaID, including Guid.Empty after a delete, is applied through the property
                // here.
                PreviseRule rule = PreviseRule.GetPreviseRule(PreviseRuleID);
                rule.SchemaID = schemaId;
                //如果项目为11种类认证，则更新时包含证书
                if (ProjectId.ToString().ToUpper() == "C5E30888-D1F0-4372-9688-7435598B7B11")
                {
                    rule.Update(txtName.Text
                                , txtComment.Text
                                , hdUnitIds.Value
                                , hdRecipientIds.Value
                                , hdCertificateIds.Value
                                , cbxIsSendParty.Checked
                                , int.Parse(txtAheadDays.Value.ToString())
                                , int.Parse(txtStatisticFrequency.Value.ToString())
                                , DateTime.Parse(hdStartDateTime.Value)
                                , id
                                , txtTitle.Text
                                , txtBody.Text
                                , sender
                                , int.Parse(ddlAheadPreviseUnit.Value)
                                , int.Parse(ddlFreqPreviseUnit.Value)
                                , nFlag
                                , step
                                , ownerUnitCodes
                            );
                }
                else if (ProjectId.ToString().ToUpper() == "49147766-3FAA-4574-BFD7-43379E692E98" && rbnRetireAgePrevise.Checked)
                {
                    //离退休年龄预警规则
                    rule.Update(txtName.Text
                                , txtComment.Text
                                , hdUnitIds.Value
                                , hdRecipientIds.Value
                                , cbxIsSendParty.Checked
                                , int.Parse(txtAheadDays.Value.ToString())
                                , int.Parse(txtStatisticFrequency.Value.ToString())
                                , DateTime.Parse(hdStartDateTime.Value)
                                , id
                                , txtTitle.Text
                                , txtBody.Text
                                , false//保存时，需要设置“工作流邮件”为否
                                , int.Parse(txtAgeValue.Value.ToString())
                                , sender
                                , int.Parse(ddlAheadPreviseUnit.Value)
                                , int.Parse(ddlFreqPreviseUnit.Value)
                                , int.Parse(ddlRetireRelation.Value)
                                , nFlag
                                , step
                                , ownerUnitCodes
                            );
                }
                else if (ProjectId.ToString().ToUpper() == "0F026F0D-704C-434E-B76C-1083362EA8F9"
                    || ProjectId.ToString().ToUpper() == "0501D831-D105-44E2-A129-17C2693C2481"
                    || ProjectId.ToString().ToUpper() == "AF6453FD-5FD4-43B7-8047-DD39D2E23DC3"
                    || ProjectId.ToString().ToUpper() == "95E33B6B-8117-4067-B728-EC9546C84B56")//生日祝福
                {
                    // Birthday branch: the only update that also passes the English/nickname
                    // display flag.
                    rule.Update(txtName.Text
                                , txtComment.Text
                                , hdUnitIds.Value
                                , hdRecipientIds.Value
                                , cbxIsSendParty.Checked
                                , int.Parse(txtAheadDays.Value.ToString())
                                , int.Parse(txtStatisticFrequency.Value.ToString())
                                , DateTime.Parse(hdStartDateTime.Value)
                                , id
                                , txtTitle.Text
                                , txtBody.Text
                                , sender
                                , int.Parse(ddlAheadPreviseUnit.Value)
                                , int.Parse(ddlFreqPreviseUnit.Value)
                                , nFlag
                                , step
                                , ownerUnitCodes
                                , IsShowEngOrNickName.Checked
                            );
                }
                else
                {
                    //更新普通预警规则
                    rule.Update(txtName.Text
                                , txtComment.Text
                                , hdUnitIds.Value
                                , hdRecipientIds.Value
                                , cbxIsSendParty.Checked
                                , int.Parse(txtAheadDays.Value.ToString())
                                , int.Parse(txtStatisticFrequency.Value.ToString())
                                , DateTime.Parse(hdStartDateTime.Value)
                                , id
                                , txtTitle.Text
                                , txtBody.Text
                                , sender
                                , int.Parse(ddlAheadPreviseUnit.Value)
                                , int.Parse(ddlFreqPreviseUnit.Value)
                                , nFlag
                                , step
                                , ownerUnitCodes
                            );
                }
            }
            catch (Exception ex)
            {
                // The edit failure title comes from the page's resource table loaded in Page_Load.
                // It uses the same "~"-joined ErrMsg format as the create path.
                string errTitle = Server.UrlEncode(base.Resources["502911"]);
                string errMsg = Server.UrlEncode(ex.Message.ToString());
                string url = "../ErrHandle/HumanSystemError.aspx?ErrMsg=" + errTitle
                    + "~" + errMsg;
                Server.Transfer(url);
            }
            ltscript.Text = "window.returnValue=true;window.close();";
        }
        /// <summary>
        /// Copy reuses the create path. The name and settings come from the posted form, which
        /// init_Copy_page filled from the source rule.
        /// </summary>
        private void Save_Copy()
        {
            Save_Add();
        }

        /// <summary>
        /// Expects UCode and UName columns. Two rows give hidden "c1,c2" and text "n1\rn2"; the
        /// first row overwrites instead of appending.
        /// </summary>
        private void Init_OwnerUnit(DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i == 0)
                {
                    hdOwnerUnitCode.Value = dt.Rows[i]["UCode"].ToString();
                    txtOwnerUnitCode.Text = dt.Rows[i]["UName"].ToString();
                }
                else
                {
                    hdOwnerUnitCode.Value += "," + dt.Rows[i]["UCode"].ToString();
                    txtOwnerUnitCode.Text += "\r" + dt.Rows[i]["UName"].ToString();
                }

            }
        }

        /// <summary>
        /// Items are appended, not cleared, and this runs only once, from the first-load path. View
        /// state keeps the items across postbacks.
        /// </summary>
        private void Init_ddlPreviseUnit()
        {
            ddlAheadPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("日", "009020033489"), "0");
            ddlAheadPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("周", "009020036369"), "1");
            ddlAheadPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("月", "009020033488"), "2");
            ddlAheadPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("季度", "009020034586"), "3");
            ddlAheadPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("年", "009020033487"), "4");
            ddlAheadPreviseUnit.SelectedIndex = 0;
            ddlFreqPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("日", "009020033489"), "0");
            ddlFreqPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("周", "009020036369"), "1");
            ddlFreqPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("月", "009020033488"), "2");
            ddlFreqPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("季度", "009020034586"), "3");
            ddlFreqPreviseUnit.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("年", "009020033487"), "4");
            ddlFreqPreviseUnit.SelectedIndex = 0;
            ddlDateSpan.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("日", "009020033489"), "0");
            ddlDateSpan.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("周", "009020036369"), "1");
            ddlDateSpan.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("月", "009020033488"), "2");
            ddlDateSpan.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("季度", "009020034586"), "3");
            ddlDateSpan.Items.Add(Kingdee.ERP.HRMS.Common.HRResource.GetResource("年", "009020033487"), "4");
            ddlDateSpan.SelectedIndex = 0;
        }

        /// <summary>
        /// Item index equals its value, so a stored AgeRelation such as 1 selects "&gt;=" when edit
        /// sets SelectedIndex.
        /// </summary>
        private void Init_ddlRetireRelation()
        {
            ddlRetireRelation.Items.Add("=", "0");
            ddlRetireRelation.Items.Add(">=", "1");
            ddlRetireRelation.Items.Add(">", "2");
            ddlRetireRelation.SelectedIndex = 0;
        }

        /// <summary>
        /// 处理Schema的保存
        /// </summary>
        private void SchemaSave()
        {


            // An existing non-zero schema ID is handled this way: copy mode always creates a fresh
            // schema so the copy does not share the source's. Other modes update it if a condition
            // exists, or drop it when the first condition part is empty. Without a schema ID,
            // Create is tried and may add nothing.
            if (hdSchemaID.Value != null
                && hdSchemaID.Value != ""
                && new Guid(hdSchemaID.Value) != Guid.Empty)
            {
                if (Mode == "copy")
                {
                    Create();
                }
                else
                {
                    string condition = constr.Value;
                    string[] conditions = condition.Split('$');
                    if (conditions[0] != string.Empty)
                    {
                        Edit();
                    }
                    else
                    {
                        Delete(new Guid(hdSchemaID.Value));
                    }
                }
            }
            else
            {

                Create();
            }
        }

        /// <summary>
        /// 创建查询方案
        /// </summary>
        private void Create()
        {
            // The name is the project name (or "PreviseProject") plus the new GUID, for example
            // "PreviseProject" followed by the GUID text, so each created schema gets a different
            // name.
            string name = "PreviseProject";
            Guid schemaID = Guid.NewGuid();
            if (ProjectId != Guid.Empty)
            {
                name = Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.PreviseProject.GetPreviseProject(ProjectId).Name;
            }
            name += schemaID.ToString();
            string orientationCode = "PreviseAdvSearch";

            string condition = constr.Value;
            string[] conditions = condition.Split('$');
            // No first condition part means no schema: hdSchemaID is left as it was, and the save
            // methods then use Guid.Empty.
            if (conditions[0] == String.Empty)
            {
                return;
            }

            XmlDocument schemaContentDom = CreateSchemaContent();

            // Conditions[1] and [2] are indexed directly, so constr must contain at least two '$'
            // separators here. Only after CreateSchema succeeds is the new ID written back for the
            // save methods to read.
            Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema.CreateSchema(schemaID
                                                     , UserId
                                                     , name
                                                     , orientationCode
                                                     , false
                                                     , false
                                                     , false
                                                     , schemaContentDom.InnerXml
                                                     , conditions[0], conditions[1], conditions[2]);
            hdSchemaID.Value = schemaID.ToString();
        }

        /// <summary>
        /// 编辑方案
        /// </summary>
        private void Edit()
        {
            string name = "PreviseProject";
            // A new GUID is made only for the name suffix. The schema keeps the ID from
            // hdSchemaID, which is not changed here.
            Guid schemaID = Guid.NewGuid();
            if (ProjectId != Guid.Empty)
            {
                name = Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.PreviseProject.GetPreviseProject(ProjectId).Name;
            }
            name += schemaID.ToString();

            string condition = constr.Value;
            string[] conditions = condition.Split('$');
            XmlDocument schemaContentDom = CreateSchemaContent();

            Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema.UpdateSchema(new Guid(hdSchemaID.Value)
                                                    , name
                                                    , false
                                                    , false
                                                    , false
                                                    , schemaContentDom.InnerXml
                                                    , conditions[0], conditions[1], conditions[2]);
        }

        /// <summary>
        /// 删除方案
        /// </summary>

        private void Delete(Guid shcemaId)
        {
            // After dropping the schema, the field is cleared so the following save stores
            // Guid.Empty as the rule's schema ID.
            Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema.Drop(shcemaId);
            hdSchemaID.Value = "";
        }

        /// <summary>
        /// 通过前台生成统计方案
        /// </summary>
        /// <returns></returns>
        private XmlDocument CreateSchemaContent()
        {
            // Each hidden field arrives URL-encoded and is decoded before being passed to the
            // schema factory.
            string StatCol = Server.UrlDecode(hdSchemaSelect.Value);
            string Condition = Server.UrlDecode(hdSchemaWhere.Value);
            string orderby = Server.UrlDecode(hdSchemaSort.Value);
            string advanceCondition = Server.UrlDecode(hdSchemaAdvance.Value);

            string mode = Server.UrlDecode(hdSchemaStatMode.Value);

            string relation = "";
            // Requires an XmlDocument in session under this key; without it the save throws before
            // any schema is written.
            if (this.Session["PreviseReportFilterDocument"] == null)
            {
                throw new Exception("the ReportFilterDocument is null");
            }

            XmlDocument doc = (XmlDocument)this.Session["PreviseReportFilterDocument"];
            // The relative path is searched from the document node. If the first matching
            // FromTable node is an element, its inner XML becomes the relation; otherwise the
            // relation stays empty.
            XmlNode relationNode = doc.SelectSingleNode("./ReportList/Report/From/FromTable");
            if (relationNode != null
                && relationNode.NodeType == XmlNodeType.Element)
            {
                relation = relationNode.InnerXml;
            }

            // The last two arguments are always passed as empty strings. The returned document's
            // InnerXml is what Create and Edit store as the schema content.
            XmlDocument schemaContentDom = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaFactory.Instance.CreateSchemaContent(StatCol,
                                                relation,
                                                     Condition,
                                                                     orderby,
                                                                     advanceCondition,
                                                                           mode,
                                                                                 "",
                                                                                    "");
            return schemaContentDom;
        }
    }
}
