/*
 * Workflow list page for one fixed service, backed by the Wf_biz_InUnActivatedServiceInfo table.
 * It supplies the base WorkflowInfoList with its service ID, business table and row data. GetData
 * fetches process instances filtered by hdFilter and copies them into an eleven-column string
 * table. It fills full details only for rows in the grid's current page window and leaves the rest
 * as ID-only placeholders. Column headers are localized on first load.
 */
using System;

using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.WorkflowExcute
{
	public class InToUnInfoList : WorkflowInfoList
	{
		protected override Guid ServiceID
		{
			get{return serviceID;}
		}

		protected override string BizTable
		{
			get{return "Wf_biz_InUnActivatedServiceInfo";} 
		}

		/// <summary>
		/// True whenever WebUtils.CurrentEmployee is set for the request.
		/// </summary>
		protected bool IsEmployeesUser
		{
			get
			{
				if (WebUtils.CurrentEmployee != null)
					return true;
				return false;
			}
		}

		protected override System.Data.DataTable GetData()
		{
			System.Data.DataTable procList = ProcessInstanceFactory.Instance.GetProcessInstanceList(serviceID,BizTable, hdFilter.Value);
			// A null list gives an empty table with no columns.
			if (procList != null)
			{
				System.Data.DataTable table = new System.Data.DataTable();
				table.Columns.Add("ID",System.Type.GetType("System.String"));
				table.Columns.Add("employeename",System.Type.GetType("System.String"));
				table.Columns.Add("unitname",System.Type.GetType("System.String"));
				table.Columns.Add("position",System.Type.GetType("System.String"));
				table.Columns.Add("typename",System.Type.GetType("System.String"));
				table.Columns.Add("todate",System.Type.GetType("System.String"));
				table.Columns.Add("Reason",System.Type.GetType("System.String"));
				table.Columns.Add("CreationTime",System.Type.GetType("System.String"));
				table.Columns.Add("SynPaDate",System.Type.GetType("System.String"));
				
				table.Columns.Add("Actors",System.Type.GetType("System.String"));
				table.Columns.Add("Status",System.Type.GetType("System.String"));
				// Example: page index 2 with page size 10 gives startIndex 20, and the inclusive
				// test below fills rows 20 through 30.
				int startIndex = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
				for (int i=0;i<procList.Rows.Count;i++)
				{
					System.Data.DataRow dr = procList.Rows[i];
					string procID = dr["Id"].ToString();
					
					// Off-page rows keep only the ID, so the table still has one row per process
					// instance for the grid's paging.
					if  ((i>=startIndex) && ( i<= startIndex+this.dgItemList.PageSize)) 
					{						
						// Values must follow the column order added above. Each Show helper reads
						// a named field through ShowValue, and Actors comes from the process ID.
						table.Rows.Add(new object[11]{procID,ShowName(dr),ShowOrgUnit(dr),ShowPosition(dr),ShowType(dr),ShowPlanDate(dr),ShowReason(dr),
														 dr["CreationTime"].ToString(),ShowValue(dr,"同步工资生效日期"),
														 ShowActors(procID),dr["Status"].ToString()});
					}
					else
						table.Rows.Add(new object[11]{procID,"","","","","","","","","",""});

				}
				return table;
			}
			else
			{
				return new System.Data.DataTable();
			}

		}

		/// <summary>
		/// Columns 1 to 10 get localized headers, and column 0 keeps its declared header.
		/// </summary>
		private void InitialGrid()
		{
			this.dgItemList.Columns[1].HeaderText=HRResource.GetResource("转不在职对象","009020033843");
			this.dgItemList.Columns[2].HeaderText=HRResource.GetResource("所属部门","009020033844");
			this.dgItemList.Columns[3].HeaderText=HRResource.GetResource("职位","009020033846");
			this.dgItemList.Columns[4].HeaderText=HRResource.GetResource("转不在职类别","009020033847");
			this.dgItemList.Columns[5].HeaderText=HRResource.GetResource("转不在职日期","009020033848");
			this.dgItemList.Columns[6].HeaderText=HRResource.GetResource("原因","009020033849");
			this.dgItemList.Columns[7].HeaderText=HRResource.GetResource("申请日期","009020033841");
			this.dgItemList.Columns[8].HeaderText=HRResource.GetResource("同步工资生效日期","009019052346");
			this.dgItemList.Columns[9].HeaderText=HRResource.GetResource("流程参与人","009020033802");
			this.dgItemList.Columns[10].HeaderText=HRResource.GetResource("审批结果","009020033803");
            
		}

		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{             
			// Resources are prepared on every request, but headers are set only on the first.
			this.PrepareResources(typeof(HrWebUIV92.WorkflowExcute.InToUnInfoList));


			
			// 在此处放置用户代码以初始化页面
			if (!this.IsPostBack)
			{
                
				InitialGrid();

			} 
		}

		/// <summary>
		/// Each Show helper maps a display column to the process field named by its string key.
		/// </summary>
		protected string ShowOrgUnit(System.Data.DataRow dr)
		{
			return ShowValue(dr,"部门");
		}
		protected string ShowPosition(System.Data.DataRow dr)
		{
			return ShowValue(dr,"职位");
		}
		protected string ShowPlanDate(System.Data.DataRow dr)
		{
			return ShowValue(dr,"不在职开始日期");
		}
		protected string ShowReason(System.Data.DataRow dr)
		{
			return ShowValue(dr,"不在职原因");
		}
		protected string ShowName(System.Data.DataRow dr)
		{
			return ShowValue(dr,"不在职对象");
		}
		protected string ShowType(System.Data.DataRow dr)
		{
			return ShowValue(dr,"不在职类别");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// The fixed service whose instances this page lists. ServiceID returns it, and it is
		/// passed to GetProcessInstanceList.
		/// </summary>
		private Guid serviceID= new Guid("68074E60-F860-414D-A846-D206B0834A8D");
}
}
