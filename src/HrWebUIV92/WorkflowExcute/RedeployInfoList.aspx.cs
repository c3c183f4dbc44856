/*
 * Lists workflow instances for one fixed service and business table, shaped for a paged grid
 * inherited from WorkflowInfoList. GetData gets every instance that matches the hidden filter and
 * copies each one into a string-only table. Only rows from the current page's start get real
 * values; the others get just an ID and blanks, so the grid keeps the full row count for paging.
 * The grid's column headers are set from resources on the first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using HRMSUIV92.UserControls;
using Kingdee.ERP.Web.UI.WebControls;

namespace HrWebUIV92.WorkflowExcute
{
	/// <summary>
	/// RedeployInfoList 的摘要说明。
	/// </summary>
	public class RedeployInfoList : WorkflowInfoList
	{
		/// <summary>
		/// Fixed service GUID; both the ServiceID override and the GetData query use this field.
		/// </summary>
		Guid serviceID = new Guid("B313C077-9F2E-4229-A385-88F26E8A8383");
		protected override Guid ServiceID
		{
			get
			{
				return serviceID;
			}
		}

		/// <summary>
		/// Name of the business table passed to the process-instance query along with the service
		/// ID.
		/// </summary>
		protected override string BizTable
		{
			get
			{
				return "Wf_biz_RedployInfo";
			}
		}

		/// <summary>
		/// True whenever WebUtils.CurrentEmployee is non-null.
		/// </summary>
		protected bool IsEmployeesUser
		{
			get
			{
				if (WebUtils.CurrentEmployee != null)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Sets headers for grid columns 1 to 8 by position, so it depends on the grid's column
		/// order; column 0 is left as declared.
		/// </summary>
		private void InitialGrid()
		{
			this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("异动对象", "009020034006");
			this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("异动类型", "009020034007");
			this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("异动原因", "009020034008");
			this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("生效日期", "009020034005");
			this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("申请日期", "009020033807");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("同步工资生效日期", "009019052346");
			this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
			this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("审批结果", "009020033803");
		}
    

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(RedeployInfoList));
			// Headers are set only on the first request.
			if (!this.IsPostBack)
			{
				this.InitialGrid();
			}
		}

		/// <summary>
		/// Returns an empty table with no columns when the factory returns null.
		/// </summary>
		protected override DataTable GetData()
		{
			DataTable dt = Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceFactory.Instance.GetProcessInstanceList(serviceID, BizTable, this.hdFilter.Value);

			if (dt != null)
			{
				// Every column is typed as string, so dates and statuses arrive already formatted
				// by ShowValue or ToString.
				DataTable resultTable = new DataTable();
				resultTable.Columns.Add("ID", typeof(string));
				resultTable.Columns.Add("employeename", typeof(string));
				resultTable.Columns.Add("RedployType", typeof(string));
				resultTable.Columns.Add("RedployDate", typeof(string));
				resultTable.Columns.Add("Reason", typeof(string));
				resultTable.Columns.Add("CreationTime", typeof(string));
                resultTable.Columns.Add("SynPaDate", typeof(string));
				resultTable.Columns.Add("Actors", typeof(string));
				resultTable.Columns.Add("Status", typeof(string));

				// First row index of the current grid page: with page index 2 and page size 10, it
				// is 20.
				int beginIndex = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					DataRow dr = dt.Rows[i];
					string instanceId = dr["Id"].ToString();
					// Only rows inside the current page window pay for the ShowValue and
					// ShowActors lookups.
					if (i >= beginIndex && i <= beginIndex + this.dgItemList.PageSize)
					{
                        // Values are placed by position, so their order must match the order of
                        // the Columns.Add calls above.
                        resultTable.Rows.Add(new object[]{
															 instanceId,
															 this.ShowValue(dr, "异动对象"),
															 this.ShowValue(dr, "异动类型"),
															 this.ShowValue(dr, "拟生效日期"),
															 this.ShowValue(dr, "具体原因"),
															 dr["CreationTime"].ToString(),
                                                             this.ShowValue(dr, "同步工资生效日期"),
															 this.ShowActors(instanceId),
															 dr["Status"].ToString()});
					}
					else
					{
						// Placeholder row with the real instance ID and eight blanks. It keeps the
						// row count the same for the grid's pager.
						resultTable.Rows.Add(new string[] {instanceId,"","","","","","", "", ""});
					}
				}

				return resultTable;
			}
			else
			{
				return new DataTable();
			}
			
		}
		#region Web 窗体设计器生成的代码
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
