/*
 * Shows one employee's position history in a KDGrid, together with the employee's name and primary
 * position. On the first request the EmployeeID query value is stored in view state and the grid
 * is bound. The grid's rows come from EmployeeRecorder.List through the GetDataSource handler, and
 * the name and position are looked up and saved in view state. Later requests restore the name and
 * position from view state instead of reloading the employee.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.Report
{
	public class EmpPositionHistoryInfo : System.Web.UI.Page
	{
		/// <summary>
		/// 保存当前员工的姓名。
		/// </summary>
		protected string m_empName;
		/// <summary>
		/// 保存当前员工的职位。
		/// </summary>
		protected string m_empPosition;
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;


		

		/// <summary>
		/// 保存当前Objectid标制。
		/// </summary>
		protected Guid EmployeeID
		{
			set
			{
				ViewState["EmployeeID"] = value;
			}
			get
			{
				// Returns Guid.Empty when no id has been stored in view state.
				if(ViewState["EmployeeID"]!=null)
				{
					return (Guid)ViewState["EmployeeID"];
				}
				return Guid.Empty;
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
			this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		#region 页面初始换函数
		/// <summary>
		/// 页面加载时调用。
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			//初始话保存的数据
			if(this.ViewState["EmployeeName"]!=null)
			{
				// Name and position are restored on every request, so postbacks show them without
				// reloading the employee.
				m_empName=this.ViewState["EmployeeName"].ToString();
			}
			if(this.ViewState["PositionName"]!=null)
			{
				m_empPosition=this.ViewState["PositionName"].ToString();
			}
			if(!this.IsPostBack)
			{
				if(Request.QueryString["EmployeeID"] != null && Request.QueryString["EmployeeID"]!="")
				{
					// The id is stored before the grid is bound because the data-source handler
					// reads EmployeeID.
					EmployeeID = new Guid(Request.QueryString["EmployeeID"]);
				}
				else
				{
					// Without an id, an error text is written and loading stops, so the grid stays
					// unbound and no name or position is stored.
					this.Response.Write("参数EmployeeID 不能为空!");
					return;
				}
				//初始化DataGrid
				this.dgItemList.DataBind();
				dgItemList.DisplayIndexColumn=true;
			
				Guid id=new Guid(Request.QueryString["EmployeeID"]);
				Employee emp=new Employee(id);
				m_empName = emp.Name;
				// An employee with no primary position shows a fixed "no position" text instead.
				if(emp.PrimaryPosition != null)
					m_empPosition = emp.PrimaryPosition.Name;
				else
					m_empPosition = "暂无职位";
				ViewState["EmployeeName"]=m_empName;
				ViewState["PositionName"]=m_empPosition;

			
			}
		}
		#endregion

		#region 页面工具方法
		/// <summary>
		/// 产生测试数据
		/// </summary>
		/// <returns>数据Table，和前台的DataGird的列对应</returns>
		private DataTable CreateData()
		{
			// Builds seven sample rows matching the grid columns; each row's start and stop are
			// the same current time.
			DataTable dt=new DataTable();
			dt.Columns.Add(new DataColumn("id",typeof(string)));
			dt.Columns.Add(new DataColumn("name",typeof(string)));
			dt.Columns.Add(new DataColumn("startdatetime",typeof(DateTime)));
			dt.Columns.Add(new DataColumn("stopdatetime",typeof(DateTime)));
			
			//循环添加，号码，职位名称，开始日期，终止日期
			for(int i=1;i<=7;i++)
			{
				DataRow dr=dt.NewRow();
				dr[0]=i.ToString();
				dr[1]="职位名称"+i.ToString();
				DateTime time =DateTime.Now;
				dr[2]=time;
				dr[3]=time;
				dt.Rows.Add(dr);
			}		
			return dt;

		}
		/// <summary>
		/// 如果是最小时间则返回-否户则返回时间字符串类型
		/// </summary>
		/// <param name="time">输入时间</param>
		/// <returns>时间</returns>
		protected string transDate(DateTime time)
		{
			// DateTime.MinValue stands for no date and is shown as "-"; any other value uses the
			// default ToString format.
			if(time==DateTime.MinValue)
			{
				return "-";
			}
			return time.ToString();
		}
		#endregion

		#region 数据绑定函数
		/// <summary>
		/// 页面绑定DataGrid函数
		/// </summary>
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{ 
			KDGrid grid=(KDGrid)sender;
			// The handler turns the index column off and supplies the employee's records, keyed by
			// their ID field.
			this.dgItemList.DisplayIndexColumn=false;
			grid.DataSource=EmployeeRecorder.List(EmployeeID);
			grid.DataKeyField="ID";
		}

		#endregion

		

		


	}
}
