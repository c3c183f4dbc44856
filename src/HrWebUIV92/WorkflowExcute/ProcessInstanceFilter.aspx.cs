/*
 * Filter dialog for workflow process instances. On first load it relabels the fixed drop-down
 * items by position and appends the custom services. On OK, GetSql builds a SELECT DISTINCT over
 * process-instance columns from two lists: table names, kept free of duplicates by AddObject, and
 * WHERE conditions. Conditions come from the service, the approval result, the chosen object type
 * (position, organizational unit or applicant) and a creation-date range. The SQL text is stored
 * in session and, with the service ID, returned to the opener through script that sets
 * m_dictReturn and closes the window.
 */
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Human;
using Kingdee.HR.Base;
using System;
using System.Collections;
using System.Text;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
namespace HrWebUIV92.WorkflowExcute
{
	public class ProcessInstanceFilter : KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnCancel;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate;
		protected System.Web.UI.WebControls.DropDownList ddlServcieType;
		protected System.Web.UI.WebControls.DropDownList ddlResult;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdObjectID;
		protected System.Web.UI.HtmlControls.HtmlSelect ddlObjectType;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate1;
		protected System.Web.UI.WebControls.Literal ltscript;
		protected System.Web.UI.WebControls.Label lab1;
		/// <summary>
		/// Adds a header item with an empty value, then one indented item per service that is not
		/// built in; nothing is added when the list is empty.
		/// </summary>
		private void InitServiceType()
		{
			ServiceCollection services = ServiceFactory.Instance.GetCustomServiceList();
			if (services.Count > 0)
			{
				this.ddlServcieType.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("自定义流程", "009020033875"), string.Empty));
				for (int i = 0; i < services.Count; i++)
				{
					Service service = services[i];
					if (!service.IsBuildIn)
					{
						this.ddlServcieType.Items.Add(new System.Web.UI.WebControls.ListItem("--" + service.Name, service.ID.ToString()));
					}
				}
			}
		}
		private void InitPage()
		{
			this.InitServiceType();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(ProcessInstanceFilter));
			if (!base.IsPostBack)
			{
				this.RequiredFieldValidator1.ErrorMessage = HRResource.GetResource("业务类别不能为空！", "009020033874");
				// Items are addressed by index, so the markup must declare at least 16 service
				// items, 3 object types and 4 results in this order, or an
				// ArgumentOutOfRangeException is thrown; the object-type order also drives the
				// switch in GetSql.
				this.ddlServcieType.Items[0].Text = HRResource.GetResource("人事流程", "009020033859");
				this.ddlServcieType.Items[1].Text = "--" + HRResource.GetResource("员工请假审批", "009020033777");
				this.ddlServcieType.Items[2].Text = "--" + HRResource.GetResource("新员工转正审批", "009020033779");
				this.ddlServcieType.Items[3].Text = "--" + HRResource.GetResource("员工离职审批", "009020033794");
				this.ddlServcieType.Items[4].Text = "--" + HRResource.GetResource("员工请假审批", "009020033777");
				this.ddlServcieType.Items[5].Text = "--" + HRResource.GetResource("辞退员工审批", "009020033781");
				this.ddlServcieType.Items[6].Text = "--" + HRResource.GetResource("员工离退休审批", "009020033782");
				this.ddlServcieType.Items[7].Text = "--" + HRResource.GetResource("人事异动审批", "009020033796");
				this.ddlServcieType.Items[8].Text = HRResource.GetResource("培训流程", "009020033860");
				this.ddlServcieType.Items[9].Text = "--" + HRResource.GetResource("培训规划", "009020033861");
				this.ddlServcieType.Items[10].Text = "--" + HRResource.GetResource("培训计划", "009020033862");
				this.ddlServcieType.Items[11].Text = "--" + HRResource.GetResource("个人外出培训", "009020033863");
				this.ddlServcieType.Items[12].Text = HRResource.GetResource("招聘流程", "009020033864");
				this.ddlServcieType.Items[13].Text = "--" + HRResource.GetResource("临时用工", "009020033865");
				this.ddlServcieType.Items[14].Text = "--" + HRResource.GetResource("人力规划", "009020033866");
				this.ddlServcieType.Items[15].Text = "--" + HRResource.GetResource("招聘计划", "009020033867");
				this.ddlObjectType.Items[0].Text = HRResource.GetResource("职位", "009020033765");
				this.ddlObjectType.Items[1].Text = HRResource.GetResource("组织单元", "009020033857");
				this.ddlObjectType.Items[2].Text = HRResource.GetResource("申请人", "009020033806");
				this.ddlResult.Items[0].Text = HRResource.GetResource("全部", "009020033872");
				this.ddlResult.Items[1].Text = HRResource.GetResource("同意", "009020033812");
				this.ddlResult.Items[2].Text = HRResource.GetResource("不同意", "009020033873");
				this.ddlResult.Items[3].Text = HRResource.GetResource("审批中", "009020033811");
				this.InitPage();
			}
		}
		protected override void OnInit(System.EventArgs e)
		{
			this.InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.imgBtnSure.Click += new System.EventHandler(this.imgBtnSure_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.imgBtnCancel.Text = HRResource.GetResource("取消", "009020033877");
			this.imgBtnSure.Text = HRResource.GetResource("确定", "009020033598");
		}
		/// <summary>
		/// Example: service value X, a result value of 同意 and the applicant type with ID E give
		/// FROM "HRMS_ServiceProcesses , Wf_ProcessInstances" and WHERE "…ServiceId= 'X' and
		/// …ProcessId = …DefinitionId and …State = (Completed as int) and …InitiatorEmId='E'".
		/// </summary>
		private string GetSql()
		{
			string processdefLpType = "HRMS_ServiceProcesses";
			string processinsLpType = "Wf_ProcessInstances";
			ArrayList whereClauses = new ArrayList(10);
			ArrayList tables = new ArrayList(10);
			// Quotes are doubled so the value stays inside the SQL string literal.
			whereClauses.Add(processdefLpType + ".ServiceId= '" + this.ddlServcieType.SelectedItem.Value.Replace("'", "''") + "'");
			whereClauses.Add(processdefLpType + ".ProcessId = " + processinsLpType + ".DefinitionId");
			tables.Add(processdefLpType);
			// The instance table is always present from here on, so the later AddObject calls for
			// it add nothing.
			this.AddObject(tables, processinsLpType);
			// Only the three exact values below add a state condition; any other non-blank value
			// adds none.
			if (this.AssertExist(this.ddlResult.SelectedItem.Value))
			{
				if (this.ddlResult.SelectedItem.Value == "同意")
				{
					this.AddObject(tables, processinsLpType);
					whereClauses.Add(processinsLpType + ".State = " + (int)Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceState.Completed);
				}
				if (this.ddlResult.SelectedItem.Value == "不同意")
				{
					this.AddObject(tables, processinsLpType);
					whereClauses.Add(processinsLpType + ".State = " + (int)Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceState.Terminated);
				}
				if (this.ddlResult.SelectedItem.Value == "审批中")
				{
					this.AddObject(tables, processinsLpType);
					whereClauses.Add(processinsLpType + ".State = " + (int)Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceState.Inprogress);
				}
			}
			// An index outside 0–2 adds no object condition, and each helper also returns early
			// when no object ID was picked.
			switch (this.ddlObjectType.SelectedIndex)
			{
			case 0:
				this.MakeWhereClauses4Job(whereClauses, tables);
				break;
			case 1:
				this.MakeWhereClauses4Dept(whereClauses, tables);
				break;
			case 2:
				this.MakeWhereClauses4Em(whereClauses, tables);
				break;
			}
			if (this.AssertExist(this.hdDate.Value))
			{
				this.AddObject(tables, processinsLpType);
				whereClauses.Add(processinsLpType + ".CreationTime >= '" + this.hdDate.Value.Replace("'", "''") + "'");
			}
			if (this.AssertExist(this.hdDate1.Value))
			{
				this.AddObject(tables, processinsLpType);
				// Appending 23:59:59 includes the whole end day when the hidden field holds only a
				// date.
				whereClauses.Add(processinsLpType + ".CreationTime <= '" + this.hdDate1.Value.Replace("'", "''") + " 23:59:59'");
			}
			return "   select distinct " +
				processinsLpType + ".Id, " +
				processinsLpType + ".DefinitionId, " +
				processinsLpType + ".State, " +
				processinsLpType + ".InitiatorEmId, " +
				processinsLpType + ".CreationTime" +
				"  from " + this.GenerateTables(tables) + " where " + this.GenerateWhereClause(whereClauses);
		}
		private void MakeWhereClauses4Job(ArrayList whereClauses, ArrayList tableNames)
		{
			if (this.hdObjectID.Value == null || this.hdObjectID.Value == string.Empty)
			{
				return;
			}
			string employeeTable = "v_UnitEmployees";
			string processinsLpType = "Wf_ProcessInstances";
			tableNames.Add(employeeTable);
			// Limits initiators to employees linked to the position, and also joins
			// v_UnitEmployees on emid.
			whereClauses.Add("Wf_ProcessInstances.InitiatorEmId in (SELECT emid FROM ORG_Position_Employee where positionid='" + this.hdObjectID.Value.Replace("'", "''") + "')");
			this.AddObject(tableNames, processinsLpType);
			whereClauses.Add(processinsLpType + ".InitiatorEmId=" + employeeTable + ".emid");
		}
		private void MakeWhereClauses4Dept(ArrayList whereClauses, ArrayList tableNames)
		{
			if (this.hdObjectID.Value == null || this.hdObjectID.Value == string.Empty)
			{
				return;
			}
			string employeeTable = "v_UnitEmployees";
			string processinsLpType = "Wf_ProcessInstances";
			// Throws FormatException unless the hidden ID is a GUID.
			Guid id = new Guid(this.hdObjectID.Value);
			Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit dept = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(id);
			tableNames.Add(employeeTable);
			// A prefix match on the unit's code, so any employee whose code starts with that code
			// also matches.
			whereClauses.Add(employeeTable + ".code like '" + dept.Code + "%'");
			this.AddObject(tableNames, processinsLpType);
			whereClauses.Add(processinsLpType + ".InitiatorEmId=" + employeeTable + ".emid");
		}
		private void MakeWhereClauses4Em(ArrayList whereClauses, ArrayList tableNames)
		{
			if (this.hdObjectID.Value == string.Empty)
			{
				return;
			}
			string processinsLpType = "Wf_ProcessInstances";
			this.AddObject(tableNames, processinsLpType);
			whereClauses.Add(processinsLpType + ".InitiatorEmId='" + this.hdObjectID.Value.Replace("'", "''") + "'");
		}
		/// <summary>
		/// Keeps each table name once, so the FROM list never names the same table twice.
		/// </summary>
		private void AddObject(ArrayList tables, string tableName)
		{
			if (tables.Contains(tableName))
			{
				return;
			}
			tables.Add(tableName);
		}
		private string GenerateTables(ArrayList tableNames)
		{
			StringBuilder tablesString = new StringBuilder();
			string splitingString = " , ";
			foreach (string tableName in tableNames)
			{
				tablesString.Append(tableName);
				tablesString.Append(splitingString);
			}
			// Cuts off the trailing separator; this needs at least one entry, which GetSql always
			// supplies.
			return tablesString.ToString(0, tablesString.Length - splitingString.Length);
		}
		private string GenerateWhereClause(ArrayList whereClauses)
		{
			StringBuilder whereClausesString = new StringBuilder();
			string splitingString = " and ";
			foreach (string whereClause in whereClauses)
			{
				whereClausesString.Append(whereClause);
				whereClausesString.Append(splitingString);
			}
			// Same trimming as GenerateTables, with " and " as the joiner.
			return whereClausesString.ToString(0, whereClausesString.Length - splitingString.Length);
		}
		private bool AssertExist(string param)
		{
			// A whitespace-only value counts as absent.
			return param != null && !(param.Trim() == string.Empty);
		}
		private void imgBtnSure_Click(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the response by default, so for invalid input no SQL is built
			// or stored.
			if (!base.IsValid)
			{
				string encodeErrMsg = Server.UrlEncode(HRResource.GetResource("输入的参数不正确！", "009020033876"));
				string errMsgTitle = HRResource.GetResource("输入的参数不正确！", "009020033876");
				// The message goes after ErrMsg= twice: URL-encoded, then raw after a "~"
				// separator.
				string url = "../ErrHandle/HumanSystemError.aspx?ErrMsg=" + encodeErrMsg + "~" + errMsgTitle;
				Response.Redirect(url);
			}
			string sqlString = this.GetSql();
			// 列表页只用本会话中最后给出的查询（ProcessInstanceFactory.GetProcessInstanceList）
			this.Session[Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceFactory.FilterSessionKey] = sqlString;
			this.WindowClose(sqlString);
		}
		private void WindowClose(string sqlString)
		{
			// Both values sit inside double-quoted JavaScript strings, which is why they go
			// through JsEncode.
			this.ltscript.Text = "var tmp = new Array();\n";
			this.ltscript.Text = this.ltscript.Text + "tmp[\"serviceid\"] = \"" + ProcessInstanceFilter.JsEncode(this.ddlServcieType.SelectedItem.Value) + "\";\n";
			this.ltscript.Text = this.ltscript.Text + "tmp[\"sqlstring\"] = \"" + ProcessInstanceFilter.JsEncode(sqlString) + "\";\n";
			this.ltscript.Text = this.ltscript.Text + " m_dictReturn = tmp;\n window.close();";
		}
		private static string JsEncode(string s)
		{
			if (s == null)
			{
				return string.Empty;
			}
			// Backslashes are escaped first so the backslashes added by later replacements are not
			// doubled. < and > become \x3C and \x3E so a value holding "</script>" cannot end the
			// script block. U+2028 and U+2029 are escaped because they break lines in JavaScript
			// string literals.
			return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3C").Replace(">", "\\x3E").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
		}
	}
}
