/*
 * Builds an employee detail report page by querying the database and turning the result into
 * JavaScript and VBScript source strings that the page hands to a client-side grid. Page_Load
 * checks the user's permission codes, then on the first request calls GetDataSource, which loads a
 * query schema, adds helper columns, joins and an advanced WHERE clause, and runs the query.
 * Depending on the schema's StatMode, the rows are emitted either as a flat list or interleaved
 * with subtotal (小计), cumulative total (合计) and grand total (总计) rows, grouped along dotted
 * company and department codes. GetDataSource must run before the statistic builders because it
 * fills m_statMode and m_advance. The builders in turn set m_rows and m_vbscript as side effects.
 * m_ranges, set at the top of Page_Load, limits both the unit filter in the SQL and the choice
 * between company and department statistics.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Xsl;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using static Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.WebControls;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// Summary description for CustomEmpDetailInfo.
	/// </summary>
	public class CustomEmpDetailInfo : Kingdee.HR.Base.KDBasePage
	{
		/// <summary>
		/// Banner control whose caption Page_Load sets to the localized report title on every
		/// request.
		/// </summary>
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		/// <summary>
		/// Row count handed to the grid including the header row: data rows + 1 in flat mode, or
		/// the final emitted-row counter + 1 in the statistic builders.
		/// </summary>
		protected int		m_rows;
		/// <summary>
		/// Column count for the grid, one more than the query's columns because every row string
		/// starts with a sequence-number cell.
		/// </summary>
		protected int		m_cols;
		/// <summary>
		/// Header line: the localized sequence caption followed by every column name, each ending
		/// in "|".
		/// </summary>
		protected string	m_title;
		/// <summary>
		/// Generated JavaScript that fills document.dict.rowdata and document.dict.rowid, one
		/// assignment pair per emitted row.
		/// </summary>
		protected string	m_javascript;
		/// <summary>
		/// Generated VBScript "elseif (lRow = n) then" branches that give summary rows their
		/// background colour; set only by the statistic builders, so it stays null in flat mode.
		/// </summary>
		protected string	m_vbscript;
		/// <summary>
		/// Query result shared between Page_Load, the builders and GetRowData(int).
		/// </summary>
		private DataTable	m_dtSource;
		/// <summary>
		/// VBScript lines that set left alignment for each grid column, one more than the data
		/// columns.
		/// </summary>
		protected string	m_alignSet;
		/// <summary>
		/// Statistic mode parsed from the schema's StatMode text; it stays 0 in flat mode and when
		/// the department-only fallback is taken.
		/// </summary>
		protected int		m_statType;
		/// <summary>
		/// Title kept in ViewState so a name taken from a saved filter schema survives postbacks;
		/// with nothing stored, it falls back to the localized default title.
		/// </summary>
		protected string	ReportName
		{
			get
			{
				if(ViewState["ReportName"] != null)
				{
					return ViewState["ReportName"].ToString();
				}
				else
				{
                    return Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员数据综合报表", "009020034292");
				}
			}
			set
			{
				ViewState["ReportName"] = value;
			}
		}
		/// <summary>
		/// Returns "1" when the EmpStatRule system parameter's first row has FValue "1", otherwise
		/// "0". The counting helpers then count matching rows directly instead of distinct EM_ID
		/// values. The parameter is read again on every access, so a summary row can trigger
		/// several lookups.
		/// </summary>
		protected string IsReStat
		{
			get
			{
				DataTable settigsTable = BaseInfo.GetSysParamValue("EmpStatRule");
				if(settigsTable != null && settigsTable.Rows.Count > 0 && settigsTable.Rows[0]["FValue"].ToString().Trim() == "1")
				{
					return "1";
				}
				else
				{
					return "0";
				}
			}
		}
		/// <summary>
		/// Schema XML either read from session or built by CreateSchema; SchemaContentParser
		/// derives m_sql, m_advance and m_statMode from it.
		/// </summary>
		private XmlDocument m_schemaContent;
        /// <summary>
        /// Base SELECT statement from the parser, before GetDataSource inserts columns, joins and
        /// the advance clause.
        /// </summary>
        private string m_sql;
        /// <summary>
        /// Node whose text is a '~'-separated list of filter values that GetAdvanceSql turns into
        /// WHERE conditions.
        /// </summary>
        private XmlNode m_advance;
        /// <summary>
        /// Node whose trimmed text picks the output layout: "0" flat, "1" company, "2" department,
        /// "3" company and department statistics.
        /// </summary>
        private XmlNode m_statMode;
		protected System.Web.UI.WebControls.Literal ltscript;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdKDFTitle;
		/// <summary>
		/// Unit-code prefixes the current user may see; used to restrict UnitCode in the SQL and to
		/// decide whether company statistics are allowed.
		/// </summary>
		private string[] m_ranges;

		/// <summary>
		/// Runs on every request: permission check, the per-user default schema script, then on
		/// first load only, data retrieval and generation of the grid script strings.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(CustomEmpDetailInfo));

            MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员数据综合报表", "009020034292");
			
			// Permission codes are fetched for a fixed function GUID; a null or empty result
			// writes an alert-and-close script and ends the response.
			m_ranges = WebUtils.GetPermissionCode(new Guid("38101A2E-ECCB-45F9-80CC-8F746CE09CF7"));
			if(m_ranges == null || m_ranges.Length == 0)
			{
                string strScript = "<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034316") + "');window.close();</script>";
				Response.Write(strScript);
				// Response.End stops the rest of the page pipeline; the return also keeps the
				// method from continuing past it.
				Response.End();
				return;
			}

            string userName = WebUtils.GetCurrentUserName();
            User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userName);

            // Employee-type users get their saved default schema for this page type,
            // JavaScript-string-encoded so quotes and line breaks cannot end the literal; other
            // users get an empty blobString. This runs on postbacks too.
            if (user.UserType == UserTypeEnum.Employee)
            {
                //如果是雇员类型登陆
                string employeeID = user.Owner.ID.ToString();
                LedgerSetup ls = new LedgerSetup();
                string blobStr = ls.GetDefaultSchema(employeeID, typeof(CustomEmpDetailInfo).ToString());
                this.ltscript.Text = "var blobString = \"" + HttpUtility.JavaScriptStringEncode(blobStr) + "\";";
            }
            else
            {
                this.ltscript.Text = " var blobString = \"\";";
            }

            // The report is built only on the first request; postbacks leave the generated strings
            // empty.
            if (!IsPostBack)
			{
			
				hdKDFTitle.Value = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员套打", "009020034300");
				// With a SchemaId, the saved filter schema's HighLevels text is split on '~'. When
				// it has at least 11 parts and the eleventh (index 10) is blank, the session flag
				// is set to true; a non-blank eleventh part clears it. Fewer parts leave the flag
				// untouched. The schema's name becomes the report title.
				if (Request["SchemaId"] != null && Request["SchemaId"] != string.Empty)
				{
					FilterSchema famSchema = new FilterSchema(new Guid(Request["SchemaId"]));
					string[] highLevels = famSchema.HighLevels.Split('~');
					if(highLevels.Length >= 11 )
					{
						if(highLevels[10].Trim().Length == 0)
						{
							Session["SetMultiTableSingletonValue"] = true;
						}
						else
						{
							Session["SetMultiTableSingletonValue"] = null;
						}
					}
					ReportName = famSchema.Name;
				}

				// 获取数据集
				m_dtSource = GetDataSource();
				// A null table means the advance clause came out empty or the query threw; the
				// alert script is written and Response.End ends the response.
				if(m_dtSource == null)
				{
                    string strScript = "<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034276") + "'); window.close();</script>";
					Response.Write( strScript );
					Response.End();
				}

				// An empty but non-null table skips this block and reaches the no-results alert at
				// the end.
				if(m_dtSource.Rows.Count > 0)
				{
                    m_title = GetTitleRow(m_dtSource);			
					// 设置行列数
					m_cols = m_dtSource.Columns.Count + 1;
					m_alignSet = GetColAlignString(m_dtSource);

					// Flat mode: one grid row per data row plus the header, with no summary rows
					// and no VBScript colouring.
					if(m_statMode.InnerText.Trim() == "0")
					{

						m_rows = m_dtSource.Rows.Count + 1;

						// 设置打印数据
						m_javascript = GetJavascriptStringWithoutStat(m_dtSource);
					}
					else
					{
						// A user with no company-level permission unit gets department statistics
						// whatever StatMode says, and returns before m_statType is set.
						if(!IsCompanyPermission(this.m_ranges))
						{
							m_javascript = GetJavascriptStringStatForDept(m_dtSource);
							return;
						}

						string strStatMode = m_statMode.InnerText.Trim();
						// int.Parse throws on non-numeric text; a number other than 1, 2 or 3
						// matches no case and leaves m_javascript null.
						m_statType = int.Parse(strStatMode);
						switch(m_statType)
						{
							case 1:
								m_javascript = GetJavascriptStringStatForCompany(m_dtSource);
								break;
							case 2:
								m_javascript = GetJavascriptStringStatForDept(m_dtSource);
								break;
							case 3:
								m_javascript = GetJavascriptStringStat(m_dtSource);
								break;
						}
					}
					return;
				}

                // Overwrites the blobString script set earlier, so only the alert and close are
                // sent to the client.
                this.ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034276") + "');window.close();";                
			}
			
		}

		/// <summary>
		/// Looks up each non-empty permission code as an organizational unit under
		/// BaseFramework.ID. It returns true at the first unit whose Category, cast to int, is 1 or
		/// 2. An empty array returns false.
		/// </summary>
		private bool IsCompanyPermission(string[] ranges)
		{
			bool bReturn = false;
			for(int i = 0; i < ranges.Length; i++)
			{
				string permission = ranges[i];
				if(permission != null && permission != "")
				{
					OrganizationalUnit ou = OrganizationalUnit.GetOrganizationalUnit(BaseFramework.ID, permission);
					int category = (int)ou.Category;
					if(category == 1 || category == 2)
					{
						bReturn = true;
						break;
					}
				}
			}
			return bReturn;
		}

		/// <summary>
		/// Company-and-department statistics. It walks rows sorted by company then department order
		/// code and emits each data row. Where the company or department changes between
		/// neighbours, it inserts a 小计 row for the previous unit before the current row. A previous
		/// unit that is an ancestor of the current one (its code plus "." starts the next code) is
		/// remembered in hierarchyList. Its cumulative 合计 row is emitted once traversal leaves its
		/// subtree, or at the end. Each summary row also adds a coloured VBScript branch. Expects
		/// at least one row, which Page_Load ensures.
		/// </summary>
		private string GetJavascriptStringStat(DataTable dt)
		{
			StringBuilder sb = new StringBuilder();

			StringBuilder sbVBScript = new StringBuilder();

			// Adjacent-row comparison only groups correctly because rows of one unit are
			// contiguous and a parent's rows come before its children's under this sort.
			DataRow[] rows = GetDataRowForStat(dt, "comp&dept");
			int nCount = 0;

			// Entries look like "code!comp" or "code!dept"; "!hasUsed" is appended once the unit's
			// 合计 row has been written, so a unit is closed at most once.
			ArrayList hierarchyList = new ArrayList(); // 保存层次

			string currentUnitCode = "";	// 保存当前单位代码
			string currentUnitType = "";	// 保存当前单位类型
			for(int i = 0; i < rows.Length; i++)
			{
				// The first row has no predecessor to compare with. The sequence cell is i+1, the
				// data-row index, so summary rows do not take up sequence numbers.
				if(i == 0)
				{
					sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
					sb.Append(i+1 + "|");
					sb.Append(GetRowData(rows[i]));
					sb.Append("';");
					sb.Append("\n");
					sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
					sb.Append("\n");
					nCount++;
				}
				#region i>1
				else
				{
					// Codes are trimmed; a DBNull department becomes "" through ToString, which is
					// how rows attached directly to a company are recognised.
					string oldDeptCode = rows[i-1]["DepartmentCode"].ToString().Trim();
					string curDeptCode = rows[i]["DepartmentCode"].ToString().Trim();
					string oldCompCode = rows[i-1]["CompanyCode"].ToString().Trim();
					string curCompCode = rows[i]["CompanyCode"].ToString().Trim();

					// 当前行与上一行在同一公司下
					if(oldCompCode == curCompCode)
					{
						// 当前行的部门代码与前一行的是同一个部门，或者是多人职时的动态行
						if(oldDeptCode == curDeptCode)
						{
							// Same department, or both rows without a department: a plain data row
							// with no summary in between.
							sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
							sb.Append(i+1 + "|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
							sb.Append("\n");
							nCount++;
						}
							// 若两者不相同，则要保存前一行的部门或公司代码，然后进入下面操作
						else
						{
							// The previous row had no department, so it belonged directly to its
							// company. The company is pushed as "comp" so a 合计 covering its
							// departments follows later. The subtotal is marked "** " and counts
							// only staff without a department through
							// GetUnitEmpCountForCompanySelf.
							if(oldDeptCode == "" || oldDeptCode == null)
							{
								hierarchyList.Add(oldCompCode + "!comp");

								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append("** " + (this.GetUnitNameForCompany(oldCompCode, dt) + HRResource.GetResource("人数：", "009020034280")) 
									+ GetUnitEmpCountForCompanySelf(dt, oldCompCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								// Branch index is nCount+2, two more than the rowdata index just
								// written; 223,234,225 is the background used for every 小计 row.
								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
							else
							{
								// The previous department is an ancestor of the current one, for
								// example "01" then "01.02". It is pushed as "dept", and its
								// subtotal, marked "* ", counts only its exact code while the
								// cumulative 合计 waits.
								if(IsSubUnit(oldDeptCode, curDeptCode))
								{
									hierarchyList.Add(oldDeptCode + "!dept");

									sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
										+ HRResource.GetResource("小计", "009020034279") + "||||||||");
									sb.Append("* " + (this.GetUnitNameForDept(oldDeptCode, dt) + HRResource.GetResource("人数：", "009020034280")) 
										+ GetUnitEmpCountForDept(dt, oldDeptCode) + "" 
										+ HRResource.GetResource("人", "009020034277") + "|" 
										+ GetSpaceStringForCompany(dt) + "';");
									sb.Append("\n");
									sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
									sb.Append("\n");

									sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
									sbVBScript.Append("\n");
									sbVBScript.Append("strMsg = GetRowData(lRow -1)");
									sbVBScript.Append("\n");
									sbVBScript.Append("clrBack = RGB(223,234,225)");
									sbVBScript.Append("\n");

									nCount++;
								}
								else
								{
									// A sibling or unrelated department: subtotal for the previous
									// one, then any pending ancestors that the current department
									// has left are closed.
									sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
										+ HRResource.GetResource("小计", "009020034279") + "||||||||");
									sb.Append(this.GetUnitNameForDept(oldDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
										+ GetUnitEmpCountForDept(dt, oldDeptCode) + "" 
										+ HRResource.GetResource("人", "009020034277") + "|" 
										+ GetSpaceStringForCompany(dt) + "';");
									sb.Append("\n");
									sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
									sb.Append("\n");

									sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
									sbVBScript.Append("\n");
									sbVBScript.Append("strMsg = GetRowData(lRow -1)");
									sbVBScript.Append("\n");
									sbVBScript.Append("clrBack = RGB(223,234,225)");
									sbVBScript.Append("\n");

									nCount++;
								
									// 保存到ArrayList中的部门代码循环与当前的部门层次比较，判断是否要进行相应的增加统计项。
									if(hierarchyList != null)
									{
										// Scans from the newest entry. Example: pending "01!dept",
										// previous "01.02", current "02": IsSubUnit("01", "02") is
										// false, so a 合计 row for "01" is written using the prefix
										// count LIKE '01%'. Entries that are still ancestors of
										// the current code stay open.
										for(int j = hierarchyList.Count-1; j >= 0; j--)
										{
											if(hierarchyList[j].ToString().IndexOf("hasUsed") == -1)
											{
												currentUnitCode = hierarchyList[j].ToString().Split('!')[0];
												currentUnitType = hierarchyList[j].ToString().Split('!')[1];
										
												if(IsSubUnit(currentUnitCode, curDeptCode) == false)
												{
													sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
														+ HRResource.GetResource("合计", "009020034278") + "||||||||");
													// Company totals are coloured 208,247,215 and
													// department totals 196,230,227, both in the text
													// choice here and in the VBScript branch below.
													if(currentUnitType == "comp")
													{
														sb.Append(this.GetUnitNameForCompany(currentUnitCode, dt) + HRResource.GetResource("人数：", "009020034280") 
															+ GetUnitEmpAmountForCompany(dt, currentUnitCode) + "" 
															+ HRResource.GetResource("人", "009020034277") + "|");
													}
													else
													{
														sb.Append(this.GetUnitNameForDept(currentUnitCode, dt) + HRResource.GetResource("人数：", "009020034280") 
															+ GetUnitEmpAmountForDept(dt, currentUnitCode) + "" 
															+ HRResource.GetResource("人", "009020034277") + "|");
													}
													sb.Append(GetSpaceStringForCompany(dt) + "';");
													sb.Append("\n");
													sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
													sb.Append("\n");

													sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
													sbVBScript.Append("\n");
													sbVBScript.Append("strMsg = GetRowData(lRow -1)");
													sbVBScript.Append("\n");
													if(currentUnitType == "comp")
														sbVBScript.Append("clrBack = RGB(208,247,215)");
													else
														sbVBScript.Append("clrBack = RGB(196,230,227)");
													sbVBScript.Append("\n");

													nCount++;

													// Marked rather than removed, so the indexes of the
													// remaining entries stay valid during the backwards
													// scan.
													hierarchyList[j] = hierarchyList[j].ToString() + "!hasUsed";
												}
												else
												{
												}
											}
										}
									}
								}
							}
						
							// After any summary rows, the current data row follows.
							sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
							sb.Append(i+1 + "|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
							sb.Append("\n");
							nCount++;
						}
					
					}

					// 当前行与上一行不在同一个公司下
					else
					{
						// 当前行的公司是前一行的公司的子公司，并且前一行的部门整个单位的最高部门组织，而不是某个层次间断的部门，比如0201.0202.020101是0202和0201的子部门，但它们间隔了一个部门层次

						if(this.IsSubUnit(oldCompCode, curCompCode))
						{
							// The new company is a descendant of the previous one. Only the
							// previous unit's subtotal is written and nothing in hierarchyList is
							// closed, since the new company lies inside the old one.
							if(oldDeptCode != null && oldDeptCode != "")
							{
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append(this.GetUnitNameForDept(oldDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
									+ GetUnitEmpCountForDept(dt, oldDeptCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
							else
							{
								// The previous row sat directly under its company, which is pushed
								// so its 合计 later includes the descendant company now starting.
								hierarchyList.Add(oldCompCode + "!comp");

								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append("** " + (this.GetUnitNameForCompany(oldCompCode, dt) + HRResource.GetResource("人数：", "009020034280")) 
									+ GetUnitEmpCountForCompanySelf(dt, oldCompCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
						}

							// 当前行的公司不是前一行的公司的子公司
						else
						{
							// The new company is not a descendant. A previous department gets its
							// own subtotal. A previous company-level row gets a whole-company
							// subtotal without the "** " mark, counted by
							// GetUnitEmpCountForCompany over all rows with exactly that company
							// code.
							if(oldDeptCode != null && oldDeptCode != "")
							{
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append(this.GetUnitNameForDept(oldDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
									+ GetUnitEmpCountForDept(dt, oldDeptCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
							else
							{
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append(this.GetUnitNameForCompany(oldCompCode, dt) + HRResource.GetResource("人数：", "009020034280") 
									+ GetUnitEmpCountForCompany(dt, oldCompCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}

							// 保存到ArrayList中的部门代码循环与当前的部门层次比较，判断是否要进行相应的增加统计项。
							if(hierarchyList != null)
							{
								// Pending entries of both types are tested against the new company
								// code, and every entry whose code is not a prefix-plus-dot of it
								// is closed.
								for(int j = hierarchyList.Count-1; j >= 0; j--)
								{
									if(hierarchyList[j].ToString().IndexOf("hasUsed") == -1)
									{
										currentUnitCode = hierarchyList[j].ToString().Split('!')[0];
										currentUnitType = hierarchyList[j].ToString().Split('!')[1];
								
										if(IsSubUnit(currentUnitCode, curCompCode) == false)
										{
											sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
												+ HRResource.GetResource("合计", "009020034278") + "||||||||");
											if(currentUnitType == "comp")
											{
												sb.Append(this.GetUnitNameForCompany(currentUnitCode, dt) + HRResource.GetResource("人数：", "009020034280") 
													+ GetUnitEmpAmountForCompany(dt, currentUnitCode) + "" 
													+ HRResource.GetResource("人", "009020034277") + "|");
											}
											else
											{
												sb.Append(this.GetUnitNameForDept(currentUnitCode, dt) + HRResource.GetResource("人数：", "009020034280") 
													+ GetUnitEmpAmountForDept(dt, currentUnitCode) + "" 
													+ HRResource.GetResource("人", "009020034277") + "|");
											}
											sb.Append(GetSpaceStringForCompany(dt) + "';");
											sb.Append("\n");
											sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
											sb.Append("\n");

											sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
											sbVBScript.Append("\n");
											sbVBScript.Append("strMsg = GetRowData(lRow -1)");
											sbVBScript.Append("\n");
											if(currentUnitType == "comp")
												sbVBScript.Append("clrBack = RGB(208,247,215)");
											else
												sbVBScript.Append("clrBack = RGB(196,230,227)");
											sbVBScript.Append("\n");

											nCount++;

											hierarchyList[j] = hierarchyList[j].ToString() + "!hasUsed";
										}
										else
										{
										}
									}
								}
							}
						}

						sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
						sb.Append(i+1 + "|");
						sb.Append(this.GetRowData(rows[i]));
						sb.Append("';");
						sb.Append("\n");
					
						sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
						sb.Append("\n");
						nCount++;
					}
				}
				#endregion
			}

			// Closing rows after the last data row: a subtotal for the unit of the final row, then
			// every still-open ancestor, then the grand total.
			string lastCompCode = rows[rows.Length-1]["CompanyCode"].ToString().Trim();
			string lastDeptCode = rows[rows.Length-1]["DepartmentCode"].ToString().Trim();
			sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
				+ HRResource.GetResource("小计", "009020034279") + "||||||||");
			if(lastDeptCode != null && lastDeptCode != "")
			{
				sb.Append(this.GetUnitNameForDept(lastDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
					+ GetUnitEmpCountForDept(dt, lastDeptCode) + "" 
					+ HRResource.GetResource("人", "009020034277") + "|");
			}
			else
			{
				// In this variant the "** " mark sits between the label and the count.
				sb.Append(this.GetUnitNameForCompany(lastCompCode, dt) + HRResource.GetResource("人数：", "009020034280") 
					+ "** " + GetUnitEmpCountForCompany(dt, lastCompCode) + "" 
					+ HRResource.GetResource("人", "009020034277") + "|");
			}
			sb.Append(GetSpaceStringForCompany(dt) + "';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
			sb.Append("\n");

			sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
			sbVBScript.Append("\n");
			sbVBScript.Append("strMsg = GetRowData(lRow -1)");
			sbVBScript.Append("\n");
			sbVBScript.Append("clrBack = RGB(223,234,225)");
			sbVBScript.Append("\n");

			nCount++;

			// 保存到ArrayList中的部门代码循环与当前的部门层次比较，判断是否要进行相应的增加统计项。
			if(hierarchyList != null)
			{
				// Every entry not yet marked is closed here regardless of codes, innermost first
				// because the list is scanned from the end.
				for(int j = hierarchyList.Count-1; j >= 0; j--)
				{
					if(hierarchyList[j].ToString().IndexOf("hasUsed") == -1)
					{
						currentUnitCode = hierarchyList[j].ToString().Split('!')[0];
						currentUnitType = hierarchyList[j].ToString().Split('!')[1];
					
						sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
							+ HRResource.GetResource("合计", "009020034278") + "||||||||");
						if(currentUnitType == "comp")
						{
							sb.Append(this.GetUnitNameForCompany(currentUnitCode, dt) + HRResource.GetResource("人数：", "009020034280") 
								+ GetUnitEmpAmountForCompany(dt, currentUnitCode) + "" 
								+ HRResource.GetResource("人", "009020034277") + "|");
						}
						else
						{
							sb.Append(this.GetUnitNameForDept(currentUnitCode, dt) + HRResource.GetResource("人数：", "009020034280") 
								+ GetUnitEmpAmountForDept(dt, currentUnitCode) + "" 
								+ HRResource.GetResource("人", "009020034277") + "|");
						}
						sb.Append(GetSpaceStringForCompany(dt) + "';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
						sb.Append("\n");

						sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
						sbVBScript.Append("\n");
						sbVBScript.Append("strMsg = GetRowData(lRow -1)");
						sbVBScript.Append("\n");
						if(currentUnitType == "comp")
							sbVBScript.Append("clrBack = RGB(208,247,215)");
						else
							sbVBScript.Append("clrBack = RGB(196,230,227)");
						sbVBScript.Append("\n");

						nCount++;

						hierarchyList[j] = hierarchyList[j].ToString() + "!hasUsed";
					}
				}
			}

			// Grand total: the label plus nine pipes puts the distinct-employee count in the tenth
			// cell, with no padding after it; coloured 250,249,225.
			sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
				+ HRResource.GetResource("总计", "009020034281") + "|||||||||");
			sb.Append(this.GetAllStatEmpCount(dt) + "" 
				+ HRResource.GetResource("人", "009020034277") + "|");
			sb.Append("';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
			sb.Append("\n");

			sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
			sbVBScript.Append("\n");
			sbVBScript.Append("strMsg = GetRowData(lRow -1)");
			sbVBScript.Append("\n");
			sbVBScript.Append("clrBack = RGB(250,249,225)");
			sbVBScript.Append("\n");

			nCount++;

			// The +1 accounts for the header row. m_vbscript is set here too, so the page reads
			// both fields only after this call.
			this.m_rows = nCount + 1;

			m_vbscript = sbVBScript.ToString();

			return sb.ToString();

		}

		/// <summary>
		/// Department statistics, also used as the fallback for users without company-level
		/// permission. It follows the same walk as GetJavascriptStringStat, but hierarchyList holds
		/// plain department codes only. Companies are never pushed, so every 合计 row is a department
		/// total coloured 196,230,227.
		/// </summary>
		private string GetJavascriptStringStatForDept(DataTable dt)
		{
			StringBuilder sb = new StringBuilder();

			StringBuilder sbVBScript = new StringBuilder();

			// "dept" sorts by CompanyOrderCode then DepartmentOrderCode, the same as the default.
			DataRow[] rows = GetDataRowForStat(dt, "dept");
			int nCount = 0;

			// Plain department codes; "!hasUsed" is appended when a code's 合计 has been written,
			// and entries containing it are skipped.
			ArrayList hierarchyList = new ArrayList(); // 保存层次

			string currentDeptCode = "";	// 保存当前单位代码
			for(int i = 0; i < rows.Length; i++)
			{
				if(i == 0)
				{
					sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
					sb.Append(i+1 + "|");
					sb.Append(GetRowData(rows[i]));
					sb.Append("';");
					sb.Append("\n");
					sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
					sb.Append("\n");
					nCount++;
				}
					#region i>1
				else
				{
					string oldDeptCode = rows[i-1]["DepartmentCode"].ToString().Trim();
					string curDeptCode = rows[i]["DepartmentCode"].ToString().Trim();
					string oldCompCode = rows[i-1]["CompanyCode"].ToString().Trim();
					string curCompCode = rows[i]["CompanyCode"].ToString().Trim();

					// 当前行与上一行在同一公司下
					if(oldCompCode == curCompCode)
					{
						// 当前行的部门代码与前一行的是同一个部门，或者是多人职时的动态行
						if(oldDeptCode == curDeptCode)
						{
							sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
							sb.Append(i+1 + "|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
							sb.Append("\n");
							nCount++;
						}
							// 若两者不相同，则要保存前一行的部门或公司代码，然后进入下面操作
						else
						{
							// A company-level previous row gets its "** " own-staff subtotal, but
							// unlike the combined report the company is not pushed, so no company
							// 合计 follows.
							if(oldDeptCode == "" || oldDeptCode == null)
							{
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append("** " + (this.GetUnitNameForCompany(oldCompCode, dt) + HRResource.GetResource("人数：", "009020034280")) 
									+ GetUnitEmpCountForCompanySelf(dt, oldCompCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
							else
							{
								// An ancestor department, for example "03" followed by "03.01", is
								// pushed and gets a "* " subtotal with its exact-code count.
								if(IsSubUnit(oldDeptCode, curDeptCode))
								{
									hierarchyList.Add(oldDeptCode);

									sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
										+ HRResource.GetResource("小计", "009020034279") + "||||||||");
									sb.Append("* " + (this.GetUnitNameForDept(oldDeptCode, dt) + HRResource.GetResource("人数：", "009020034280")) 
										+ GetUnitEmpCountForDept(dt, oldDeptCode) + "" 
										+ HRResource.GetResource("人", "009020034277") + "|" 
										+ GetSpaceStringForCompany(dt) + "';");
									sb.Append("\n");
									sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
									sb.Append("\n");

									sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
									sbVBScript.Append("\n");
									sbVBScript.Append("strMsg = GetRowData(lRow -1)");
									sbVBScript.Append("\n");
									sbVBScript.Append("clrBack = RGB(223,234,225)");
									sbVBScript.Append("\n");

									nCount++;
								}
								else
								{
									// A non-descendant department: subtotal for the previous one,
									// then pending ancestors that do not contain the current
									// department are closed.
									sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
										+ HRResource.GetResource("小计", "009020034279") + "||||||||");
									sb.Append(this.GetUnitNameForDept(oldDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
										+ GetUnitEmpCountForDept(dt, oldDeptCode) + "" 
										+ HRResource.GetResource("人", "009020034277") + "|" 
										+ GetSpaceStringForCompany(dt) + "';");
									sb.Append("\n");
									sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
									sb.Append("\n");

									sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
									sbVBScript.Append("\n");
									sbVBScript.Append("strMsg = GetRowData(lRow -1)");
									sbVBScript.Append("\n");
									sbVBScript.Append("clrBack = RGB(223,234,225)");
									sbVBScript.Append("\n");

									nCount++;
								
									// 保存到ArrayList中的部门代码循环与当前的部门层次比较，判断是否要进行相应的增加统计项。
									if(hierarchyList != null)
									{
										// Example: pending "03", previous "03.01", current "04":
										// "04" does not start with "03.", so a 合计 for "03" with
										// the LIKE '03%' count is written and the entry is marked.
										for(int j = hierarchyList.Count-1; j >= 0; j--)
										{
											if(hierarchyList[j].ToString().IndexOf("hasUsed") == -1)
											{
												currentDeptCode = hierarchyList[j].ToString();
										
												if(IsSubUnit(currentDeptCode, curDeptCode) == false)
												{
													sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
														+ HRResource.GetResource("合计", "009020034278") + "||||||||");
													
													sb.Append(this.GetUnitNameForDept(currentDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
														+ GetUnitEmpAmountForDept(dt, currentDeptCode) + "" 
														+ HRResource.GetResource("人", "009020034277") + "|");
													
													sb.Append(GetSpaceStringForCompany(dt) + "';");
													sb.Append("\n");
													sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
													sb.Append("\n");

													sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
													sbVBScript.Append("\n");
													sbVBScript.Append("strMsg = GetRowData(lRow -1)");
													sbVBScript.Append("\n");
													
													sbVBScript.Append("clrBack = RGB(196,230,227)");
													sbVBScript.Append("\n");

													nCount++;

													hierarchyList[j] = hierarchyList[j].ToString() + "!hasUsed";
												}
												else
												{
												}
											}
										}
									}
								}
							}
						
							sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
							sb.Append(i+1 + "|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
							sb.Append("\n");
							nCount++;
						}
					
					}

						// 当前行与上一行不在同一个公司下
					else
					{
						// 当前行的公司是前一行的公司的子公司，并且前一行的部门整个单位的最高部门组织，而不是某个层次间断的部门，比如0201.0202.020101是0202和0201的子部门，但它们间隔了一个部门层次

						if(this.IsSubUnit(oldCompCode, curCompCode))
						{
							// The new company is a descendant of the previous one: only the
							// previous unit's subtotal; pending departments stay open.
							if(oldDeptCode != null && oldDeptCode != "")
							{
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append(this.GetUnitNameForDept(oldDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
									+ GetUnitEmpCountForDept(dt, oldDeptCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
							else
							{
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append("** " + (this.GetUnitNameForCompany(oldCompCode, dt) + HRResource.GetResource("人数：", "009020034280")) 
									+ GetUnitEmpCountForCompanySelf(dt, oldCompCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
						}

							// 当前行的公司不是前一行的公司的子公司
						else
						{
							// The new company is not a descendant: a department subtotal, or a
							// whole-company subtotal counted over all rows with that exact company
							// code.
							if(oldDeptCode != null && oldDeptCode != "")
							{
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append(this.GetUnitNameForDept(oldDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
									+ GetUnitEmpCountForDept(dt, oldDeptCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
							else
							{
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append(this.GetUnitNameForCompany(oldCompCode, dt) + HRResource.GetResource("人数：", "009020034280") 
									+ GetUnitEmpCountForCompany(dt, oldCompCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}

							// 保存到ArrayList中的部门代码循环与当前的部门层次比较，判断是否要进行相应的增加统计项。
							if(hierarchyList != null)
							{
								for(int j = hierarchyList.Count-1; j >= 0; j--)
								{
									if(hierarchyList[j].ToString().IndexOf("hasUsed") == -1)
									{
										currentDeptCode = hierarchyList[j].ToString();
								
										// Pending department codes are compared with the new
										// company code, so a department stays open only if that
										// company code begins with the department code plus a dot.
										if(IsSubUnit(currentDeptCode, curCompCode) == false)
										{
											sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
												+ HRResource.GetResource("合计", "009020034278") + "||||||||");
											 
											sb.Append(this.GetUnitNameForDept(currentDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
												+ GetUnitEmpAmountForDept(dt, currentDeptCode) + "" 
												+ HRResource.GetResource("人", "009020034277") + "|");
											 
											sb.Append(GetSpaceStringForCompany(dt) + "';");
											sb.Append("\n");
											sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
											sb.Append("\n");

											sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
											sbVBScript.Append("\n");
											sbVBScript.Append("strMsg = GetRowData(lRow -1)");
											sbVBScript.Append("\n");
											 
											sbVBScript.Append("clrBack = RGB(196,230,227)");
											sbVBScript.Append("\n");

											nCount++;

											hierarchyList[j] = hierarchyList[j].ToString() + "!hasUsed";
										}
										else
										{
										}
									}
								}
							}
						}

						sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
						sb.Append(i+1 + "|");
						sb.Append(this.GetRowData(rows[i]));
						sb.Append("';");
						sb.Append("\n");
					
						sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
						sb.Append("\n");
						nCount++;
					}
				}
				#endregion
			}

			// Closing sequence: subtotal for the final row's unit, all remaining pending
			// departments innermost first, then the grand total.
			string lastCompCode = rows[rows.Length-1]["CompanyCode"].ToString().Trim();
			string lastDeptCode = rows[rows.Length-1]["DepartmentCode"].ToString().Trim();
			sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
				+ HRResource.GetResource("小计", "009020034279") + "||||||||");
			if(lastDeptCode != null && lastDeptCode != "")
			{
				sb.Append(this.GetUnitNameForDept(lastDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
					+ GetUnitEmpCountForDept(dt, lastDeptCode) + "" 
					+ HRResource.GetResource("人", "009020034277") + "|");
			}
			else
			{
				sb.Append(this.GetUnitNameForCompany(lastCompCode, dt) + HRResource.GetResource("人数：", "009020034280") 
					+ "** " + GetUnitEmpCountForCompany(dt, lastCompCode) + "" 
					+ HRResource.GetResource("人", "009020034277") + "|");
			}
			sb.Append(GetSpaceStringForCompany(dt) + "';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
			sb.Append("\n");

			sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
			sbVBScript.Append("\n");
			sbVBScript.Append("strMsg = GetRowData(lRow -1)");
			sbVBScript.Append("\n");
			sbVBScript.Append("clrBack = RGB(223,234,225)");
			sbVBScript.Append("\n");

			nCount++;

			// 保存到ArrayList中的部门代码循环与当前的部门层次比较，判断是否要进行相应的增加统计项。
			if(hierarchyList != null)
			{
				// Codes already carrying "!hasUsed" are skipped; the rest are closed
				// unconditionally.
				for(int j = hierarchyList.Count-1; j >= 0; j--)
				{
					currentDeptCode = hierarchyList[j].ToString();
					if(currentDeptCode.IndexOf("hasUsed") == -1)
					{
						sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
							+ HRResource.GetResource("合计", "009020034278") + "||||||||");
						
						sb.Append(this.GetUnitNameForDept(currentDeptCode, dt) + HRResource.GetResource("人数：", "009020034280") 
							+ GetUnitEmpAmountForDept(dt, currentDeptCode) + "" 
							+ HRResource.GetResource("人", "009020034277") + "|");
						
						sb.Append(GetSpaceStringForCompany(dt) + "';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
						sb.Append("\n");

						sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
						sbVBScript.Append("\n");
						sbVBScript.Append("strMsg = GetRowData(lRow -1)");
						sbVBScript.Append("\n");
						
						sbVBScript.Append("clrBack = RGB(196,230,227)");
						sbVBScript.Append("\n");

						nCount++;

						hierarchyList[j] = hierarchyList[j].ToString() + "!hasUsed";
					}
				}
			}
			// The grand total has the same shape as in GetJavascriptStringStat: the count in the
			// tenth cell and no padding.
			sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
				+ HRResource.GetResource("总计", "009020034281") + "|||||||||");
			sb.Append(this.GetAllStatEmpCount(dt) + "" 
				+ HRResource.GetResource("人", "009020034277") + "|");
			sb.Append("';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
			sb.Append("\n");

			sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
			sbVBScript.Append("\n");
			sbVBScript.Append("strMsg = GetRowData(lRow -1)");
			sbVBScript.Append("\n");
			sbVBScript.Append("clrBack = RGB(250,249,225)");
			sbVBScript.Append("\n");

			nCount++;

			this.m_rows = nCount + 1;

			m_vbscript = sbVBScript.ToString();

			return sb.ToString();

		}

		/// <summary>
		/// Company-only statistics for StatMode 1. Rows are grouped by CompanyCode alone, with a 小计
		/// row wherever the code changes. Parent companies are remembered so that a cumulative 合计
		/// follows once traversal leaves their descendants. Totals use company names and counts,
		/// and company 合计 rows are coloured 208,247,215.
		/// </summary>
		private string GetJavascriptStringStatForCompany(DataTable dt)
		{
			StringBuilder sb = new StringBuilder();

			StringBuilder sbVBScript = new StringBuilder();

			// Sorting by CompanyOrderCode alone; rows of different departments within one company
			// stay in the same group.
			DataRow[] rows = GetDataRowForStat(dt, "comp");
			int nCount = 0;

			ArrayList hierarchyList = new ArrayList(); // 保存层次

			string currentCompany = "";	// 保存当前单位代码
			for(int i = 0; i < rows.Length; i++)
			{
				if(i == 0)
				{
					sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
					sb.Append(i+1 + "|");
					sb.Append(GetRowData(rows[i]));
					sb.Append("';");
					sb.Append("\n");
					sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
					sb.Append("\n");
					nCount++;
				}
				else
				{
					if(rows[i-1]["CompanyCode"] == null || rows[i]["CompanyCode"] == null)
					{
						sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
						sb.Append(i+1 + "|");
						sb.Append(GetRowData(rows[i]));
						sb.Append("';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
						sb.Append("\n");
						nCount++;
					}
						#region i>1
					else
					{
						// Trimmed company codes of the previous and current rows; a DBNull value
						// becomes "".
						string oldCompCode = rows[i-1]["CompanyCode"].ToString().Trim();
						string curCompCode = rows[i]["CompanyCode"].ToString().Trim();

						// 当前行与上一行在同一公司下
						if(oldCompCode == curCompCode)
						{
							sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
							sb.Append(i+1 + "|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
							sb.Append("\n");
							nCount++;
						}
							// 若两者不相同，则要保存前一行的部门或公司代码，然后进入下面操作
						else
						{
							// The name is looked up once because both branches below label the
							// subtotal with it.
							string oldCompanyName = this.GetUnitNameForCompany(oldCompCode, dt);
							// The previous company is an ancestor of the current one: it is
							// pushed, and its "** " subtotal counts every row with exactly its
							// code.
							if(IsSubUnit(oldCompCode, curCompCode))
							{
								hierarchyList.Add(oldCompCode);

								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||");
								sb.Append("** " + (oldCompanyName + HRResource.GetResource("人数：", "009020034280")) 
									+ GetUnitEmpCountForCompany(dt, oldCompCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							}
							else
							{
								// An unrelated company: subtotal for the previous one, then
								// pending ancestors that do not contain the current company are
								// closed.
								sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
									+ HRResource.GetResource("小计", "009020034279") + "||||||||" + oldCompanyName + HRResource.GetResource("人数：", "009020034280") 
									+ GetUnitEmpCountForCompany(dt, oldCompCode) + "" 
									+ HRResource.GetResource("人", "009020034277") + "|" 
									+ GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
								sb.Append("\n");

								sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
								sbVBScript.Append("\n");
								sbVBScript.Append("strMsg = GetRowData(lRow -1)");
								sbVBScript.Append("\n");
								sbVBScript.Append("clrBack = RGB(223,234,225)");
								sbVBScript.Append("\n");

								nCount++;
							
								// 保存到ArrayList中的部门代码循环与当前的部门层次比较，判断是否要进行相应的增加统计项。
								if(hierarchyList != null)
								{
									// Example: pending "01", previous "01.01", current "02": a 合计
									// for "01" counts codes LIKE '01%', then the entry is marked
									// with "!hasUsed".
									for(int j = hierarchyList.Count-1; j >= 0; j--)
									{
										currentCompany = hierarchyList[j].ToString();
										if(currentCompany.IndexOf("hasUsed") == -1)
										{
											if(IsSubUnit(currentCompany, curCompCode) == false)
											{
												sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
													+ HRResource.GetResource("合计", "009020034278") + "||||||||");
												
												sb.Append(this.GetUnitNameForCompany(currentCompany, dt) + HRResource.GetResource("人数：", "009020034280") 
													+ GetUnitEmpAmountForCompany(dt, currentCompany) + "" 
													+ HRResource.GetResource("人", "009020034277") + "|");
												
												sb.Append(GetSpaceStringForCompany(dt) + "';");
												sb.Append("\n");
												sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
												sb.Append("\n");

												sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
												sbVBScript.Append("\n");
												sbVBScript.Append("strMsg = GetRowData(lRow -1)");
												sbVBScript.Append("\n");
												
												sbVBScript.Append("clrBack = RGB(208,247,215)");
												sbVBScript.Append("\n");

												nCount++;

												hierarchyList[j] = hierarchyList[j].ToString() + "!hasUsed";
											}
											else
											{
											}
										}
									}
								}
							}
						
							sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '");
							sb.Append(i+1 + "|");
							sb.Append(this.GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
						
							sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
							sb.Append("\n");
							nCount++;
						}


					}
				}
					#endregion
			}

			// The last company gets its subtotal; rows is non-empty because Page_Load checks
			// Rows.Count first.
			string lastCompCode = rows[rows.Length-1]["CompanyCode"].ToString().Trim();
			sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
				+ HRResource.GetResource("小计", "009020034279") + "||||||||");
			sb.Append(this.GetUnitNameForCompany(lastCompCode, dt) + HRResource.GetResource("人数：", "009020034280") 
				+ GetUnitEmpCountForCompany(dt, lastCompCode) + "" 
				+ HRResource.GetResource("人", "009020034277") + "|");
			sb.Append(GetSpaceStringForCompany(dt) + "';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
			sb.Append("\n");

			sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
			sbVBScript.Append("\n");
			sbVBScript.Append("strMsg = GetRowData(lRow -1)");
			sbVBScript.Append("\n");
			sbVBScript.Append("clrBack = RGB(223,234,225)");
			sbVBScript.Append("\n");

			nCount++;

			// 保存到ArrayList中的部门代码循环与当前的部门层次比较，判断是否要进行相应的增加统计项。
			if(hierarchyList != null)
			{
				// Any pending company not closed during the walk is totalled here, innermost
				// first.
				for(int j = hierarchyList.Count-1; j >= 0; j--)
				{
					currentCompany = hierarchyList[j].ToString();
					if(currentCompany.IndexOf("hasUsed") == -1)
					{
						sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
							+ HRResource.GetResource("合计", "009020034278") + "||||||||");
						
						sb.Append(this.GetUnitNameForCompany(currentCompany, dt) + HRResource.GetResource("人数：", "009020034280") 
							+ GetUnitEmpAmountForCompany(dt, currentCompany) + "" 
							+ HRResource.GetResource("人", "009020034277") + "|");
						
						sb.Append(GetSpaceStringForCompany(dt) + "';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
						sb.Append("\n");

						sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
						sbVBScript.Append("\n");
						sbVBScript.Append("strMsg = GetRowData(lRow -1)");
						sbVBScript.Append("\n");
						
						sbVBScript.Append("clrBack = RGB(208,247,215)");
						sbVBScript.Append("\n");

						nCount++;

						hierarchyList[j] = hierarchyList[j].ToString() + "!hasUsed";
					}
				}
			}
			// In this builder the grand total uses eight pipes followed by the usual padding, so
			// the count lands in the ninth cell like the subtotal labels.
			sb.Append("document.dict.rowdata[" + nCount.ToString() + "] = '" 
				+ HRResource.GetResource("总计", "009020034281") + "||||||||");
			sb.Append(this.GetAllStatEmpCount(dt) + "" 
				+ HRResource.GetResource("人", "009020034277") + "|");
			sb.Append(GetSpaceStringForCompany(dt) + "';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + nCount + "] = " + nCount + ";");
			sb.Append("\n");

			sbVBScript.Append("elseif (lRow = " + (nCount+2) + ") then");
			sbVBScript.Append("\n");
			sbVBScript.Append("strMsg = GetRowData(lRow -1)");
			sbVBScript.Append("\n");
			sbVBScript.Append("clrBack = RGB(250,249,225)");
			sbVBScript.Append("\n");

			nCount++;

			this.m_rows = nCount + 1;

			m_vbscript = sbVBScript.ToString();

			return sb.ToString();
		}

		/// <summary>
		/// Returns the value of the column named by the localized "公司" resource from the first row
		/// with this exact company code; GetDataSource gives CompanyName that alias. Returns ""
		/// when no row matches.
		/// </summary>
		private string GetUnitNameForCompany(string code, DataTable dt)
		{
			string strFilter = "CompanyCode = '"+code+"'";
			DataRow[] rows = dt.Select(strFilter);
			if(rows.Length > 0)
			{
                return rows[0][Kingdee.ERP.HRMS.Common.HRResource.GetResource("公司", "009020034282")].ToString();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Same as GetUnitNameForCompany but matches DepartmentCode and reads the column named by
		/// the localized "部门" resource, the alias of DepartmentName.
		/// </summary>
		private string GetUnitNameForDept(string code, DataTable dt)
		{
			string strFilter = "DepartmentCode = '"+code+"'";
			DataRow[] rows = dt.Select(strFilter);
			if(rows.Length > 0)
			{
                return rows[0][Kingdee.ERP.HRMS.Common.HRResource.GetResource("部门", "009020033821")].ToString();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Counts '.'-separated segments, for example "01.02.03" gives 3 and "" gives 1.
		/// </summary>
		private int GetCodeLevel(string code)
		{
			string[] parts = code.Split('.');
			return parts.Length;
		}

		/// <summary>
		/// Grand total over rows with a non-empty EM_ID and IsPrimary = 1. With IsReStat "1" every
		/// such row counts. Otherwise an EM_ID is counted once however many rows carry it, so two
		/// rows for one employee give 1.
		/// </summary>
		private int GetAllStatEmpCount(DataTable dt)
		{
			string strFilter = "EM_ID <> '' AND IsPrimary = 1";
			DataRow[] rows = dt.Select(strFilter);

			ArrayList hierarchyList = new ArrayList(); 
			string currentUnitCode = "";

			if(IsReStat == "1")
			{
				return rows.Length;
			}
			else
			{
				for(int i = 0; i < rows.Length; i++)
				{
					currentUnitCode = rows[i]["EM_ID"].ToString();
					if(!hierarchyList.Contains(currentUnitCode))
					{
						hierarchyList.Add(currentUnitCode);
					}
				}
			}

			return hierarchyList.Count;
		}

		/// <summary>
		/// Cumulative company count: LIKE 'code%' takes the company and every company whose code
		/// starts with it, for example "01" also takes "01.02". Duplicates are handled as in
		/// GetAllStatEmpCount.
		/// </summary>
		private int GetUnitEmpAmountForCompany(DataTable dt, string code)
		{
			string strFilter = "CompanyCode LIKE '" + code + "%'";
			strFilter += " AND EM_ID <> '' AND IsPrimary = 1";

			DataRow[] rows = dt.Select(strFilter);

			ArrayList hierarchyList = new ArrayList(); 
			string currentUnitCode = "";

			if(IsReStat == "1")
			{
				return rows.Length;
			}
			else
			{
				for(int i = 0; i < rows.Length; i++)
				{
					currentUnitCode = rows[i]["EM_ID"].ToString();
					if(!hierarchyList.Contains(currentUnitCode))
					{
						hierarchyList.Add(currentUnitCode);
					}
				}
			}

			return hierarchyList.Count;
		}

		/// <summary>
		/// Cumulative department count using the same prefix match as the company version, used for
		/// department 合计 rows.
		/// </summary>
		private int GetUnitEmpAmountForDept(DataTable dt, string code)
		{
			string strFilter = "DepartmentCode LIKE '" + code + "%'";
			strFilter += " AND EM_ID <> '' AND IsPrimary = 1";

			DataRow[] rows = dt.Select(strFilter);

			if(IsReStat == "1")
			{
				return rows.Length;
			}

			ArrayList hierarchyList = new ArrayList(); 
			string currentUnitCode = "";
		
			for(int i = 0; i < rows.Length; i++)
			{
				currentUnitCode = rows[i]["EM_ID"].ToString();
				if(!hierarchyList.Contains(currentUnitCode))
				{
					hierarchyList.Add(currentUnitCode);
				}
			}

			return hierarchyList.Count;
		}

		/// <summary>
		/// Exact-code company count, departments included, used for whole-company subtotals.
		/// </summary>
		private int GetUnitEmpCountForCompany(DataTable dt, string code)
		{
			string strFilter = "CompanyCode = '" + code + "'";
			strFilter += " AND EM_ID <> '' AND IsPrimary = 1";

			DataRow[] rows = dt.Select(strFilter);

			if(IsReStat == "1")
			{
				return rows.Length;
			}

			ArrayList hierarchyList = new ArrayList(); 
			string currentUnitCode = "";
		
			for(int i = 0; i < rows.Length; i++)
			{
				currentUnitCode = rows[i]["EM_ID"].ToString();
				if(!hierarchyList.Contains(currentUnitCode))
				{
					hierarchyList.Add(currentUnitCode);
				}
			}

			return hierarchyList.Count;
		}

		/// <summary>
		/// Exact-code department count used for 小计 rows; descendant departments are not included.
		/// </summary>
		private int GetUnitEmpCountForDept(DataTable dt, string code)
		{
			string strFilter = "DepartmentCode = '" + code + "'";
			strFilter += " AND EM_ID <> '' AND IsPrimary = 1";

			DataRow[] rows = dt.Select(strFilter);

			if(IsReStat == "1")
			{
				return rows.Length;
			}

			ArrayList hierarchyList = new ArrayList(); 
			string currentUnitCode = "";
		
			for(int i = 0; i < rows.Length; i++)
			{
				currentUnitCode = rows[i]["EM_ID"].ToString();
				if(!hierarchyList.Contains(currentUnitCode))
				{
					hierarchyList.Add(currentUnitCode);
				}
			}
			 
			return hierarchyList.Count;
		}

		/// <summary>
		/// Counts only staff with no department (DepartmentCode is null) in exactly this company,
		/// for the "** " own-staff subtotal.
		/// </summary>
		private int GetUnitEmpCountForCompanySelf(DataTable dt, string code)
		{
			string strFilter = "CompanyCode = '" + code + "'";
			strFilter += " AND EM_ID <> '' AND IsPrimary = 1 AND DepartmentCode is null";

			DataRow[] rows = dt.Select(strFilter);

			if(IsReStat == "1")
			{
				return rows.Length;
			}

			ArrayList hierarchyList = new ArrayList(); 
			string currentUnitCode = "";
		
			for(int i = 0; i < rows.Length; i++)
			{
				currentUnitCode = rows[i]["EM_ID"].ToString();
				if(!hierarchyList.Contains(currentUnitCode))
				{
					hierarchyList.Add(currentUnitCode);
				}
			}
			 
			return hierarchyList.Count;
		}

		/// <summary>
		/// Returns every row ("1 = 1") sorted for the builders. "comp" sorts by CompanyOrderCode
		/// only; "dept" and any other value sort by company then department order code, both
		/// ascending.
		/// </summary>
		private DataRow[] GetDataRowForStat(DataTable dt, string statisticType)
		{
			string strFilter = "1 = 1";

			string strSort = "";

			switch(statisticType)
			{
				case "comp":
					strSort = "CompanyOrderCode ASC";
					break;
				case "dept":
					strSort = "CompanyOrderCode,DepartmentOrderCode ASC";
					break;
				default:
					strSort = "CompanyOrderCode,DepartmentOrderCode ASC";
					break;
			}

			DataRow[] rows = dt.Select(strFilter, strSort);
			return rows;
		}

		/// <summary>
		/// 若datarow的CompanyCode的子代码在datatable中存在，返回true
		/// </summary>
		/// <returns></returns>
		private bool HasSubUnit(string code, DataTable dt)
		{
			// IndexOf matches code + "." anywhere in the other code, not only at its start.
			string code2 = code + ".";		// 本级代码 + '.'，有代码为本级代码+'.'的子代码则表示此数据行对应的单位不为最小单位
			bool bReturn = false;
			for(int i = 0; i < dt.Rows.Count; i++)
			{
				string someCompanyCode = dt.Rows[i]["CompanyCode"].ToString().Trim();
				if(someCompanyCode.IndexOf(code2) != -1)
				{
					// 有子代码，是单位不为最小单位
					bReturn = true;
					break;
				}
			}
			return bReturn;
		}

		/// <summary>
		/// Pads a summary row with Columns.Count − 5 empty cells; a table with five or fewer
		/// columns gets no padding.
		/// </summary>
		private string GetSpaceStringForCompany(DataTable dt)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < dt.Columns.Count - 5; i++)
			{
				sb.Append("|");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Same padding built from Columns.Count − 7 pipes.
		/// </summary>
		private string GetSpaceStringAmountForCompany(DataTable dt)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < dt.Columns.Count - 7; i++)
			{
				sb.Append("|");
			}
			return sb.ToString();
		}

		/// <summary>
		/// True for any descendant, not just a direct child: "01" against "01.02" or "01.02.03" is
		/// true, while "01" against "01" or "010" is false.
		/// </summary>
		private bool IsSubUnit(string code, string nextCode)
		{
			string code2 = code + ".";
			return  nextCode.StartsWith(code2);
		}

		private bool IsEqualLevelUnit(string code, string nextCode)
		{
			// Compares the codes with their last five characters removed, for example "01.0001"
			// and "01.0002" both reduce to "01"; a code shorter than five characters throws.
			return  (code.Remove(code.Length-5, 5) == nextCode.Remove(nextCode.Length-5, 5)) ? true : false;
		}

		/// <summary>
		/// 获取javascript定义的数组字符串（不带统计）
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringWithoutStat(DataTable dt)
		{
			// Rows are emitted in query order with sequence i+1. Cell data comes from m_dtSource
			// through GetRowData(int), so dt only supplies the row count and is expected to be
			// that same table.
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < dt.Rows.Count; i++)
			{
				sb.Append("document.dict.rowdata[" + i.ToString() + "] = '");
				sb.Append(i+1 + "|");
				sb.Append(GetRowData(i));
				sb.Append("';");
				sb.Append("\n");
				sb.Append("document.dict.rowid[" + i + "] = " + i + ";");
				sb.Append("\n");
			}
			return sb.ToString();
		}

		/// <summary>
		/// 获取用来确定行列对齐方式的字符串
		/// </summary>
		/// <returns></returns>
		private string GetColAlignString(DataTable dt)
		{
			StringBuilder sb = new StringBuilder();
			// Runs from 1 to Columns.Count + 1, matching m_cols, so the sequence column is aligned
			// too.
			for(int i = 1; i <= dt.Columns.Count + 1; i++)
			{
				sb.Append(".col(" + i.ToString() + ").Align = E_LDG_AlignLeft");
				sb.Append("\n");
			}
			return sb.ToString();
		}

		/// <summary>
		/// 获取数据源中一行的数据字符
		/// </summary>
		/// <param name="row">需要获取数据的行对象</param>
		/// <returns>数据字符串</returns>
		private string GetRowData(DataRow row)
		{
			// Every column is emitted, including the helper columns GetDataSource puts first, and
			// each cell is ended with "|" by ConvertData.
			string returnString = "";
			int resultColumnCount = row.Table.Columns.Count;
			for(int colIndex=0; colIndex<resultColumnCount; colIndex++)
			{
				returnString +=	this.ConvertData(row[colIndex], row.Table.Columns[colIndex].Caption);
			}
			return returnString;
		}

		/// <summary>
		/// 获取数据源中一行的数据字符
		/// </summary>
		/// <param name="nRow">需要获取数据的行号</param>
		/// <returns>数据字符串</returns>
		private string GetRowData(int nRow)
		{
			// Index-based variant reading m_dtSource directly; nRow must be a valid row index of
			// that table.
			string returnString = "";
			int resultColumnCount = this.m_dtSource.Columns.Count;
			for(int colIndex=0; colIndex<resultColumnCount; colIndex++)
			{
				returnString +=	this.ConvertData(this.m_dtSource.Rows[nRow][colIndex], this.m_dtSource.Columns[colIndex].Caption);
			}
			return returnString;
		}


		/// <summary>
		/// 将字段数据转换为以“|”结尾的显示字符串
		/// </summary>
		private string ConvertData(object fieldData, string strFormat)
		{
			string result = "";
			string strData = "";
			// Chooses the conversion by runtime type name. A DBNull value takes the default branch
			// and becomes an empty cell; a plain null would throw on GetType.
			switch (fieldData.GetType().ToString())
			{
				case "System.DateTime":
				{
					DateTime date = (DateTime)fieldData;
					result = date.ToString();
					// Dates print in full unless the column caption contains "日期" or, in any case,
					// "DATE", in which case only the short date is kept.
					if (strFormat.IndexOf("日期") >= 0 || strFormat.ToUpper().IndexOf("DATE") >= 0)
					{
						result = ((DateTime)fieldData).ToShortDateString();
					}
					break;
				}
				case "System.Boolean":
				{
					// Booleans become the localized yes/no words.
					strData = fieldData.ToString().Trim().ToLower();
					if (strData == "true")
					{
						result = HRResource.GetResource("是", "009020034311");
					}
					else if (strData == "false")
					{
						result = HRResource.GetResource("否", "009020034312");
					}									
                    break;
				}
				default:
				{
					strData = fieldData.ToString().Trim();
					// Line breaks are removed so a cell stays on one line of the generated script.
					if(strData.IndexOf("\n") != -1)
					{
						strData = strData.Replace("\n", "");
					}

					if(strData.IndexOf("\r") != -1)
					{
						strData = strData.Replace("\r", "");
					}

					// Encoding escapes quotes and backslashes so the value cannot end the
					// single-quoted JavaScript literal it is placed in.
					strData = HttpUtility.JavaScriptStringEncode(strData);

					result = strData;
                    break;
				}
			}
			// Every cell, including an empty one, ends in "|", which the client uses as the
			// separator.
			result = result + "|";
			return result;
		}

		/// <summary>
		/// 获取标题行的字符串
		/// </summary>
		/// <returns></returns>
		private string GetTitleRow(DataTable dt)
		{
			// Uses ColumnName rather than Caption, so the localized company and department aliases
			// appear as headers.
			string returnString = "";
            returnString += HRResource.GetResource("序号", "009020033890") + "|";
			for(int colIndex=0; colIndex < dt.Columns.Count; colIndex++)
			{
				returnString += dt.Columns[colIndex].ColumnName;
				returnString += "|";
			}
			return returnString;
		}

        private string EscapeSqlValue(string value)
        {
            // Doubles single quotes so a value such as O'Brien becomes O''Brien inside a quoted
            // SQL literal; null passes through unchanged.
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Turns the '~'-separated advance text into WHERE conditions. Index 0 is the status spec,
        /// 4 and 5 the enter-date range, 6 a job name, 8 a single unit code, 9 a comma list of unit
        /// codes, and 11 an optional flag for showing deleted units. At least ten parts are needed
        /// or indexing throws. For the text built by GetXml, "1~~~name~from~to~~false~~code~~true"
        /// gives "code" at 9, the dates at 4 and 5, and "true" at 11.
        /// </summary>
        private string GetAdvanceSql(XmlNode node)
        {
            StringBuilder strBf = new StringBuilder();
            string strAdvance = node.InnerText;
            string[] strTemp;
            strTemp = strAdvance.Split('~');

			bool bShowDelUnit = true;
			if(strTemp.Length > 11)
			{
				// bool.Parse accepts only true/false text, case-insensitive, and throws on
				// anything else, including an empty part.
				bShowDelUnit = bool.Parse(strTemp[11]);
			}

            strBf.Append(GetEmpStatusSqlWhere(strTemp[0], bShowDelUnit));
            if (strTemp[9].Trim() != "")
            {
                // Each listed code is narrowed to the user's permission ranges; an empty
                // intersection becomes the literal prefix "NoRight". The conditions are joined
                // with OR inside one parenthesis.
                string[] unitCodeRange = strTemp[9].Trim().Split(',');
                for (int i = 0; i < unitCodeRange.Length; i++)
                {
                    if (i == 0)
                    {
                        string unitCode = FunctionUtils.getRangesIntesection(unitCodeRange[i].Trim(), m_ranges);
                        if (unitCode == "")
                        {
                            unitCode = "NoRight";
                        }
                        strBf.Append(" AND (v_HR_ReportOrgPostionEmployee.UnitCode like '" + EscapeSqlValue(unitCode) + "%'");
                    }
                    else
                    {
                        string unitCode = FunctionUtils.getRangesIntesection(unitCodeRange[i].Trim(), m_ranges);
                        if (unitCode == "")
                        {
                            unitCode = "NoRight";
                        }
                        strBf.Append(" OR v_HR_ReportOrgPostionEmployee.UnitCode like '" + EscapeSqlValue(unitCode) + "%'");
                    }
                }
                strBf.Append(") ");
            }
            else
            {
                // Without a code list, the single unit code at index 8 is narrowed the same way.
                string unitCode = strTemp[8].Trim();
                if (unitCode != "")
                {
                    unitCode = FunctionUtils.getRangesIntesection(unitCode, m_ranges);
                    if (unitCode == "")
                    {
                        unitCode = "NoRight";
                    }
                    strBf.Append(" AND (v_HR_ReportOrgPostionEmployee.UnitCode LIKE '" + EscapeSqlValue(unitCode) + "%')");
                }
                else
                {
                    // With no unit code at all, the user's own ranges become the filter; the "1 =
                    // 0" seed keeps the OR chain valid, and an empty range list would match
                    // nothing.
                    strBf.Append(" AND (1 = 0");
                    for (int i = 0; i < m_ranges.Length; i++)
                    {
                        strBf.Append(" OR v_HR_ReportOrgPostionEmployee.UnitCode LIKE '" + EscapeSqlValue(m_ranges[i]) + "%'");
                    }
                    strBf.Append(")");
                }
            }

            // 入职时间范围
            if (strTemp[4].Trim() != "" && strTemp[5].Trim() != "")
            {
				strBf.Append(" AND v_Report_StatInfo.EnterDate BETWEEN  '" + EscapeSqlValue(strTemp[4].Trim()) + "' AND '" + EscapeSqlValue(strTemp[5].Trim()) + "'");
            }
            else if (strTemp[4].Trim() == "" && strTemp[5].Trim() != "")
            {
				strBf.Append(" AND v_Report_StatInfo.EnterDate <=  '" + EscapeSqlValue(strTemp[5].Trim()) + "'");
            }
            else if (strTemp[4].Trim() != "" && strTemp[5].Trim() == "")
            {
				strBf.Append(" AND v_Report_StatInfo.EnterDate >=  '" + EscapeSqlValue(strTemp[4].Trim()) + "'");
            }

			// 职称
			if (strTemp[6].Trim() != "")
			{
				strBf.Append(" AND v_Report_StatInfo.JobName = '" + EscapeSqlValue(strTemp[6].Trim()) + "'");
			}


            return strBf.ToString();
        }

        private string MakeEmpStatusSqlWhere(int status)
        {
            // Maps a numeric status choice to a condition on Status and ReInPosType; 7 and any
            // unknown number give the widest combination.
            switch (status)
            {
                case 0:
                    return " (v_HR_ReportOrgPostionEmployee.Status=1 OR v_HR_ReportOrgPostionEmployee.Status=2 OR v_HR_ReportOrgPostionEmployee.Status=3) ";
                case 1:
                    return " (v_HR_ReportOrgPostionEmployee.Status=1) ";
                case 2:
                    return " (v_HR_ReportOrgPostionEmployee.Status=2) ";
                case 3:
					return " (v_HR_ReportOrgPostionEmployee.Status=3 OR v_HR_ReportOrgPostionEmployee.ReInPosType = 2) ";
                case 4:
                    return " (v_HR_ReportOrgPostionEmployee.Status=1 OR v_HR_ReportOrgPostionEmployee.Status=2) ";
                case 5:
					return " (v_HR_ReportOrgPostionEmployee.Status=1 OR (v_HR_ReportOrgPostionEmployee.Status=3 OR v_HR_ReportOrgPostionEmployee.ReInPosType = 2)) ";
                case 6:
					return " (v_HR_ReportOrgPostionEmployee.Status=2 OR (v_HR_ReportOrgPostionEmployee.Status=3 OR v_HR_ReportOrgPostionEmployee.ReInPosType = 2)) ";
                case 7:
                    return " (v_HR_ReportOrgPostionEmployee.Status=1 OR v_HR_ReportOrgPostionEmployee.Status=2 OR (v_HR_ReportOrgPostionEmployee.Status=3 OR v_HR_ReportOrgPostionEmployee.ReInPosType = 2)) ";
				default:
					return " (v_HR_ReportOrgPostionEmployee.Status=1 OR v_HR_ReportOrgPostionEmployee.Status=2 OR (v_HR_ReportOrgPostionEmployee.Status=3 OR v_HR_ReportOrgPostionEmployee.ReInPosType = 2)) ";
            }
        }

        /// <summary>
        /// A single value is parsed as an int and mapped by MakeEmpStatusSqlWhere. Otherwise the
        /// text is read as at least four '|'-separated booleans for Status 1, Status 2, Status 3 or
        /// ReInPosType 2, and Status 4, joined with OR. For example "true|false|false|true" gives (
        /// Status=1 OR Status=4 ). The StatusID = 1 restriction is added only in this multi-flag
        /// form. All four false returns "", which makes GetDataSource return null.
        /// </summary>
        private string GetEmpStatusSqlWhere(string status, bool isShowDeleteUnit)
        {
            string strWhere;
            string[] arrStatus = status.Split('|');
            if (arrStatus.Length == 1)
            {
                return MakeEmpStatusSqlWhere(int.Parse(arrStatus[0]));
            }
            strWhere = "";
            if (bool.Parse(arrStatus[0]))
            {
                strWhere = " v_HR_ReportOrgPostionEmployee.Status=1 ";
            }

            if (bool.Parse(arrStatus[1]))
            {
                if (strWhere != string.Empty)
                {
                    strWhere += " OR v_HR_ReportOrgPostionEmployee.Status=2";
                }
                else
                {
                    strWhere += " v_HR_ReportOrgPostionEmployee.Status=2";
                }
            }

			if (bool.Parse(arrStatus[2]))
			{
				if (strWhere != string.Empty)
				{
					strWhere += " OR (v_HR_ReportOrgPostionEmployee.Status=3 OR v_HR_ReportOrgPostionEmployee.ReInPosType = 2)";
				}
				else
				{
					strWhere += " (v_HR_ReportOrgPostionEmployee.Status=3 OR v_HR_ReportOrgPostionEmployee.ReInPosType = 2) ";
				}
			}

            if (bool.Parse(arrStatus[3]))
            {
                if (strWhere != string.Empty)
                {
                    strWhere += " OR v_HR_ReportOrgPostionEmployee.Status=4 ";
                }
                else
                {
                    strWhere += " v_HR_ReportOrgPostionEmployee.Status=4 ";
                }
            }
			string addedSql = string.Empty;
			if(!isShowDeleteUnit)
			{
				addedSql = " AND  v_HR_ReportOrgPostionEmployee.StatusID = 1 ";
			}

            if (strWhere != string.Empty)
            {
                // The parentheses keep the OR chain from binding with the AND conditions that
                // GetAdvanceSql appends after it.
                strWhere = " (" + strWhere + ")" + addedSql;
            }
            return strWhere;
        }

		private DataTable GetDataSource()
		{
			// A Type parameter equal to "customempdetailinfo", ignoring case, reads the schema
			// stored in session under that key. Any other value builds one from the query string.
			// A missing Type throws on ToLower.
			m_schemaContent = (Request["Type"].ToLower() == "customempdetailinfo") ? SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]) : CreateSchema();
            SchemaContentParser parser = new SchemaContentParser(m_schemaContent, true);
			m_sql = parser.Sql;
			m_advance = parser.Advance;
            m_statMode = parser.StatMode;			

			// Searched in the parser's SQL before anything is inserted, and case-sensitively, so
			// the inserted "...OrderCode" column names do not count as ORDER.
			bool bHasWhere = (m_sql.IndexOf("WHERE") != -1);
			bool bHasOrder = (m_sql.IndexOf("ORDER") != -1);
			// Helper columns the statistic builders and counters rely on; company and department
			// names are aliased to the localized captions GetUnitNameForCompany and
			// GetUnitNameForDept look up.
			string addedString1 = "v_HR_ReportOrgPostionEmployee.EM_ID, v_HR_ReportOrgPostionEmployee.CompanyCode, v_HR_ReportOrgPostionEmployee.DepartmentCode, v_HR_ReportOrgPostionEmployee.CompanyOrderCode, ";
            addedString1 += "v_HR_ReportOrgPostionEmployee.DepartmentOrderCode, v_HR_ReportOrgPostionEmployee.PositionCode, v_HR_ReportOrgPostionEmployee.IsPrimary, ";
            addedString1 += "v_HR_ReportOrgPostionEmployee.CompanyName as '" 
				+ HRResource.GetResource("公司", "009020034282") 
				+ "', v_HR_ReportOrgPostionEmployee.DepartmentName as '" + HRResource.GetResource("部门", "009020033821") + "', ";
						
			// The offset 7 is "SELECT" plus one separator, so the helper columns come first in the
			// select list and thus first in every row string.
			string strSQL = m_sql.Insert(m_sql.IndexOf("SELECT") + 7, addedString1);
			
			// 把两者连接起来
            if (m_sql.ToUpper().IndexOf("JOIN V_REPORT_STATINFO") == -1)
            {
				string addedJoin = string.Empty;
                // INNER JOIN is used only when "LEFT" appears nowhere in the SQL. The join is
                // inserted before WHERE, else before ORDER, else at the end, because the advance
                // clause filters on v_Report_StatInfo columns.
                if(m_sql.IndexOf("LEFT") == -1)
				{
					
					addedJoin = " INNER JOIN v_Report_StatInfo ON v_Report_StatInfo.EM_ID = v_HR_ReportOrgPostionEmployee.EM_ID";

				}
				else
				{
					
					addedJoin = " LEFT JOIN v_Report_StatInfo ON v_Report_StatInfo.EM_ID = v_HR_ReportOrgPostionEmployee.EM_ID";

				}
                addedJoin += "\n";

                if (bHasWhere == false)
                {
                    if (bHasOrder == false)
                    {
                        strSQL = strSQL.Insert(strSQL.Length, addedJoin);
                    }
                    else
                    {
                        strSQL = strSQL.Insert(strSQL.IndexOf("ORDER"), addedJoin);
                    }
                }
                else
                {
                    strSQL = strSQL.Insert(strSQL.IndexOf("WHERE"), addedJoin);
                }
            }

			// The longevity view is joined only when the SQL mentions it but does not join it yet,
			// using the same insertion point rules.
			if(m_sql.ToUpper().IndexOf("V_HR_POSITIONPROPERTYLONGEVITY") != -1)
			{
				string addedJoin = System.String.Empty;
				if (m_sql.ToUpper().IndexOf("JOIN V_HR_POSITIONPROPERTYLONGEVITY") == -1)
				{
					addedJoin = " LEFT JOIN v_HR_PositionPropertyLongevity ON v_HR_PositionPropertyLongevity.EM_ID = v_HR_ReportOrgPostionEmployee.EM_ID";					
					addedJoin += "\n";
					if (bHasWhere == false)
					{
						if (bHasOrder == false)
						{
							strSQL = strSQL.Insert(strSQL.Length, addedJoin);
						}
						else
						{
							strSQL = strSQL.Insert(strSQL.IndexOf("ORDER"), addedJoin);
						}
					}
					else
					{
						strSQL = strSQL.Insert(strSQL.IndexOf("WHERE"), addedJoin);
					}
				}
			}

            string advanceClause = GetAdvanceSql(m_advance);
            // An empty clause comes from a status spec with every flag false and stops the report
            // before any query runs.
            if (advanceClause == string.Empty)
            {
                return null;
            }

            // The advance clause starts a WHERE or extends an existing one with AND, and goes
            // before ORDER BY so the ordering stays last.
            if (bHasWhere == false)
            {
                advanceClause = " WHERE " + advanceClause;
            }
            else
            {
                advanceClause = " AND " + advanceClause;
            }
			
            advanceClause += "\n";

            if (bHasOrder == false)
            {
                strSQL = strSQL.Insert(strSQL.Length, advanceClause);
            }
            else
            {
                strSQL = strSQL.Insert(strSQL.IndexOf("ORDER"), advanceClause);
            }

			//加上授课情况状态的转换
            strSQL = strSQL.Replace("HM_EM_Attendance_Records.AuditStatus",
                HRResource.GetResource("(CASE WHEN HM_EM_Attendance_Records.AuditStatus = 0 THEN '否' WHEN HM_EM_Attendance_Records.AuditStatus = 1 THEN '是' ELSE '' END)", "009020034306"));
            // Raw 0/1 flag columns are replaced with localized CASE expressions so the grid shows
            // words instead of numbers.
            strSQL = strSQL.Replace("HM_EM_Attendance_Records.IsReference",
                HRResource.GetResource("(CASE WHEN HM_EM_Attendance_Records.IsReference = 0 THEN '否' WHEN HM_EM_Attendance_Records.IsReference = 1 THEN '是' ELSE '' END)", "009020034307"));
			// When v_report_relation is not joined, the whole statement is lowercased, string
			// literals included, before the view name is swapped for
			// v_HR_ReportOrgPostionEmployee.
			if (m_sql.ToUpper().Trim().IndexOf("JOIN V_REPORT_RELATION") == -1)
			{
				strSQL = strSQL.ToLower().Replace("v_report_relation", "v_HR_ReportOrgPostionEmployee");
			}

			#region 假勤情况
			//休假记录自定义表
			if(strSQL.ToUpper().IndexOf("HR_ATS_HOLIDAY.EM_ID") >= 0)
			{
				// For each leave, trip or overtime table referenced, the whole statement is
				// uppercased, its EM_ID reference becomes FEMPID, and FISAGREE becomes a localized
				// CASE expression.
				strSQL = strSQL.ToUpper().Replace("HR_ATS_HOLIDAY.EM_ID","HR_ATS_HOLIDAY.FEMPID");
				strSQL = strSQL.ToUpper().Replace("HR_ATS_HOLIDAY.FISAGREE",
				HRResource.GetResource("(CASE WHEN HR_ATS_HOLIDAY.FISAGREE = 0 THEN '否' WHEN HR_ATS_HOLIDAY.FISAGREE = 1 THEN '是' ELSE '' END)", "009020034313"));
			}
			//出差记录自定义表
			if(strSQL.ToUpper().IndexOf("HR_ATS_TRIP.EM_ID") >= 0)
			{
				strSQL = strSQL.ToUpper().Replace("HR_ATS_TRIP.EM_ID","HR_ATS_TRIP.FEMPID");
				strSQL = strSQL.ToUpper().Replace("HR_ATS_TRIP.FISAGREE",
				HRResource.GetResource("(CASE WHEN HR_ATS_TRIP.FISAGREE = 0 THEN '否' WHEN HR_ATS_TRIP.FISAGREE = 1 THEN '是' ELSE '' END)", "009020034314"));
			}
			//加班记录自定义表
			if(strSQL.ToUpper().IndexOf("HR_ATS_OVERTIMEINFO.EM_ID") >= 0)
			{
				strSQL = strSQL.ToUpper().Replace("HR_ATS_OVERTIMEINFO.EM_ID","HR_ATS_OVERTIMEINFO.FEMPID");
				strSQL = strSQL.ToUpper().Replace("HR_ATS_OVERTIMEINFO.FISAGREE",
				HRResource.GetResource("(CASE WHEN HR_ATS_OVERTIMEINFO.FISAGREE = 0 THEN '否' WHEN HR_ATS_OVERTIMEINFO.FISAGREE = 1 THEN '是' ELSE '' END)", "009020034315"));
			}
			#endregion

			// Any query error returns null, which Page_Load reports as no results.
			try
			{
				DataTable dtReturn;
				DbUtils.RunSelectCommand(strSQL, out dtReturn);
				return dtReturn;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

        /// <summary>
        /// Parses the XML from GetXml; LoadXml throws if the formatted text is not well-formed XML.
        /// </summary>
        private XmlDocument CreateSchema()
        {
            XmlDocument schema = new XmlDocument();
            schema.LoadXml(GetXml());
            return schema;
        }

        private string GetXml()
        {
            // Default schema used without a session schema: eight caption placeholders, four
            // advance values from the query string, StatMode 1, and left joins from the
            // organisation-position view. The Advance layout places the unit name at index 3, the
            // dates at 4 and 5, the unit code at 9 and "true" at 11.
            string xml = @"<Schema>
	<Select>
		<Field tableName=""ORG_Position"" sysName=""Name"" showName=""{0}"" refTable="""" refField="""" showField=""""></Field>
		<Field tableName=""v_Report_StatInfo"" sysName=""EmployeeName"" showName=""{1}"" refTable="""" refField="""" showField=""""></Field>
		<Field tableName=""v_Report_StatInfo"" sysName=""JobName"" showName=""{2}"" refTable="""" refField="""" showField=""""></Field>
		<Field tableName=""v_Report_StatInfo"" sysName=""Speciality"" showName=""{3}"" refTable="""" refField="""" showField=""""></Field>
		<Field tableName=""v_Report_StatInfo"" sysName=""Age"" showName=""{4}"" refTable="""" refField="""" showField=""""></Field>
		<Field tableName=""HM_Employees"" sysName=""Sex"" showName=""{5}"" refTable=""HM_EM_Sex_Code"" refField=""ID"" showField=""SexType""></Field>
		<Field tableName=""HM_Em_WorkInfo"" sysName=""EnterDate"" showName=""{6}"" refTable="""" refField="""" showField=""""></Field>
		<Field tableName=""HM_Em_WorkInfo"" sysName=""InPositionDate"" showName=""{7}"" refTable="""" refField="""" showField=""""></Field>
	</Select>
	<Where />
	<Order />
	<Advance>1~~~{8}~{9}~{10}~~false~~{11}~~true</Advance>
	<StatMode>1</StatMode>
	<RunCondition />
	<SendCondition />
	<From>
		<FromTable>v_HR_ReportOrgPostionEmployee</FromTable>
		<JoinTable mode=""LEFT"" catergory=""Employee"">HM_Employees</JoinTable>
		<JoinTable mode=""LEFT"" catergory=""Employee"">HM_Em_WorkInfo</JoinTable>
		<JoinTable mode=""LEFT"" catergory=""Employee"">v_Report_StatInfo</JoinTable>
		<JoinTable mode=""LEFT"" catergory=""Position"">ORG_Position</JoinTable>
	</From>
</Schema>";

            // Query string values are cleaned before string.Format places them in the XML literal.
            string unitCode = GetAdvanceValue(Request.QueryString["UnitCode"]);
            string unitName = GetAdvanceValue(Request.QueryString["UnitName"]);
            string dateFrom = GetAdvanceValue(Request.QueryString["DateFrom"]);
            string dateTo = GetAdvanceValue(Request.QueryString["DateTo"]);
            return string.Format(xml,
                GetResString("职位名称"),
                GetResString("姓名"),
                GetResString("职务"),
                GetResString("职称"),
                GetResString("年龄"),
                GetResString("性别"),
                GetResString("入司日期"),
                GetResString("担任本职位日期"),
                unitName,
                dateFrom,
                dateTo,
                unitCode
                );
        }

        private string GetAdvanceValue(string value)
        {
            // '~' is stripped so a value cannot shift the Advance part positions, and XML special
            // characters are escaped so LoadXml still parses; null becomes "".
            if (value == null)
            {
                return string.Empty;
            }
            return System.Security.SecurityElement.Escape(value.Replace("~", ""));
        }

        private string GetResString(string chsName)
        {
            // zh-cn returns the caption unchanged. zh-cht and en map the eight known captions and
            // return "" for anything else. Any other culture returns the Chinese caption.
            string currentLanguage = base.CultureName.ToLower();
            switch (currentLanguage)
            {
				case "zh-cn":
					return chsName;
				case "zh-cht":
					if (chsName == "职位名称") return "職位名稱";
					if (chsName == "姓名") return "姓名";
					if (chsName == "职务") return "職務";
					if (chsName == "职称") return "職稱";
					if (chsName == "年龄") return "年齡";
					if (chsName == "性别") return "性別";
					if (chsName == "入司日期") return "入司日期";
					if (chsName == "担任本职位日期") return "擔任本職位日期";
					return string.Empty;
				case "en":
					if (chsName == "职位名称") return "Position Name";
					if (chsName == "姓名") return "Name";
					if (chsName == "职务") return "Job";
					if (chsName == "职称") return "Prof. Title";
					if (chsName == "年龄") return "Age";
					if (chsName == "性别") return "Sex";
					if (chsName == "入司日期") return "Hire Date";
					if (chsName == "担任本职位日期") return "Enrollment Date";
					return string.Empty;
            }
            return chsName;
        }
	
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
		/// place when the Load event fires.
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
