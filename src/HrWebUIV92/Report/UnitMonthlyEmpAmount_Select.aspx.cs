/*
 * Prepares the filter form for a report by organizational unit and year. On the first request
 * only, Page_Load checks the user's permission range and either restores the unit, year, level and
 * display flag from a saved filter schema or picks defaults from the user's own unit. These values
 * go into the hidden fields and the text box before Bind_StatYear and BindStatLevel run. That
 * order matters because BindStatLevel reads statLevel to choose the selected item. The
 * comma-joined permission codes are kept in view state through RangesCode.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI;
using Kingdee.ERP.Web.UI.WebControls;

using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// UnitMonthlyEmpAmount_Select 的摘要说明。
    /// </summary>
    public class UnitMonthlyEmpAmount_Select : KDBasePage
    {
        /// <summary>
        /// Shows the unit name. The matching code goes into the unitcode hidden field, and every
        /// branch of Page_Load sets the two together.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtCompany;
        protected System.Web.UI.WebControls.DropDownList ddlYear;
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSomeUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;
        protected System.Web.UI.WebControls.DropDownList ddlStatLevel;
        /// <summary>
        /// Holds the chosen statistics level as a string. BindStatLevel preselects the dropdown
        /// item whose value equals it.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
        /// <summary>
        /// Set only when a saved schema carries a fifth field.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden notShowUnit;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ckbShowSelfUnit;

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(UnitMonthlyEmpAmount_Select));
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                //获取用户权限的范围
                string[] rangeCodeTable = WebUtils.GetPermissionCode(new Guid("308A3E97-3A19-477E-B5FA-5C0565AEB49C"));
                // With no permission codes the page writes a script that alerts and closes the
                // window, then ends the response. The later code reads rangeCodeTable[0], which
                // needs at least one entry.
                if (rangeCodeTable.Length == 0)
                {
                    string script =
                        "<script>alert('" 
                        + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！","009020034344")
                        + "');"
                        + "window."
                        + "close();"
                        + "</script>";
                    Response.Write(script);
                    Response.End();
                    return;
                }

                // Lookups of units by code below use this ID as their first argument.
                Guid pernodeID = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;
                User user = User.GetUser(WebUtils.GetCurrentUserName());
                string currentunitcode = "";
                string currentunitname = "";
                // Default unit is the employee's department, else the company, else the unit
                // fetched by the fixed code. If the user has no owner employee, both strings stay
                // empty.
                Employee emp = user.Owner;
                if (emp != null)
                {
                    if (emp.Department != null)
                    {
                        currentunitcode = ((OrganizationalUnit) emp.Department).Code;
                        currentunitname = ((OrganizationalUnit) emp.Department).Name;
                    }
                    else if (emp.Company != null)
                    {
                        currentunitcode = ((OrganizationalUnit) emp.Company).Code;
                        currentunitname = ((OrganizationalUnit) emp.Company).Name;
                    }
                    else
                    {
                        OrganizationalUnit rootDept = OrganizationalUnit.GetOrganizationalUnit(pernodeID, "KD01"); //根编码
                        currentunitcode = rootDept.Code;
                        currentunitname = rootDept.Name;
                    }
                }

                // The current year is the default unless a saved schema supplies one.
                int year = DateTime.Now.Year;

                //如果保存了报表报表条件
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    // HighLevels holds the fields [0] year, [1] unit code, [2] unit name, [3]
                    // level and optionally [4] the not-show flag. For example,
                    // "2010|01.02|Sales|2" sets year 2010, code "01.02", name "Sales" and level
                    // "2".
                    FilterSchema fs = new FilterSchema(new Guid(Request["SchemaId"]));
                    string conditions = fs.HighLevels; //以"|"分割 年份、统计单位、统计级别、机构显示
                    string[] strConditions = conditions.Split('|');
                    year = int.Parse(strConditions[0]);
                    unitcode.Value = strConditions[1];
                    txtCompany.Text = strConditions[2];
                    statLevel.Value = strConditions[3];
                    // Schemas with only four fields fail on index 4, and the empty catch leaves
                    // notShowUnit unchanged.
                    try
                    {
                        notShowUnit.Value = strConditions[4];
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // The user's unit counts as in range when its code starts with any permitted
                    // code, ignoring case. For example, "01.02.03" matches the range "01.02".
                    bool isInPower = false;
                    foreach (string str in rangeCodeTable)
                    {
                        if (currentunitcode.ToUpper().IndexOf(str.ToUpper()) == 0)
                        {
                            isInPower = true;
                            break;
                        }
                    }

                    if (isInPower)
                    {
                        txtCompany.Text = currentunitname;
                        unitcode.Value = currentunitcode;
                    }
                    else
                    {
                        // When the unit is out of range, the first permitted code and its unit
                        // name are used instead.
                        OrganizationalUnit rootDept =
                            OrganizationalUnit.GetOrganizationalUnit(pernodeID, rangeCodeTable[0]); //根编码	
                        txtCompany.Text = rootDept.Name;
                        unitcode.Value = rangeCodeTable[0];
                    }

                    //默认为总公司级别
                    statLevel.Value = "0";
                }

                // Joins the codes with commas, so {"01","02.03"} becomes "01,02.03".
                string RangeCode = string.Empty;
                foreach(string tempStr in rangeCodeTable)
                {
                    if (RangeCode!=string.Empty)
                        RangeCode+=",";
                    RangeCode+= tempStr;
                }
                this.RangesCode = RangeCode;
                //加载年份
                Bind_StatYear(year);
				
                //加载统计级别
                BindStatLevel();
            }
        }

        /// <summary>
        /// Stored in view state so the value survives postbacks. It reads as an empty string when
        /// never set.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if(ViewState["RangesCode"] == null)
                    return string.Empty;
                return ViewState["RangesCode"].ToString();
            }
            set
            {
                ViewState["RangesCode"] = value;
            }
        }

        /// <summary>
        /// Binds the 201 years 1900 to 2100 in order, so list index i matches item index i. Only
        /// the item equal to year is selected, and a year outside the range leaves none selected.
        /// </summary>
        private void Bind_StatYear(int year)
        {
            ArrayList arr = new ArrayList();

            for (int i = 1900; i <= 2100; i++)
            {
                arr.Add(i);
            }
            ddlYear.DataSource = arr;
            ddlYear.DataBind();

            for (int i = 0; i < arr.Count; i++)
            {
                if ((int) arr[i] == year)
                {
                    ddlYear.Items[i].Selected = true;
                }
            }
        }

		/// <summary>
		/// 绑定统计级别
		/// </summary>
		private void BindStatLevel()
		{
			// The number of levels is the number of dot-separated segments in the longest unit
			// code. For example, "01.02.03" gives three items, "1", "2" and "3", with value equal
			// to text.
			string maxLenCode = OrganizationalUnit.GetMaxLengthCode();
			string[]maxCodeLevels=maxLenCode.Split(new char[] {'.'});
			int count=maxCodeLevels.Length;
			for(int i=0;i<count;i++)
			{
				ListItem item=new ListItem((i+1).ToString(),(i+1).ToString());
				ddlStatLevel.Items.Add(item);
				if(statLevel.Value==(i+1).ToString())
				{
					ddlStatLevel.Items[i].Selected=true;
				}
			}

			ddlStatLevel.DataBind();
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must register Page_Load here, before the Load event fires.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
