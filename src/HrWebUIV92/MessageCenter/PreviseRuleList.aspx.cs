/*
 * Shows the warning rules of the project named by the required ProjectID query value in a KDGrid.
 * Page_Load checks the project ID, sets the retire and custom flags and reads the project name on
 * every request. Only on the first load does it set the localized column headers and bind the
 * grid. Binding raises GetDataSource, which loads the rules filtered by the user's permission
 * range string. GetPreviseUnit and GetIntValue are protected helpers for the page markup to format
 * unit codes and decimal values.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.HR.Base;
namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// PreviseRuleList 的摘要说明。
	/// </summary>
	public class PreviseRuleList : KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
		protected System.Guid _projectId = new Guid();
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdjobid;
		/// <summary>
		/// Compared case-insensitively with the ProjectID query value to set IsRetirePrevise.
		/// </summary>
		private string strRetireProjectID="49147766-3FAA-4574-BFD7-43379E692E98";//离退预警id
		/// <summary>
		/// Held in ViewState; reads as an empty string until Page_Load has set it.
		/// </summary>
		protected string  RuleName
		{
			get
			{
				if(this.ViewState["RuleName"]==null)
				{
					return string.Empty;
				}
				return this.ViewState["RuleName"].ToString();
			}
			set{this.ViewState["RuleName"]=value;}
		}
		/// <summary>
		/// A plain field, not ViewState, so it starts false on each request and Page_Load sets it
		/// again each time.
		/// </summary>
		protected bool IsRetirePrevise=false;
		/// <summary>
		/// A missing or empty ViewState entry reads as false; a stored bool comes back through
		/// ToString and bool.Parse.
		/// </summary>
		protected bool IsCustomPrevise
		{
			get
			{
				if(this.ViewState["IsCustomPrevise"]==null||this.ViewState["IsCustomPrevise"].ToString()==string.Empty)
				{
					return false;
				}
				return bool.Parse(this.ViewState["IsCustomPrevise"].ToString());
			}
			set{this.ViewState["IsCustomPrevise"]=value;}
		}
		/// <summary>
		/// Page_Load only ever sets this to true, from the IsShowTool query value; ViewState then
		/// keeps it across postbacks.
		/// </summary>
		protected bool IsShowTool
		{
			get
			{
				if(this.ViewState["IsShowTool"]==null || this.ViewState["IsShowTool"].ToString()==string.Empty)
				{
					return false;
				}
				else
				{
					return bool.Parse(this.ViewState["IsShowTool"].ToString());
				}				
			}
			set	{this.ViewState["IsShowTool"]=value;}
		}
		/// <summary>
		/// Permission range string passed to the rule query so the list only holds rules this user
		/// may see.
		/// </summary>
		private string RangesCode="";
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(PreviseRuleList));
			RangesCode=WebUtils.GetPermissionCodeString(new Guid("2F980784-4DC4-4570-8034-80030DA9602E"));

			// ProjectID is needed on every request, postbacks included; a missing or empty value
			// throws, and a value that is not a GUID makes the Guid constructor throw.
			if(Request["ProjectID"]!=null&&Request["ProjectID"]!=string.Empty)
			{
				if(this.Page.Request["IsShowTool"]!=null && this.Page.Request["IsShowTool"].ToString().ToLower().Trim()=="true")
				{
					IsShowTool=true;
				}
				
				this._projectId=new Guid(Request["ProjectID"]);
				if(this._projectId.ToString().ToLower()==strRetireProjectID.ToLower())
				{
					IsRetirePrevise=true;
				}
				else if(this._projectId.ToString().ToUpper().Trim()=="D2F74236-22CD-4BEE-9F57-EB8EB7C1BC5C")
				{
					IsCustomPrevise=true;
				}
			}
			else
			{
				throw new Exception("ProjectID is null");
			}
			this.RuleName=PreviseProject.GetPreviseProject(this._projectId).Name;
			if(!IsPostBack)
			{
				this.InitialGrid();
				
				// Grid rows get jobid and schemaId attributes taken from the jobid and SchemaID
				// fields of each data item.
				this.dgItemList.RegisteRequireGenerateAttribute("jobid","jobid");
				this.dgItemList.RegisteRequireGenerateAttribute("schemaId","SchemaID");
				this.dgItemList.DataBind();
			}
		}
		private void InitialGrid()
		{
			this.dgItemList.Columns[1].HeaderText=HRResource.GetResource("预警规则","009020033921");
			this.dgItemList.Columns[2].HeaderText=HRResource.GetResource("是否发送给当事人","009020036457");
			this.dgItemList.Columns[3].HeaderText=HRResource.GetResource("提前预警天数","009020036458");
			this.dgItemList.Columns[4].HeaderText=HRResource.GetResource("单位","009020036461");
			this.dgItemList.Columns[5].HeaderText=HRResource.GetResource("预警频度","009020036459");
			this.dgItemList.Columns[6].HeaderText=HRResource.GetResource("单位","009020036461");
			this.dgItemList.Columns[7].HeaderText=HRResource.GetResource("预警值","009020036362");
			this.dgItemList.Columns[8].HeaderText=HRResource.GetResource("预警日期","009020036430");
		}


		protected System.Collections.ArrayList GetDatasource()
		{
			return PreviseRule.GetPreviseRuleListByProject(this._projectId,RangesCode);
		}

		/// <summary>
		/// Runs when the grid binds; rows are keyed by their ID field.
		/// </summary>
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
			KDGrid grid=(KDGrid) sender;
			grid.DataSource=this.GetDatasource();
			grid.DataKeyField="ID";
		}
		#region Web Form Designer generated code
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
		{    this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Null or DBNull gives the day unit; codes 1 to 4 give week, month, quarter and year, and
		/// any other code also falls back to day.
		/// </summary>
		protected string GetPreviseUnit(object obj)
		{
			string value = HRResource.GetResource("日","009020033489");
			if(obj!=System.DBNull.Value && obj!=null)
			{
				switch(obj.ToString().ToLower())
				{
					case "1":
						value =  HRResource.GetResource("周","009020036369");
						break;
					case "2":
						value =  HRResource.GetResource("月","009020033488");
						break;
					case "3":
						value =  HRResource.GetResource("季度","009020034586");
						break;
					case "4":
						value=  HRResource.GetResource("年","009020033487");
						break;
					default:
						value =  HRResource.GetResource("日","009020033489");
						break;
				}
			}
			return value;
		}

		/// <summary>
		/// Only a decimal gives output: it is rounded by KDRound to zero places and turned back
		/// into an int string; any other type, DBNull included, gives an empty string.
		/// </summary>
		protected string GetIntValue(object inputvalue)
		{	
			if(inputvalue is decimal)
			{				
				int retvalue = int.Parse(Kingdee.ERP.HRMS.Data.DbUtils.KDRound(decimal.Parse(inputvalue.ToString()),0).ToString());
				return retvalue.ToString();
			}
			return string.Empty;
		}
	}
}
