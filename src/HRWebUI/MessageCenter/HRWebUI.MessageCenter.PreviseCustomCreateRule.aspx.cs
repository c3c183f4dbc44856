/*
 * Creates, edits or copies a custom warning rule together with the filter schema it uses. On the
 * first request, init_page reads the query-string mode and fills the controls: add mode loads the
 * lists and defaults, edit mode also loads a stored rule and its custom part, and copy mode does
 * the same as edit and then renames the rule. On OK, btnOk_Click first saves the filter schema
 * through SchemaSave, which picks Create, Edit or Delete. It then fills a PreviseRuleCustom with
 * either numeric or date settings and saves it with SaveWithTrans. State between requests lives in
 * ViewState-backed properties and in hidden inputs that the client posts back.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.Web.UI.WebControls;
using System.Xml;
using Kingdee.HR.Base;

namespace HRWebUI.MessageCenter
{
public partial class PreviseCustomCreateRule :KDBasePage
{
    #region domain
    //自定义预警主键
    protected System.Guid ProjectId = new System.Guid("D2F74236-22CD-4BEE-9F57-EB8EB7C1BC5C");
    #endregion
    #region life

    /// <summary>
    /// 权限范围
    /// </summary>
    protected string RangesCode
    {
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
    protected string IsCertificate
    {
        get
        {
            if (this.ViewState["IsCertificate"] == null)
            {
                return string.Empty;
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
    /// Reads the current user's ID once and caches it in ViewState, so later postbacks reuse it,
    /// parsed back from its string form.
    /// </summary>
    protected System.Guid UserId
    {
        get
        {
            if (this.ViewState["UserId"] != null)
                return new System.Guid(this.ViewState["UserId"].ToString());
            else
            {
                System.Guid _userId = WebUtils.CurrentUser.ID;
                this.ViewState["UserId"] = _userId;
                return _userId;
            }
        }
    }

    /// <summary>
    /// 规则主键
    /// </summary>
    protected System.Guid PreviseRuleID
    {
        get
        {
            // An unset or empty value yields Guid.Empty; any other text goes through the Guid
            // constructor, which throws FormatException if the text is malformed.
            if (this.ViewState["PreviseRuleID"] == null || this.ViewState["PreviseRuleID"].ToString() == string.Empty)
                return System.Guid.Empty;
            else
            {
                return new System.Guid(this.ViewState["PreviseRuleID"].ToString());
            }
        }
        // Stores the Guid itself; the getter reads it back through ToString.
        set
        {
            this.ViewState["PreviseRuleID"] = value;
        }
    }


    /// <summary>
    /// Empty until init_page sets it; an empty Mode falls to the add branch there, and btnOk_Click
    /// and SchemaSave compare it with "edit" and "copy".
    /// </summary>
    protected string Mode
    {
        get
        {
            if (ViewState["Mode"] == null)
            {
                return string.Empty;
            }
            else
            {
                return ViewState["Mode"].ToString();
            }
        }
        set
        {
            this.ViewState["Mode"] = value;
        }
    }

    /// <summary>
    /// The rule's type code, taken from the FNumber query value or from the stored rule and
    /// mirrored into txtTypeCode and hdTypeCode.
    /// </summary>
    protected string ItemNumber
    {
        get
        {
            if (ViewState["ItemNumber"] == null)
            {
                return string.Empty;
            }
            else
            {
                return ViewState["ItemNumber"].ToString();
            }
        }
        set
        {
            this.ViewState["ItemNumber"] = value;
        }
    }
    #endregion
    #region life
    /// <summary>
    /// Set from the current user's owner in init_page, and only when an owner exists; otherwise it
    /// reads as Guid.Empty.
    /// </summary>
    protected System.Guid EmployeeeID
    {
        get
        {
            if (this.ViewState["EmployeeeID"] == null || this.ViewState["EmployeeeID"].ToString() == string.Empty)
                return System.Guid.Empty;
            else
            {
                return new System.Guid(this.ViewState["EmployeeeID"].ToString());
            }
        }
        set
        {
            this.ViewState["EmployeeeID"] = value;
        }
    }
    #endregion
    #region system fuction 

    protected override void OnInit(System.EventArgs e)
    {
        // Handlers are attached before base.OnInit so that Page_Load is already subscribed when
        // the Load event fires.
        InitializeComponent();
        base.OnInit(e);
    }

    private void InitializeComponent()
    {
        this.Load += new System.EventHandler(Page_Load);
        btnOk.Click += new System.EventHandler(btnOk_Click);
    }

    /// <summary>
    /// Page_Load
    /// </summary>
    /// <param name="sender"></param>
    private void Page_Load(object sender, System.EventArgs e)
    {
        this.PrepareResources(typeof(PreviseCustomCreateRule));
        // Captions are reassigned on every request, postbacks included; only the field
        // initialization below is limited to the first request.
        rbnNumPrevise.Text = HRResource.GetResource("数值预警","009020036366");
        rbnNumPrevise.Font.Underline = true;
        rbnDatePrevise.Text = HRResource.GetResource("日期预警","009020036367");
        rbnDatePrevise.Font.Underline = true;
        cbxIsSendParty.Text =HRResource.GetResource("发送给当事人","009020036350");
        cbxIsSendParty.Font.Underline = true;
        btnOk.Text = HRResource.GetResource("确定", "009020033598");
        btnCancel.Text = HRResource.GetResource("取消", "009020033877");
        btnRelationTest.Text = HRResource.GetResource("测试关联", "009020036391");
        // init_page runs only on the first request; running it on a postback would overwrite what
        // the user just entered with defaults or stored values.
        if (IsPostBack == false)
        {
            init_page();
        }
    }

    /// <summary>
    /// page init
    /// </summary>
    private void init_page()
    {
        User user = WebUtils.CurrentUser;

        if (user.Owner != null)
        {
            this.EmployeeeID = user.Owner.ID;
        }
        // Starts as "false"; on save, btnOk_Click deletes the rule's party owner records only when
        // this posts back as "true".
        hdIsDelParty.Value = "false";
        if (Request["Mode"] != null && Request["mode"] != string.Empty)
        {
            // The value is lowercased and trimmed, so "Edit " selects the edit branch; a missing
            // mode leaves Mode empty.
            Mode = Request["Mode"].ToLower().Trim();
        }
        // Each branch builds on the one before it: edit calls the add setup first, and copy calls
        // the edit setup and then renames the rule.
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
    /// 添加页面初始化
    /// </summary>
    private void init_Add_page()
    {
        // A non-empty FNumber overrides ItemNumber; otherwise ItemNumber keeps its ViewState
        // value, which is empty on a first request.
        if (Request["FNumber"] != null && Request["FNumber"] != string.Empty)
        {
            this.ItemNumber = Request["FNumber"];
        }
        txtTypeCode.Text = this.ItemNumber;
        hdTypeCode.Value = this.ItemNumber;
        
        this.RangesCode = WebUtils.GetPermissionCodeString(new System.Guid("2F980784-4DC4-4570-8034-80030DA9602E"));
        Init_ddlPreviseUnit();
        Init_Relation();
        // The resource is one pipe-separated string of six captions; caption i goes to tab item
        // i*2+1, so captions 0 to 5 land on items 1, 3, 5, 7, 9 and 11. The strip must hold at
        // least twelve items or the indexer throws.
        string tbsName = HRResource.GetResource("说明|名称|接收人|职员范围|项目|条件", "009020036368");
        string[] tbsText = tbsName.Split('|');
        for (int i = 0; i < tbsText.Length; i++)
        {
            tbsSelect.Items[i * 2 + 1].Text = tbsText[i];
        }
        
        // The default start date is today, formatted with the current culture; btnOk_Click reads
        // it back with DateTime.Parse under that same culture.
        hdStartDateTime.Value = DateTime.Now.ToShortDateString();
    }

    /// <summary>
    /// 修改页面初始化
    /// </summary>
    private void init_Edit_page()
    {
        // The add setup runs first so the drop-down lists have items before the SelectedIndex
        // assignments below.
        init_Add_page();
        // Edit mode cannot continue without a rule ID; a missing value throws here, and a
        // malformed one throws in the Guid constructor.
        if (Request["PreviseRuleID"] != null && Request["PreviseRuleID"] != string.Empty)
            this.PreviseRuleID = new System.Guid(Request["PreviseRuleID"]);
        else
            throw new Exception("PreviseRuleID is null");
        // Only a non-empty GUID is kept; otherwise the field is cleared, and SchemaSave will then
        // create a new schema on save.
        if (Request["SchemaId"] != null && Request["SchemaId"] != string.Empty && new System.Guid(Request["SchemaId"]) != System.Guid.Empty)
        {
            hdSchemaID.Value = Request["SchemaId"];
        }
        else
        {
            hdSchemaID.Value = "";
        }
        PreviseRule rule = PreviseRule.GetPreviseRule(PreviseRuleID);

        PreviseRuleCustom ruleCustom = PreviseRuleCustom.GetRuleCustomByRuleID(PreviseRuleID);

        // DataType 0 marks a numeric rule; any other value is treated as a date rule, which
        // btnOk_Click saves as 1.
        if (ruleCustom.DataType == 0)
        {
            rbnNumPrevise.Checked = true;
            numRelation.Text = ruleCustom.linkType;
            txtAheadNum.Text = rule.AheadOfNum.ToString();
            txtNumPrevise.Text = ruleCustom.FieldValue;
            txtNumSpan.Text = rule.Range.ToString();
        }
        else
        {
            rbnDatePrevise.Checked = true;
            // The up-down controls take floats, so stored numbers go through their string form;
            // for example, AheadOfNum 3 becomes "3" and then 3f.
            txtAheadDays.Value = float.Parse(rule.AheadOfNum.ToString());
            ddlAheadPreviseUnit.SelectedIndex = rule.AheadPreviseUnit;
            txtDateSpan.Value = float.Parse(rule.Range.ToString());
            ddlDateSpan.SelectedIndex = rule.RangePreviseUnit;
        }
        // The stored rule's type code replaces any FNumber value set by the add setup.
        this.ItemNumber = ruleCustom.ItemNumber;
        txtTypeCode.Text = this.ItemNumber;
        hdTypeCode.Value = this.ItemNumber;

        txtName.Text = rule.Name;
        txtComment.Text = rule.Comment;
        cbxIsSendParty.Checked = rule.IsSendParty;
        txtStatisticFrequency.Value = (float)rule.StatisticFrequency;

        OrganizationalUnitCollection units = rule.Units;

        // Unit IDs are joined with "~" and names with "\r", with no separator before the first
        // entry; units A and B give "idA~idB" and "A\rB". The "~" string is what SaveWithTrans
        // later receives.
        for (int i = 0; i < units.Count; i++)
        {
            if (hdUnitIds.Value == null || hdUnitIds.Value == string.Empty)
            {
                hdUnitIds.Value = units[i].ID.ToString();
            }
            else
            {
                hdUnitIds.Value += "~" + units[i].ID.ToString();
            }
            if (txtUnits.Text == null || txtUnits.Text == string.Empty)
            {
                txtUnits.Text = units[i].Name;
            }
            else
            {
                txtUnits.Text += "\r" + units[i].Name;
            }
        }
        // Recipients may be null, and then nothing is filled. The IDs stored are each recipient's
        // Owner ID, so every recipient must have an Owner.
        UserCollection recipients = rule.Recipients;
        if (recipients != null)
        {
            for (int i = 0; i < recipients.Count; i++)
            {
                if (hdRecipientIds.Value == null || hdRecipientIds.Value == string.Empty)
                {
                    hdRecipientIds.Value = recipients[i].Owner.ID.ToString();
                }
                else
                {
                    hdRecipientIds.Value += "~" + recipients[i].Owner.ID.ToString();
                }
                if (txtRecipients.Text == null || txtRecipients.Text == string.Empty)
                {
                    txtRecipients.Text = recipients[i].EmployeeName;
                }
                else
                {
                    txtRecipients.Text += "\r" + recipients[i].EmployeeName;
                }
            }
        }

        // Sender, title, body and attachment are loaded only when the rule sends to the party;
        // otherwise they stay empty and are saved empty.
        if (cbxIsSendParty.Checked)
        {
            if (rule.Sender != null)
            {
                hdSenderId.Value = rule.SenderID.ToString();
                txtSender.Text = rule.Sender;
            }
            txtTitle.Text = rule.PartySbject;
            txtBody.Text = rule.PartyBody;
            // Written even when the ID is Guid.Empty; btnOk_Click parses this field back, and a
            // null Accessory shows an empty name.
            hdAccessoryIDs.Value = rule.AttachmentID.ToString();
            Accessory accessory = Accessory.GetInstance(rule.AttachmentID);
            txtAccessories.Text = (accessory == null) ? "" : accessory.Name;
        }

        hdStartDateTime.Value = rule.StartDateTime.ToShortDateString();
        // Applied for both data types, so the unit lists match the stored units even for numeric
        // rules.
        ddlAheadPreviseUnit.SelectedIndex = rule.AheadPreviseUnit;
        ddlFreqPreviseUnit.SelectedIndex = rule.FreqPreviseUnit;
        ddlDateSpan.SelectedIndex = rule.RangePreviseUnit;
        ddlRelationType.SelectedIndex = ruleCustom.RelationType;
        hdTableId.Value = ruleCustom.TableID.ToString();

        // The table's display name is looked up from the stored TableID; hdProjectXml carries the
        // project XML back to ProjectXml on save.
        Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.Table table = new Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.Table(new Guid(hdTableId.Value));
        this.txtTableName.Text = table.Name;
        hdProjectXml.Value = ruleCustom.ProjectXml;
    }

    /// <summary>
    /// 复制页面初始化
    /// </summary>
    private void init_Copy_page()
    {
        // Copy keeps Mode "copy", so on save btnOk_Click builds a new PreviseRuleCustom with a
        // fresh ID and SchemaSave creates a new schema rather than changing the source's.
        init_Edit_page();
        this.txtName.Text = PreviseRule.GetCopyRuleName(txtName.Text);


    }

    /// <summary>
    /// 初始化 统计频率 对比单位 条件时间段单位
    /// </summary>
    private void Init_ddlPreviseUnit()
    {
        // Each item's value equals its position (0 to 4). A stored unit number such as 2 (month)
        // is restored through SelectedIndex and saved back through int.Parse of Value.
        ddlDateSpan.Items.Add(HRResource.GetResource("日", "009020033489"), "0");
        ddlDateSpan.Items.Add(HRResource.GetResource("周", "009020036369"), "1");
        ddlDateSpan.Items.Add(HRResource.GetResource("月", "009020033488"), "2");
        ddlDateSpan.Items.Add(HRResource.GetResource("季度", "009020034586"), "3");
        ddlDateSpan.Items.Add(HRResource.GetResource("年", "009020033487"), "4");
        ddlAheadPreviseUnit.Items.Add(HRResource.GetResource("日", "009020033489"), "0");
        ddlAheadPreviseUnit.Items.Add(HRResource.GetResource("周", "009020036369"), "1");
        ddlAheadPreviseUnit.Items.Add(HRResource.GetResource("月", "009020033488"), "2");
        ddlAheadPreviseUnit.Items.Add(HRResource.GetResource("季度", "009020034586"), "3");
        ddlAheadPreviseUnit.Items.Add(HRResource.GetResource("年", "009020033487"), "4");

        ddlFreqPreviseUnit.Items.Add(HRResource.GetResource("日", "009020033489"), "0");
        ddlFreqPreviseUnit.Items.Add(HRResource.GetResource("周", "009020036369"), "1");
        ddlFreqPreviseUnit.Items.Add(HRResource.GetResource("月", "009020033488"), "2");
        ddlFreqPreviseUnit.Items.Add(HRResource.GetResource("季度", "009020034586"), "3");
        ddlFreqPreviseUnit.Items.Add(HRResource.GetResource("年", "009020033487"), "4");

        // Relation types 0 to 3 follow the same rule, where position equals value, so
        // ruleCustom.RelationType maps straight to SelectedIndex.
        ddlRelationType.Items.Add(HRResource.GetResource("无关联", "009020036375"), "0");
        ddlRelationType.Items.Add(HRResource.GetResource("以职员ID作关联", "009020036376"), "1");
        ddlRelationType.Items.Add(HRResource.GetResource("以职位ID作关联", "009020036377"), "2");
        ddlRelationType.Items.Add(HRResource.GetResource("以组织单元ID作关联", "009020036378"), "3");

        ddlDateSpan.SelectedIndex = 0;
        ddlRelationType.SelectedIndex = 0;
        ddlAheadPreviseUnit.SelectedIndex = 0;
        ddlFreqPreviseUnit.SelectedIndex = 0;
    }

    private void Init_Relation()
    {
        // The item text is a comparison operator; numeric rules save the selected Text (for
        // example "<=") as linkType, and edit restores it by assigning Text.
        numRelation.Items.Add("<=", "0");
        numRelation.Items.Add(">=", "1");
        numRelation.Items.Add("<", "2");
        numRelation.Items.Add(">", "3");
        numRelation.SelectedIndex = 0;
    }

    /// <summary>
    /// The attachment and sender IDs are parsed before the try block, so a malformed value there
    /// throws without going through the error page transfer.
    /// </summary>
    private void btnOk_Click(object sender, System.EventArgs e)
    {
        System.Guid SchemaID = System.Guid.Empty;
        string mode = "KD01";

        System.Guid AttachmentID = System.Guid.Empty;
        if (this.hdAccessoryIDs != null && this.hdAccessoryIDs.Value != "")
            AttachmentID = new System.Guid(this.hdAccessoryIDs.Value);

        System.Guid senderID = System.Guid.Empty;
        if (hdSenderId.Value != null && hdSenderId.Value != "")
        {
            senderID = new System.Guid(hdSenderId.Value);
        }

        try
        {
            PreviseRuleCustom previseCustomRule = null;

            // The schema is saved first because SchemaSave may replace hdSchemaID with a new ID or
            // clear it; SchemaID is read only afterwards.
            SchemaSave();
            if (hdSchemaID.Value != null && hdSchemaID.Value != "")
            {
                SchemaID = new System.Guid(hdSchemaID.Value);
            }

            if (Mode == "edit")
            {
                previseCustomRule = PreviseRuleCustom.GetRuleCustomByRuleID(this.PreviseRuleID);

                //编辑时添加了删除当事人权限，删除原有当事人权限；
                PreviseRule rule = PreviseRule.GetPreviseRule(PreviseRuleID);
                // When the client flagged the party for removal, the owner records tied to the
                // existing custom rule's ID are deleted before the rule is saved.
                if (hdIsDelParty.Value == "true")
                {
                    System.Guid customRuleID = previseCustomRule.ID;

                    PresiveCustomOwner.DeleteCustomRule(customRuleID);
                }

                rule.SchemaID = SchemaID;

            }
            else
            {
                // Add and copy both reach this branch, so each saves a new custom rule with a
                // fresh ID.
                previseCustomRule = new PreviseRuleCustom();
                previseCustomRule.ID = System.Guid.NewGuid();
            }

            // Numeric rules parse txtAheadNum and txtNumSpan as decimals and pass 0 for the ahead
            // unit and the range unit. Empty or non-numeric text throws and ends up in the catch
            // block.
            if (rbnNumPrevise.Checked)
            {
                previseCustomRule.linkType = numRelation.Text;
                previseCustomRule.DataType = 0;

                previseCustomRule.RelationType = int.Parse(ddlRelationType.Value);

                // An empty table, field or relation hidden value is saved as Guid.Empty.
                if (hdTableId.Value != null && hdTableId.Value != string.Empty)
                    previseCustomRule.TableID = new System.Guid(hdTableId.Value);
                else
                    previseCustomRule.TableID = System.Guid.Empty;

                if (hdWhereID.Value != null && hdWhereID.Value != string.Empty)
                    previseCustomRule.FieldID = new System.Guid(hdWhereID.Value);
                else
                    previseCustomRule.FieldID = System.Guid.Empty;
                previseCustomRule.ProjectXml = hdProjectXml.Value;

                if (hdRelationID.Value != null && hdRelationID.Value != string.Empty)
                    previseCustomRule.RelationFieldID = new System.Guid(hdRelationID.Value);
                else
                    previseCustomRule.RelationFieldID = System.Guid.Empty;

                previseCustomRule.FieldValue = txtNumPrevise.Text;

                previseCustomRule.SaveWithTrans(ProjectId, txtName.Text, txtComment.Text, hdUnitIds.Value, hdRecipientIds.Value,
                                 cbxIsSendParty.Checked, decimal.Parse(txtAheadNum.Text), int.Parse(txtStatisticFrequency.Value.ToString()),
                                 DateTime.Parse(hdStartDateTime.Value), AttachmentID, txtTitle.Text, txtBody.Text, SchemaID, senderID, 0,
                                 int.Parse(ddlFreqPreviseUnit.Value), decimal.Parse(txtNumSpan.Text), 0, mode, hdTypeCode.Value);
            }
            else
            {
                // Date rules take whole numbers from the up-down controls: 7f becomes "7", then 7,
                // then 7m. A fractional value such as 1.5 makes int.Parse throw.
                previseCustomRule.DataType = 1;
                previseCustomRule.RelationType = int.Parse(ddlRelationType.Value);

                if (hdTableId.Value != null && hdTableId.Value != string.Empty)
                    previseCustomRule.TableID = new System.Guid(hdTableId.Value);
                else
                    previseCustomRule.TableID = System.Guid.Empty;

                if (hdWhereID.Value != null && hdWhereID.Value != string.Empty)
                    previseCustomRule.FieldID = new System.Guid(hdWhereID.Value);
                else
                    previseCustomRule.FieldID = System.Guid.Empty;

                previseCustomRule.ProjectXml = hdProjectXml.Value;

                if (hdRelationID.Value != null && hdRelationID.Value != string.Empty)
                    previseCustomRule.RelationFieldID = new System.Guid(hdRelationID.Value);
                else
                    previseCustomRule.RelationFieldID = System.Guid.Empty;

                previseCustomRule.SaveWithTrans(ProjectId, txtName.Text, txtComment.Text, hdUnitIds.Value, hdRecipientIds.Value,
                    cbxIsSendParty.Checked, (decimal)int.Parse(txtAheadDays.Value.ToString()), int.Parse(txtStatisticFrequency.Value.ToString()),
                    DateTime.Parse(hdStartDateTime.Value), AttachmentID, txtTitle.Text, txtBody.Text, SchemaID, senderID,
                    int.Parse(ddlAheadPreviseUnit.Value), int.Parse(ddlFreqPreviseUnit.Value), (decimal)int.Parse(txtDateSpan.Value.ToString()),
                    int.Parse(ddlDateSpan.Value), mode, hdTypeCode.Value);
            }
        }
        catch (Exception ex)
        {
            // The error title and message are URL-encoded and joined with "~" into the ErrMsg
            // query value. Server.Transfer ends the current request, so the closing script below
            // is set only on success.
            string ErrTitle = Server.UrlEncode(Resources["502906"]);
            string ErrPage = Server.UrlEncode(ex.Message.ToString());
            string NextUrl = "../ErrHandle/HumanSystemError.aspx?ErrMsg=" + ErrTitle + "~" + ErrPage;
            Server.Transfer(NextUrl);
        }

        // Closes the dialog and hands true back to the opening window as its return value.
        ltscript.Text = "window.returnValue=true;window.close();";
    }

    /// <summary>
    /// A present, non-empty hdSchemaID leads to Create in copy mode. Otherwise it leads to Edit
    /// when the first '$' part of constr is non-empty, and to Delete when that part is empty. With
    /// no schema ID, Create runs, and Create does nothing when that first part is empty.
    /// </summary>
    private void SchemaSave()
    {
        // A non-empty but malformed schema ID makes the Guid constructor throw here.
        if (hdSchemaID.Value != null && hdSchemaID.Value != "" && new System.Guid(hdSchemaID.Value) != System.Guid.Empty)
        {
            if (Mode=="copy")
            {
                Create();
                return;
            }
            string[] connstrs = this.constr.Value.Split('$');
            if (connstrs[0] != string.Empty)
            {
                Edit();
            }
            else
            {
                Delete(new System.Guid(hdSchemaID.Value));
            }

        }
        else
        {
            Create();
        }
        return;
    }

    /// <summary>
    /// Creates a schema under a fresh ID named after the project plus that ID, for example the
    /// project name followed by the GUID text. It then stores the ID in hdSchemaID for btnOk_Click
    /// to read.
    /// </summary>
    private void Create()
    {
        //创建方案
        string projectName = "PreviseProject";
        System.Guid newSchemaID = System.Guid.NewGuid();

        if (ProjectId != System.Guid.Empty)
        {
            PreviseProject project = PreviseProject.GetPreviseProject(ProjectId);
            projectName = project.Name;
        }
        projectName = projectName + newSchemaID.ToString();

        string reportCode = "PreviseAdvSearch";//用来记录自定义预警的上下文环境

        // constr is '$'-separated; when its first part is non-empty, at least three parts are
        // needed, since parts 0, 1 and 2 are passed on.
        string[] connstrs = this.constr.Value.Split('$');
        if (connstrs[0] == string.Empty)
        {
            return;
        }

        System.Xml.XmlDocument content = CreateSchemaContent();

        Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema.CreateSchema(newSchemaID, UserId, projectName, reportCode, false, false, false, content.InnerXml, connstrs[0], connstrs[1], connstrs[2]);

        hdSchemaID.Value = newSchemaID.ToString();
    }
    /// <summary>
    /// The schema keeps its existing ID; the new GUID is used only to build a fresh name, so the
    /// name changes on every save.
    /// </summary>
    private void Edit()
    {
        //更新方案
        string projectName = "PreviseProject";
        System.Guid newSchemaID = System.Guid.NewGuid();

        if (ProjectId != System.Guid.Empty)
        {
            PreviseProject project = PreviseProject.GetPreviseProject(ProjectId);
            projectName = project.Name;
        }
        projectName = projectName + newSchemaID.ToString();

        string[] connstrs = this.constr.Value.Split('$');

        System.Xml.XmlDocument content = CreateSchemaContent();

        Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema.UpdateSchema(new System.Guid(hdSchemaID.Value), projectName, false, false, false, content.InnerXml, connstrs[0], connstrs[1], connstrs[2]);
    }

    /// <summary>
    /// Dropping the schema also clears hdSchemaID, so the rule is then saved with a Guid.Empty
    /// SchemaID.
    /// </summary>
    private void Delete(System.Guid shcemaId)
    {
        Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema.Drop(shcemaId);
        hdSchemaID.Value = "";
    }

    private System.Xml.XmlDocument CreateSchemaContent()
    {
        // The hidden schema fields arrive URL-encoded from the client and are decoded before use.
        string SchemaSelect = Server.UrlDecode(hdSchemaSelect.Value);
        string SchemaWhere = Server.UrlDecode(hdSchemaWhere.Value);
        string SchemaSort = Server.UrlDecode(hdSchemaSort.Value);
        string ReportAdvanceSetting = Server.UrlDecode(hdSchemaAdvance.Value);
        string StatMode = Server.UrlDecode(hdSchemaStatMode.Value);
        string fromTable = "";

        // Requires an XmlDocument in Session under PreviseReportFilterDocument; without it, saving
        // fails here.
        if (Session["PreviseReportFilterDocument"] == null)
        {
            throw new Exception("the ReportFilterDocument is null");
        }
        XmlDocument doc = (XmlDocument)Session["PreviseReportFilterDocument"];
        // The FromTable element's inner XML becomes the schema's source table; if the node is
        // missing or is not an element, an empty string is passed.
        XmlNode node = doc.SelectSingleNode("./ReportList/Report/From/FromTable");
        if (node != null && node.NodeType == XmlNodeType.Element)
        {

            fromTable = node.InnerXml;
        }

        XmlDocument content = SchemaFactory.Instance.CreateSchemaContent(SchemaSelect, fromTable, SchemaWhere, SchemaSort, ReportAdvanceSetting, StatMode, "", "");

        return content;
    }
    #endregion

}
}
