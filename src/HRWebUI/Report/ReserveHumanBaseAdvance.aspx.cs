/*
 * Builds the advanced query page for the reserve-talent report. On the first request it checks the
 * user's permission range codes and fills the multi-table dropdown. It then fills the unit,
 * category, position and job fields, either from a saved filter schema or from the user's own
 * unit. The range codes are joined into a comma list and kept in ViewState through RangesCode. The
 * chosen table goes into Session["SelectedMultiTable"], and Session["SetMultiTableSingletonValue"]
 * is set to true only when the blank entry is chosen. Changing the dropdown updates both session
 * keys and writes script that reloads the parent frame.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;


namespace HRWebUI.Report
{
    /// <summary>
    /// 后备人才报表
    /// </summary>
    public class ReserveHumanBaseAdvance : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Text boxes show display names, while the hidden fields below hold the matching IDs and
        /// the unit code that post back with them.
        /// </summary>
        protected TextBox txtUnit;
        protected TextBox txtRelayPosition;
        protected TextBox txtRelayJob;
        protected TextBox txtReserveHumanCategory;
        protected DropDownList ddlMultiTables;

        #region Props
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden schemaID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdJobID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdPositionID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdCategoryID;
        /// <summary>
        /// 用户查看范围
        /// </summary>
        protected string RangesCode
        {
            // Returns String.Empty both when the key is absent and when the stored value is empty,
            // so callers never receive null.
            get
            {
                if (ViewState["RangesCode"] != null && ViewState["RangesCode"].ToString() != String.Empty)
                {
                    return ViewState["RangesCode"].ToString();
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                ViewState["RangesCode"] = value;
            }
        }


        #endregion

        #region Overriden methods
        /// <summary>
        /// Called from OnInit, so Page_Load and the dropdown handler are attached before the Load
        /// event is raised.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.ddlMultiTables.SelectedIndexChanged += new System.EventHandler(this.ddlMultiTables_SelectedIndexChanged);
        }
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion


        /// <summary>
        /// 加载人员信息表数据源到下拉列表框中
        /// 数据源格式为：表头名称~表头ID~类别~类别ID~职位~职位ID~职务~职务ID~单位编码~单位名称
        /// </summary>
        private DataTable Init_MultiTables()
        {
            //获得多表头集合
            ReportRefData rptRefData = new ReportRefData("ReserveHumanBaseInfo");
            DataTable dt = rptRefData.MultiTableInfo;
            // A blank first item lets "no table" be selected; Page_Load and the change handler
            // treat an empty selected value as the signal to set SetMultiTableSingletonValue.
            ListItem l1 = new ListItem();
            l1.Text = "";
            l1.Value = "";
            ddlMultiTables.Items.Add(l1);
            bool blExist = false;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ListItem l = new ListItem();
                // Session["CurrentLanguage"] picks the display column: "en" uses TableEnName,
                // "zh-cht" uses TableChtName, and any other value uses TableName. The session key
                // must be set, because ToString on a missing value throws.
                switch (this.Session["CurrentLanguage"].ToString().ToLower())
                {
                    case "en":
                        l.Text = dt.Rows[i]["TableEnName"].ToString();
                        break;
                    case "zh-cht":
                        l.Text = dt.Rows[i]["TableChtName"].ToString();
                        break;
                    default:
                        l.Text = dt.Rows[i]["TableName"].ToString();
                        break;
                }
                l.Value = dt.Rows[i]["TableID"].ToString();
                // The row's ID is upper-cased and trimmed before the comparison, so a lower-case
                // or padded copy of this ID still counts as present.
                if (l.Value.ToUpper().Trim() == "AD248BA8-2428-435C-A966-DDA67B3CEF11")
                {
                    blExist = true;
                }
                ddlMultiTables.Items.Add(l);
            }

            // The fixed table ID is appended with a localized name only when no row carried it, so
            // it is always offered. Example: three rows with none matching give blank + 3 + 1 = 5
            // items.
            if (!blExist)
            {
                ListItem l = new ListItem();
                l.Value = "AD248BA8-2428-435C-A966-DDA67B3CEF11";
                l.Text = HRResource.GetResource("后备人才信息表", "009020034961");
                ddlMultiTables.Items.Add(l);
            }
            // The caller disposes this table after it has finished binding.
            return dt;
        }

        /// <summary>
        /// 加载方案到查询页面
        /// </summary>
        /// <param name="schemaId">方案ID</param>
        /// <param name="dt">多表头数据源</param>
        private void InitPageBySchemaID(Guid schemaId, DataTable dt)
        {
            //初始化方案
            FilterSchema schema = new FilterSchema(schemaId);

            //初始化查询条件应用
            string HLCondition = schema.HighLevels;
            //后备人才多表头数据源格式为：表头名称~表头ID~类别~类别ID~职位~职位ID~职务~职务ID~单位编码~单位名称
            string[] cells = HLCondition.Split('~');

            // HighLevels is split on '~'. Part 0 is the table ID, and parts 1–8 are ID/name pairs
            // for category, position, job and unit. Example "T~C1~Cat~P1~Pos~J1~Job~01.02~Sales"
            // puts "C1"/"Cat" into the category fields and "01.02"/"Sales" into the unit fields.
            // Fewer than nine parts throws IndexOutOfRangeException.
            this.hdCategoryID.Value = cells[1];
            this.txtReserveHumanCategory.Text = cells[2];

            this.hdPositionID.Value = cells[3];
            this.txtRelayPosition.Text = cells[4];

            this.hdJobID.Value = cells[5];
            this.txtRelayJob.Text = cells[6];

            this.unitcode.Value = cells[7];
            this.txtUnit.Text = cells[8];
            //设置多表头下列表名
            for (int i = 0; i < ddlMultiTables.Items.Count; i++)
            {
                // Only the first item whose value equals the trimmed part 0 is selected; with no
                // match, the default selection stays.
                if (ddlMultiTables.Items[i].Value == cells[0].Trim())
                {
                    ddlMultiTables.Items[i].Selected = true;
                    break;
                }
            }
        }

        #region Page Event Hanlder
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(ReserveHumanBaseAdvance));
            // Set on every request, postbacks included, so that the dropdown change handler can
            // copy the schema ID into the session.
            this.schemaID.Value = Request["SchemaId"];
            if (!this.IsPostBack)
            {
                // Range codes granted to the current user for this function; an empty array means
                // no access.
                string[] rangCodes = WebUtils.GetPermissionCode(new Guid("9CE07DB4-F2EF-4210-889B-38A1D58EAD7A"));
                if (rangCodes.Length == 0)
                {

                    // The script shows a localized alert and redirects the parent frame;
                    // Response.End stops the rest of the page from rendering.
                    string noPermMessage = "<script>alert('"
                        + HRResource.GetResource("您的权限不够，请与管理员联系！", "009020034959")
                        + "');parent.self.location = 'WebReport_Main.aspx?ReportType=8';</script>";
                    Response.Write(noPermMessage);
                    Response.End();
                    return;
                }
                else
                {
                    Guid boId = BaseFramework.ID;

                    User owner = WebUtils.CurrentUser;
                    string currentUnitCode;
                    string currentUnitName;
                    //如果没有跳转页面，则默认
                    Employee emp = owner.Owner;
                    // The default unit is the employee's department, then their company, then the
                    // unit with code "KD01".
                    if (emp.Department != null)
                    {
                        currentUnitCode = ((OrganizationalUnit)(emp.Department)).Code;
                        currentUnitName = ((OrganizationalUnit)(emp.Department)).Name;
                    }
                    else if (emp.Company != null)
                    {
                        currentUnitCode = ((OrganizationalUnit)(emp.Company)).Code;
                        currentUnitName = ((OrganizationalUnit)(emp.Company)).Name;
                    }
                    else
                    {
                        OrganizationalUnit ou1 = OrganizationalUnit.GetOrganizationalUnit(boId, "KD01");
                        currentUnitCode = ou1.Code;
                        currentUnitName = ou1.Name;
                    }

                    //初始化后备人才多表头
                    DataTable dt = Init_MultiTables();

                    //如果有方案ID，则页面加载查询方案
                    if (Request["SchemaId"] != null && Request["SchemaId"].ToString() != "")
                    {
                        // The query-string value must parse as a Guid; otherwise the Guid
                        // constructor throws FormatException.
                        InitPageBySchemaID(new Guid(Request["SchemaId"].ToString().Trim()), dt);
                    }
                    else
                    {
                        bool blExist = false;
                        //如果权限里有默认单位，则显示默认单位，否则显示第一个单位
                        foreach (string s in rangCodes)
                        {
                            // The user's unit is in range when its code starts with any range
                            // code, compared case-insensitively. Example: code "01.02.03" with
                            // range "01.02" gives IndexOf 0 and a match; with range "02" it does
                            // not match.
                            if (currentUnitCode.ToUpper().IndexOf(s.ToUpper()) == 0)
                            {
                                blExist = true;
                                break;
                            }
                        }
                        if (blExist)
                        {
                            this.txtUnit.Text = currentUnitName;
                            this.unitcode.Value = currentUnitCode;
                        }
                        else
                        //如果默认单位没有查询权限，则显示第一个有权限的单位
                        {
                            // Falls back to the first range code, which exists because an empty
                            // array was turned away above.
                            OrganizationalUnit ou1 = OrganizationalUnit.GetOrganizationalUnit(boId, rangCodes[0]);
                            this.txtUnit.Text = ou1.Name;
                            this.unitcode.Value = rangCodes[0];
                        }

                        //设置多表头数据项
                        if (this.Session["SelectedMultiTable"] != null)
                        {
                            // Restores the table chosen earlier in this session; this happens only
                            // when no schema is loaded.
                            for (int i = 0; i < ddlMultiTables.Items.Count; i++)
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
                    //范围查看权限设置
                    string rangeCode = String.Empty;
                    // Joins the codes with commas, for example ["01","03"] becomes "01,03".
                    foreach (string rangCode in rangCodes)
                    {
                        if (rangeCode != String.Empty)
                        {
                            rangeCode += ",";
                        }
                        rangeCode += rangCode;
                    }
                    RangesCode = rangeCode;
                    // Blank selection gives flag true and table null; any other selection gives
                    // flag null and the table ID.
                    if (ddlMultiTables.SelectedItem.Value == null || ddlMultiTables.SelectedItem.Value == string.Empty)
                    {
                        Session["SetMultiTableSingletonValue"] = true;
                        Session["SelectedMultiTable"] = null;
                    }
                    else
                    {
                        Session["SetMultiTableSingletonValue"] = null;
                        Session["SelectedMultiTable"] = ddlMultiTables.SelectedItem.Value;
                    }

                    dt.Dispose();
                }
            }

        }

        private void ddlMultiTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The blank item's value is "", so the trim check below sets the flag for it.
            Session["SelectedMultiTable"] = ddlMultiTables.SelectedItem.Value;
            Session["selectedSchema"] = this.schemaID.Value;

            if (Session["SelectedMultiTable"] == null || Session["SelectedMultiTable"].ToString().Trim() == string.Empty)
            {
                Session["SetMultiTableSingletonValue"] = true;
            }
            else
            {
                Session["SetMultiTableSingletonValue"] = null;
            }
            // Assigning the location to itself reloads the parent frame at its current URL.
            ltscript.Text = "parent.self.location = parent.self.location";
        }
        #endregion
    }
}
