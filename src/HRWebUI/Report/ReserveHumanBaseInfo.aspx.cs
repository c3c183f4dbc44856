/*
 * Builds a reserve-talent report page: on first load it extends a report query taken from the
 * session schema with extra columns, joins and filters, runs it, and turns the resulting DataTable
 * into JavaScript statements that fill document.dict.rowdata and document.dict.rowid. Page_Load
 * chooses one of four builders from the third '~'-separated field of the stat-mode node: plain
 * rows, or rows grouped by company, by department, or by both. The grouped builders walk rows
 * sorted by order codes and compare each row's unit code with the previous row's. Dotted-code
 * prefix tests detect nesting, and the builders insert subtotal (小计), parent total (合计) and grand
 * total (总计) rows, each with a VBScript elseif clause that sets its background colour. State is
 * shared through fields: GetDataSource fills m_sql, m_advance and m_statMode, Page_Load keeps
 * m_dtSource, and each builder sets m_rows and m_vbscript besides returning its script.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.Report
{
	/// <summary>
	/// 报表对话框
	/// </summary>
	public class ReserveHumanBaseInfo : KDBasePage
	{
		/// <summary>
		/// Banner control whose text Page_Load sets to the report title resource.
		/// </summary>
		protected HRMSUIV92.UserControls.framebase MyBanner1;

		/// <summary>
		/// Runs on every request, but only the first request (IsPostBack false) queries data and
		/// builds the grid scripts; postbacks only refresh the banner and the blobString script.
		/// </summary>
		private void Page_Load(object sender, EventArgs e)
		{
            PrepareResources(typeof(ReserveHumanBaseInfo));

			MyBanner1.text = HRResource.GetResource("后备人才综合报表","009020034962");
			Employee employee = WebUtils.CurrentEmployee;
			
			// With no current employee nothing is queried; the emitted script just closes the
			// window and the method returns.
			if(employee == null)
			{
				ltscript.Text = "window.close();";	
				return;
			}
			
			string employeeId = employee.ID.ToString();
			
			LedgerSetup ledgerSetup = new LedgerSetup();
            // The default schema is looked up per employee and per this page's full type name,
            // then written into a double-quoted JavaScript literal; JavaScriptStringEncode escapes
            // quotes, backslashes and control characters so the value cannot end the literal
            // early.
            string defaultSchema = ledgerSetup.GetDefaultSchema(employeeId,typeof(ReserveHumanBaseInfo).ToString());
			ltscript.Text = "var blobString = \""+HttpUtility.JavaScriptStringEncode(defaultSchema)+"\";";

            if (this.IsPostBack == false)
            {
                // The permission codes for this fixed permission GUID are joined with commas, e.g.
                // ["01","02.03"] becomes "01,02.03", and kept in ViewState through RangesCode.
                // This must happen before GetDataSource, because GetAdvanceSql intersects the
                // selected units with RangesCode.
                string[] permissionRanges = WebUtils.GetPermissionCode(new Guid("9CE07DB4-F2EF-4210-889B-38A1D58EAD7A"));
                string empReserveHumanViewRangesCode = string.Empty;
                foreach (string strRange in permissionRanges)
                {
                    if (empReserveHumanViewRangesCode != string.Empty)
                    {
                        empReserveHumanViewRangesCode += ",";
                    }
                    empReserveHumanViewRangesCode += strRange;
                }

                this.RangesCode = empReserveHumanViewRangesCode;	
  
				if(this.Request["SchemaId"] != null && this.Request["SchemaId"] != string.Empty)
				{	
					FilterSchema MySchema = new FilterSchema(new Guid(this.Request["SchemaId"]));
				}
		 
				// GetDataSource also fills m_sql, m_advance and m_statMode, so the stat-mode reads
				// below depend on this call coming first.
				m_dtSource = this.GetDataSource();
				
				// Null means the query failed. The alert-and-close script is written directly, and
				// Response.End stops the page, so the Rows access below is never reached with a
				// null table.
				if(m_dtSource == null)
				{
					string noResultScript = "<script>alert('" + HRResource.GetResource( "没有符合要求的结果，请重新查询！", "009020034557" ) + "'); window.close();</script>";
					this.Response.Write(noResultScript);
					this.Response.End();
				}
				// The grouped builders read the last sorted row after their loop, so they are only
				// called when the table has at least one row.
				if(m_dtSource.Rows.Count > 0)
				{
					m_title = GetTitleRow(m_dtSource);
					// One column more than the table, for the sequence-number column that
					// GetTitleRow puts first and each rowdata string starts with.
					m_cols = m_dtSource.Columns.Count + 1;
					m_alignSet = GetColAlignString(m_dtSource);
					string statModeString = m_statMode.InnerText.Trim();
					// Field index 2 of the '~'-separated stat-mode text selects the grouping: "0"
					// means plain rows, and 1, 2 or 3 (parsed below) choose company, department or
					// combined grouping. A text with fewer than three fields throws
					// IndexOutOfRangeException here.
					string[] statMode = statModeString.Split('~');
					if( statMode[2] == "0" )		//不按机构统计
					{
						// One more than the number of rowdata entries, the same i + 1 rule the
						// grouped builders apply to their own count.
						m_rows = m_dtSource.Rows.Count + 1;
						m_javascript = GetJavascriptStringWithoutStat(m_dtSource);
					}
					else   // 按机构统计
					{
  
						// A user whose permission ranges include no company-level unit always gets
						// department grouping, whatever type the stat mode asks for.
						if( !IsCompanyPermission(permissionRanges) )   //只有部门权限
						{
							m_javascript = GetJavascriptStringStatForDept(m_dtSource);
						}
						else     // 如果有公司权限
						{	
							string statModeString1 = m_statMode.InnerText;
							string[] statMode1 = statModeString1.Split('~');
							// Convert.ToInt32 throws on non-numeric text. Any value other than 1,
							// 2 or 3 matches no case and leaves m_javascript and m_vbscript unset.
							m_statType = Convert.ToInt32( statMode1[2] );
							switch( m_statType )
							{
								  case 1:
										{
											m_javascript = GetJavascriptStringStatForCompany(m_dtSource);
										}
										break;
								  case 2:
										{
											m_javascript = GetJavascriptStringStatForDept(m_dtSource);
										}
										break;
								  case 3:
										{
											m_javascript = GetJavascriptStringStat(m_dtSource);
										}
										break;
							}
						}
					}// 按机构统计
				}
				else
				{
					// An empty result replaces the earlier blobString script with an alert
					// followed by closing the window.
					this.ltscript.Text = "alert('" + HRResource.GetResource( "没有符合要求的结果，请重新查询！", "009020034557" )  + "');window.close();";
				}
				
			}
        }

        /// <summary>
        /// Returns true as soon as any non-empty range code belongs to an organisational unit whose
        /// Category is 1 or 2. Empty or null codes are skipped, and an empty array yields false.
        /// </summary>
        private bool IsCompanyPermission(string[] ranges)
        {
            bool result = false;
            for (int i = 0; i < ranges.Length; i++)
            {
                string rangeCode = ranges[i];

                if (rangeCode != null && rangeCode != "")
                {
                    // Looks up the unit by code under BaseFramework.ID; the Category cast below
                    // assumes this lookup finds a unit.
                    OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(BaseFramework.ID, rangeCode);

                    int unitCategory = (int)org.Category;

                    if (unitCategory == 1 || unitCategory == 2)
                    {
                        result = true;
                        break;
                    }
                }

            }
            return result;

        }

		/// <summary>
		/// 统计全部
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringStat(DataTable dt)
		{
			// Builds the combined company-and-department grouping. It emits one rowdata line per
			// data row and inserts summary lines whenever the company or department changes
			// between consecutive sorted rows. jsString holds the rowdata/rowid statements;
			// vbString collects one colour clause per summary line and is stored in m_vbscript at
			// the end.
			System.Text.StringBuilder jsString =new System.Text.StringBuilder(); 
			System.Text.StringBuilder vbString =new System.Text.StringBuilder(); 


			
			// Sorting by CompanyOrderCode and then DepartmentOrderCode keeps the rows of one unit
			// together; the loop only compares each row with the one before it.
			DataRow[] dr = GetDataRowForStat(dt,"comp&dept");
			
			// i counts every emitted line, data and summary alike, so it is both the rowdata index
			// and the rowid value. j + 1 is the row's sequence number among data rows only.
			int i = 0;  //原来数据行加介样式行的总行数。
			// Stack of parent units still awaiting a 合计 line, stored as "code!comp" or
			// "code!dept". Once printed, an entry gets "!hasUsed" appended instead of being
			// removed, so indexes stay stable.
			System.Collections.ArrayList needStatRow = new System.Collections.ArrayList();

			for( int j = 0; j < dr.Length; j++ )
			{	
				// The first row has no predecessor to compare with, so it is always a plain data
				// line.
				if( j == 0 )
				{	
					jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
					jsString.Append((j+1).ToString()+"|");
					jsString.Append(GetRowData(dr[j]));
					jsString.Append("';");
					jsString.Append("\n");
					jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
					jsString.Append("\n");
					i++;
				}
				else
				{
                    // ToString on a DBNull value gives "", so rows without a department compare as
                    // an empty department code.
                    string currentDeptCode_last = dr[j - 1]["DepartmentCode"].ToString().Trim();
                    string currentDeptCode_next = dr[j]["DepartmentCode"].ToString().Trim();

                    string currentCompanyCode_last = dr[j - 1]["CompanyCode"].ToString().Trim();
                    string currentCompanyCode_next = dr[j]["CompanyCode"].ToString().Trim();
				    
					if(currentCompanyCode_last == currentCompanyCode_next)
					{
						// Same company and same department: still inside one group, so no summary
						// line is needed.
						if( currentDeptCode_last == currentDeptCode_next )
						{	
							jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
							jsString.Append((j+1).ToString()+"|");
							jsString.Append(GetRowData(dr[j]));
							jsString.Append("';");
							jsString.Append("\n");
                            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
							jsString.Append("\n");
							i++;
						}
						else
						{
							
							// The previous row had no department, so it belonged to the company
							// itself. The company is pushed as a pending parent, and its subtotal
							// counts only people whose DepartmentCode is null.
							if( currentDeptCode_last == null || currentDeptCode_last == "" )
							{
								needStatRow.Add(currentCompanyCode_last+"!comp");
								
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								// Summary lines put the label in the first cell, then eight empty
								// cells, then "name 人数：count 人" in one cell.
								// GetSpaceStringForCompany pads the rest with Columns.Count - 5
								// separators. The "**" prefix marks a company that has nested
								// content.
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append("** "+this.GetUnitNameForCompany(currentCompanyCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForCompanySelf(dt,currentCompanyCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
                                // The clause matches lRow = i + 2, so rowdata index 4 yields
                                // "elseif (lRow = 6) then", and its body passes lRow - 1 to the
                                // script's GetRowData. Plain data lines get no clause.
                                vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								
								i++;
							}
							else if(IsSubUnit(currentDeptCode_last,currentDeptCode_next))
							{
								// The next department code starts with this one plus ".", for
								// example "01.02" after "01". The department is pushed so that its
								// 合计 covering all nested departments is printed once the walk
								// leaves it. The "*" prefix marks its own subtotal.
								needStatRow.Add(currentDeptCode_last+"!dept");
								
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append("* "+this.GetUnitNameForDept(currentDeptCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForDept(dt,currentDeptCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
                                vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}
							else
							{
								// Moving to a department that is not nested in the previous one: a
								// plain subtotal for the previous department, followed by totals
								// for any pending parents the walk has now left.
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append(this.GetUnitNameForDept(currentDeptCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForDept(dt,currentDeptCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
                                vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
								if( needStatRow != null )
								{
									// The stack is scanned from the newest entry down, so inner
									// parents get their 合计 before outer ones. An entry whose code
									// is still a prefix of the next department is kept for later.
									// Example: with pending ["01!dept", "01.02!dept"] and next
									// department "03", 01.02's total is printed first, then 01's.
									for( int stat = (needStatRow.Count - 1); stat >= 0 ; stat-- )
									{
										if( needStatRow[stat].ToString().IndexOf("hasUsed") == -1 )
										{									
											string tempCode = needStatRow[stat].ToString().Split('!')[0];
											string tempType = needStatRow[stat].ToString().Split('!')[1];										
											if( !this.IsSubUnit(tempCode,currentDeptCode_next) )
											{
												jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
												jsString.Append(HRResource.GetResource("合计","009020034278")+"||||||||");
												if( tempType == "comp" )
												{
													jsString.Append(this.GetUnitNameForCompany(tempCode,dt)+HRResource.GetResource("人数：","009020034280"));
													// 合计 counts use the LIKE-prefix Amount helpers, so a
													// parent's total includes all units whose code
													// begins with its own.
													jsString.Append(this.GetUnitEmpAmountForCompany(dt,tempCode)+""+HRResource.GetResource("人","009020034277")+"|");
												}
												else
												{
													jsString.Append(this.GetUnitNameForDept(tempCode,dt)+HRResource.GetResource("人数：","009020034280"));
													jsString.Append(this.GetUnitEmpAmountForDept(dt,tempCode)+""+HRResource.GetResource("人","009020034277")+"|");
												}
												jsString.Append(this.GetSpaceStringForCompany(dt));
												jsString.Append("';");
												jsString.Append("\n");
												jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
												jsString.Append("\n");
                                                vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
												vbString.Append("\n");
												vbString.Append("strMsg = GetRowData(lRow -1)");
												vbString.Append("\n");
												if( tempType == "comp" )
												{
													vbString.Append("clrBack = RGB(208,247,215)");
												}
												else
												{
													vbString.Append("clrBack = RGB(196,230,227)");
												}
												vbString.Append("\n");
												i++;
												// Marking rather than removing keeps later stack
												// indexes valid; marked entries fail the IndexOf
												// test and are skipped.
												needStatRow[stat] = needStatRow[stat].ToString() + "!hasUsed";
											}
										}
									}
								}
							}
							
							// The current row is printed after any summary lines, so those
							// summaries appear above the first row of the new group.
							jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
							jsString.Append((j+1).ToString()+"|");
							jsString.Append(GetRowData(dr[j]));
							jsString.Append("';");
							jsString.Append("\n");
                            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
							jsString.Append("\n");
							i++;
						}
					}
					else
					{
                        // Company changed. If the new company is nested in the old one, only the
                        // old group's subtotal is printed, and no pending totals are closed
                        // because the walk is still inside the parent.
                        if (IsSubUnit(currentCompanyCode_last, currentCompanyCode_next))
						{			
							// The previous row had a department, so the subtotal covers just that
							// department.
							if( currentDeptCode_last != null && currentDeptCode_last != "" )
							{
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append(this.GetUnitNameForDept(currentDeptCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForDept(dt,currentDeptCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}
							else
							{
								// The previous rows belonged to the parent company itself. The
								// company is pushed as pending so that its total including the
								// nested company is printed later.
								needStatRow.Add(currentCompanyCode_last+"!comp");
								
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append("** "+this.GetUnitNameForCompany(currentCompanyCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForCompanySelf(dt,currentCompanyCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								
								i++;
							}					
						}
						else
						{
							// Unrelated company: a subtotal for the previous department, or for
							// the whole previous company via GetUnitEmpCountForCompany when the
							// previous row had no department.
							if( currentDeptCode_last != null && currentDeptCode_last != "" )
							{
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append(this.GetUnitNameForDept(currentDeptCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForDept(dt,currentDeptCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}
							else
							{			
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append(this.GetUnitNameForCompany(currentCompanyCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForCompany(dt,currentCompanyCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}

							// Pending parents are tested against the next company code. A pending
							// department entry also closes here unless its code happens to prefix
							// that company code.
							if( needStatRow != null )
							{
								for( int stat = (needStatRow.Count - 1); stat >= 0 ; stat-- )
								{
									if( needStatRow[stat].ToString().IndexOf("hasUsed") == -1 )
									{									
										string tempCode = needStatRow[stat].ToString().Split('!')[0];
										string tempType = needStatRow[stat].ToString().Split('!')[1];										
										if( !this.IsSubUnit(tempCode,currentCompanyCode_next) )
										{
                                            jsString.Append("document.dict.rowdata[" + i.ToString() + "] = '");
                                            jsString.Append(HRResource.GetResource("合计", "009020034278") + "||||||||");
                                            if (tempType == "comp")
                                            {
                                                jsString.Append(this.GetUnitNameForCompany(tempCode, dt) + HRResource.GetResource("人数：", "009020034280"));
                                                jsString.Append(this.GetUnitEmpAmountForCompany(dt, tempCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
                                            }
                                            else
                                            {
                                                jsString.Append(this.GetUnitNameForDept(tempCode, dt) + HRResource.GetResource("人数：", "009020034280"));
                                                jsString.Append(this.GetUnitEmpAmountForDept(dt, tempCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
                                            }
                                            jsString.Append(this.GetSpaceStringForCompany(dt));
                                            jsString.Append("';");
                                            jsString.Append("\n");
                                            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
                                            jsString.Append("\n");
                                            vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
                                            vbString.Append("\n");
                                            vbString.Append("strMsg = GetRowData(lRow -1)");
                                            vbString.Append("\n");
                                            if (tempType == "comp")
                                            {
                                                vbString.Append("clrBack = RGB(208,247,215)");
                                            }
                                            else
                                            {
                                                vbString.Append("clrBack = RGB(196,230,227)");
                                            }
                                            vbString.Append("\n");
                                            i++;
                                            needStatRow[stat] = needStatRow[stat].ToString() + "!hasUsed";
										}
									}
								}
							}
							
						}

						
						// The row that triggered the company change is printed after its preceding
						// summaries.
						jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
						jsString.Append((j+1).ToString()+"|");
						jsString.Append(GetRowData(dr[j]));
						jsString.Append("';");
						jsString.Append("\n");
                        jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
						jsString.Append("\n");
						i++;
					}			
				}	//end else
				
			}//end for
			
            // After the loop, the last group never got a closing subtotal, so one is added for the
            // last row's department, or for its company if it had none.
            string lastCompanyCode = dr[dr.Length - 1]["CompanyCode"].ToString().Trim();
			string lastDeptCode = dr[dr.Length - 1]["DepartmentCode"].ToString().Trim();

			jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
			jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
			
			if( lastDeptCode != null && lastDeptCode != "" )
			{
				jsString.Append(this.GetUnitNameForDept(lastDeptCode,dt)+HRResource.GetResource("人数：","009020034280"));
				jsString.Append(this.GetUnitEmpCountForDept(dt,lastDeptCode)+""+HRResource.GetResource("人","009020034277")+"|");
			}
			else
			{
                jsString.Append(this.GetUnitNameForCompany(lastCompanyCode, dt) + HRResource.GetResource("人数：", "009020034280"));
                jsString.Append("** " + this.GetUnitEmpCountForCompany(dt, lastCompanyCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
			}

			jsString.Append(this.GetSpaceStringForCompany(dt));
			jsString.Append("';");
			jsString.Append("\n");
            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
            jsString.Append("\n");
            vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
            vbString.Append("\n");
            vbString.Append("strMsg = GetRowData(lRow -1)");
            vbString.Append("\n");
            vbString.Append("clrBack = RGB(223,234,225)");
            vbString.Append("\n");
			i++;
            // Every parent still pending is closed unconditionally, newest first, because no more
            // rows follow.
            if (needStatRow != null)
            {
                for (int stat = (needStatRow.Count - 1); stat >= 0; stat--)
                {
                    if (needStatRow[stat].ToString().IndexOf("hasUsed") == -1)
                    {
                        string tempCode = needStatRow[stat].ToString().Split('!')[0];
                        string tempType = needStatRow[stat].ToString().Split('!')[1];
                        jsString.Append("document.dict.rowdata[" + i.ToString() + "] = '");
                        jsString.Append(HRResource.GetResource("合计", "009020034278") + "||||||||");
                        if (tempType == "comp")
                        {
                            jsString.Append(this.GetUnitNameForCompany(tempCode, dt) + HRResource.GetResource("人数：", "009020034280"));
                            jsString.Append(this.GetUnitEmpAmountForCompany(dt, tempCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
                        }
                        else
                        {
                            jsString.Append(this.GetUnitNameForDept(tempCode, dt) + HRResource.GetResource("人数：", "009020034280"));
                            jsString.Append(this.GetUnitEmpAmountForDept(dt, tempCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
                        }
                        jsString.Append(this.GetSpaceStringForCompany(dt));
                        jsString.Append("';");
                        jsString.Append("\n");
                        jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
                        jsString.Append("\n");
                        vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
                        vbString.Append("\n");
                        vbString.Append("strMsg = GetRowData(lRow -1)");
                        vbString.Append("\n");
                        if (tempType == "comp")
                        {
                            vbString.Append("clrBack = RGB(208,247,215)");
                        }
                        else
                        {
                            vbString.Append("clrBack = RGB(196,230,227)");
                        }
                        vbString.Append("\n");
                        i++;
                        needStatRow[stat] = needStatRow[stat].ToString() + "!hasUsed";
                    }
                }
            }
			// The grand total uses nine separators and no padding, and counts every primary,
			// non-empty EM_ID row through GetAllStatEmpCount.
			jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
			jsString.Append(HRResource.GetResource("总计","009020034281")+"|||||||||");
			jsString.Append(this.GetAllStatEmpCount(dt)+""+HRResource.GetResource("人","009020034277")+"|");
			jsString.Append("';");
			jsString.Append("\n");
            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
            jsString.Append("\n");
            vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
            vbString.Append("\n");
            vbString.Append("strMsg = GetRowData(lRow -1)");
            vbString.Append("\n");
            vbString.Append("clrBack = RGB(250,249,225)");
            vbString.Append("\n");
			i++;
			
			// The emitted count plus one is published as the grid row count, and the colour
			// clauses go to m_vbscript for the page.
			m_rows = i + 1; 
			m_vbscript = vbString.ToString();
			return jsString.ToString();
			 
		}

		

		/// <summary>
		/// 按部门统计
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringStatForDept(DataTable dt)
		{
			// Department grouping follows the same walk as GetJavascriptStringStat, but pending
			// parents are plain department codes with no type suffix, and every 合计 uses the
			// department prefix count.
			System.Text.StringBuilder jsString =new System.Text.StringBuilder(); 
			System.Text.StringBuilder vbString =new System.Text.StringBuilder();

			// Any type other than "comp" gets the company-then-department sort order.
			DataRow[] dr = GetDataRowForStat(dt,"dept");
			
			int i = 0;  //原来数据行加介样式行的总行数。
			System.Collections.ArrayList needStatRow = new System.Collections.ArrayList();
            for( int j = 0; j < dr.Length; j++ )
			{	
				if( j == 0 )
				{	
					jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
					jsString.Append((j+1).ToString()+"|");
					jsString.Append(GetRowData(dr[j]));
					jsString.Append("';");
					jsString.Append("\n");
					jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
					jsString.Append("\n");
					i++;
				}
				else
				{		
					string currentCompanyCode_last = dr[j - 1]["CompanyCode"].ToString().Trim();
					string currentCompanyCode_next = dr[j]["CompanyCode"].ToString().Trim();
					
					string currentDeptCode_last = dr[j-1]["DepartmentCode"].ToString().Trim();
					string currentDeptCode_next = dr[j]["DepartmentCode"].ToString().Trim();
					
					if( currentCompanyCode_last == currentCompanyCode_next )
					{
						if( currentDeptCode_last == currentDeptCode_next )
						{	
							jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
							jsString.Append((j+1).ToString()+"|");
							jsString.Append(GetRowData(dr[j]));
							jsString.Append("';");
							jsString.Append("\n");
							jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
							jsString.Append("\n");
							i++;
						}
						else
						{						
							// Company-level rows followed by a department in the same company get
							// a "**" company-only subtotal. Unlike the combined builder, the
							// company is not pushed as pending here.
							if( currentDeptCode_last == null || currentDeptCode_last == "" )
							{
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append("** "+this.GetUnitNameForCompany(currentCompanyCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForCompanySelf(dt,currentCompanyCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");	
								i++;
							}
							else if( IsSubUnit(currentDeptCode_last,currentDeptCode_next) )
							{
								// A department followed by one of its nested departments is pushed
								// as pending. Example: "01" then "01.02" pushes "01", and its 合计
								// appears when a row outside "01." arrives.
								needStatRow.Add(currentDeptCode_last);
								
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append("* "+this.GetUnitNameForDept(currentDeptCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForDept(dt,currentDeptCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}
							else
							{			
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append(this.GetUnitNameForDept(currentDeptCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForDept(dt,currentDeptCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
								if( needStatRow != null )
								{
									for( int stat = (needStatRow.Count - 1); stat >= 0 ; stat-- )
									{
										if( needStatRow[stat].ToString().IndexOf("hasUsed") == -1 )
										{									
											// Entries are bare codes, so the IsSubUnit test can
											// use them directly; marked entries carry "!hasUsed"
											// and are skipped above.
											string tempCode = needStatRow[stat].ToString();										
											if( !this.IsSubUnit(tempCode,currentDeptCode_next) )
											{
												jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
												jsString.Append(HRResource.GetResource("合计","009020034278")+"||||||||");
												jsString.Append(this.GetUnitNameForDept(tempCode,dt)+HRResource.GetResource("人数：","009020034280"));
												jsString.Append(this.GetUnitEmpAmountForDept(dt,tempCode)+""+HRResource.GetResource("人","009020034277")+"|");
												jsString.Append(this.GetSpaceStringForCompany(dt));
												jsString.Append("';");
												jsString.Append("\n");
												jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
												jsString.Append("\n");
												vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
												vbString.Append("\n");
												vbString.Append("strMsg = GetRowData(lRow -1)");
												vbString.Append("\n");
												vbString.Append("clrBack = RGB(196,230,227)");
												vbString.Append("\n");
												i++;
												needStatRow[stat] = needStatRow[stat].ToString() + "!hasUsed";
											}
										}
									}
								}
							}
							
							jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
							jsString.Append((j+1).ToString()+"|");
							jsString.Append(GetRowData(dr[j]));
							jsString.Append("';");
							jsString.Append("\n");
							jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
							jsString.Append("\n");
							i++;
						}
					}
					else
					{
						// Nested company change: only the previous group's subtotal is printed,
						// and pending departments stay open.
						if( IsSubUnit(currentCompanyCode_last,currentCompanyCode_next) )
						{
							if( currentDeptCode_last != null && currentDeptCode_last != "" )
							{
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append(this.GetUnitNameForDept(currentDeptCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForDept(dt,currentDeptCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}
							else
							{
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append("** "+this.GetUnitNameForCompany(currentCompanyCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForCompanySelf(dt,currentCompanyCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}
						}
						else
						{
							if( currentDeptCode_last != null && currentDeptCode_last != "" )
							{
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append(this.GetUnitNameForDept(currentDeptCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForDept(dt,currentDeptCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}
							else
							{
								jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
								jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
								jsString.Append(this.GetUnitNameForCompany(currentCompanyCode_last,dt)+HRResource.GetResource("人数：","009020034280"));
								jsString.Append(this.GetUnitEmpCountForCompany(dt,currentCompanyCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
								jsString.Append(this.GetSpaceStringForCompany(dt));
								jsString.Append("';");
								jsString.Append("\n");
								jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
								jsString.Append("\n");
								vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
								vbString.Append("\n");
								vbString.Append("strMsg = GetRowData(lRow -1)");
								vbString.Append("\n");
								vbString.Append("clrBack = RGB(223,234,225)");
								vbString.Append("\n");
								i++;
							}

							// For an unrelated company, pending departments are compared with the
							// next company code, so most of them close here.
							if( needStatRow != null )
							{
								for( int stat = (needStatRow.Count - 1); stat >= 0 ; stat-- )
								{
									if( needStatRow[stat].ToString().IndexOf("hasUsed") == -1 )
									{
										string tempCode = needStatRow[stat].ToString();
										if( !this.IsSubUnit(tempCode,currentCompanyCode_next) )
										{
											jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
											jsString.Append(HRResource.GetResource("合计","009020034278")+"||||||||");
											jsString.Append(this.GetUnitNameForDept(tempCode,dt)+HRResource.GetResource("人数：","009020034280"));
											jsString.Append(this.GetUnitEmpAmountForDept(dt,tempCode)+""+HRResource.GetResource("人","009020034277")+"|");
											jsString.Append(this.GetSpaceStringForCompany(dt));
											jsString.Append("';");
											jsString.Append("\n");
											jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
											jsString.Append("\n");
											vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
											vbString.Append("\n");
											vbString.Append("strMsg = GetRowData(lRow -1)");
											vbString.Append("\n");
											vbString.Append("clrBack = RGB(196,230,227)");
											vbString.Append("\n");
											i++;
											needStatRow[stat] = needStatRow[stat].ToString() + "!hasUsed";
										}
									}
								}
							}
						}

						jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
						jsString.Append((j+1).ToString()+"|");
						jsString.Append(GetRowData(dr[j]));
						jsString.Append("';");
						jsString.Append("\n");
						jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
						jsString.Append("\n");
						i++;
					}
				}	//end else
				
			}//end for
			
            // As in the combined builder, the final group's subtotal is added after the loop and
            // all remaining pending departments are flushed.
            string lastCompanyCode = dr[dr.Length - 1]["CompanyCode"].ToString().Trim();
			string lastDeptCode = dr[dr.Length - 1]["DepartmentCode"].ToString().Trim();

			jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
			jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
			
			if( lastDeptCode != null && lastDeptCode != "" )
			{
				jsString.Append(this.GetUnitNameForDept(lastDeptCode,dt)+HRResource.GetResource("人数：","009020034280"));
				jsString.Append(this.GetUnitEmpCountForDept(dt,lastDeptCode)+""+HRResource.GetResource("人","009020034277")+"|");
			}
			else
			{
                jsString.Append(this.GetUnitNameForCompany(lastCompanyCode, dt) + HRResource.GetResource("人数：", "009020034280"));
                jsString.Append("** " + this.GetUnitEmpCountForCompany(dt, lastCompanyCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
			}

			jsString.Append(this.GetSpaceStringForCompany(dt));
			jsString.Append("';");
			jsString.Append("\n");
            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
            jsString.Append("\n");
            vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
            vbString.Append("\n");
            vbString.Append("strMsg = GetRowData(lRow -1)");
            vbString.Append("\n");
            vbString.Append("clrBack = RGB(223,234,225)");
            vbString.Append("\n");
			i++;
            if (needStatRow != null)
            {
                for (int stat = (needStatRow.Count - 1); stat >= 0; stat--)
                {
                    // Entries marked "!hasUsed" are skipped, so a department is never totalled
                    // twice.
                    string tempCode = needStatRow[stat].ToString();
                    if (tempCode.IndexOf("hasUsed") == -1)
                    {
                        jsString.Append("document.dict.rowdata[" + i.ToString() + "] = '");
                        jsString.Append(HRResource.GetResource("合计", "009020034278") + "||||||||");
                        jsString.Append(this.GetUnitNameForDept(tempCode, dt) + HRResource.GetResource("人数：", "009020034280"));
                        jsString.Append(this.GetUnitEmpAmountForDept(dt, tempCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
                        jsString.Append(this.GetSpaceStringForCompany(dt));
                        jsString.Append("';");
                        jsString.Append("\n");
                        jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
                        jsString.Append("\n");
                        vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
                        vbString.Append("\n");
                        vbString.Append("strMsg = GetRowData(lRow -1)");
                        vbString.Append("\n");
                        vbString.Append("clrBack = RGB(196,230,227)");
                        vbString.Append("\n");
                        i++;
                        needStatRow[stat] = tempCode + "!hasUsed";
                    }
                }
            }
			jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
			jsString.Append(HRResource.GetResource("总计","009020034281")+"|||||||||");
			jsString.Append(this.GetAllStatEmpCount(dt)+""+HRResource.GetResource("人","009020034277")+"|");
			jsString.Append("';");
			jsString.Append("\n");
            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
            jsString.Append("\n");
            vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
            vbString.Append("\n");
            vbString.Append("strMsg = GetRowData(lRow -1)");
            vbString.Append("\n");
            vbString.Append("clrBack = RGB(250,249,225)");
            vbString.Append("\n");
			i++;
			
			// m_rows and m_vbscript are set here because Page_Load does not set them for grouped
			// output.
			m_rows = i + 1; 
			m_vbscript = vbString.ToString();
			return jsString.ToString();
		}

		

		/// <summary>
		/// 按公司统计
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringStatForCompany(DataTable dt)
		{
			// Company-only grouping: rows are sorted by CompanyOrderCode alone, and department
			// codes are ignored. Example with company codes 01, 01, 01.01, 02: data 0 and 1; then
			// a "**" subtotal for 01 (pushed as pending) and data 3; then subtotal 01.01, a 合计 for
			// 01 covering 01 and 01.01, and data 6; then the final subtotal for 02 and the 总计.
			// That gives i = 9 and m_rows = 10.
			System.Text.StringBuilder jsString =new System.Text.StringBuilder(); 
			System.Text.StringBuilder vbString =new System.Text.StringBuilder();
				
			
			DataRow[] dr = GetDataRowForStat(dt,"comp");
			
			int i = 0;  //原来数据行加介样式行的总行数。
			System.Collections.ArrayList needStatRow = new System.Collections.ArrayList();

			for( int j = 0; j < dr.Length; j++ )
			{	
				if( j == 0 )
				{	
					jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
					jsString.Append((j+1).ToString()+"|");
					jsString.Append(GetRowData(dr[j]));
					jsString.Append("';");
					jsString.Append("\n");
					jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
					jsString.Append("\n");
					i++;
				}
				else
				{
					if(dr[j-1]["CompanyCode"] == null || dr[j]["CompanyCode"] == null)
					{
						jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
						jsString.Append((j+1).ToString()+"|");
						jsString.Append(GetRowData(dr[j]));
						jsString.Append("';");
						jsString.Append("\n");
						jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
						jsString.Append("\n");
						i++;
						continue;
					}
					
					string currentCompanyCode_last = dr[j-1]["CompanyCode"].ToString().Trim();
					string currentCompanyCode_next = dr[j]["CompanyCode"].ToString().Trim();
					
				
					// Same company as the previous row, so the row continues the current group.
					if( currentCompanyCode_last == currentCompanyCode_next )
					{	
						jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
						jsString.Append((j+1).ToString()+"|");
						jsString.Append(GetRowData(dr[j]));
						jsString.Append("';");
						jsString.Append("\n");
						jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
						jsString.Append("\n");
						i++;
					}
					else
					{						
						// The display name is read from the first table row with this company
						// code, through the resource-named alias column added in GetDataSource.
						string currentCompanyName = this.GetUnitNameForCompany(currentCompanyCode_last,dt);
						// A nested next company makes the previous one a pending parent. Its
						// subtotal counts only rows whose code equals its own, while the later 合计
						// counts the whole prefix.
						if( IsSubUnit(currentCompanyCode_last,currentCompanyCode_next) )
						{
							needStatRow.Add(currentCompanyCode_last);
							
							jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
							jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
							jsString.Append("** "+currentCompanyName+HRResource.GetResource("人数：","009020034280"));
							jsString.Append(this.GetUnitEmpCountForCompany(dt,currentCompanyCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
							jsString.Append(this.GetSpaceStringForCompany(dt));
							jsString.Append("';");
							jsString.Append("\n");
							jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
							jsString.Append("\n");
							vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
							vbString.Append("\n");
							vbString.Append("strMsg = GetRowData(lRow -1)");
							vbString.Append("\n");
							vbString.Append("clrBack = RGB(223,234,225)");
							vbString.Append("\n");
							i++;
						}
						else
						{			
							// An unrelated next company closes the previous company's group, then
							// every pending parent that the next code no longer starts with.
							jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
							jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");
							jsString.Append(currentCompanyName+HRResource.GetResource("人数：","009020034280"));
							jsString.Append(this.GetUnitEmpCountForCompany(dt,currentCompanyCode_last)+""+HRResource.GetResource("人","009020034277")+"|");
							jsString.Append(this.GetSpaceStringForCompany(dt));
							jsString.Append("';");
							jsString.Append("\n");
							jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
							jsString.Append("\n");
							vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
							vbString.Append("\n");
							vbString.Append("strMsg = GetRowData(lRow -1)");
							vbString.Append("\n");
							vbString.Append("clrBack = RGB(223,234,225)");
							vbString.Append("\n");
							i++;

							if( needStatRow != null )
							{
								for( int stat = (needStatRow.Count - 1); stat >= 0 ; stat-- )
								{
									string tempCode = needStatRow[stat].ToString();
									if( tempCode.IndexOf("hasUsed") == -1 )
									{									
										if( !this.IsSubUnit(tempCode,currentCompanyCode_next) )
										{
											jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
											jsString.Append(HRResource.GetResource("合计","009020034278")+"||||||||");
											jsString.Append(this.GetUnitNameForCompany(tempCode,dt)+HRResource.GetResource("人数：","009020034280"));
											jsString.Append(this.GetUnitEmpAmountForCompany(dt,tempCode)+""+HRResource.GetResource("人","009020034277")+"|");
											jsString.Append(this.GetSpaceStringForCompany(dt));
											jsString.Append("';");
											jsString.Append("\n");
											jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
											jsString.Append("\n");
											vbString.Append("elseif (lRow = "+(i+2).ToString()+") then");
											vbString.Append("\n");
											vbString.Append("strMsg = GetRowData(lRow -1)");
											vbString.Append("\n");
											vbString.Append("clrBack = RGB(208,247,215)");
											vbString.Append("\n");
											i++;
											// Marked entries contain "hasUsed" and are skipped by
											// later scans.
											needStatRow[stat] = tempCode + "!hasUsed";
										}
									}
								}
							}
						}
						
						jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
						jsString.Append((j+1).ToString()+"|");
						jsString.Append(GetRowData(dr[j]));
						jsString.Append("';");
						jsString.Append("\n");
						jsString.Append("document.dict.rowid["+i.ToString()+"] = "+i.ToString()+";");
						jsString.Append("\n");
						i++;
					}	
				}	//end else
				
			}//end for
			
            // The last company's subtotal is added after the loop because no following row
            // triggers it.
            string lastCompanyCode = dr[dr.Length - 1]["CompanyCode"].ToString().Trim();
           
			jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
			jsString.Append(HRResource.GetResource("小计","009020034279")+"||||||||");				
            jsString.Append(this.GetUnitNameForCompany(lastCompanyCode, dt) + HRResource.GetResource("人数：", "009020034280"));
            jsString.Append(this.GetUnitEmpCountForCompany(dt, lastCompanyCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
			jsString.Append(this.GetSpaceStringForCompany(dt));
			jsString.Append("';");
			jsString.Append("\n");
            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
            jsString.Append("\n");
            vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
            vbString.Append("\n");
            vbString.Append("strMsg = GetRowData(lRow -1)");
            vbString.Append("\n");
            vbString.Append("clrBack = RGB(223,234,225)");
            vbString.Append("\n");

			i++;
            // Any parent still pending gets its 合计 here, newest first.
            if (needStatRow != null)
            {
                for (int stat = (needStatRow.Count - 1); stat >= 0; stat--)
                {
                    string tempCode = needStatRow[stat].ToString();
                    if (tempCode.IndexOf("hasUsed") == -1)
                    {
                        jsString.Append("document.dict.rowdata[" + i.ToString() + "] = '");
                        jsString.Append(HRResource.GetResource("合计", "009020034278") + "||||||||");
                        jsString.Append(this.GetUnitNameForCompany(tempCode, dt) + HRResource.GetResource("人数：", "009020034280"));
                        jsString.Append(this.GetUnitEmpAmountForCompany(dt, tempCode) + "" + HRResource.GetResource("人", "009020034277") + "|");
                        jsString.Append(this.GetSpaceStringForCompany(dt));
                        jsString.Append("';");
                        jsString.Append("\n");
                        jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
                        jsString.Append("\n");
                        vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
                        vbString.Append("\n");
                        vbString.Append("strMsg = GetRowData(lRow -1)");
                        vbString.Append("\n");
                        vbString.Append("clrBack = RGB(208,247,215)");
                        vbString.Append("\n");
                        i++;
                        needStatRow[stat] = tempCode + "!hasUsed";
                    }
                }
            }
			// Unlike the other builders, this grand total uses eight separators plus the column
			// padding.
			jsString.Append("document.dict.rowdata["+i.ToString()+"] = '");
			jsString.Append(HRResource.GetResource("总计","009020034281")+"||||||||");
			jsString.Append(this.GetAllStatEmpCount(dt)+""+HRResource.GetResource("人","009020034277")+"|");
			jsString.Append(this.GetSpaceStringForCompany(dt));
			jsString.Append("';");
			jsString.Append("\n");
            jsString.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
            jsString.Append("\n");
            vbString.Append("elseif (lRow = " + (i + 2).ToString() + ") then");
            vbString.Append("\n");
            vbString.Append("strMsg = GetRowData(lRow -1)");
            vbString.Append("\n");
            vbString.Append("clrBack = RGB(250,249,225)");
            vbString.Append("\n");

			i++;
			
			// One more than the emitted line count, matching the other grouped builders.
			m_rows = i + 1; 
			m_vbscript = vbString.ToString();
			return jsString.ToString();
		}

		private string GetUnitNameForCompany(string code, DataTable dt)
		{
            // The first row with an exactly matching CompanyCode supplies the name, read from the
            // alias column whose header is the same resource text GetDataSource assigns. If no row
            // matches, the result is "".
            string selectStr = "CompanyCode = '" + code + "'";
			DataRow[] dr = dt.Select(selectStr);
			if( dr.Length > 0 )
			{
				return EscapeJsString(dr[0][HRResource.GetResource("可接替职位所属公司","009020034963")].ToString());
			}
			return "";
		}

        private string GetUnitNameForDept(string code, DataTable dt)
		{
            // The same lookup keyed on DepartmentCode, reading the department alias column.
            string selectStr = "DepartmentCode = '" + code + "'";
			DataRow[] dr = dt.Select(selectStr);
			if( dr.Length > 0 )
			{
                return EscapeJsString(dr[0][HRResource.GetResource("可接替职位所属部门", "009020034964")].ToString());
			}
			return "";
		}

		private int GetCodeLevel(string code)
		{
			// Counts dot-separated segments: "01.02.03" gives 3, and "" gives 1.
			string[] codeArray = code.Split('.');
			return codeArray.Length;
		}
		
		private int GetAllStatEmpCount(DataTable dt)
		{
            // Only rows with a non-empty EM_ID and IsPrimary = 1 are counted, here over the whole
            // table.
            string selectStr = "EM_ID <> '' AND IsPrimary = 1";
			DataRow[] dr = dt.Select(selectStr);
			ArrayList emList = new ArrayList();
            // When the EmpStatRule parameter is "1", every matching row counts separately.
            // Otherwise the EM_ID values are de-duplicated: rows with A, A and B count 3 in the
            // first mode and 2 in the second.
            if (IsReStat == "1")
            {
                return dr.Length;
            }

			for( int i = 0; i < dr.Length; i++ )
			{
                string emid = dr[i]["EM_ID"].ToString();
                if (!emList.Contains(emid))
                {
                    emList.Add(emid);
                }	
			}
			return emList.Count;
		}

		private int GetUnitEmpAmountForCompany(DataTable dt, string code)
		{
            // The LIKE prefix includes the company itself and every code beginning with it: "01"
            // matches "01", "01.02" and "01.02.03".
            string selectStr = "CompanyCode LIKE '" + code + "%'";
            selectStr += " AND EM_ID <> '' AND IsPrimary = 1";
			DataRow[] dr = dt.Select(selectStr);	
			ArrayList emList = new ArrayList();
            if (IsReStat == "1")
            {
                return dr.Length;
            }

			for(int i=0;i<dr.Length;i++)
			{
                string emid = dr[i]["EM_ID"].ToString();
                if (!emList.Contains(emid))
                {
                    emList.Add(emid);
                }
			}
			return emList.Count;
		}

		private int GetUnitEmpAmountForDept(DataTable dt, string code)
		{
            // The department form of the prefix count, used for 合计 lines that cover nested
            // departments.
            string selectStr = "DepartmentCode LIKE '" + code + "%'";
            selectStr += " AND EM_ID <> '' AND IsPrimary = 1";
			DataRow[] dr = dt.Select(selectStr);	

            if (IsReStat == "1")
            {
                return dr.Length;
            }

			ArrayList emList = new ArrayList();
			for(int i=0;i<dr.Length;i++)
			{
                string emid = dr[i]["EM_ID"].ToString();
                if (!emList.Contains(emid))
                {
                    emList.Add(emid);
                }
			}
			return emList.Count;
		}

		private int GetUnitEmpCountForCompany(DataTable dt, string code)
		{
            // Exact-code match, so only rows of this company are counted, including rows with
            // departments; nested companies are not included.
            string selectStr = "CompanyCode = '" + code + "'";
            selectStr += " AND EM_ID <> '' AND IsPrimary = 1";
			DataRow[] dr = dt.Select(selectStr);	
			if( IsReStat == "1" )
            {
                return dr.Length;
            }
			ArrayList emList = new ArrayList();
			for( int i = 0; i < dr.Length; i++ )
			{
                string emid = dr[i]["EM_ID"].ToString();
                if (!emList.Contains(emid))
                {
                    emList.Add(emid);
                }
			}
			return emList.Count;
		}

		private int GetUnitEmpCountForDept(DataTable dt, string code)
		{
            // Exact-code match for one department, without its nested departments.
            string selectStr = "DepartmentCode = '" + code + "'";
            selectStr += " AND EM_ID <> '' AND IsPrimary = 1";
			DataRow[] dr = dt.Select(selectStr);	
			if( IsReStat == "1" )
            {
                return dr.Length;
            }
            
			ArrayList emList = new ArrayList();
			for(int i=0;i<dr.Length;i++)
			{
                string emid = dr[i]["EM_ID"].ToString();
                if (!emList.Contains(emid))
                {
                    emList.Add(emid);
                }
			}
			return emList.Count;
		}

		private int GetUnitEmpCountForCompanySelf(DataTable dt, string code)
		{
            // Counts only rows of this company whose DepartmentCode is null, i.e. people attached
            // to the company itself rather than to one of its departments.
            string selectStr = "CompanyCode = '" + code + "'";
            selectStr += " AND EM_ID <> '' AND IsPrimary = 1 AND DepartmentCode is null";
            
			DataRow[] dr = dt.Select(selectStr);	
			if( IsReStat == "1" )
            {
                return dr.Length;
            }
            
			ArrayList emList = new ArrayList();
			for(int i=0;i<dr.Length;i++)
			{
                string emid = dr[i]["EM_ID"].ToString();
                if (!emList.Contains(emid))
                {
                    emList.Add(emid);
                }
			}

			return emList.Count;
		}

		
		private DataRow[] GetDataRowForStat(DataTable dt, string statisticType)
		{
			// "1 = 1" selects every row; only the sort order differs between the two grouping
			// kinds.
			string selectStr = "1 = 1";
			string orderStr="";
			switch( statisticType )
			{
				case "comp":
					{
						orderStr = "CompanyOrderCode ASC";
					}
					break;
				default:
					{
						orderStr = "CompanyOrderCode,DepartmentOrderCode ASC";
					}
					break;
			}
			
			// DataTable.Select returns a sorted array of the table's rows; the table's own row
			// order is unchanged.
			DataRow[] dr = dt.Select(selectStr,orderStr);
			
			return dr;
			
		}

        private bool HasSubUnit(string code, DataTable dt)
        {
            // Tests whether any CompanyCode in the table contains code + ".". IndexOf matches
            // anywhere in the string, not only at the start.
            string searchCode = code + ".";
            bool result = false;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string tempCode = dt.Rows[i]["CompanyCode"].ToString().Trim();
                if (tempCode.IndexOf(searchCode) != -1)
                {
                    result = true;
                    break;
                }
            }
            return result;

        }

        private string GetSpaceStringForCompany(DataTable dt)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// Pads a summary line with Columns.Count - 5 separators, e.g. seven for a
			// twelve-column table; five or fewer columns give no padding.
			for( int i = 0; i < dt.Columns.Count - 5; i++ )
			{
				sb.Append("|");
			}
            return sb.ToString();
		}

		private string GetSpaceStringAmountForCompany(DataTable dt)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			
			// The same padding with seven fewer separators than there are columns.
			for( int i = 0; i < dt.Columns.Count - 7; i++ )
			{
				sb.Append("|");
			}
			return sb.ToString();
		}

		private bool IsSubUnit(string code, string nextCode)
		{
			// The trailing dot makes the test structural: "01.02" is under "01", but "010" is not,
			// and a code is never under itself.
			string subCode = code + ".";
			return nextCode.StartsWith(subCode);
		}

		private bool IsEqualLevelUnit(string code, string nextCode)
		{
            // Compares the codes with their last five characters removed, e.g. "01.02.0001" and
            // "01.02.0002" compare "01.02" with "01.02". Both codes need at least five characters.
            return code.Remove(code.Length - 5, 5) == nextCode.Remove(nextCode.Length - 5, 5);
		}

		/// <summary>
		/// 不统计产生的字符
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringWithoutStat(DataTable dt)
		{
			// Emits data rows in the table's own order, unsorted and without summaries. The
			// sequence number is i + 1, and the rowid equals the index.
			System.Text.StringBuilder sb =new System.Text.StringBuilder(); 
            for (int i = 0; i < dt.Rows.Count; i++)
			{
				sb.Append("document.dict.rowdata["+i.ToString()+"] = '");
				sb.Append((i+1).ToString()+"|");
				// The int overload reads m_dtSource rather than dt, so this relies on being called
				// with m_dtSource.
				sb.Append(GetRowData(i));
				sb.Append("';");
				sb.Append("\n");
                sb.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
				sb.Append("\n");
			}
			return sb.ToString();
		}

		
		private string GetColAlignString(DataTable dt)
		{
			System.Text.StringBuilder sb =new System.Text.StringBuilder();

			// Emits one centre-alignment statement per grid column, 1 through Columns.Count + 1,
			// which covers the extra sequence column counted in m_cols.
			for(int i = 1; i <= dt.Columns.Count + 1; i++)
			{
				sb.Append(".col("+i.ToString()+").Align = E_LDG_AlignCenter");
				sb.Append("\n");
			}
			return sb.ToString();
		}

		/// <summary>
		///  获取数据行的值
		/// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
		private string GetRowData(DataRow row)
		{
			// Concatenates every column, including the helper columns GetDataSource adds, and
			// ConvertData ends each value with "|". Two columns "Ann" and a true flag give
			// "Ann|是|".
			string rowDataStr = "";
			int count = row.Table.Columns.Count;
			for(int i = 0; i < count; i++)
			{
				rowDataStr += ConvertData(row[i]);
				
			}
			return rowDataStr;
		}

		private string GetRowData(int nRow)
		{
			string rowDataStr = "";
			// Same formatting as the DataRow overload, indexed into the page's source table.
			int count=m_dtSource.Columns.Count;
			for(int i = 0; i < count; i++)
			{
				rowDataStr += ConvertData(m_dtSource.Rows[nRow][i]);
			}
			return rowDataStr;
		}

		/// <summary>
		/// 转换数据
		/// </summary>
		/// <param name="fieldData"></param>
		/// <returns></returns>
		private string ConvertData(object fieldData)
		{
			string resultStr = "";
			string valueStr="";
			
			// Dispatches on the runtime type name. DBNull falls to the default branch and becomes
			// an empty cell.
			switch(fieldData.GetType().ToString())
			{
				case "System.DateTime":		//当数据类型为datetime时，转换为日期型
				// Uses the current culture's short date pattern, so the output format follows the
				// server culture.
				resultStr = ((DateTime)fieldData).ToShortDateString();
					break;
				case "System.Boolean":			//当数据类型为bool时，转换为是/否
					// Booleans become the yes/no resources; the ToString of a bool is always
					// "True" or "False", so one of the two branches always applies.
					valueStr = fieldData.ToString().Trim().ToLower();
					if(valueStr == "true")
						resultStr = HRResource.GetResource("是","009020034311");
					else if(valueStr == "false")
						resultStr = HRResource.GetResource("否","009020034312"); 
					break;
                default:					//默认情况
                    valueStr = fieldData.ToString().Trim();
                    // Line breaks are removed because each value sits inside a single-quoted
                    // JavaScript literal, where a raw newline would end the statement.
                    if (valueStr.IndexOf("\n") != -1)
                    {
                        valueStr = valueStr.Replace("\n", "");
                    }
                    if (valueStr.IndexOf("\r") != -1)
                    {
                        valueStr = valueStr.Replace("\r", "");
                    }
                    // Only text from the default branch is escaped; dates and yes/no resources are
                    // appended as they are.
                    resultStr = EscapeJsString(valueStr);
                    break;
			}
			// Every value ends with the separator, so a row of n columns yields n trailing pipes.
			resultStr += "|";
			return resultStr;
		}

		private static string EscapeJsString(string value)
		{
			// Escapes a value for use inside a quoted JavaScript string: backslash and both quote
			// kinds get backslashes, so "O'Neil" becomes "O\'Neil".
			System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\'': sb.Append("\\'"); break;
					case '"': sb.Append("\\\""); break;
					// Angle brackets become \x3c and \x3e, so data such as "</script>" cannot
					// close the surrounding script block.
					case '<': sb.Append("\\x3c"); break;
					case '>': sb.Append("\\x3e"); break;
					// U+2028 and U+2029 are line terminators in JavaScript source and would break
					// a string literal if emitted raw.
					case '\u2028': sb.Append("\\u2028"); break;
					case '\u2029': sb.Append("\\u2029"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

        /// <summary>
		/// 获取标题行
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetTitleRow( DataTable dt )
		{
			// The header starts with the sequence label, then lists every column name, each
			// followed by "|". Columns A and B give "序号|A|B|", matching the layout of each data
			// row.
			string titleRowStr = "";	
			titleRowStr += HRResource.GetResource( "序号", "009020033890" ) + "|";		

			int count = dt.Columns.Count;
			for( int i = 0; i < count; i++ )
			{
				titleRowStr += dt.Columns[i].ColumnName;
				titleRowStr += "|";
			}
			return titleRowStr;
		}


		/// <summary>
		/// 生成查询语句
		/// </summary>
		/// <param name="advanceNode"></param>
		/// <param name="statNode"></param>
		/// <returns></returns>
		private string GetAdvanceSql(XmlNode advanceNode, XmlNode statNode)
		{
			// The advance and stat-mode texts are joined with "~" and split, so the indexes below
			// address the combined field list. The result always starts with an FTypeID IN
			// condition and has no leading WHERE or AND; GetDataSource adds that.
			System.Text.StringBuilder MySql = new System.Text.StringBuilder();

            string aStateXml = advanceNode.InnerText + "~" + statNode.InnerText;
			string[] Elems = aStateXml.Split(new char[] { '~' });
			// A comma list becomes a quoted SQL IN list, with single quotes doubled first: "a,b"
			// gives ('a','b').
			string admintype = "('" + Elems[1].Trim().Replace("'", "''").Replace(",", "','") + "')";
			MySql.Append(" v_HR_ReserveHuman.FTypeID IN " + admintype);

			if (Elems[3].Trim() != "")
			{
				string position = "('" + Elems[3].Trim().Replace("'", "''").Replace(",", "','") + "')";
				MySql.Append(" AND v_HR_ReserveHuman.PositionID IN " + position);
			}
            if (Elems[5].Trim() != "")
            {
                string job = "('" + Elems[5].Trim().Replace("'", "''").Replace(",", "','") + "')";
                MySql.Append(" AND v_HR_ReserveHuman.JobID IN " + job);
            }

			// Selected unit codes are intersected with the permission codes from Page_Load, then
			// each code becomes an OR'd UnitCode prefix match: "01,02" gives "AND (UnitCode like
			// '01%' OR UnitCode like '02%')".
			if (Elems[7].Trim() != "")
			{
				// 处理权限交集	
				string unitCodes = FunctionUtils.getRangesIntesection(Elems[7].Trim(),this.RangesCode);
	
				string[] statOrgCodeArray = unitCodes.Split(',');
				for( int i = 0; i < statOrgCodeArray.Length; i++ )
				{
					if( i == 0 )
					{
						MySql.Append(" AND (v_HR_ReserveHuman.UnitCode like '" + statOrgCodeArray[i].Trim().Replace("'", "''") + "%'");
					}
					else
					{
						MySql.Append(" OR v_HR_ReserveHuman.UnitCode like '" + statOrgCodeArray[i].Trim().Replace("'", "''") + "%'");
					}
				}
				MySql.Append(") ");
			}

			// Fields 9 and 10 bound FCredenceDate: both present give BETWEEN, a single one gives
			// >= or <=, and neither adds no date filter.
			if (Elems[9].Trim() != "" && Elems[10].Trim() != "")
			{//填了开始日期与截至日期
				MySql.Append(" AND (v_HR_ReserveHuman.FCredenceDate BETWEEN  '"
					+ Elems[9].Trim().Replace("'", "''") + "' AND '"
					+ Elems[10].Trim().Replace("'", "''") + "') ");
			}
			else if (Elems[9].Trim() == "" && Elems[10].Trim() != "")
			{//开始日期为空，截止日期不为空	
				MySql.Append(" AND (v_HR_ReserveHuman.FCredenceDate <= '"
					+ Elems[10].Trim().Replace("'", "''") + "') ");
			}
			else if (Elems[9].Trim() != "" && Elems[10].Trim() == "")
			{//开始日期不为空，截止日期为空
				MySql.Append(" AND (v_HR_ReserveHuman.FCredenceDate >= '"
					+ Elems[9].Trim().Replace("'", "''") + "') ");
			}

			return MySql.ToString();

		}

		/// <summary>
		/// 获取报表数据源（DataTable）
		/// </summary>
		/// <returns></returns>
		private DataTable GetDataSource()
		{
            // The schema XML is taken from the session under the Type request value and parsed
            // into its SQL, advance and stat-mode parts, which are kept in fields for Page_Load.
            m_schemaContent = SchemaSessionFactory.Instance.GetSchemaContentFromSession(this.Request["Type"]);
			SchemaContentParser sp = new SchemaContentParser(m_schemaContent, true);
			m_sql = sp.Sql;
			m_advance = sp.Advance;
			m_statMode = sp.StatMode;
			#region 增加查询条件
			// The keyword checks are case-sensitive and use the unmodified m_sql, so they see only
			// upper-case WHERE and ORDER.
			bool hasWhere = !(m_sql.IndexOf("WHERE") == -1);//判断sql语句中是否有'where'
			bool hasOrderBy = !(m_sql.IndexOf("ORDER") == -1);//判断sql语句中是否有'order by'
			#endregion

            string tempSelectString = "v_HR_ReserveHuman.EM_ID, v_HR_ReserveHuman.CompanyCode, v_HR_ReserveHuman.DepartmentCode, v_HR_ReserveHuman.CompanyOrderCode, ";
            tempSelectString += "v_HR_ReserveHuman.DepartmentOrderCode, v_HR_ReserveHuman.PositionCode, v_HR_ReserveHuman.IsPrimary, ";
            // Inserting at IndexOf("SELECT") + 7 places the new columns right after "SELECT ".
            // Example: "SELECT a FROM t" becomes "SELECT v_HR_ReserveHuman.EM_ID, ...,
            // DepartmentName as '...', a FROM t". The two alias texts must match the column names
            // that GetUnitNameForCompany and GetUnitNameForDept read.
            string realSql = m_sql.Insert(m_sql.IndexOf("SELECT") + 7, tempSelectString + "v_HR_ReserveHuman.CompanyName as '" + HRResource.GetResource("可接替职位所属公司", "009020034963") + "', v_HR_ReserveHuman.DepartmentName as '" + HRResource.GetResource("可接替职位所属部门", "009020034964") + "', ");
			
			//插入v_HR_ReserveHuman
			if( m_sql.ToUpper().IndexOf( "JOIN V_HR_RESERVEHUMAN" ) == - 1 )
			{
				string strFromJion = "";
				// Unless the session's selected table equals this fixed GUID, the join also
				// requires IsDefaultSingletonValue = 1; with that GUID every v_HR_ReserveHuman row
				// for the employee is joined.
				if (this.Session["SelectedMultiTable"] == null || this.Session["SelectedMultiTable"].ToString().ToUpper().Trim() != "AD248BA8-2428-435C-A966-DDA67B3CEF11")
				{
                    // 过滤载进来的报表数据
                    strFromJion = " INNER JOIN v_HR_ReserveHuman ON v_HR_ReserveHuman.EM_ID = v_Report_Relation.EM_ID AND v_HR_ReserveHuman.IsDefaultSingletonValue = 1 ";
				}
				else if (this.Session["SelectedMultiTable"].ToString().ToUpper().Trim() == "AD248BA8-2428-435C-A966-DDA67B3CEF11")
				{
					// 不过滤载进来的报表数据    按人员统计报表)
					strFromJion = " INNER JOIN v_HR_ReserveHuman ON v_HR_ReserveHuman.EM_ID = v_Report_Relation.EM_ID ";
				}
				else 
				{
                    // 过滤载进来的报表数据
                    strFromJion = " INNER JOIN v_HR_ReserveHuman ON v_HR_ReserveHuman.EM_ID = v_Report_Relation.EM_ID AND v_HR_ReserveHuman.IsDefaultSingletonValue = 1 ";
				}
				strFromJion += "\n";
                // The join is appended to the end of the text, or placed before the first
                // upper-case "LEFT JOIN" so that it comes ahead of the outer joins.
                if (m_sql.ToUpper().IndexOf("LEFT JOIN") == -1)
                {
                    realSql = realSql.Insert(realSql.Length, strFromJion);
                }
                else
                {
                    realSql = realSql.Insert(realSql.IndexOf("LEFT JOIN"), strFromJion);//在LEFT JOIN前插入INNER JOIN
                       
                }
				
                
			}

			//插入v_Report_StatInfo
			string strFromJion1 = "";
			// v_Report_StatInfo is joined only if the query does not already join it; the join is
			// LEFT when the original query contains "LEFT", INNER otherwise.
			if( m_sql.ToUpper().IndexOf( "JOIN V_REPORT_STATINFO" ) == - 1 )
			{
				if( m_sql.IndexOf( "LEFT" ) == - 1 )
				{
                    strFromJion1 = " INNER JOIN v_Report_StatInfo ON v_Report_StatInfo.EM_ID = v_Report_Relation.EM_ID";
				}
				else
				{
                    strFromJion1 = " LEFT JOIN v_Report_StatInfo ON v_Report_StatInfo.EM_ID = v_Report_Relation.EM_ID";
				}
				strFromJion1 +="\n";
			}
			// The join must precede WHERE and ORDER, so it goes before the first WHERE, else
			// before ORDER, else at the end.
			if (!hasWhere)//如果没有'where'条件,就查是否有'order'.
			{
				if(!hasOrderBy) //如果'where'条件和'order'都没有,就直接加在把strFromJion1加在后面.
					realSql = realSql.Insert(realSql.Length,strFromJion1);
				else //如果没有'where'条件,但有'order',就把strFromJion1插在'order'前.
					realSql = realSql.Insert(realSql.IndexOf("ORDER"),strFromJion1);
			}
			else //如果有'where'条件,就在'where'之前插入strFromJion1.
				realSql = realSql.Insert(realSql.IndexOf("WHERE"),strFromJion1);

			//插入sql强制条件
			string strAdvance = GetAdvanceSql(m_advance,m_statMode);
			if(strAdvance == string.Empty)
				return null;
			// 因为sql条件可以加多个,因此添加时使用and.
			if (!hasWhere)
				strAdvance = " WHERE " + strAdvance;
			else
				strAdvance = " AND " + strAdvance;
			// The filter opens with WHERE or continues with AND, and goes before ORDER so that the
			// sort clause stays last.
			strAdvance +="\n";
			if (!hasOrderBy)
				realSql = realSql.Insert(realSql.Length,strAdvance);
			else
				realSql = realSql.Insert(realSql.IndexOf("ORDER"),strAdvance);
			
			//返回查询获得的数据
			DataTable dtResult;
			try
			{
				// Any exception from the query is swallowed and reported as null, which Page_Load
				// shows as the no-result alert.
				DbUtils.RunSelectCommand(realSql, out dtResult);
			}
			catch
			{
				
				return null;
			}
			return dtResult;
		}

		#region 变量声明

		/// <summary>
		/// Grid dimensions, title, scripts and alignment settings are protected so that the page
		/// markup can read them after Page_Load has filled them.
		/// </summary>
		protected int m_rows;          //datagrid的行的数目
		protected int m_cols;          //datagrid的列的数目
		protected string m_title;           //datagrid的标题字符串
		protected string m_javascript;     //javascript中得脚本
		protected string m_vbscript;       //vbscript中得脚本
		/// <summary>
		/// Kept only for the current request; postbacks do not reload it.
		/// </summary>
		private DataTable m_dtSource;     //报表数据源

		protected string m_alignSet;       //DataGrid的对齐语句

		/// <summary>
		/// Set only for users with company-level permission, from the stat-mode type field.
		/// </summary>
		protected int m_statType;		   //统计方式类型

		#endregion


        /// <summary>
        /// Falls back to the report title resource while nothing has been stored in ViewState.
        /// </summary>
        protected string ReportName
        {
            get
            {
                if (ViewState["ReportName"] != null)
                {
                    return ViewState["ReportName"].ToString();
                }
                return HRResource.GetResource("后备人才综合报表", "009020034962");
            }
            set
            {
                ViewState["ReportName"] = value;
            }
        }

        /// <summary>
        /// Comma-joined permission codes. Because they are kept in ViewState, they are available on
        /// postbacks even though Page_Load computes them only on the first load.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (ViewState["RangesCode"] != null)
                {
                    return ViewState["RangesCode"].ToString();
                }
                return string.Empty;
            }
            set
            {
                ViewState["RangesCode"] = value;
            }
        }

        /// <summary>
        /// Returns "1" only when the EmpStatRule parameter's first FValue is "1", and "0"
        /// otherwise. The parameter is fetched again on every read, once per count helper call.
        /// </summary>
        protected string IsReStat
        {
            get
            {
                string result = "0";
                DataTable dtParam = BaseInfo.GetSysParamValue("EmpStatRule");
                if (dtParam != null && dtParam.Rows.Count > 0)
                {
                    if (dtParam.Rows[0]["FValue"].ToString().Trim() == "1")
                    {
                        result = "1";
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Filled by GetDataSource; m_statMode is read later by Page_Load to pick the grouping.
        /// </summary>
        private XmlDocument m_schemaContent = null;
        private string m_sql = string.Empty;
        private XmlNode m_advance = null;
        private XmlNode m_statMode = null;

        /// <summary>
        /// Literal whose text is the script emitted into the page, replaced rather than appended
        /// each time it is set.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event before base.OnInit runs, so the
        /// handler is in place for this request.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
	}
}
