/*
 * Builds the filter page for an employee detail report. On first load it checks the user's
 * permission ranges and fills a drop-down of extra tables in the session language. It then presets
 * the employee-status boxes, unit, dates and job, either from a saved filter schema named by the
 * SchemaId query value or from defaults. The defaults use the user's own unit when its code falls
 * under a permitted range, and otherwise the first permitted range. Choosing another table saves
 * the table and unit in Session and reloads the parent. The next first load reads them back and
 * clears the unit entry.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// All setup runs only on the first request in Page_Load; later requests only react to the
    /// drop-down change wired in InitializeComponent.
    /// </summary>
    public class CustomEmpDetailAdvance : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate1;
        protected System.Web.UI.WebControls.TextBox txtCompany;
        protected System.Web.UI.WebControls.TextBox txtjob;
        protected System.Web.UI.WebControls.CheckBox ckb1;
        protected System.Web.UI.WebControls.CheckBox ckb2;
        protected System.Web.UI.WebControls.CheckBox ckb3;
        protected System.Web.UI.WebControls.DropDownList ddlMultiTables;
        /// <summary>
        /// Holds the unit code that matches the unit name shown in txtCompany; every path that sets
        /// one also sets the other.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.WebControls.Literal ltscript;
        /// <summary>
        /// Carries the SchemaId query value so that SetPageSession can copy it into Session on a
        /// postback.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden schemeid;
        protected System.Web.UI.WebControls.CheckBox ckbOutOfPost;
        protected System.Web.UI.WebControls.CheckBox ckbShowDeletedUnit;

        private void Page_Load(object sender, EventArgs e)
        {
            this.PrepareResources(this.GetType());
            ckb1.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("在职员工", "009020034261");
            ckb2.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("离职员工", "009020034262");
            ckb3.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("离退休员工", "009020034263");
            ckbOutOfPost.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("不在职员工", "009020034271");
            ckbShowDeletedUnit.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("显示删除的组织单元", "009020034272");
            // Cleared on every request, so the reload statement set by the drop-down handler is
            // emitted only in the response to that change.
            this.ltscript.Text = string.Empty;

            if (!IsPostBack)
            {
                this.schemeid.Value = Request["SchemaId"];
                //权限
                string[] rangeNumbers = WebUtils.GetPermissionCode(new Guid("38101A2E-ECCB-45F9-80CC-8F746CE09CF7"));
                this.Session["CurrentSelectedMenuId"] = "38101A2E-ECCB-45F9-80CC-8F746CE09CF7";
                // With no permitted range the page writes an alert that sends the parent back to
                // the report main page, and Response.End stops further processing.
                if (rangeNumbers.Length == 0)
                {

                    string n = "<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034270") + "');parent.self.location = 'WebReport_Main.aspx?ReportType=1';</script>";
                    Response.Write(n);
                    Response.End();
                    return;


                }
                ReportRefData data = new ReportRefData("CustomEmpDetailInfo");
                DataTable table = data.MultiTableInfo;

                // The blank first item means Items holds Rows.Count + 1 entries, which is why the
                // later search loops run to i <= table.Rows.Count.
                System.Web.UI.WebControls.ListItem first = new System.Web.UI.WebControls.ListItem();
                first.Text = "";
                first.Value = "";
                this.ddlMultiTables.Items.Add(first);

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
                    // Session["CurrentLanguage"] must be set, or ToString throws; "en" and
                    // "zh-cht" pick their name columns and anything else uses TableName.
                    switch (this.Session["CurrentLanguage"].ToString().ToLower())
                    {
                        case "en":
                            item.Text = table.Rows[i]["TableEnName"].ToString();
                            break;
                        case "zh-cht":
                            item.Text = table.Rows[i]["TableChtName"].ToString();
                            break;
                        default:
                            item.Text = table.Rows[i]["TableName"].ToString();
                            break;
                    }

                    item.Value = table.Rows[i]["TableID"].ToString();
                    // For these three table ids, the text comes from resource entries instead of
                    // the row's name column.
                    if (item.Value.ToUpper().Trim() == "00B49746-CCEB-4822-B2D6-9F9636602106")
                    {
                        item.Text = HRResource.GetResource("考勤职员假期申请审批", "009020034273");
                    }
                    if (item.Value.ToUpper().Trim() == "051B4C3D-2FA5-46F5-9C82-0A183A5051F4")
                    {
                        item.Text = HRResource.GetResource("考勤职员出差申请审批", "009020034274");
                    }
                    if (item.Value.ToUpper().Trim() == "205F7830-C721-4135-8AD9-4DD17420B3BF")
                    {
                        item.Text = HRResource.GetResource("考勤职员加班申请审批", "009020034275");
                    }
                    this.ddlMultiTables.Items.Add(item);
                }

                Guid frameworkId = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName());
                string empCode = "";
                string empDept = "";
                // If the user has no owning employee, empCode and empDept stay empty. Otherwise
                // the department is preferred, then the company, then unit KD01 of the base
                // framework.
                Employee emp = user.Owner;
                if (emp != null)
                {
                    if (emp.Department != null)
                    {
                        empCode = ((OrganizationalUnit)emp.Department).Code;
                        empDept = ((OrganizationalUnit)emp.Department).Name;
                    }
                    else if (emp.Company != null)
                    {
                        empCode = ((OrganizationalUnit)emp.Company).Code;
                        empDept = ((OrganizationalUnit)emp.Company).Name;
                    }
                    else
                    {
                        OrganizationalUnit ou = OrganizationalUnit.GetOrganizationalUnit(frameworkId, "KD01");
                        empCode = ou.Code;
                        empDept = ou.Name;
                    }
                }

                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    // The schema's HighLevels string is '~'-separated. This code reads index 0 as
                    // status, 2/3 as unit name, 4 and 5 into the hidden date fields, 6 as job, 8/9
                    // as unit code and, if present, 11 as the show-deleted flag.
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));
                    string content = schema.HighLevels;
                    string[] highLevels = content.Split('~');
                    try
                    {
                        // Any parse error in the status field is swallowed, so the status boxes
                        // stay as they were while the remaining fields still load.
                        SetEmpStatus(highLevels[0]);
                    }
                    catch
                    {
                    }
                    // The later index wins when it is non-empty: with [2]="A" and [3]="", the text
                    // is "A"; with [3]="B", it is "B".
                    txtCompany.Text = highLevels[3] == "" ? highLevels[2] : highLevels[3];
                    unitcode.Value = highLevels[9] == "" ? highLevels[8] : highLevels[9];
                    hdDate.Value = highLevels[4];
                    hdDate1.Value = highLevels[5];
                    txtjob.Text = highLevels[6];
                    //附加
                    ISchema s = SchemaFactory.Instance.CreateSchema(new Guid(Request["SchemaId"]));
                    SchemaContentParser scp = new SchemaContentParser(s.Content, true);
                    // Index 10 of the schema's '~'-separated Advance text holds the saved table
                    // id. If no item matches, the selection is left unchanged.
                    string[] Advance = scp.Advance.InnerText.Split('~');

                    for (int i = 0; i <= table.Rows.Count; i++)
                    {
                        if (ddlMultiTables.Items[i].Value == Advance[10].Trim())
                        {
                            ddlMultiTables.Items[i].Selected = true;
                            break;
                        }
                    }
                    // Schema strings with 11 or fewer fields leave the show-deleted checkbox
                    // untouched.
                    if (highLevels.Length > 11)
                    {
                        this.ckbShowDeletedUnit.Checked = bool.Parse(highLevels[11]);
                    }
                }
                else
                {
                    ckb1.Checked = true;
                    bool downBoss = false;
                    this.ckbShowDeletedUnit.Checked = true;
                    // The user's own unit is used when its code starts with any permitted range code,
                    // compared as a case-insensitive prefix. Otherwise the first permitted
                    // range is used.
                    foreach (string s in rangeNumbers)
                    {
                        if (empCode.ToUpper().IndexOf(s.ToUpper()) == 0)
                        {
                            downBoss = true;
                            break;
                        }
                    }
                    if (downBoss)
                    {
                        txtCompany.Text = empDept;
                        unitcode.Value = empCode;
                    }
                    else
                    {
                        //从数据库中取出当前公司的组织层型
                        OrganizationalUnit ou = OrganizationalUnit.GetOrganizationalUnit(frameworkId, rangeNumbers[0]);
                        txtCompany.Text = ou.Name;
                        unitcode.Value = rangeNumbers[0];

                    }
                    // Only the second date field gets a default, today's short date; hdDate stays
                    // empty.
                    hdDate1.Value = System.DateTime.Now.ToShortDateString();

                    // Set by SetPageSession when the table drop-down changed, so after the parent
                    // reloads, the previous table choice is restored here.
                    if (this.Session["SelectedMultiTable"] != null)
                    {
                        for (int i = 0; i <= table.Rows.Count; i++)
                        {
                            if (ddlMultiTables.Items[i].Value == this.Session["SelectedMultiTable"].ToString())
                            {
                                ddlMultiTables.Items[i].Selected = true;
                                break;
                            }
                        }
                    }

                }

                ddlMultiTables.DataBind();
                // Joins the range codes with commas, e.g. {"01","0203"} gives "01,0203", and keeps
                // the result in ViewState through RangesCode.
                string rc = string.Empty;
                foreach (string s in rangeNumbers)
                {
                    if (rc != string.Empty)
                    {
                        rc += ",";
                    }
                    rc += s;
                }
                this.RangesCode = rc;
                // With nothing chosen, the selection falls on the blank first item, so the flag is
                // set to true whenever no real table is selected.
                if (ddlMultiTables.SelectedItem.Value == null
                    || ddlMultiTables.SelectedItem.Value == string.Empty)
                {
                    Session["SetMultiTableSingletonValue"] = true;
                }
                else
                {
                    Session["SetMultiTableSingletonValue"] = null;
                }

                #region  设置Session["selectedCustomEmpDetailAdvance"]的值为对话框的经理层名称，经理层编号
                {
                    // A unit saved by SetPageSession overrides the schema or default unit. The
                    // entry is cleared whether it is read successfully or fails the cast, so it
                    // applies to one reload only.
                    if (this.Session["selectedCustomEmpDetailAdvance"] != null)
                    {
                        try
                        {
                            System.Collections.ArrayList elements = (System.Collections.ArrayList)this.Session["selectedCustomEmpDetailAdvance"];
                            this.txtCompany.Text = elements[0].ToString();
                            this.unitcode.Value = elements[1].ToString();
                            this.Session["selectedCustomEmpDetailAdvance"] = null;

                        }
                        catch (Exception)
                        {
                            this.Session["selectedCustomEmpDetailAdvance"] = null;
                        }

                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Backed by ViewState, so the value set on the first request survives postbacks; it
        /// returns an empty string until set.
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

        /// <summary>
        /// Saves the chosen table id, schema id and current unit name and code into Session ahead
        /// of the parent reload. The unit is stored as a two-element ArrayList, name then code, in
        /// the order that Page_Load reads it back.
        /// </summary>
        private void SetPageSession()
        {
            //set selected multi table
            this.Session["SelectedMultiTable"] = ddlMultiTables.SelectedItem.Value;
            this.Session["selectedSchema"] = this.schemeid.Value;

            // The flag is true when no table is chosen, and null otherwise, mirroring the check at
            // the end of Page_Load.
            if (this.Session["SelectedMultiTable"] == null
                || this.Session["SelectedMultiTable"].ToString().Trim() == string.Empty)
            {
                Session["SetMultiTableSingletonValue"] = true;
            }
            else
            {
                Session["SetMultiTableSingletonValue"] = null;
            }

            #region 定义对象，用于存放经理层信息
            System.Collections.ArrayList elements = new System.Collections.ArrayList();
            elements.Add(this.txtCompany.Text);
            elements.Add(this.unitcode.Value);
            this.Session["selectedCustomEmpDetailAdvance"] = elements;


            #endregion

        }

        /// <summary>
        /// Codes 1 to 3 check a single status box, 4 to 6 check pairs (4 = 1+2, 5 = 1+3, 6 = 2+3)
        /// and 7 checks all three. Other values change nothing, and no box is ever unchecked here.
        /// </summary>
        private void SetSchemaEmpStatus(int status)
        {
            switch (status)
            {
                case 1:
                    ckb1.Checked = true;
                    break;
                case 2:
                    ckb2.Checked = true;
                    break;
                case 3:
                    ckb3.Checked = true;
                    break;
                case 4:
                    ckb1.Checked = true;
                    ckb2.Checked = true;
                    break;
                case 5:
                    ckb1.Checked = true;
                    ckb3.Checked = true;
                    break;
                case 6:
                    ckb2.Checked = true;
                    ckb3.Checked = true;
                    break;
                case 7:
                    ckb1.Checked = true;
                    ckb2.Checked = true;
                    ckb3.Checked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Accepts either a single numeric code, e.g. "5", passed to SetSchemaEmpStatus, or four
        /// '|'-separated booleans, e.g. "True|False|True|False", for the three status boxes and the
        /// out-of-post box. Any other count of parts is ignored.
        /// </summary>
        private void SetEmpStatus(string status)
        {
            string[] s = status.Split('|');
            if (s.Length == 1)
            {
                this.SetSchemaEmpStatus(int.Parse(status));
            }
            else if (s.Length == 4)
            {
                this.ckb1.Checked = bool.Parse(s[0]);
                this.ckb2.Checked = bool.Parse(s[1]);
                this.ckb3.Checked = bool.Parse(s[2]);
                this.ckbOutOfPost.Checked = bool.Parse(s[3]);
            }
        }

        /// <summary>
        /// Saves the page state before reloading the parent, because the reload starts a fresh
        /// first request that rebuilds everything from Session.
        /// </summary>
        private void ddlMultiTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetPageSession();
            this.ltscript.Text = "parent.self.location = parent.self.location";
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load and drop-down handlers are
        /// attached before the page raises those events.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.ddlMultiTables.SelectedIndexChanged += new System.EventHandler(this.ddlMultiTables_SelectedIndexChanged);
        }
        #endregion
    }
}
