/*
 * Runs a filter dialog for workflow process instances. On first load it fills the result list with
 * four fixed states and the service list with built-in and then custom services. On OK it checks
 * validation, then writes a script into ltscript that stores the chosen service id, status and
 * date range in m_dictReturn and closes the window. A separate set of helpers builds a SELECT over
 * HRMS_ServiceProcesses and Wf_ProcessInstances. They collect table names and conditions in two
 * ArrayLists, keep the table names unique with AddObject, and join both lists into the FROM and
 * WHERE parts. Every string value is passed through JsStringEncode before it goes into the script.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Human;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.HR.Base;
namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// 相关单据筛选
	/// </summary>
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

		/// <summary>
		/// Adds a header item with an empty value, then the built-in services, then a second header
		/// and the custom services, each prefixed with "--". Two passes over the same collection
		/// keep the collection order within each group. An empty collection adds nothing, not even
		/// the headers.
		/// </summary>
		private void InitServiceType()
		{
			ServiceCollection col = ServiceFactory.Instance.GetCustomServiceList();
			if(col.Count>0)
			{
				this.ddlServcieType.Items.Add(new ListItem(HRResource.GetResource("系统内置流程","009020036527"),string.Empty));
				for(int i=0;i<col.Count;i++)
				{
					Service service = col[i];
					if(service.IsBuildIn)
					{
						this.ddlServcieType.Items.Add(new ListItem("--"+service.Name,service.ID.ToString()));
					}
				}
				this.ddlServcieType.Items.Add(new ListItem(HRResource.GetResource("自定义流程","009020033875"),string.Empty));
				for(int i=0;i<col.Count;i++)
				{
					Service service = col[i];
					if(service.IsBuildIn==false)
					{
						this.ddlServcieType.Items.Add(new ListItem("--"+service.Name,service.ID.ToString()));
					}
				}
			}
		}

		private void InitPage()
		{
			InitServiceType();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(ProcessInstanceFilter));
			if (!IsPostBack)
			{
				// The item values stay the fixed Chinese strings whatever the localized text,
				// because GetSql's switch and the returned "status" compare against them.
				ddlResult.Items.Add(new ListItem(HRResource.GetResource("全部","009020033872"),"全部"));
				ddlResult.Items.Add(new ListItem(HRResource.GetResource("同意","009020033812"),"同意"));
				ddlResult.Items.Add(new ListItem(HRResource.GetResource("不同意","009020033873"),"不同意"));
				ddlResult.Items.Add(new ListItem(HRResource.GetResource("审批中","009020033972"),"审批中"));
				ddlResult.SelectedIndex=0;
				InitPage();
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
			this.imgBtnSure.Click += new System.EventHandler(this.imgBtnSure_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.imgBtnCancel.Text=HRResource.GetResource("取消","009020033877");
			this.imgBtnSure.Text=HRResource.GetResource("确定","009020033598");
		}
		#endregion
		//存放数据库字段
		private string GetSql()
		{
			//表单状态：全部，同意，不同意，未审批
			string ProName="HRMS_ServiceProcesses";
			// Conditions are later joined with " and " and tables with " , ", so the tables form a
			// comma join that only the WHERE conditions link together.
			string InstanceName="Wf_ProcessInstances";
			
			System.Collections.ArrayList whereCaluses = new System.Collections.ArrayList(10);
			System.Collections.ArrayList tableNames = new System.Collections.ArrayList(10);
			//开始
			whereCaluses.Add(ProName+".ServiceId= '"+this.ddlServcieType.SelectedItem.Value.Replace("'","''")+"'");
			// Links each instance to its service process through the process definition id.
			whereCaluses.Add(ProName+".ProcessId = "+InstanceName+".DefinitionId");
			tableNames.Add(ProName);
			AddObject(tableNames,InstanceName);
			// "全部" matches no case, so it adds no State condition. The AddObject calls inside are
			// no-ops, because the instance table was already added above.
			if(AssertExist(this.ddlResult.SelectedItem.Value))
			{

				switch(this.ddlResult.SelectedItem.Value)
				{
					case "同意":
						AddObject(tableNames,InstanceName);
						whereCaluses.Add(InstanceName+".State = "+(int)Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceState.Completed);
						break;
					case "不同意":
						AddObject(tableNames,InstanceName);
						whereCaluses.Add(InstanceName+".State = "+(int)Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceState.Terminated);
						break;
					case "审批中":
						AddObject(tableNames,InstanceName);
						whereCaluses.Add(InstanceName+".State = "+(int)Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceState.Inprogress);
						break;
				}
			}
			// Always limits the result to instances started by the current employee.
			MakeWhereClauses4Em(whereCaluses,tableNames);
			// Dates go in as quoted literals with any single quote doubled, and they are compared
			// against CreationTime as sent.
			if(AssertExist(this.hdDate.Value))
			{
				AddObject(tableNames,InstanceName);
				whereCaluses.Add(InstanceName+".CreationTime >= '"+hdDate.Value.Replace("'","''")+"'");
			}
			if(AssertExist(this.hdDate1.Value))
			{
				AddObject(tableNames,InstanceName);
				whereCaluses.Add(InstanceName+".CreationTime <= '"+hdDate1.Value.Replace("'","''")+"'");
			}
			// For example: "select Wf_ProcessInstances.* from HRMS_ServiceProcesses ,
			// Wf_ProcessInstances where HRMS_ServiceProcesses.ServiceId= '...' and ...".
			return  "   select " + InstanceName + ".*  from " + GenerateTables(tableNames)  +" where " +  GenerateWhereClause(whereCaluses) ;
		}

		/// <summary>
		/// Returns without change when hdObjectID is empty. Otherwise it parses hdObjectID as a
		/// Guid, which throws on any other format. It then adds v_UnitEmployees filtered by "like"
		/// on the unit code, with no wildcard appended here, and joins it to the instance
		/// initiator.
		/// </summary>
		private void MakeWhereClauses4Dept(System.Collections.ArrayList whereClauses,System.Collections.ArrayList tableNames)
		{
			if(this.hdObjectID.Value==string.Empty) return;
			string VUname = "v_UnitEmployees";
			string InstanceName="Wf_ProcessInstances";
            //部门组织单元的id，放在类型上
			Guid Objid = new Guid(hdObjectID.Value);
			OrganizationalUnit ou = OrganizationalUnit.GetOrganizationalUnit(Objid);
			tableNames.Add(VUname);
			whereClauses.Add(VUname+".code like '"+ou.Code+"'");
            
			AddObject(tableNames,InstanceName);
			whereClauses.Add(InstanceName+".InitiatorEmId="+VUname+".emid");
		}

		private void MakeWhereClauses4Em(System.Collections.ArrayList whereClauses,System.Collections.ArrayList tableNames)
		{
			string InstanceName="Wf_ProcessInstances";
			
			AddObject(tableNames,InstanceName);
			whereClauses.Add(InstanceName+".InitiatorEmId='"+WebUtils.CurrentEmployee.ID+"'");
		}

		//避免出现重复的表名
		private void AddObject(System.Collections.ArrayList tables,string tableName)
		{
			if(tables.Contains(tableName)) return;
			tables.Add(tableName);
		}
		//将所有需要查询的表名整理
		private String GenerateTables(System.Collections.ArrayList tableNames)
		{
			// Appends the separator after every name and then cuts the last one off; for example,
			// ["A","B"] gives "A , B". An empty list makes the cut length negative, and ToString
			// throws.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			string splitter=" , ";

			foreach (string tableName in tableNames)
			{
				sb.Append(tableName);
				sb.Append(splitter);					
			}	
			
			return sb.ToString(0, sb.Length - splitter.Length);
		}
		private String GenerateWhereClause(System.Collections.ArrayList whereClauses)
		{
			// Uses the same trim-the-last-separator method as GenerateTables, and likewise throws
			// on an empty list.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			string Andstr=" and ";
			foreach(string whereClause in whereClauses)
			{
				sb.Append(whereClause);
				sb.Append(Andstr);
			}
			return sb.ToString(0, sb.Length - Andstr.Length);
		}
		//判断传到服务器端的变量是否为空
		private bool AssertExist(string param)
		{
			// A string that is null, empty or only whitespace counts as absent.
			if(param!=null && param.Trim()!=string.Empty)
			{
				return true;
			}
			return false;
		}
		private void imgBtnSure_Click(object sender, System.EventArgs e)
		{
			// On validation failure the page redirects to the error page. The message goes in
			// URL-encoded, and after "~" comes the level text, which is not encoded.
			if(!IsValid) 
			{
				string ErrMsg = HttpContext.Current.Server.UrlEncode(HRResource.GetResource("输入的参数不正确！","009020033876"));
				string ErrLevel=HRResource.GetResource("输入的参数不正确！","009020033876");
				string PageURL = "../ErrHandle/HumanSystemError.aspx?ErrMsg=" + ErrMsg +"~"+ ErrLevel;
				Response.Redirect(PageURL);
			}
			// Each value sits inside double quotes in the emitted script, which is why it passes
			// through JsStringEncode first.
			this.ltscript.Text="var tmp = new Array();\n";
			this.ltscript.Text+="tmp[\"serviceid\"] = \""+JsStringEncode(this.ddlServcieType.SelectedItem.Value)+"\";\n";
			this.ltscript.Text+="tmp[\"status\"] = \""+JsStringEncode(this.ddlResult.SelectedItem.Value)+"\";\n";
			this.ltscript.Text+="tmp[\"begin_date\"] = \""+JsStringEncode(this.hdDate.Value)+"\";\n";
			this.ltscript.Text+="tmp[\"end_date\"] = \""+JsStringEncode(this.hdDate1.Value)+"\";\n";
			this.ltscript.Text+=" m_dictReturn = tmp;\n window.close();";	
		}

		//将过滤条件传到前台
		private void WindowClose(string sqlString)
		{
			// Has the same shape as the OK handler, but returns the built SQL text instead of the
			// status and dates.
			this.ltscript.Text="var tmp = new Array();\n";
			this.ltscript.Text+="tmp[\"serviceid\"] = \""+JsStringEncode(this.ddlServcieType.SelectedItem.Value)+"\";\n";
			this.ltscript.Text+="tmp[\"sqlstring\"] = \""+JsStringEncode(sqlString)+"\";\n";
			this.ltscript.Text+=" m_dictReturn = tmp;\n window.close();";	
		}

		//将字符串编码为JavaScript字符串字面量的内容
		private static string JsStringEncode(string value)
		{
			if(value==null) return string.Empty;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
			foreach(char c in value)
			{
				switch(c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\'': sb.Append("\\'"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '<': sb.Append("\\u003c"); break;
					case '>': sb.Append("\\u003e"); break;
					case '&': sb.Append("\\u0026"); break;
					default:
						if(c < ' ' || c == '\u2028' || c == '\u2029')
						{
							sb.Append("\\u");
							sb.Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			return sb.ToString();
		}
	}
}
