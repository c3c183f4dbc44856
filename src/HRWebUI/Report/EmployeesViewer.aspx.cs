/*
 * Builds the filter page for a contract report. On the first request it fills the
 * contract-category list, sets a default permission scope and turns it into a range code; if that
 * code is empty, it writes an alert script, redirects the parent frame and ends the response. When
 * the request carries a SchemaId, it loads a saved filter schema and splits its HighLevels string
 * on '~'. Only a schema whose last segment reads "version:2" restores the saved category, contract
 * name and department or employee scope. On later postbacks, a category change rebuilds the
 * contract-name list, and the category value "1" (the inserted "all" entry) clears that list
 * because it is not a Guid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HrWebUIV92.Report;

namespace HRWebUI.Report
{
    public class EmpContractReport_Advance : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitId;
        protected System.Web.UI.WebControls.TextBox txtUnitName;
        protected System.Web.UI.WebControls.TextBox txtContractName;
        protected System.Web.UI.WebControls.DropDownList contractName;
        /// <summary>
        /// Set only while restoring a schema: "true" when the schema version matches, "false"
        /// otherwise; it stays null when no SchemaId is given.
        /// </summary>
        protected System.String IsSchemaNew;
        protected System.Web.UI.WebControls.DropDownList category;
        protected System.Web.UI.WebControls.TextBox txtEmpName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdEmpId;
        protected System.Web.UI.WebControls.RadioButton rbnDept;
        protected System.Web.UI.WebControls.RadioButton rbnEmp;
        /// <summary>
        /// Kept in ViewState so it survives postbacks; reads as an empty string until set, which
        /// lets the empty-scope check use Length.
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
        /// <summary>
        /// Compared case-insensitively with the text after "version:" in the last '~' segment of a
        /// saved schema; any other value stops the restore.
        /// </summary>
        protected readonly string CurrentVersion = "2";
       
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first, so the Load and SelectedIndexChanged handlers are
            // attached before the base Init processing and the later Load stage.
            base.OnInit(e);
        }
        /// <summary>
        /// Also stored in ViewState, reading as "" when unset; Page_Load assigns it on the first
        /// request only.
        /// </summary>
        protected string PermissionString
        {
            get
            {
                return ViewState["PermissionString"] == null ? "" : ViewState["PermissionString"].ToString();
            }
            set
            {
                ViewState["PermissionString"] = value;
            }
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.category.SelectedIndexChanged += new System.EventHandler(this.category_SelectedIndexChanged);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(EmpContractReport_Advance));
            // Runs only on the first request; on postbacks the lists keep their ViewState and
            // category changes go through category_SelectedIndexChanged.
            if (!IsPostBack)
            {

                Init_ContractCategory();

                rbnDept.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("选择部门", "009020034567");
                rbnEmp.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("选择职员", "009020034571");

                ///用category.Items.Count>0表示合同类别不为空
                if (category.Items.Count > 0)
                {
                    // Index 0 is the entry Init_ContractCategory inserts with value "1", so on
                    // first load the branch below is skipped. The contract-name list is then
                    // filled only when a schema or a later category change selects a real
                    // category.
                    category.SelectedIndex = 0;
                    // Every value other than "1" is a category ID and must parse as a Guid.
                    if (category.SelectedItem.Value != "1")
                    {
                        Guid ids = new Guid(category.SelectedItem.Value);
                        Init_ContractName(ids);
                    }
                }

                //加载默认的权限范围
                PermissionString = "27870A71-F575-43CE-A9A7-800723BC78F1";

                txtUnitName.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("默认查看范围", "009020034568");
                txtEmpName.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("默认查看范围", "009020034568");
                // An empty code from GetPermissionCodeString triggers the alert-and-redirect block
                // below.
                RangesCode = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCodeString(new Guid(PermissionString));
                this.Session["CurrentSelectedMenuId"] = "27870A71-F575-43CE-A9A7-800723BC78F1";

                //权限范围在这里如果需得不到就弹出窗口提示权限范围为空，然后退出...
                if (RangesCode.Length == 0)
                {
                    // The script shows the localized message, then points the parent frame at the
                    // report main page with ReportType=1; Response.End stops the rest of the page.
                    string rt = "<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020034512") + "');" +
                                "parent.self.location = 'WebReport_Main.aspx?ReportType=1';</script>";

                    this.Response.Write(rt);
                    this.Response.End();
                    return;
                }
                // new Guid throws a FormatException if SchemaId is present but not a valid Guid.
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {

                    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema schema = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema(new Guid(Request["SchemaId"]));
                    string strSelects = schema.HighLevels;

                    // Segments read from HighLevels: [0] category value, [1] contract-name value,
                    // [2] department scope, [3] employee scope, and the last holds the version
                    // tag.
                    string[] selects = strSelects.Split('~');
                    if (selects.Length == 0) { return; }

                    string version = selects[selects.Length - 1];
                    string[] sArr = version.Split(':');
                    // Example: a last segment of "Version:2" gives sArr = ["Version","2"] and is
                    // accepted. "version:1" sets IsSchemaNew to "false" and returns before
                    // anything is restored.
                    if (sArr.Length == 2 && sArr[0].ToLower() == "version" && sArr[1].ToLower() == this.CurrentVersion)
                    {
                        IsSchemaNew = "true";
                    }
                    else
                    {
                        IsSchemaNew = "false";
                        return;
                    }

                    //合同类别
                    if (selects[0] != string.Empty)
                    {
                        if (category.SelectedItem != null)
                        {
                            // Clears the current selection first; a DropDownList with two selected
                            // items throws when it renders.
                            category.SelectedItem.Selected = false;
                        }
                        foreach (ListItem item in category.Items)
                        {
                           
                            
                            if (item.Value == selects[0])
                            {
                                item.Selected = true;
                                
                                 // The "all" category has no contract names, so the list is
                                 // cleared. A real category loads its names here so the
                                 // contract-name restore below can find its item.
                                 if (item.Value == "1")
                                {
                                      
                                     contractName.Items.Clear();
                                     break;
                                } 
                                Guid ids = new Guid(item.Value);
                                Init_ContractName(ids);
                                break;
                            }
                        }
                    }

                    //合同名称
                    if (selects[1] != string.Empty)
                    {
                        // Same deselect-before-select step as the category list. If no item
                        // matches the saved value, nothing ends up selected.
                        if (contractName.SelectedItem != null)
                        {
                            contractName.SelectedItem.Selected = false;
                        }
                        foreach (ListItem item in contractName.Items)
                        {
                            if (item.Value == selects[1])
                            {
                                item.Selected = true;
                                break;
                            }
                        }
                    }

                    //查看范围
                    if (selects[2] != "")
                    {
                        // Expected form "flag!name!id", e.g. "true!Sales!<id>": this checks
                        // rbnDept, shows "Sales" and stores the id. A false flag or a blank name
                        // keeps the default text set earlier.
                        string[] deptSelects = selects[2].Split('!');
                        if (deptSelects[0].ToLower().Trim() == "true" && deptSelects[1].ToLower().Trim() != string.Empty)
                        {
                            rbnDept.Checked = true;
                            txtUnitName.Text = deptSelects[1];
                            hdUnitId.Value = deptSelects[2];
                        }
                    }
                    if (selects[3] != "")
                    {
                        // Same "flag!name!id" layout as the department segment, applied to the
                        // employee controls.
                        string[] empSelects = selects[3].Split('!');
                        if (empSelects[0].ToLower().Trim() == "true" && empSelects[1].ToLower().Trim() != string.Empty)
                        {
                            rbnEmp.Checked = true;
                            txtEmpName.Text = empSelects[1];
                            hdEmpId.Value = empSelects[2];
                        }
                    }

                }

            }

        }

        /// <summary>
        /// Postback handler: an empty value changes nothing, "1" clears the names, and any other
        /// value is parsed as a category Guid and reloads the names.
        /// </summary>
        private void category_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (category.SelectedItem.Value != string.Empty)
            {
                if (category.SelectedItem.Value == "1")
                {
                    contractName.Items.Clear();
                    return;

                }
                Guid id = new Guid(category.SelectedItem.Value);
                Init_ContractName(id);
            }
        }


        /// <summary>
        /// The "all" entry is inserted after DataBind, because binding replaces the existing items;
        /// it always ends up at index 0 with value "1".
        /// </summary>
        private void Init_ContractCategory()
        {
            category.Items.Clear();
            category.DataValueField = "ID";
            category.DataTextField = "Name";
            category.DataSource = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractCategory.LeafageList();
            category.DataBind();
            category.Items.Insert(0, new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("全部", "009020033872"), "1"));
        }



        /// <summary>
        /// If List returns null, the current items are left untouched. Otherwise the list is
        /// rebuilt with "all"/"1" first, then one item per row using the Name text and the
        /// ContractID value.
        /// </summary>
        private void Init_ContractName(Guid id)
        {
            System.Data.DataTable dataTable = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractInfo.List(id);
            if (dataTable != null)
            {
                contractName.Items.Clear();
                contractName.Items.Add(new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("全部", "009020033872"), "1"));
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    contractName.Items.Add(new ListItem(dataTable.Rows[i]["Name"].ToString(), dataTable.Rows[i]["ContractID"].ToString()));
                }
            }
        }
    }
}
