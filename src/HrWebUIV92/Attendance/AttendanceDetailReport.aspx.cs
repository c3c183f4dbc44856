/*
 * Builds an attendance-record report page. The SQL query comes from a schema session selected by
 * the request's Type value, plus optional advanced filters and the user's permitted
 * organization-unit codes. The query text is cached in ViewState, so every later load and refresh
 * reruns the same statement. GetDataSource runs that statement and, depending on the session's
 * SqlStatistic value, returns the rows unchanged, the rows interleaved with subtotal rows per
 * company, org unit or employee, or a single grand-total row. Page_Load and lbRefresh_Click bind
 * the result to the myLedger print control, together with pipe-separated header, field and width
 * strings built from the column names.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebUI;

using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade;
namespace HrWebUIV92.Attendance
{
	/// <summary>
	/// AttendanceDetailReport 的摘要说明。
	/// </summary>
	public class AttendanceDetailReport : KDBasePage
	{
			#region BANK
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected LinkButton lbRefresh;
		/// <summary>
		/// Receives the data table and the pipe-separated header, field and width strings built in
		/// Page_Load and lbRefresh_Click.
		/// </summary>
		protected Kingdee.ERP.HRMS.VALRINORWebControls.HRPrint myLedger;
		/// <summary>
		/// Its Text is set to a JavaScript alert call when the first load returns no rows.
		/// </summary>
		protected System.Web.UI.WebControls.Literal ltscript;
	#endregion
			/// <summary>
			/// Cached query text; it is null until GetSqlString first runs. After that it survives
			/// postbacks in ViewState, and GetSqlString returns it unchanged, so a later refresh
			/// reruns the original query against current data.
			/// </summary>
			protected string SqlString
			{
				get{return (string)this.ViewState["SqlString"];}
				set{this.ViewState["SqlString"]=value;}
			}
	#region WebForm1 生成的代码
	/// <summary>
	/// The handlers are wired before base.OnInit, so Page_Load is attached before the Load event
	/// fires.
	/// </summary>
	override protected void OnInit(EventArgs e)
	{
		//
		// 必需的 ASP.NET Web 窗体设计器支持调用。
		//
		InitializeComponent();
		base.OnInit(e);
	}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.lbRefresh.Click += new System.EventHandler(this.lbRefresh_Click);
		}
		#endregion

		/// <summary>
		/// The title is set on every request, but the data and column strings are built only on the
		/// first request. Later postbacks reload only through lbRefresh_Click.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(typeof(AttendanceDetailReport));

			//标题
			MyBanner1.text=HRResource.GetResource("考勤记录管理列表", "009020034224");
			if (!IsPostBack)
			{
				DataTable dt = GetDataSource();
				myLedger.DataSource =dt;
				// Only the alert text is set here; header and width strings are still built below,
				// from the columns of the empty table.
				if(dt==null || dt.Rows.Count==0)
				{
					ltscript.Text = "alert('"+HRResource.GetResource(" 没有查询到考勤记录，请重新查询! ","009020034226") +"');";
				}
				string strHeaderText ="";
				string strWidthText="";
				// Each column name is appended with a trailing '|'. Its width is the name length
				// times 20, capped at 180. For example, a 5-character name gives 100 and a
				// 12-character name gives 240, which is capped to 180.
				for(int i=0;i<dt.Columns.Count;i++)
				{
					strHeaderText+=dt.Columns[i].ColumnName;
					strHeaderText+="|";
					int temp=dt.Columns[i].ColumnName.Length*20;
					strWidthText+=(temp<=180?temp:180).ToString();
					strWidthText+="|";
				}
				// Every query from GetSqlString, and the total table of statistic mode "3", starts
				// with six key columns before the displayed data.
				myLedger.HideColsCount=6;
				myLedger.ShowOrder=true;
				myLedger.Tag = HRResource.GetResource("考勤记录管理列表", "009020034224");
				myLedger.HeaderText=strHeaderText;
				// HeaderText keeps its trailing '|', while FieldText and ItemWidthText drop it.
				// The six leading columns guarantee the strings are never empty, so Length-1 is
				// never negative.
				myLedger.FieldText=strHeaderText.Substring(0,strHeaderText.Length-1);
				myLedger.ItemWidthText=strWidthText.Substring(0,strWidthText.Length-1);
			}
		}

		/// <summary>
		/// Rebinds using the cached query from SqlString, so it picks up new data but never new
		/// filters. Widths here are the name length times 20 with no cap; a 12-character name gives
		/// 240.
		/// </summary>
		private void lbRefresh_Click(object sender, System.EventArgs e)
		{
			DataTable dt = GetDataSource();
			myLedger.DataSource =dt;
			string strHeaderText ="";
			string strWidthText="";
			for(int i=0;i<dt.Columns.Count;i++)
			{
				strHeaderText+=dt.Columns[i].ColumnName;
				strHeaderText+="|";
				strWidthText+=(dt.Columns[i].ColumnName.Length*20).ToString();
				strWidthText+="|";
			}
			myLedger.ShowOrder=true;
			myLedger.Tag = HRResource.GetResource("考勤记录管理列表", "009020034224");
			myLedger.HeaderText=strHeaderText;
			myLedger.FieldText=strHeaderText.Substring(0,strHeaderText.Length-1);
			myLedger.ItemWidthText=strWidthText.Substring(0,strWidthText.Length-1);
		}
	
		/// <summary>
		/// Turns the permission codes returned for a fixed GUID into a SQL fragment that matches
		/// units whose code starts with any permitted code. For example, codes {"01","0203"} give "
		/// AND ( ( Org_unit.Code Like '01%')  OR  ( Org_unit.Code Like '0203%') )".
		/// </summary>
		private string MakeRangeCode()
		{
			string[] uString=WebUtils.GetPermissionCode(new Guid("BE3F31B5-ABBD-40A2-976A-CACC15C200DB"));
			string ret="";
			for (int i=0;i<uString.Length;i++)
			{
				// The first code opens the parenthesised group; each later code adds an OR. The
				// group is closed after the loop.
				if (i==0)
				{
					ret=" AND (";
				}
				else
				{
					ret+=" OR ";
				}
						
				ret=ret+" ( Org_unit.Code Like '"+uString[i]+"%') ";
			}
			if (ret!="")
			{
				ret+=")";
			}
			else
			{
				// With no permission codes, the always-false condition makes the query return no
				// rows.
				ret=" AND (1=2)";
			}
			return ret;
		}
		
		/// <summary>
		/// Returns the cached query if one exists. Otherwise it assembles the query from the schema
		/// session, the advanced filters and MakeRangeCode, then caches the result.
		/// </summary>
		private string GetSqlString()
		{
			if (SqlString!=null)
			{
				return SqlString;
			}
			string rangeCode=MakeRangeCode();
			string select,where,order,swhere;
			// The session is looked up again in GetDataSource by the same Type value.
			SchemaSession s=SchemaSessionFactory.Instance.GetSchemaSession(Request["Type"]);
			// Empty parts fall back to defaults: "*" for the select list, the always-true "1 <> 2"
			// for the where clause, and no ORDER BY.
			select=s.SqlSelect == "" ? "*" : s.SqlSelect;
			where=s.SqlWhere == "" ? "1 <> 2" : "("+s.SqlWhere+") ";
			order=s.SqlOrder == "" ? " " : " Order By "+s.SqlOrder;
			swhere= s.SqlWhereAdvance;
			
            // SqlWhereAdvance must have at least three '~'-separated parts. Part 0 is the audit
            // status, part 1 is a "min,max" date pair and part 2 is the org-unit selection. With
            // fewer parts, the indexing below throws.
            string[] array   =   swhere.Split('~');
			string ls_selectsql;
			// With all three advanced parts empty, only the session's where clause and the
			// permission range filter the records.
			if (array[0] == "" && array[1] == "" && array[2] == "")
			{
				// Six key columns are placed ahead of the session's select list. CompanyID is the
				// unit itself for category '1' or '2', the first matching department's companyID
				// for '4', and NULL for any other category, since the CASE has no ELSE. Only
				// primary positions are joined. The fixed framework, employee status, position and
				// unit conditions always apply.
				ls_selectsql = @"Select  HM_EM_Attendance_Records.ID,HM_Employees.EM_ID,ORG_Position.ID AS PosID,ORG_Unit.ID AS OrgID,Org_Unit.CategoryID,
                                 'CompanyID'=case 
                                 when Org_Unit.CategoryID='1' then Org_Unit.ID 
                                 when Org_Unit.CategoryID='2' then Org_Unit.ID  
                                 when Org_Unit.CategoryID='4' then (select top 1 companyID from org_department where org_department.unitid=ORG_Unit.ID) end," + select +
                         @" From HM_Employees
                       join ORG_Position_Employee on ORG_Position_Employee.emid=hm_employees.em_id
                       join ORG_Position on ORG_Position.id=ORG_Position_Employee.positionid and ORG_Position_Employee.IsPrimary=1
                       join ORG_Unit on ORG_Unit.id=org_position.unitid
                       join HM_EM_Attendance_Records on HM_EM_Attendance_Records.em_id = hm_employees.em_id
                       left join HM_Employees A on HM_EM_Attendance_Records.AuditOperator=A.EM_ID
					Where  ("+where+@") 
                    AND ORG_Unit.FrameworkID='EFD9DE08-DF92-48C9-9AD4-ADFDBF66AF2B'
                    AND HM_Employees.Status = 1 
					AND ORG_Position.IsDelete = 0
                    AND ORG_Unit.StatusID = 1 "
                    + rangeCode + order;
			}
            else
            {
                int auditStatus;
                // The condition is added only when part 0 is non-empty, not "-1", and parses as an
                // integer. The parsed number is appended, not the raw text, so "3" adds " and
                // AuditStatus = 3".
                if (array[0] != string.Empty && array[0] != "-1" && int.TryParse(array[0], out auditStatus))
                {
                    where += " and AuditStatus = " + auditStatus;
                }
                // Part 1 must contain a comma, or array1[1] throws. Single quotes are doubled
                // before embedding. With both bounds, a record is kept when its BeginDate..EndDate
                // span overlaps min..max. With one bound, only that side is checked; for example,
                // ",X" adds only BeginDate <= 'X'.
                if (array[1] != string.Empty)
                {
                    string[] array1 = array[1].Split(',');
                    string smindate = array1[0].Replace("'", "''");
                    string smaxdate = array1[1].Replace("'", "''");
                    if (smindate != "" && smaxdate != "")
                    {
                        where = where + " and (BeginDate <= '" + smaxdate + "') and (EndDate >= '" + smindate + "')";
                    }
                    else if (smindate != "" && smaxdate == "")
                    {
                        where = where + " and EndDate >= '" + smindate + "'";
                    }
                    else if (smindate == "" && smaxdate != "")
                    {
                        where = where + " and BeginDate <= '" + smaxdate + "'";
                    }
                }
                string sWhere = "";
                // This branch runs when part 2 has no '!' or starts with '!'. The second
                // comma-separated element must be a GUID; it is resolved to an org unit, whose
                // code becomes a prefix filter that also matches its sub-units.
                if (array[2] != string.Empty && (array[2].IndexOf('!') <= 0))  //组织单元不为空,并且不包含下级部门
                {
                    String[] orgUnitArray = array[2].Split(',');

                    Guid selectedOrgUnitId = new Guid(orgUnitArray[1]);
                    OrganizationalUnit orgUnit = OrganizationalUnit.GetOrganizationalUnit(selectedOrgUnitId);
                    sWhere = " AND ORG_Unit.Code Like '" + orgUnit.Code + "%' ";
                }
                else if (array[2] != string.Empty && (array[2].IndexOf('!') > 0))  //包含下级部门
                {
                    string[] orgUnitArray = array[2].Split('!');
                    if (orgUnitArray[1] != string.Empty)
                    {
                        string[] orgClassArray = orgUnitArray[1].Split(',');
                        for (int i = 0; i < orgClassArray.Length; i++)
                        {
                            if (i == 0)
                            {
                                sWhere = " AND (";
                            }
                            else
                            {
                                sWhere += " OR ";
                            }

                            sWhere = sWhere + " ( ORG_Unit.Code Like '" + orgClassArray[i].Replace("'", "''") + "%') ";
                        }
                        if (sWhere != "")
                        {
                            sWhere += ")";
                        }
                        else
                        {
                            sWhere = " AND (1=2)";
                        }
                    }
                }
                // This is the same statement as the unfiltered branch. The org-unit fragment is
                // placed before the permission range, so both must match.
                ls_selectsql = @"Select  HM_EM_Attendance_Records.ID, HM_Employees.EM_ID,ORG_Position.ID AS PosID,ORG_Unit.ID AS OrgID,Org_Unit.CategoryID,
                                 'CompanyID'=case 
                                 when Org_Unit.CategoryID='1' then Org_Unit.ID 
                                 when Org_Unit.CategoryID='2' then Org_Unit.ID  
                                 when Org_Unit.CategoryID='4' then (select top 1 companyID from org_department where org_department.unitid=ORG_Unit.ID) end," + select +
                        @" From HM_Employees
                       join ORG_Position_Employee on ORG_Position_Employee.emid=hm_employees.em_id
                       join ORG_Position on ORG_Position.id=ORG_Position_Employee.positionid and ORG_Position_Employee.IsPrimary=1
                       join ORG_Unit on ORG_Unit.id=org_position.unitid
                       join HM_EM_Attendance_Records on HM_EM_Attendance_Records.em_id = hm_employees.em_id
                       left join HM_Employees A on HM_EM_Attendance_Records.AuditOperator=A.EM_ID
					Where  ("+where+@") 
                    AND ORG_Unit.FrameworkID='EFD9DE08-DF92-48C9-9AD4-ADFDBF66AF2B'
                    AND HM_Employees.Status = 1 
					AND ORG_Position.IsDelete = 0
                    AND ORG_Unit.StatusID = 1 "
                    + sWhere + rangeCode + order;
            }
			// Caching here makes every later call, including the refresh handler, skip the
			// rebuild.
			SqlString=ls_selectsql;
			return ls_selectsql;
		}
		#region 数据转换
		/// <summary>
		/// 数据转换
		/// </summary>
		/// <param name="table"></param>
		private void ConvertData(DataTable table)
		{
		}

		/// <summary>
		/// Runs the cached query, then reshapes the rows according to the session's SqlStatistic.
		/// An empty value returns the rows unchanged. "0", "1" and "2" insert a subtotal row after
		/// each group of detail rows, "3" returns one grand-total row, and any other value returns
		/// the rows as read.
		/// </summary>
		private DataTable  GetDataSource()
		{
			DataTable targetTable;
			DbUtils.RunSelectCommand(GetSqlString(),out targetTable);
			string statistic=null;

			string sqlStatistic=SchemaSessionFactory.Instance.GetSchemaSession(Request["Type"]).SqlStatistic;
			if(sqlStatistic!="")
			{
				statistic=sqlStatistic;
			}
			if(statistic!=null)
			{
				// Clone copies only the column schema, so the group modes can rebuild the rows in
				// grouped order.
				DataTable dataTable=targetTable.Clone();
				switch (statistic)
				{
					case "0"://分公司统计
						// Collects distinct CompanyID strings in first-seen order. A NULL
						// CompanyID becomes "", so units of other categories form one group
						// together.
						ArrayList Array=new ArrayList();
						for(int i=0;i<targetTable.Rows.Count;i++)
						{
							bool addornot=true;
							DataRow dataRow = targetTable.Rows[i];
							for(int j=0;j<Array.Count;j++)
							{
								if(Array[j].ToString()==dataRow["CompanyID"].ToString())
								{
									addornot=false;
									break;
								}
							}
							if(addornot)
							{
								Array.Add(dataRow["CompanyID"].ToString());
							}
						}
						// For each company, every matching row is copied to the output and its
						// numeric columns are added into temprow. Rows are grouped even when they
						// are not adjacent in the source.
						foreach(string s in Array)
						{
							DataRow temprow=dataTable.NewRow();
							foreach(DataRow j in targetTable.Rows)
							{
								if(j["CompanyID"].ToString()==s)
								{
								
									foreach(DataColumn dc in targetTable.Columns)
									{
										// Dispatch is by CLR type name. Columns of other types,
										// such as strings, dates and GUIDs, stay DBNull in the
										// subtotal row.
										switch (dc.DataType.Name)
										{
											case "Single":
												// The subtotal starts at zero the first time a
												// column is seen, and DBNull source values are
												// skipped. For example, hours of 3.5, DBNull and 2
												// give 5.5.
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												else
												{
													temprow[dc.ColumnName] = DbUtils.GetFloatValue(temprow[dc.ColumnName])+DbUtils.GetFloatValue(j[dc.ColumnName]);
												}
												break;
											case "Double":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetFloatValue(temprow[dc.ColumnName])+DbUtils.GetFloatValue(j[dc.ColumnName]);
												break;
											case "Int32":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetInt32Value(temprow[dc.ColumnName])+DbUtils.GetInt16Value(j[dc.ColumnName]);
												break;
											case "Int16":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetInt16Value(temprow[dc.ColumnName])+DbUtils.GetInt16Value(j[dc.ColumnName]);
												break;
											case "Decimal":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetDecimalValue(temprow[dc.ColumnName])+DbUtils.GetDecimalValue(j[dc.ColumnName]);
												break;
										}
									}
									DataRow newrow=dataTable.NewRow();
									// Values are copied by position into a new row, because a
									// DataRow cannot belong to two tables.
									for(int j1=0;j1<j.ItemArray.Length;j1++)
									{
										newrow[j1] = j.ItemArray[j1];
									}
									dataTable.Rows.Add(newrow);
								}

							}
							try
							{
								// The subtotal row is labelled by writing into the column named by
								// the localized org-unit resource. If that column is absent or
								// cannot hold a string, the indexer throws, the catch absorbs it,
								// and the row stays unlabelled.
								if ((temprow[HRResource.GetResource("组织单元", "009020033857")] != null))
								{
									temprow[HRResource.GetResource("组织单元", "009020033857")] = HRResource.GetResource("公司总计：", "009020034229");
								}
							}
							catch
							{}
							// The subtotal row follows the last detail row of its group.
							dataTable.Rows.Add(temprow);
						}
						break;
					case "1"://部门统计
						// This works the same way as mode "0" but groups on OrgID, which the query
						// fills from ORG_Unit.ID. Output order follows each unit's first
						// appearance.
						ArrayList depArray=new ArrayList();
						for(int i=0;i<targetTable.Rows.Count;i++)
						{
							bool addorno=true;
							DataRow dataRow = targetTable.Rows[i];
							for(int j=0;j<depArray.Count;j++)
							{
								if(depArray[j].ToString()==dataRow["OrgID"].ToString())
								{
									addorno=false;
									break;
								}
							}
							if(addorno)
							{
								depArray.Add(dataRow["OrgID"].ToString());
							}
						}
						foreach(string s in depArray)
						{
							DataRow temprow=dataTable.NewRow();
							foreach(DataRow j in targetTable.Rows)
							{
								if(j["OrgID"].ToString()==s)
								{
									foreach(DataColumn dc in targetTable.Columns)
									{
										switch (dc.DataType.Name)
										{
											case "Single":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetFloatValue(temprow[dc.ColumnName])+DbUtils.GetFloatValue(j[dc.ColumnName]);
												break;
											case "Double":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetFloatValue(temprow[dc.ColumnName])+DbUtils.GetFloatValue(j[dc.ColumnName]);
												break;
											case "Int32":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetInt32Value(temprow[dc.ColumnName])+DbUtils.GetInt16Value(j[dc.ColumnName]);
												break;
											case "Int16":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetInt16Value(temprow[dc.ColumnName])+DbUtils.GetInt16Value(j[dc.ColumnName]);
												break;
											case "Decimal":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												// Here the sum is made only when the source value is
												// not DBNull, which matches the early break used for
												// the other types.
												if(j[dc.ColumnName]!=System.DBNull.Value)
												{
													temprow[dc.ColumnName] = DbUtils.GetDecimalValue(temprow[dc.ColumnName])+DbUtils.GetDecimalValue(j[dc.ColumnName]);
												}
												break;
										}
									}
									DataRow newrow=dataTable.NewRow();
									for(int j1=0;j1<j.ItemArray.Length;j1++)
									{
										newrow[j1] = j.ItemArray[j1];
									}
									dataTable.Rows.Add(newrow);
								}

							}
							// The label goes into the same org-unit column as the company
							// subtotal, with a different localized text.
							try
							{
								if ((temprow[HRResource.GetResource("组织单元", "009020033857")] != null))
								{
									temprow[HRResource.GetResource("组织单元", "009020033857")] = HRResource.GetResource("部门统计：", "009020034230");
								}
							}
							catch
							{

							}
							dataTable.Rows.Add(temprow);
						}
						break;
					case "2":	//员工
					
						// This works the same way but groups on EM_ID, so each employee's records
						// are followed by that employee's subtotal row.
						ArrayList emArray=new ArrayList();
						for(int i=0;i<targetTable.Rows.Count;i++)
						{
							bool addo=true;
							DataRow dataRow = targetTable.Rows[i];
							for(int j=0;j<emArray.Count;j++)
							{
								if(emArray[j].ToString()==dataRow["EM_ID"].ToString())
								{
									addo=false;
									break;
								}
							}
							if(addo)
							{
								emArray.Add(dataRow["EM_ID"].ToString());
							}
						}
						foreach(string s in emArray)
						{
							DataRow temprow=dataTable.NewRow();
							foreach(DataRow j in targetTable.Rows)
							{
								if(j["EM_ID"].ToString()==s)
								{
									foreach(DataColumn dc in targetTable.Columns)
									{
										switch (dc.DataType.Name)
										{
											case "Single":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetFloatValue(temprow[dc.ColumnName])+DbUtils.GetFloatValue(j[dc.ColumnName]);
												break;
											case "Double":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetFloatValue(temprow[dc.ColumnName])+DbUtils.GetFloatValue(j[dc.ColumnName]);
												break;
											case "Int32":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetInt32Value(temprow[dc.ColumnName])+DbUtils.GetInt16Value(j[dc.ColumnName]);
												break;
											case "Int16":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0;
												}
												if(j[dc.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												temprow[dc.ColumnName] = DbUtils.GetInt16Value(temprow[dc.ColumnName])+DbUtils.GetInt16Value(j[dc.ColumnName]);
												break;
											case "Decimal":
												if(temprow[dc.ColumnName]==System.DBNull.Value)
												{
													temprow[dc.ColumnName] = 0.00;
												}
												if(j[dc.ColumnName]!=System.DBNull.Value)
												{
													temprow[dc.ColumnName] = DbUtils.GetDecimalValue(temprow[dc.ColumnName])+DbUtils.GetDecimalValue(j[dc.ColumnName]);
												}
												break;
										}
									}
									DataRow newrow=dataTable.NewRow();
									for(int j1=0;j1<j.ItemArray.Length;j1++)
									{
										newrow[j1] = j.ItemArray[j1];
									}
									dataTable.Rows.Add(newrow);
								}

							}
							try
							{
								// The employee subtotal is labelled in the column named by the
								// localized employee-name resource. A missing column is ignored
								// the same way.
								if ((temprow[HRResource.GetResource("员工姓名", "009020033797")] != null))
								{
									temprow[HRResource.GetResource("员工姓名", "009020033797")] = HRResource.GetResource("员工统计：", "009020034231");
								}
							}
							catch
							{

							}
							dataTable.Rows.Add(temprow);
						}
						break;
					case "3":	//统计总计
						// A new table replaces the clone. It has six GUID columns, which stay
						// DBNull and line up with the six leading query columns, followed by a
						// copy of each numeric column from the source.
						dataTable=new DataTable();
						dataTable.Columns.Add(new DataColumn("ID",typeof(Guid)));
						dataTable.Columns.Add(new DataColumn("EM_ID",typeof(Guid)));
						dataTable.Columns.Add(new DataColumn("PosID",typeof(Guid)));
						dataTable.Columns.Add(new DataColumn("OrgID",typeof(Guid)));
						dataTable.Columns.Add(new DataColumn("AttID",typeof(Guid)));
						dataTable.Columns.Add(new DataColumn("XX",typeof(Guid)));
						foreach(DataColumn column in targetTable.Columns)
						{
							string typeName=column.DataType.Name;
							if(typeName=="Single" || typeName=="Double" || typeName=="Int32" || typeName=="Int16" || typeName=="Decimal")
							{
								dataTable.Columns.Add(new DataColumn(column.ColumnName,column.DataType));
							}
						}
						// The single total row is added before summing. Its values are set through
						// the row reference, so no second add is needed.
						DataRow totalrow=dataTable.NewRow();
						dataTable.Rows.Add(totalrow);
						foreach(DataColumn dc1 in dataTable.Columns)
						{
							if(dc1.DataType!=typeof(Guid))
							{
								// Numeric totals start at 0, so the first addition has a number to
								// add onto instead of DBNull.
								totalrow[dc1]=0;
							}
						}
						foreach(DataRow insidedataRow in targetTable.Rows)
						{
							
							foreach(DataColumn dc in targetTable.Columns)
							{
								// Columns are matched by name. Source GUID columns such as ID and
								// EM_ID also match the placeholders, but no case handles them, so
								// they stay empty.
								foreach(DataColumn dc1 in dataTable.Columns)
								{
									if(dc.ColumnName==dc1.ColumnName)
									{
										string columnname=dc.ColumnName;
										switch (dc.DataType.Name)
										{
											case "Single":
												if(insidedataRow[columnname]==System.DBNull.Value)
												{
													break;
												}
												else
												{
													totalrow[columnname] = DbUtils.GetFloatValue(totalrow[columnname])+DbUtils.GetFloatValue(insidedataRow[columnname]);
												}
												break;
											case "Double":
												if(insidedataRow[columnname]==System.DBNull.Value)
												{
													break;
												}
												totalrow[columnname] = DbUtils.GetFloatValue(totalrow[columnname])+DbUtils.GetFloatValue(insidedataRow[columnname]);
												break;
											case "Int32":
												if(insidedataRow[dc1.ColumnName]==System.DBNull.Value)
												{
													break;
												}
												totalrow[columnname] = DbUtils.GetInt32Value(totalrow[columnname])+DbUtils.GetInt16Value(insidedataRow[columnname]);
												break;
											case "Int16":
												if(insidedataRow[columnname]==System.DBNull.Value)
												{
													break;
												}
												totalrow[columnname] = DbUtils.GetInt16Value(totalrow[columnname])+DbUtils.GetInt16Value(insidedataRow[columnname]);
												break;
											case "Decimal":
												if(insidedataRow[columnname]!=System.DBNull.Value)
												{
													totalrow[columnname] = DbUtils.GetDecimalValue(totalrow[columnname])+DbUtils.GetDecimalValue(insidedataRow[columnname]);
												}
												break;
										}
									}
								}
							}
						}
						break;
					default :
						// Any SqlStatistic value other than "0" to "3" returns the query result
						// unchanged.
						dataTable=targetTable;
						break;
				}
				return dataTable;
			}
			else
			{
				return targetTable;
			}
		}			
		
							
		#endregion 数据转换
	}
}
