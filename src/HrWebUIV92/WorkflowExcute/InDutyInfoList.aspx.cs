/*
 * Gives the WorkflowInfoList base class the service id and business table of one workflow, and
 * turns that workflow's process instances into rows for the dgItemList grid. On the first load,
 * Page_Load sets the localized header text of grid columns 1 to 7. GetData overrides the base
 * method. It queries instances with the filter held in hdFilter and fills full details only for
 * rows that fall in the grid's current page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.WorkflowExcute
{
	/// <summary>
	/// InDutyInfoList 的摘要说明。
	/// 入职申请流程列表
	/// </summary>
	public class InDutyInfoList : WorkflowInfoList
	{
		/// <summary>
		/// Fixed service id. The ServiceID override returns it, and GetData passes it to the
		/// process instance query.
		/// </summary>
		private Guid serviceID = new Guid("CBE42D56-7537-4704-BCB6-DC36B5B9FAAD");

		protected override Guid ServiceID
		{
			get
			{
				return this.serviceID;
			}
		}

		protected override string BizTable
		{
			get
			{
				return "Wf_biz_InDutyInfo";
			}
		}

		/// <summary>
		/// True when WebUtils reports a current employee, and false when CurrentEmployee is null.
		/// </summary>
		protected bool IsEmployeesUser
		{
			get
			{
				Employee employee = WebUtils.CurrentEmployee;
				if(employee != null)
				{
					return true; 
				}
				return false;
			}
		}

		/// <summary>
		/// 初始化列表表格显示样式
		/// </summary>
		private void InitialGrid()
		{
			// Column 0 keeps its markup header. Columns 1 to 7 line up with the employeename
			// through Status fields built in GetData.
			this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("职员姓名", "009020033837");
			this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("入职部门", "009020033838");
			this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("入职职位", "009020033839");
			this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("入本职位日期", "009020033840");
			this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("申请日期", "009020033841");
			this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
			this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("审批结果", "009020033803");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			this.PrepareResources(typeof(InDutyInfoList));
			if(!IsPostBack)
			{
				InitialGrid();
			}
		}

		protected override DataTable GetData()
		{
			// A null result yields an empty table with no columns, not the eight-column layout.
			DataTable bizTable = ProcessInstanceFactory.Instance.GetProcessInstanceList(this.serviceID, this.BizTable, this.hdFilter.Value);
			if(bizTable != null)
			{
				DataTable returnTable = new DataTable();
				returnTable.Columns.Add("ID",typeof(string));
				returnTable.Columns.Add("employeename",typeof(string));
				returnTable.Columns.Add("unit",typeof(string));
				returnTable.Columns.Add("position",typeof(string));
				returnTable.Columns.Add("date",typeof(string));
				returnTable.Columns.Add("CreationTime",typeof(string));
				returnTable.Columns.Add("Actors",typeof(string));
				returnTable.Columns.Add("Status",typeof(string));
                // Only rows near the visible page get the costly lookups, including ShowActors per
                // instance. Example: page index 2 with PageSize 10 gives index 20, so rows 20
                // through 30 are filled and all others keep only their id.
                int index = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
                for (int i = 0; i < bizTable.Rows.Count; i++)
                {
                    DataRow bizRow = bizTable.Rows[i];
                    string id = bizRow["Id"].ToString();
                    if (i >= index && i <= index + this.dgItemList.PageSize)
                    {
                        returnTable.Rows.Add(new object[] {id,
                         ShowValue(bizRow,"职员姓名"),//职员姓名
                        ShowValue(bizRow,"所属组织单元"),//所属组织单元
                        ShowValue(bizRow,"入职职位"),//入职职位
                        ShowValue(bizRow,"入本职位日期"),//入本职位日期
                        bizRow["CreationTime"].ToString(),//创建时间
                        this.ShowActors(id),//当前处理人
                        bizRow["Status"].ToString()//审批结果
                    });
                    }
                    else
                    {
                        // A placeholder row with only the id keeps one row per process instance,
                        // so the table's row count matches the full list even though most cells
                        // are blank.
                        returnTable.Rows.Add(new object[] { id, "", "", "", "", "", "", "" });
                    }
                }
				return returnTable;
			}
			return new DataTable();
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
