/*
 * Lists the open workflow process instances (State = 0) that the current employee started, and
 * deletes chosen ones on request. On first load, query-string values are copied into
 * ViewState-backed properties. PermissionID picks the query: with the fixed default ID, instances
 * are filtered by service; otherwise they are filtered by process definition and processing
 * employee. The grid asks for rows through its GetDataSource event. A request with method=delete
 * instead reads IDs from an XML body, deletes inside a transaction and answers with plain "true"
 * or "false".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace HRWebUI.MessageCenter
{
	public class WfBillList : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;

		/// <summary>
		/// Each of these four properties keeps its value in ViewState so it survives postbacks, and
		/// returns an empty string when nothing was ever stored.
		/// </summary>
		protected String ServiceID
		{
			get
			{
				if (ViewState["ServiceID"] != null)
					return ViewState["ServiceID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["ServiceID"] = value;
			}
		}

		protected String ProcessID
		{
			get
			{
				if (ViewState["ProcessID"] != null)
					return ViewState["ProcessID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["ProcessID"] = value;
			}
		}

		protected String ProcessEmpID
		{
			get
			{
				if (ViewState["ProcessEmpID"] != null)
					return ViewState["ProcessEmpID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["ProcessEmpID"] = value;
			}
		}

		protected String PermissionID
		{
			get
			{
				if (ViewState["PermissionID"] != null)
					return ViewState["PermissionID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["PermissionID"] = value;
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(WfBillList));

			if(!this.Page.IsPostBack) 
			{
				if(Request["ServiceID"] != null)
					ServiceID = Request["ServiceID"].ToString();
				if(Request["ProcessID"] != null)
					ProcessID = Request["ProcessID"].ToString();
				if(Request["ProcessEmpID"] != null)
					ProcessEmpID = Request["ProcessEmpID"].ToString();
				// A missing PermissionID falls back to the fixed ID that GetDatasource tests for,
				// so the service-based query is the default.
				if(Request["PermissionID"] != null)
					PermissionID = Request["PermissionID"].ToString();
				else
					PermissionID = "BE7CC328-5229-4468-9230-E7C4BBEC93D2";

				string method = Request["method"];
				// Delete ends the response itself, so for method=delete InitGrid is never reached
				// and the caller gets only the true/false text.
				switch(method)
				{
					case "delete":
						Delete();
						break;
				}
				InitGrid();
			}
		}	
		private void InitGrid()
		{
			// Column 0 is left unchanged; columns 1 to 5 get localized headers, so the grid markup
			// must keep this column order.
			dgItemList.Columns[1].HeaderText = HRResource.GetResource("申请人", "009020036573");
			dgItemList.Columns[2].HeaderText = HRResource.GetResource("申请时间", "009020036574");
			dgItemList.Columns[3].HeaderText = HRResource.GetResource("流程对象", "009020036575");
			dgItemList.Columns[4].HeaderText = HRResource.GetResource("业务名称", "009020036576");
            dgItemList.Columns[5].HeaderText = HRResource.GetResource("流程名称", "009020036206");

			// Each pair maps a row attribute name to a result column; the names on the right must
			// match aliases in GetDatasource's SELECT.
			dgItemList.RequireGenerateAttributes.Add("ProcessID", "DefinitionID");
            dgItemList.RequireGenerateAttributes.Add("ProcessUseStatus", "UseStatus");

            dgItemList.RequireGenerateAttributes.Add("ProcessName", "ProcessName");

			dgItemList.PageSize = 24;
			dgItemList.ShowSearchTextBox = true;
			dgItemList.DataBind();
		}
		protected DataTable GetDatasource()
		{
			DataTable dt;

			String strSql = "";
			// The comparison is case-insensitive because the stored value is upper-cased before it
			// is tested against the upper-case constant.
			if(PermissionID.ToUpper() == "BE7CC328-5229-4468-9230-E7C4BBEC93D2")
			{
				strSql = @"SELECT A.ID, B.Name AS InitiatorEmpName, A.CreationTime, C.Name AS ProcessEmpName, 
					E.Name AS ServiceName, A.DefinitionID, D.FName AS ProcessName ,D.FUseStatus AS UseStatus 
					FROM Wf_ProcessInstances A
					LEFT JOIN t_Wf_DefProcess D ON A.DefinitionID = D.FProcessID
					LEFT JOIN HRMS_Services E ON D.FServiceID = E.ID
					LEFT JOIN HM_EMPLOYEES B ON A.InitiatorEmID = B.EM_ID
					LEFT JOIN HM_EMPLOYEES C ON A.FProcessEmpID = C.EM_ID
					LEFT JOIN Org_Position_Employee F ON C.EM_ID = F.EmID AND F.ISPRIMARY = 1
					LEFT JOIN Org_Position G ON F.PositionID = G.ID 
					LEFT JOIN ORG_Unit H ON G.UnitID = H.ID					
					WHERE E.ID = ? AND A.InitiatorEmID = ? AND A.State = 0";

				strSql += " ORDER BY A.CreationTime DESC";

				// An empty ServiceID becomes Guid.Empty, so the query matches no service rather
				// than failing. A non-empty value that is not a GUID makes the Guid constructor
				// throw.
				Guid serviceID = (ServiceID == "") ? Guid.Empty : new Guid(ServiceID);
				// The placeholders are positional "?" marks, so parameter order, not name, binds
				// them: service ID first, then the current employee as initiator.
				DbUtils.RunSelectCommand(strSql, out dt, new IDbDataParameter[]{
																				  DbUtils.MakeGuidInParam("ID", serviceID),
																				  DbUtils.MakeGuidInParam("ID", WebUtils.CurrentEmployee.ID)
																			  });
			}
			else
			{
				strSql = @"SELECT A.ID, B.Name AS InitiatorEmpName, A.CreationTime, C.Name AS ProcessEmpName, 
					E.Name AS ServiceName, A.DefinitionID, D.FName AS ProcessName ,D.FUseStatus AS UseStatus 
					FROM Wf_ProcessInstances A
					LEFT JOIN t_Wf_DefProcess D ON A.DefinitionID = D.FProcessID
					LEFT JOIN HRMS_Services E ON D.FServiceID = E.ID
					LEFT JOIN HM_EMPLOYEES B ON A.InitiatorEmID = B.EM_ID
					LEFT JOIN HM_EMPLOYEES C ON A.FProcessEmpID = C.EM_ID
					WHERE A.DefinitionID = ? AND A.InitiatorEmID = ? AND A.FProcessEmpID = ? AND A.State = 0
					ORDER BY A.CreationTime DESC";

				// Both IDs default to Guid.Empty when unset, for the same reason as the service ID
				// above.
				Guid processID = (ProcessID == "") ? Guid.Empty : new Guid(ProcessID);
				Guid processEmpID = (ProcessEmpID == "") ? Guid.Empty : new Guid(ProcessEmpID);

				DbUtils.RunSelectCommand(strSql, out dt, new IDbDataParameter[]{
																				  DbUtils.MakeGuidInParam("ID", processID),
																				  DbUtils.MakeGuidInParam("InitiatorEmID", WebUtils.CurrentEmployee.ID),
																				  DbUtils.MakeGuidInParam("FProcessEmpID", processEmpID)
																			  });
			}

			return dt;
		}
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
			DataTable Table = GetDatasource();

			String paraSearch = "";
			// Single quotes are doubled so a keyword such as O'Neil stays a valid string literal
			// inside the filter expression.
			paraSearch = (dgItemList.SearchKeyword == "") ? "" : dgItemList.SearchKeyword;
            paraSearch = paraSearch.Replace("'", "''"); 

			// For keyword "li" the result is InitiatorEmpName like'%li%' or ProcessEmpName
			// like'%li%' or ServiceName like'%li%' or ProcessName like'%li%'.
			paraSearch = (paraSearch != "") ? "InitiatorEmpName like'%" + paraSearch + "%' or ProcessEmpName like'%" + paraSearch + "%' or ServiceName like'%" + paraSearch + "%' or ProcessName like'%" + paraSearch + "%'" : "";

			// The keyword is swapped for the filter expression only when rows exist; otherwise it
			// is cleared.
			if(Table != null && Table.Rows.Count>0)
				dgItemList.SearchKeyword = paraSearch;
			else
				dgItemList.SearchKeyword = "";

			dgItemList.DataSource = Table;
			dgItemList.DataKeyField = "ID";
		}
		private void Delete()
		{
			string success;
			// Any exception thrown inside the transaction is reported as "false" with no detail;
			// success means DoDeleteForm returned, even if it deleted nothing.
			try{
				RunInTransaction tran = new RunInTransaction();
				RunInTransactionDelegate target = new RunInTransactionDelegate(DoDeleteForm);
				tran.Run(target);
				success = "true";
			}
			catch{
				success = "false";
			}

			Response.Clear();
			Response.Write(success);
			Response.End();
		}	
		private void DoDeleteForm()
		{
			XmlDocument doc=new XmlDocument();
			// With no resolver set, external entities or DTDs named in the posted XML are not
			// fetched while it loads.
			doc.XmlResolver = null;
			doc.Load(Request.InputStream);	
			string strID = doc.DocumentElement.InnerText;

			List<IDbDataParameter> parameters = new List<IDbDataParameter>();
			string placeholders = "";
			// The root element's text holds comma-separated IDs. For "'a1…', x, b2…", each item is
			// trimmed of spaces and quotes; "x" fails to parse and is skipped, leaving "?,?".
			foreach (string item in strID.Split(','))
			{
				string value = item.Trim().Trim('\'').Trim();
				Guid id;
				if (!Guid.TryParse(value, out id))
					continue;
				placeholders += (placeholders == "") ? "?" : ",?";
				parameters.Add(DbUtils.MakeGuidInParam("ID", id));
			}
			// With no valid IDs the method returns without touching the database, and Delete still
			// reports "true".
			if (parameters.Count == 0)
				return;

			// The extra InitiatorEmID condition restricts the delete to instances the current
			// employee started. Its parameter is appended last to match the final "?".
			string strSQL = @"DELETE FROM Wf_ProcessInstances WHERE ID IN ({0}) AND InitiatorEmID = ?";
			strSQL = string.Format(strSQL ,placeholders);
			parameters.Add(DbUtils.MakeGuidInParam("InitiatorEmID", WebUtils.CurrentEmployee.ID));
			DbUtils.RunCommand(strSQL, parameters.ToArray());
		}



		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load and GetDataSource handlers are
		/// attached before those events fire.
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
			this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
		}
		#endregion
	}
}
