/*
 * Builds an employee detail report page. It checks the caller's permission codes, then turns a
 * saved report schema from session plus a '~'-separated condition string into one SELECT DISTINCT
 * query, and renders the result as client script. GetDataSource runs first and, besides returning
 * the table, sets strSortSelect, notShowCol and m_statOnlyForDept, which the title, row and
 * column-count code depend on afterwards. Page_Load then picks either a flat listing or one of
 * three grouping generators. Each generator walks rows sorted by unit order codes and inserts
 * subtotal and total entries wherever the company or department code changes. The generators fill
 * m_javascript, m_vbscript and m_rows for the markup, and the counting helpers query the same
 * DataTable with filter expressions.
 */
using System;
using System.Data;
using System.Text;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using System.Xml;
using System.Collections;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using System.Collections.Generic;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// Code-behind for the report page. The protected string and int fields are its output: they
	/// are set during the first GET and read by the page markup. The private fields carry state
	/// from GetDataSource to the renderers within one request.
	/// </summary>
	public class EmployeeDetailInfoStat : Kingdee.HR.Base.KDBasePage
	{
		/// <summary>
		/// Header banner; Page_Load sets its text to the localized report title.
		/// </summary>
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		/// <summary>
		/// Grid row count including the title row. In flat mode it is the data count plus one; in
		/// grouping modes it is the emitted entry count plus one. It stays 0 when the query returns
		/// nothing.
		/// </summary>
		protected int m_rows=0;
		/// <summary>
		/// Visible column count: every table column plus the leading sequence column, minus the
		/// sort-only columns that GetDataSource appended. GetColAlignString uses the same bound.
		/// </summary>
		protected int m_cols=0;
		/// <summary>
		/// '|'-joined header text built by GetTitleRow, beginning with the localized
		/// sequence-number caption.
		/// </summary>
		protected string m_title="";
		/// <summary>
		/// Client script made of document.dict.rowdata and rowid assignments, one pair per grid
		/// entry. It is empty when no rows match or when the stat mode value falls through the
		/// switch.
		/// </summary>
		protected string m_javascript="";
		/// <summary>
		/// VBScript elseif branches that colour the subtotal and total entries. Only the grouping
		/// generators set it, so it stays empty in flat mode.
		/// </summary>
		protected string m_vbscript="";
		/// <summary>
		/// Query result shared by Page_Load and GetRowData(int). The flat renderer reads cells from
		/// here by row index rather than through its parameter.
		/// </summary>
		private System.Data.DataTable m_dtSource=null;
		/// <summary>
		/// Alignment script from GetColAlignString, one line per visible column.
		/// </summary>
		protected string m_alignSet="";

		/// <summary>
		/// Comma-prefixed list of ORDER BY columns that GetDataSource had to add to the select
		/// list. GetTitleRow and both GetRowData overloads skip any column whose name occurs in
		/// this text, so these columns are queried but never displayed.
		/// </summary>
		private string strSortSelect="";
		/// <summary>
		/// Stat mode parsed from the schema. It is only assigned on the company-permission path;
		/// otherwise it keeps 0.
		/// </summary>
		protected int m_statType=0;
		/// <summary>
		/// Set from condition field 7 in GetDataSource. When true, Page_Load forces department
		/// grouping for every non-zero stat mode.
		/// </summary>
		private	bool m_statOnlyForDept=false;
		/// <summary>
		/// Number of hidden sort columns that GetDataSource appended. Subtracting it keeps m_cols
		/// and the alignment lines equal to what the title and rows actually show.
		/// </summary>
		private int notShowCol=0;

        /// <summary>
        /// Permission unit codes of the current user. Each one becomes an EmUnitCode LIKE prefix in
        /// the query, and IsCompanyPermission inspects them to choose the grouping.
        /// </summary>
        private string[] m_ranges;

		/// <summary>
		/// Receives the no-result alert script.
		/// </summary>
		protected System.Web.UI.WebControls.Literal ltscript;
		/// <summary>
		/// Receives the blobString declaration that holds the user's default ledger schema.
		/// </summary>
		protected System.Web.UI.WebControls.Literal ltblob;

        /// <summary>
        /// Reads system parameter EmpStatRule on every access, without caching. It yields "1" only
        /// when FValue trims to "1"; a missing parameter or any other value gives "0". The Amount
        /// and Self counters check it on each call: "1" counts matching rows, and "0" counts
        /// distinct EM_ID values.
        /// </summary>
        protected string IsReStat
        {
            get
            {
                System.Data.DataTable dt_ReStat = BaseInfo.GetSysParamValue("EmpStatRule");
                if (dt_ReStat != null && dt_ReStat.Rows.Count > 0)
                {
                    if (dt_ReStat.Rows[0]["FValue"].ToString().Trim() == "1")
                        return "1";
                    else
                        return "0";
                }
                else
                    return "0";
            }
        }

		/// <summary>
		/// Runs on every request but builds the report only on the first GET. The permission check
		/// must pass before GetDataSource, because m_ranges feeds the query's permission clause.
		/// GetDataSource must then run before GetTitleRow, GetColAlignString and the renderers,
		/// since it fills strSortSelect and notShowCol. On postback nothing is rebuilt and the
		/// output fields keep their defaults.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            PrepareResources(typeof(EmployeeDetailInfoStat));
            this.MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员明细表", "009020034593");

            // Permission codes are fetched for a fixed report key; the returned strings are unit
            // codes used as prefixes later.
            m_ranges = WebUtils.GetPermissionCode(new Guid("49B8A403-6B54-4F7E-B64D-7387FD88C96E"));
            // With no codes the page writes an alert-and-close script and ends the response, so
            // nothing after this block runs for such users.
            if (m_ranges == null || m_ranges.Length == 0)
            {
                String strHint = "<script>alert('"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034316")+"');window.close();</script>";
                Response.Write(strHint);
                Response.End();
                return;
            }


			if(!IsPostBack )
			{
				// Also sets strSortSelect, notShowCol and m_statOnlyForDept as side effects, so it
				// must precede the title and column calculations below.
				m_dtSource = GetDataSource();

				// 解析schema文件
				XmlDocument objDoc=SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);

				// The schema comes from session under the Type request value. GetDataSource uses
				// the same key for its SQL parts, so both describe the same saved report.
				SchemaContentParser parser=new SchemaContentParser(objDoc,false);

				// 使用统计方式节点
				XmlNode nodeStatMode=parser.StatMode;

				// An empty result skips all rendering and leaves m_rows, m_cols and the scripts at
				// their defaults.
				if (m_dtSource.Rows.Count>0)
				{
					m_title=GetTitleRow(m_dtSource);
                    // Adds one for the sequence column. Example: 20 table columns with 2 hidden
                    // sort columns gives 20 + 1 - 2 = 19.
                    m_cols = m_dtSource.Columns.Count + 1 - this.notShowCol;
					
					m_alignSet=GetColAlignString(m_dtSource);

					// Stat mode "0" is a flat list: m_rows is the data count plus one for the
					// title, and no colouring script is produced. Any other value takes a grouping
					// path. int.Parse is reached only when m_statOnlyForDept is false and the user
					// has company permission, and it throws on non-numeric text.
					if (nodeStatMode.InnerText.Trim()=="0")			
					{
						m_rows = m_dtSource.Rows.Count + 1;
						m_javascript=GetJavascriptStringWithoutStat(m_dtSource);
					}
					else				// 需要统计
					{
						if (this.m_statOnlyForDept)
						{
							m_javascript=GetJavascriptStringStatForDept(m_dtSource);
						}
						else
						{
							// When no permission code resolves to a company or organization unit,
							// department grouping is used regardless of the stat mode.
							if (!IsCompanyPermission(m_ranges))
							{
								m_javascript=GetJavascriptStringStatForDept(m_dtSource);
							}
							else
							{
								string strStat=nodeStatMode.InnerText.Trim();
								m_statType=int.Parse(strStat);

								// 1 groups by company only, 2 by department, and 3 by company and
								// department together.
								switch(m_statType)
								{
									case 1:
										m_javascript=GetJavascriptStringStatForCompany(m_dtSource);
										break;
									case 2:
										m_javascript=GetJavascriptStringStatForDept(m_dtSource);
										break;
									case 3:
										m_javascript=GetJavascriptStringStat(m_dtSource);
										break;
									// Any other number leaves m_javascript empty while m_title,
									// m_cols and m_alignSet are already set, so the grid gets
									// headers but no rows.
									default:
										break;

								}
							} 
						}
					}

				}
				else
				{
					// Only script text is stored here; the markup decides where it runs. The
					// ledger setting below is still loaded.
					ltscript.Text="alert('"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034276")+"'); window.close();";
				}
                #region 账表参数设置
                string userfullname = WebUtils.GetCurrentUserName();
                User objUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userfullname);
                // The default ledger schema is looked up only for employee-type users, keyed by
                // the owner's ID and this page's type name.
                if (objUser.UserType == UserTypeEnum.Employee)
                {
                    string strUserID = objUser.Owner.ID.ToString();
                    LedgerSetup ledgersetup = new LedgerSetup();
                    string strSchema;
                    strSchema = ledgersetup.GetDefaultSchema(strUserID, typeof(EmployeeDetailInfoStat).ToString());
                    // JavaScriptStringEncode escapes quotes and backslashes so the stored schema
                    // can sit inside a double-quoted JavaScript literal.
                    this.ltblob.Text = " var blobString = \"" + System.Web.HttpUtility.JavaScriptStringEncode(strSchema) + "\";";
                }
                else
                {
                    // Other user types get an empty string, so blobString is declared in every
                    // case.
                    this.ltblob.Text = " var blobString = \"\";";
                }
                #endregion
                
			}
		}

        /// <summary>
        /// Returns true as soon as one non-empty code resolves to a unit of category Company or
        /// Organization. An empty array, or codes naming only other categories, give false. Each
        /// non-empty code costs one GetOrganizationalUnit call until a match is found.
        /// </summary>
        private bool IsCompanyPermission(string[] ranges)
        {
            bool bFlag = false;
            for (int i = 0; i < ranges.Length; i++)
            {
                string strCompCode = ranges[i];
                if (strCompCode != null && strCompCode != "")
                {
                    OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(BaseFramework.ID, strCompCode);
                    int intOrg = (int)org.Category;
                    if (intOrg == (int)OrgOfTypeEnum.Company || intOrg==(int)OrgOfTypeEnum.Organization)
                    {
                        bFlag = true;
                        break;
                    }
                }
            }
            return bFlag;
        }

		/// <summary>
		/// 需要进行统计
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringStat(System.Data.DataTable dt)
		{
			// Combined company-and-department grouping. It emits one rowdata/rowid pair per grid
			// entry, with RealRow counting data, subtotal and total entries alike, while data rows
			// keep their source position i + 1 as sequence number. Each sorted row is compared
			// with the previous one. A change of department or company first closes the previous
			// unit with a subtotal. A unit whose next row lies in one of its sub-units is pushed
			// onto list, so an aggregate total over its whole subtree can follow once the rows
			// leave that subtree.
			StringBuilder sb=new StringBuilder();
			// Collects one VBScript elseif branch per subtotal or total entry; data rows get none.
			// Each branch tests lRow = RealRow + 2, two above the entry's zero-based rowdata
			// index, so the two numberings must move together.
			StringBuilder sb_vbs=new StringBuilder();

			// Never empty here, because Page_Load calls this only when the table has rows. The
			// closing subtotal after the loop indexes the last row and depends on that.
			DataRow[] rows = GetDataRowForStat(dt, "comp&dept");
			int RealRow=0;	//记录真实的行数
			// Stack of open ancestor units, each entry 'code!comp' or 'code!dept'. An entry is
			// closed by appending '!hasUsed' instead of being removed, so indices stay valid
			// during the backward scans.
			ArrayList list=new ArrayList();
			for(int i=0; i<rows.Length; i++)
			{
				// The first row has no predecessor to compare with, so it is always a plain data
				// row.
				if(i == 0)			//首行需要添加
				{
					sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
					sb.Append((i+1).ToString()+"|");
					sb.Append(GetRowData(rows[i]));
					sb.Append("';");
					sb.Append("\n");
					sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
					sb.Append("\n");

					RealRow ++;
				}
				else
				{
					// DBNull codes become empty strings after ToString, so an empty department
					// code marks a row attached directly to a company.
					string lastDeptCode=rows[i-1]["DepartmentCode"].ToString().Trim();
					string DeptCode=rows[i]["DepartmentCode"].ToString().Trim();

					string lastCompCode=rows[i-1]["CompanyCode"].ToString().Trim();
					string CompCode=rows[i]["CompanyCode"].ToString().Trim();

					if(lastCompCode == CompCode)		//同一公司
					{
						if(lastDeptCode == DeptCode)		//如果同一部门
						{
							sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
							sb.Append((i+1).ToString()+"|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
							sb.Append("\n");

							RealRow ++;
						}
						else		//不同部门 –> 部门合计 -> 总合计
						{
							// The previous row had no department, so the company-level rows of
							// lastCompCode end here. The company is pushed for a later aggregate
							// total. Its '** ' subtotal counts only rows with a null
							// DepartmentCode, via GetUnitEmpCountForCompanySelf.
							if(lastDeptCode == null || lastDeptCode == "")		//公司合计
							{
								list.Add(lastCompCode+"!comp");

								//添加公司合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								// Subtotal text is built as: label, ten separators, the '** '
								// marker, unit name and head count, then the padding pipes from
								// GetSpaceStringForCompany.
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279")+GetHideSplitThread()+ "** "+GetUnitNameForCompany(lastCompCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompanySelf(dt,lastCompCode)+"" 
                                    +Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								// Subtotal entries share one background colour; company totals,
								// department totals and the grand total each use a different one.
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
							else if(IsSubUnit(lastDeptCode,DeptCode))
							{
								list.Add(lastDeptCode+"!dept");

								//添加部门合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								// GetUnitEmpCountForDept matches DepartmentCode exactly, so this
								// subtotal covers only the department's own rows and not its
								// sub-departments.
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ "* "+GetUnitNameForDept(lastDeptCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
							else				//添加部门合计
							{
								//添加部门合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								// A sibling or unrelated department: it gets a plain subtotal and
								// is not pushed. The scan below then closes the open ancestors
								// that do not contain the new department.
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ GetUnitNameForDept(lastDeptCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;

								if(list != null)
								{
									// Scanning from the end visits the innermost open unit first,
									// so nested totals come out deepest first. Example: list
									// ['01.02!dept', '01.02.05!dept'] and DeptCode '01.02.07'.
									// '01.02.05' is not a prefix of it, so its total is written
									// and marked; '01.02' is a prefix, so it stays open.
									for(int j=list.Count-1; j>=0; j--)
									{
										if(list[j].ToString().IndexOf("hasUsed") == -1)
										{
											// An entry has the form code!type, plus a third
											// '!hasUsed' part once closed; only the first two
											// parts are read.
											string hasUsed1=list[j].ToString().Split('!')[0];
											string hasUsed2=list[j].ToString().Split('!')[1];

											if(!IsSubUnit(hasUsed1,DeptCode))
											{
												//添加合计
												sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
												sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034278") + GetHideSplitThread());
												if(hasUsed2 == "comp")		//判断是公司还是部门单位合计
												{
													// Totals use GetUnitEmpAmountForCompany or
													// GetUnitEmpAmountForDept. Both match with LIKE
													// code%, so they include every descendant unit, and
													// they count distinct EM_ID values unless IsReStat
													// is "1".
													sb.Append(GetUnitNameForCompany(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForCompany(dt,hasUsed1)+""
                                                        + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
												}
												else
												{
													sb.Append(GetUnitNameForDept(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForDept(dt,hasUsed1)+""
                                                        + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
												}
												sb.Append("\n");
												sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
												sb.Append("\n");
												
												sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
												sb_vbs.Append("\n");
												sb_vbs.Append("strMsg = GetRowData(lRow -1)");
												sb_vbs.Append("\n");
												if(hasUsed2 == "comp")		//按颜色做个标记
												{
													sb_vbs.Append("clrBack = RGB(208,247,215)");
												}
												else
												{
													sb_vbs.Append("clrBack = RGB(196,230,227)");
												}
												sb_vbs.Append("\n");
												RealRow ++;
												
												// Marking keeps the entry in place; later scans skip
												// it through the hasUsed test.
												list[j] = list[j].ToString()+"!hasUsed";
											}
										}
									}
								}
							}

							// After any subtotal and totals, the current row itself follows as a
							// data row.
							sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
							sb.Append((i+1).ToString()+"|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
							sb.Append("\n");
							RealRow ++;
						}
					}
					else		//不同公司 –> 公司合计 -> 总合计
					{
						// The company changed to one of the previous company's sub-companies, e.g.
						// '01' to '01.03'. Nothing outside the previous company is closed in this
						// case.
						if(IsSubUnit(lastCompCode,CompCode))		//不需要添加公司下面到总合计部分（公司下属公司数）
						{
							//后一条的公司编码是前一条记录的公司下属，所以无需添加公司下属到总合计之间的部分
							if(lastDeptCode != null && lastDeptCode !="")		//只有选择部门合计的时候需要
							{
								//添加部门合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ GetUnitNameForDept(lastDeptCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
							else		//添加公司合计
							{
								// The previous row was company-level: push the company and write
								// its '** ' subtotal of department-less rows.
								list.Add(lastCompCode+"!comp");

								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ "** "+GetUnitNameForCompany(lastCompCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompanySelf(dt,lastCompCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
						}
						else			//需要递归父项，直到与当前公司是兄弟公司后终止
						{
							// The company changed to a unit outside the previous company's
							// subtree. A company-level previous row is counted with
							// GetUnitEmpCountForCompany, which matches the company code exactly
							// but ignores DepartmentCode, unlike the Self variant used above.
							if(lastDeptCode == null || lastDeptCode == "")		//添加公司合计
							{
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ GetUnitNameForCompany(lastCompCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompany(dt,lastCompCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");

								RealRow ++;
							}
							else		//添加部门合计
							{
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ GetUnitNameForDept(lastDeptCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}

							// Closes every open entry whose code is not a dotted prefix of the new
							// company code. Department entries are tested against CompCode here
							// too.
							if(list != null)
							{
								for(int j=list.Count-1; j>=0; j--)
								{
									if(list[j].ToString().IndexOf("hasUsed") == -1)
									{
										string hasUsed1=list[j].ToString().Split('!')[0];
										string hasUsed2=list[j].ToString().Split('!')[1];

										if(!IsSubUnit(hasUsed1,CompCode))
										{
											//添加合计
											sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
											sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034278") + GetHideSplitThread());
											if(hasUsed2 == "comp")		//判断是公司还是部门单位合计
											{
												sb.Append(GetUnitNameForCompany(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForCompany(dt,hasUsed1)+""
                                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
											}
											else
											{
												sb.Append(GetUnitNameForDept(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForDept(dt,hasUsed1)+""
                                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
											}
											sb.Append("\n");
											sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
											sb.Append("\n");
											
											sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
											sb_vbs.Append("\n");
											sb_vbs.Append("strMsg = GetRowData(lRow -1)");
											sb_vbs.Append("\n");
											if(hasUsed2 == "comp")		//按颜色做个标记
											{
												sb_vbs.Append("clrBack = RGB(208,247,215)");
											}
											else
											{
												sb_vbs.Append("clrBack = RGB(196,230,227)");
											}
											sb_vbs.Append("\n");
											RealRow ++;

											list[j] = list[j].ToString()+"!hasUsed";
										}
									}
								}
							}
						}

						sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
						sb.Append((i+1).ToString()+"|");
						sb.Append(GetRowData(rows[i]));
						sb.Append("';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
						sb.Append("\n");
						RealRow ++;
					}
				}
			}

			// The last sorted row still belongs to an open unit. Its codes decide whether the
			// closing subtotal is a department subtotal or, when there is no department, a company
			// subtotal.
			string lastCompCode1=rows[rows.Length-1]["CompanyCode"].ToString().Trim();
			string lastDeptCode1=rows[rows.Length-1]["DepartmentCode"].ToString().Trim();
			
			//数据集最后一行添加小计
			sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
			sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread());
			if(lastDeptCode1 != null && lastDeptCode1 !="")		//部门小计
			{
				sb.Append(GetUnitNameForDept(lastDeptCode1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode1)+""
                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
			}
			else			//显示公司小计
			{
				// A closing company subtotal counts by exact CompanyCode, including rows that have
				// a department.
				sb.Append("** "+GetUnitNameForCompany(lastCompCode1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompany(dt,lastCompCode1)+""
                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
			}
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
			sb.Append("\n");

			sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
			sb_vbs.Append("\n");
			sb_vbs.Append("strMsg = GetRowData(lRow -1)");
			sb_vbs.Append("\n");
			sb_vbs.Append("clrBack = RGB(223,234,225)");
			sb_vbs.Append("\n");
			RealRow ++;

			if(list != null)
			{
				// Every entry still open is closed without a prefix test, innermost first, so each
				// pushed unit receives exactly one aggregate total per report.
				for(int j=list.Count-1; j>=0; j--)
				{
					if(list[j].ToString().IndexOf("hasUsed") == -1)
					{
						string hasUsed1=list[j].ToString().Split('!')[0];
						string hasUsed2=list[j].ToString().Split('!')[1];

						//添加合计
						sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
						sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034278") + GetHideSplitThread());
						if(hasUsed2 == "comp")				//判断是公司还是部门单位合计
						{
							sb.Append(GetUnitNameForCompany(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForCompany(dt,hasUsed1)+""
                                + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
						}
						else
						{
							sb.Append(GetUnitNameForDept(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForDept(dt,hasUsed1)+""
                                + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
						}
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
						sb.Append("\n");
						
						sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
						sb_vbs.Append("\n");
						sb_vbs.Append("strMsg = GetRowData(lRow -1)");
						sb_vbs.Append("\n");
						if(hasUsed2 == "comp")					//按颜色做个标记
						{
							sb_vbs.Append("clrBack = RGB(208,247,215)");
						}
						else
						{
							sb_vbs.Append("clrBack = RGB(196,230,227)");
						}
						sb_vbs.Append("\n");
						RealRow ++;

						list[j] = list[j].ToString()+"!hasUsed";
					}
				}
			}

			//添加总计
			sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
			// The grand total counts qualifying rows over the whole table. Unlike unit totals it
			// ignores IsReStat and is never deduplicated by EM_ID, and in this method no padding
			// pipes follow it.
			sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("总计", "009020034281") + GetHideSplitThread());
            sb.Append(GetAllStatEmpCount(dt) + "" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277") + "|");
            sb.Append("';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
			sb.Append("\n");

			sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
			sb_vbs.Append("\n");
			sb_vbs.Append("strMsg = GetRowData(lRow -1)");
			sb_vbs.Append("\n");
			sb_vbs.Append("clrBack = RGB(250,249,225)");
			sb_vbs.Append("\n");
			RealRow ++;

			// One extra row for the title, as in flat mode.
			m_rows=RealRow+1;
			m_vbscript=sb_vbs.ToString();
			return sb.ToString();
		}

		/// <summary>
		/// 以部门为统计维度
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringStatForDept(System.Data.DataTable dt)
		{
			// Department grouping, with the same walk, row layout and colouring branches as
			// GetJavascriptStringStat. Here list holds bare department codes and only departments
			// are pushed, so every aggregate total is a department total. Company-level rows still
			// get company subtotals when they end. At least one row is required, because the
			// closing subtotal reads the last one.
			StringBuilder sb=new StringBuilder();
			StringBuilder sb_vbs=new StringBuilder();

			// Any statisticType other than "comp" sorts by company order code, then department
			// order code.
			DataRow[] rows = GetDataRowForStat(dt, "dept");
			int RealRow=0;	//记录真实的行数
			ArrayList list=new ArrayList();
			for(int i=0; i<rows.Length; i++)
			{
				if(i == 0)			//首行需要添加
				{
					sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
					sb.Append((i+1).ToString()+"|");
					sb.Append(GetRowData(rows[i]));
					sb.Append("';");
					sb.Append("\n");
					sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
					sb.Append("\n");

					RealRow ++;
				}
				else
				{
					string lastDeptCode=rows[i-1]["DepartmentCode"].ToString().Trim();
					string DeptCode=rows[i]["DepartmentCode"].ToString().Trim();

					string lastCompCode=rows[i-1]["CompanyCode"].ToString().Trim();
					string CompCode=rows[i]["CompanyCode"].ToString().Trim();

					if(lastCompCode == CompCode)		//同一公司
					{
						if(lastDeptCode == DeptCode)		//如果同一部门
						{
							sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
							sb.Append((i+1).ToString()+"|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
							sb.Append("\n");

							RealRow ++;
						}
						else		//不同部门 –> 部门合计 -> 总合计
						{
							// Unlike the combined mode, the company is not pushed here, so
							// companies never receive aggregate totals in this mode.
							if(lastDeptCode == null || lastDeptCode == "")		//公司合计
							{
								//添加公司合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279")+GetHideSplitThread()+ "** "+GetUnitNameForCompany(lastCompCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompanySelf(dt,lastCompCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
							else if(IsSubUnit(lastDeptCode,DeptCode))
							{
								// Stored without a type suffix; the scans treat every entry as a
								// department.
								list.Add(lastDeptCode);

								//添加部门合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ "* "+GetUnitNameForDept(lastDeptCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
							else				//添加部门合计
							{
								//添加部门合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ GetUnitNameForDept(lastDeptCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;

								if(list != null)
								{
									for(int j=list.Count-1; j>=0; j--)
									{
										if(list[j].ToString().IndexOf("hasUsed") == -1)
										{
											// A closed entry reads 'code!hasUsed', which the
											// IndexOf test above filters out; open entries are the
											// bare code.
											string hasUsed1=list[j].ToString();

											if(!IsSubUnit(hasUsed1,DeptCode))
											{
												//添加合计
												sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
												sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034278") + GetHideSplitThread());
												sb.Append(GetUnitNameForDept(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForDept(dt,hasUsed1)+""
                                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
												sb.Append("\n");
												sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
												sb.Append("\n");
												
												sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
												sb_vbs.Append("\n");
												sb_vbs.Append("strMsg = GetRowData(lRow -1)");
												sb_vbs.Append("\n");
												sb_vbs.Append("clrBack = RGB(196,230,227)");
												sb_vbs.Append("\n");
												RealRow ++;
												
												list[j] = list[j].ToString()+"!hasUsed";
											}
										}
									}
								}
							}

							sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
							sb.Append((i+1).ToString()+"|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
							sb.Append("\n");
							RealRow ++;
						}
					}
					else		//不同公司 –> 公司合计 -> 总合计
					{
						if(IsSubUnit(lastCompCode,CompCode))		//不需要添加公司下面到总合计部分（公司下属公司数）
						{
							//后一条的公司编码是前一条记录的公司下属，所以无需添加公司下属到总合计之间的部分
							if(lastDeptCode != null && lastDeptCode !="")		//只有选择部门合计的时候需要
							{
								//添加部门合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ GetUnitNameForDept(lastDeptCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
							else		//添加公司合计
							{
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ "** "+GetUnitNameForCompany(lastCompCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompanySelf(dt,lastCompCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
						}
						else			//需要递归父项，直到与当前公司是兄弟公司后终止
						{
							if(lastDeptCode == null || lastDeptCode == "")		//添加公司合计
							{
								//添加公司合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ GetUnitNameForCompany(lastCompCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompany(dt,lastCompCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");

								RealRow ++;
							}
							else		//添加部门合计
							{
								//添加部门合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ GetUnitNameForDept(lastDeptCode,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}

							if(list != null)
							{
								for(int j=list.Count-1; j>=0; j--)
								{
									if(list[j].ToString().IndexOf("hasUsed") == -1)
									{
										string hasUsed1=list[j].ToString();

										// Department codes are compared with the new company code,
										// so an open department survives a company change only if
										// its code is a dotted prefix of CompCode.
										if(!IsSubUnit(hasUsed1,CompCode))
										{
											//添加合计
											sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
											sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034278") + GetHideSplitThread());
											sb.Append(GetUnitNameForDept(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForDept(dt,hasUsed1)+""
                                                + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
											sb.Append("\n");
											sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
											sb.Append("\n");
											
											sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
											sb_vbs.Append("\n");
											sb_vbs.Append("strMsg = GetRowData(lRow -1)");
											sb_vbs.Append("\n");
											sb_vbs.Append("clrBack = RGB(196,230,227)");
											sb_vbs.Append("\n");
											RealRow ++;

											list[j] = list[j].ToString()+"!hasUsed";
										}
									}
								}
							}
						}

						sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
						sb.Append((i+1).ToString()+"|");
						sb.Append(GetRowData(rows[i]));
						sb.Append("';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
						sb.Append("\n");
						RealRow ++;
					}
				}
			}

			string lastCompCode1=rows[rows.Length-1]["CompanyCode"].ToString().Trim();
			string lastDeptCode1=rows[rows.Length-1]["DepartmentCode"].ToString().Trim();
			
			//数据集最后一行添加小计
			sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
			sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread());
			if(lastDeptCode1 != null && lastDeptCode1 !="")		//部门小计
			{
				sb.Append(GetUnitNameForDept(lastDeptCode1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForDept(dt,lastDeptCode1)+""
                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
			}
			else			//显示公司小计
			{
				sb.Append("** "+GetUnitNameForCompany(lastCompCode1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompany(dt,lastCompCode1)+""
                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
			}
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
			sb.Append("\n");

			sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
			sb_vbs.Append("\n");
			sb_vbs.Append("strMsg = GetRowData(lRow -1)");
			sb_vbs.Append("\n");
			sb_vbs.Append("clrBack = RGB(223,234,225)");
			sb_vbs.Append("\n");
			RealRow ++;

			// Flushes the remaining open departments, innermost first, before the grand total.
			if(list != null)
			{
				for(int j=list.Count-1; j>=0; j--)
				{
					string hasUsed1=list[j].ToString();

					if(hasUsed1.IndexOf("hasUsed") == -1)
					{
						//添加合计
						sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
						sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034278") + GetHideSplitThread());
						sb.Append(GetUnitNameForDept(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForDept(dt,hasUsed1)+""
                            + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277")+"|" + GetSpaceStringForCompany(dt) + "';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
						sb.Append("\n");
						
						sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
						sb_vbs.Append("\n");
						sb_vbs.Append("strMsg = GetRowData(lRow -1)");
						sb_vbs.Append("\n");
						sb_vbs.Append("clrBack = RGB(196,230,227)");
						sb_vbs.Append("\n");
						RealRow ++;

						list[j] = list[j].ToString()+"!hasUsed";
					}
				}
			}

			//添加总计
			sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
			sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("总计", "009020034281") + GetHideSplitThread());
            sb.Append(GetAllStatEmpCount(dt) + "" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277") + "|");
            sb.Append("';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
			sb.Append("\n");

			sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
			sb_vbs.Append("\n");
			sb_vbs.Append("strMsg = GetRowData(lRow -1)");
			sb_vbs.Append("\n");
			sb_vbs.Append("clrBack = RGB(250,249,225)");
			sb_vbs.Append("\n");
			RealRow ++;

			m_rows=RealRow+1;
			m_vbscript=sb_vbs.ToString();

			return sb.ToString();
		}

		/// <summary>
		/// 以公司为统计维度
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringStatForCompany(System.Data.DataTable dt)
		{
			// Company-only grouping: rows are sorted by company order code alone, and departments
			// are ignored. A company whose next row belongs to a sub-company is pushed and gets a
			// '** ' subtotal. Any other company change writes a plain subtotal and closes the
			// pushed companies that do not contain the new code. Subtotals here count by exact
			// CompanyCode, department rows included; totals count the whole subtree.
			StringBuilder sb=new StringBuilder();
			StringBuilder sb_vbs=new StringBuilder();

			DataRow[] rows = GetDataRowForStat(dt, "comp");
			int RealRow=0;	//记录真实的行数
			ArrayList list=new ArrayList();
			for(int i=0; i<rows.Length; i++)
			{
				if(i == 0)			//首行需要添加
				{
					sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
					sb.Append((i+1).ToString()+"|");
					sb.Append(GetRowData(rows[i]));
					sb.Append("';");
					sb.Append("\n");
					sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
					sb.Append("\n");

					RealRow ++;
				}
				else
				{
					if(rows[i-1]["CompanyCode"] == null || rows[i]["CompanyCode"] == null)
					{
						sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
						sb.Append((i+1).ToString()+"|");
						sb.Append(GetRowData(rows[i]));
						sb.Append("';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
						sb.Append("\n");

						RealRow ++;
					}
					else
					{
						string lastCompCode=rows[i-1]["CompanyCode"].ToString().Trim();
						string CompCode=rows[i]["CompanyCode"].ToString().Trim();

						if(CompCode == lastCompCode)		//同一公司
						{
							sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
							sb.Append((i+1).ToString()+"|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
							sb.Append("\n");

							RealRow ++;
						}
						else		//不同公司 –> 公司合计 -> 总合计
						{
							// The name is read from the first table row carrying lastCompCode; an
							// unknown code yields an empty name.
							string CompNameTemp=GetUnitNameForCompany(lastCompCode,dt);
							if(IsSubUnit(lastCompCode,CompCode))
							{
								list.Add(lastCompCode);

								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ "** "+CompNameTemp+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompany(dt,lastCompCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277") + "|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;
							}
							else
							{
								//公司合计
								sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
								sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+ CompNameTemp+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompany(dt,lastCompCode)+""
                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277") + "|" + GetSpaceStringForCompany(dt) + "';");
								sb.Append("\n");
								sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
								sb.Append("\n");
								
								sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
								sb_vbs.Append("\n");
								sb_vbs.Append("strMsg = GetRowData(lRow -1)");
								sb_vbs.Append("\n");
								sb_vbs.Append("clrBack = RGB(223,234,225)");
								sb_vbs.Append("\n");
								RealRow ++;

								if(list != null)
								{
									for(int j=list.Count-1; j>=0; j--)
									{
										string hasUsed1=list[j].ToString();

										if(hasUsed1.IndexOf("hasUsed") == -1)
										{
											// Example: list ['01', '01.02'] and CompCode '01.05'.
											// '01.02' is closed with a total, while '01' stays
											// open because '01.' prefixes '01.05'.
											if(!IsSubUnit(hasUsed1,CompCode))
											{
												//添加合计
												sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
												sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034278") + GetHideSplitThread());
												sb.Append(GetUnitNameForCompany(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForCompany(dt,hasUsed1)+""
                                                    + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277") + "|" + GetSpaceStringForCompany(dt) + "';");
												sb.Append("\n");
												sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
												sb.Append("\n");
												
												sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
												sb_vbs.Append("\n");
												sb_vbs.Append("strMsg = GetRowData(lRow -1)");
												sb_vbs.Append("\n");
												sb_vbs.Append("clrBack = RGB(208,247,215)");
												sb_vbs.Append("\n");
												RealRow ++;

												list[j] = list[j].ToString()+"!hasUsed";
											}
										}
									}
								}
							}

							sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
							sb.Append((i+1).ToString()+"|");
							sb.Append(GetRowData(rows[i]));
							sb.Append("';");
							sb.Append("\n");
							sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
							sb.Append("\n");
							RealRow ++;
						}
					}
				}
			}

			// Closing subtotal for the last company in sort order.
			string lastCompCode1=rows[rows.Length-1]["CompanyCode"].ToString().Trim();

			//数据集最后一行添加小计
			sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
			sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("小计", "009020034279") + GetHideSplitThread()+GetUnitNameForCompany(lastCompCode1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpCountForCompany(dt,lastCompCode1)+""
                + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277") +"|"+ GetSpaceStringForCompany(dt) + "';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
			sb.Append("\n");

			sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
			sb_vbs.Append("\n");
			sb_vbs.Append("strMsg = GetRowData(lRow -1)");
			sb_vbs.Append("\n");
			sb_vbs.Append("clrBack = RGB(223,234,225)");
			sb_vbs.Append("\n");
			RealRow ++;

			if(list != null)
			{
				for(int j=list.Count-1; j>=0; j--)
				{
					string hasUsed1=list[j].ToString();

					if(hasUsed1.IndexOf("hasUsed") == -1)
					{
						//添加合计
						sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
						sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034278") + GetHideSplitThread());
						sb.Append(GetUnitNameForCompany(hasUsed1,dt)+Kingdee.ERP.HRMS.Common.HRResource.GetResource("人数：", "009020034280")+GetUnitEmpAmountForCompany(dt,hasUsed1)+""
                            + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277") + "|" + GetSpaceStringForCompany(dt) + "';");
						sb.Append("\n");
						sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
						sb.Append("\n");
						
						sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
						sb_vbs.Append("\n");
						sb_vbs.Append("strMsg = GetRowData(lRow -1)");
						sb_vbs.Append("\n");
						sb_vbs.Append("clrBack = RGB(208,247,215)");
						sb_vbs.Append("\n");
						RealRow ++;

						list[j] = list[j].ToString()+"!hasUsed";
					}
				}
			}

			//添加总计
			sb.Append("document.dict.rowdata[" + RealRow.ToString() + "] = '");
			sb.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("总计", "009020034281") + GetHideSplitThread());
            // Unlike the other two generators, this grand total is followed by the padding pipes.
            sb.Append(GetAllStatEmpCount(dt) + "" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("人", "009020034277") + "|" + GetSpaceStringForCompany(dt) + "';");
			sb.Append("\n");
			sb.Append("document.dict.rowid[" + RealRow.ToString() + "] = " + RealRow.ToString() + ";");
			sb.Append("\n");

			sb_vbs.Append("elseif (lRow = " + (RealRow+2).ToString() + ") then");
			sb_vbs.Append("\n");
			sb_vbs.Append("strMsg = GetRowData(lRow -1)");
			sb_vbs.Append("\n");
			sb_vbs.Append("clrBack = RGB(250,249,225)");
			sb_vbs.Append("\n");
			RealRow ++;

			m_rows=RealRow+1;
			m_vbscript=sb_vbs.ToString();
			return sb.ToString();
		}

		/// <summary>
		/// Ten separators put a subtotal's label in the first field and the unit text in the
		/// eleventh. On data rows that field holds table column 9, the localized company-name
		/// alias, when none of the leading columns is hidden.
		/// </summary>
		private string GetHideSplitThread()
		{
			return "||||||||||";
		}

		/// <summary>
		/// Reads the column whose name is the localized company caption. That column exists only
		/// because GetDataSource aliases CompanyName with the same resource key, so the two keys
		/// must stay identical. Returns "" when no row has the code.
		/// </summary>
		private string GetUnitNameForCompany(string code, System.Data.DataTable dt)
		{
			string ExpStr="CompanyCode = '"+code+"'";
			DataRow[] rows = dt.Select(ExpStr);

			if(rows.Length>0)
				return rows[0][Kingdee.ERP.HRMS.Common.HRResource.GetResource("公司",  "009020034282")].ToString();
			else
				return "";
		}

		/// <summary>
		/// Department counterpart, reading the column aliased from DepartmentName with the
		/// localized department caption.
		/// </summary>
		private string GetUnitNameForDept(string code, System.Data.DataTable dt)
		{
			string ExpStr="DepartmentCode = '"+code+"'";
			DataRow[] rows = dt.Select(ExpStr);

			if(rows.Length>0)
				return rows[0][Kingdee.ERP.HRMS.Common.HRResource.GetResource("部门", "009020033821")].ToString();
			else
				return "";
		}

		/// <summary>
		/// Counts dot-separated segments: '01.02.03' gives 3, and an empty string gives 1.
		/// </summary>
		private int GetCodeLevel(string code)
		{
			string[] results=code.Split('.');
			return results.Length;
		}
        
		private int GetAllStatEmpCount(System.Data.DataTable dt)
		{
            // A row counts when EM_ID is not empty and the row is primary or counted in its unit.
            // Each row counts once, so an employee with two such rows adds 2.
            string ExpStr = "EM_ID <> ''" + " AND (IsPrimary = 1 Or IsInCountOfUnit = 1)";
			DataRow[] rows = dt.Select(ExpStr);
			return rows.Length;
		}

		private int GetUnitEmpAmountForCompany(System.Data.DataTable dt, string code)
		{
			// LIKE 'code%' takes the company and every code that starts with it. Example: one
			// employee with a primary row in '01' and a counted row in '01.02' gives 2 when
			// IsReStat is "1", otherwise 1.
			string ExpStr="CompanyCode LIKE '"+code+"%'";
			ExpStr+=   " AND EM_ID <> ''"+ " AND (IsPrimary = 1 Or IsInCountOfUnit = 1)";
			DataRow[] rows = dt.Select(ExpStr);
            if (IsReStat == "1")
                return rows.Length;
            ArrayList list = new ArrayList();
            for (int i = 0; i < rows.Length; i++)
            {
                // EM_ID text is the deduplication key; ArrayList.Contains makes this quadratic in
                // the number of matching rows.
                string temp = rows[i]["EM_ID"].ToString();
                if (!list.Contains(temp))
                    list.Add(temp);
            }
            return list.Count;
		}

		private int GetUnitEmpAmountForDept(System.Data.DataTable dt, string code)
		{
			// Subtree total for departments, with the same row filter and counting rule as the
			// company version.
			string ExpStr="DepartmentCode LIKE '"+code+"%'";
			ExpStr+=   " AND EM_ID <> ''"+ " AND (IsPrimary = 1 Or IsInCountOfUnit = 1)";
			DataRow[] rows = dt.Select(ExpStr);
            if (IsReStat == "1")
                return rows.Length;
            ArrayList list = new ArrayList();
            for (int i = 0; i < rows.Length; i++)
            {
                string temp = rows[i]["EM_ID"].ToString();
                if (!list.Contains(temp))
                    list.Add(temp);
            }
            return list.Count;
		}

		private int GetUnitEmpCountForCompany(System.Data.DataTable dt, string code)
		{
			// Exact CompanyCode match with no DepartmentCode filter, so the company's department
			// rows are included. Rows are not deduplicated and IsReStat is not consulted.
			string ExpStr="CompanyCode = '"+code+"'";
			ExpStr+=   " AND EM_ID <> ''"+ " AND (IsPrimary = 1 Or IsInCountOfUnit = 1)";
			DataRow[] rows = dt.Select(ExpStr);
			return rows.Length;
		}

		private int GetUnitEmpCountForDept(System.Data.DataTable dt, string code)
		{
			// Exact department match; every qualifying row counts, without deduplication.
			string ExpStr="DepartmentCode = '"+code+"'";
			ExpStr+=   " AND EM_ID <> ''"+ " AND (IsPrimary = 1 Or IsInCountOfUnit = 1)";
			DataRow[] rows = dt.Select(ExpStr);
			return rows.Length;
		}

        //只统计职员不同时统计编码相同的子公司
        private int GetUnitEmpCountForCompanySelf(System.Data.DataTable dt, string code)
        {
            // Counts only rows attached to the company itself, whose DepartmentCode is null,
            // deduplicated by EM_ID unless IsReStat is "1". Sub-companies are excluded because the
            // code is matched exactly.
            string ExpStr = "CompanyCode = '" + code + "'";
            ExpStr += " AND EM_ID <> ''" + " AND (IsPrimary = 1 Or IsInCountOfUnit = 1) AND DepartmentCode is null";
            DataRow[] rows = dt.Select(ExpStr);
            if (IsReStat == "1")
                return rows.Length;
            ArrayList list = new ArrayList();
            for (int i = 0; i < rows.Length; i++)
            {
                string temp = rows[i]["EM_ID"].ToString();
                if (!list.Contains(temp))
                    list.Add(temp);
            }
            return list.Count;
        }
        
        //获取需要统计的数据集，并按不同条件排列
		private DataRow[] GetDataRowForStat(System.Data.DataTable dt, string statisticType)
		{
			// The "1 = 1" filter keeps every row, so only the order varies. The generators group
			// by CompanyCode and DepartmentCode, so they depend on these order codes keeping each
			// unit's rows together and placing a parent before its sub-units.
			string ExpStr="1 = 1";
			string OrderStr="";

			DataRow[] rows;
			switch (statisticType)
			{
                case "comp":
                    OrderStr = "CompanyOrderCode ASC";
                    break;
				default:
                    OrderStr = "CompanyOrderCode,DepartmentOrderCode ASC";
					break;
			}
			
			rows = dt.Select(ExpStr, OrderStr);
			
			return rows;
		}

		//需要在统计的数据集中显示若干个“|”标识符
		private string GetSpaceStringForCompany(System.Data.DataTable dt)
		{
			// One pipe per table column beyond five: 12 columns give 7 pipes, and five or fewer
			// give an empty string.
			string resultStr="";
            for (int i = 0; i < dt.Columns.Count - 5; i++)
			{
				resultStr+="|";
			}
			return resultStr;
		}
        
		//判断是否为子公司
		private bool IsSubUnit(string code, string nextCode)
		{
            // True only when nextCode starts with code plus a dot: ('01', '01.03') is true, while
            // ('01', '010') and ('01', '01') are false.
            string tt = code + ".";
            return nextCode.StartsWith(tt);
		}

		//判断是否与某项为兄弟级单位
		private bool IsEqualLevelUnit(string code, string nextCode)
		{
			// Compares both codes with their last five characters removed: '01.00001' and
			// '01.00002' both become '01.' and match. A code shorter than five characters makes
			// String.Remove throw ArgumentOutOfRangeException.
			if(code.Remove(code.Length - 5, 5) == nextCode.Remove(nextCode.Length - 5, 5))
				return true;
			else
				return false;
		}

		/// <summary>
		/// 不需要进行统计
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetJavascriptStringWithoutStat(System.Data.DataTable dt)
		{
			// Flat listing: one rowdata/rowid pair per table row with sequence number i + 1 and no
			// subtotal entries. Only the row count comes from dt; the cells come from
			// GetRowData(int), which reads m_dtSource, so dt must be that same table.
			StringBuilder sb=new StringBuilder();
			for (int i=0; i<dt.Rows.Count; i++)
			{
				sb.Append("document.dict.rowdata[" + i.ToString() + "] = '");
				sb.Append((i+1).ToString()+"|");
				sb.Append(GetRowData(i));
				sb.Append("';");
				sb.Append("\n");
				sb.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
				sb.Append("\n");
			}
			return sb.ToString();
		}

		/// <summary>
		/// 获得列对齐方式
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetColAlignString(System.Data.DataTable dt)
		{
			// One centre-alignment line for each column from 1 to Columns.Count + 1 - notShowCol,
			// the bound used for m_cols, so the sequence column is covered too. Each line starts
			// with a bare '.col(', so the page script has to supply the object it applies to.
			StringBuilder sb=new StringBuilder();
            for (int i = 1; i <= dt.Columns.Count + 1 - this.notShowCol; i++)
			{
				sb.Append(".col("+i.ToString()+").Align = E_LDG_AlignCenter");
				sb.Append("\n");
			}
			return sb.ToString();
		}

		/// <summary>
		/// 根据一行数据，构造DFT中所需要的的数据行
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		private string GetRowData(DataRow row)
		{
			// Builds one data row for the grouping generators: visible cell values joined by '|'
			// with a trailing '|'. The row tag is worked out first. A null TempTransferType with a
			// null or zero IsPrimary gives 1, a TempTransferType of 1 gives 2, any other non-null
			// value gives 3, and a primary row with no transfer gives 0.
			string rowdata="";
			int intTempTransformType = 0;
			if (row["TempTransferType"].Equals(System.DBNull.Value))
			{
				if (row["IsPrimary"].Equals(System.DBNull.Value) || System.Convert.ToInt32(row["IsPrimary"]) == 0)
					intTempTransformType = 1;//兼职
			}
			else if (System.Convert.ToInt32(row["TempTransferType"]) == 1)
				intTempTransformType = 2;//借调调入
			else
				intTempTransformType = 3;//借调调出

			
			for(int i=0; i<row.Table.Columns.Count;i++)
			{

                // Hidden sort columns are skipped by a case-insensitive substring test.
                // GetTitleRow must skip the same columns for headers and cells to line up.
                if (this.strSortSelect.ToUpper().IndexOf(row.Table.Columns[i].ColumnName.ToUpper()) < 0)
				{
					object objValue=row[i];
					
					// Dates are rendered in the current culture's short date form. Other values
					// are trimmed text, with DBNull giving an empty string.
					if( objValue.GetType().ToString() =="System.DateTime" )
					{
						DateTime dtValue=(DateTime)objValue;
						rowdata=rowdata+dtValue.ToShortDateString();
					}
					else
					{
						string szValue=objValue.ToString().Trim();
						string strName = "姓名";
                        // Chooses the name-column caption for the UI culture; cultures not listed
                        // keep the default caption.
                        switch (this.CultureName.ToLower())
                        {
                            case "zh-cht":
                            case "zh-chs":
                                strName = "姓名";
                                break;
                            case "en":
                                strName = "name";
                                break;
                            default:
                                break;
                        }
                        // The comparison is case-insensitive here, and the bracketed tag is
                        // appended to that single column only.
                        if (row.Table.Columns[i].ColumnName.ToLower() == strName)
						{
							switch (intTempTransformType)
							{
								case 1:
									szValue = szValue + "[" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("兼职",  "009020034594") + "]";
									break;
								case 2:
									szValue = szValue +  "[" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("借调调入",  "009020034597") + "]";
									break;
								case 3:
									szValue = szValue + "[" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("借调调出",  "009020034598") + "]";
									break;
							}
						}
						
						//去掉换行符，避免报表无法显示
						if (szValue.IndexOf("\n") != -1)
						{
							// Line breaks are dropped rather than escaped, so each value stays on
							// one line in the grid.
							szValue = szValue.Replace("\n", "");
						}
						if (szValue.IndexOf("\r") != -1)
						{
							szValue = szValue.Replace("\r", "");
						}

						rowdata=rowdata+szValue;
					}
					rowdata=rowdata+"|";
				}
			}
			// The whole row is JavaScript-string-encoded so it fits inside the single-quoted
			// rowdata literal. Pipes are not escaped, so a '|' inside a value produces an extra
			// cell.
			return System.Web.HttpUtility.JavaScriptStringEncode(rowdata);
		}

		/// <summary>
		/// 根据数据集结果，构造DFT中所需要的的数据行
		/// </summary>
		/// <param name="nRow"></param>
		/// <returns></returns>
		private string GetRowData(int nRow)
		{
			// Flat-mode counterpart that reads row nRow of m_dtSource by column position. Columns
			// 6 and 8 are IsPrimary and TempTransferType from the fixed prefix that GetDataSource
			// places first, so that prefix order must not change. The tag found at column 8 is
			// kept in sztemp and appended when the name column is reached, which works because
			// user-chosen columns come after the prefix.
			string rowdata="";
            string strName = "姓名";
            switch (this.CultureName.ToLower())
            {
                case "zh-cht":
                case "zh-chs":
                    strName = "姓名";
                    break;
                case "en":
                    strName = "name";
                    break;
                default:
                    break;
            }
			string sztemp = string.Empty;
			bool isTemp=false;
			for(int i=0; i<m_dtSource.Columns.Count;i++)
			{
                if (this.strSortSelect.ToUpper().IndexOf(m_dtSource.Columns[i].ColumnName.ToUpper()) < 0)
				{
					object objValue=m_dtSource.Rows[nRow][i];
					string columnName=m_dtSource.Columns[i].ColumnName;
					if( objValue.GetType().ToString() =="System.DateTime" )
					{
						DateTime dtValue=(DateTime)objValue;
						rowdata=rowdata+dtValue.ToShortDateString();
					}
					else
					{
						string szValue=string.Empty;
						if(!objValue.Equals(System.DBNull.Value))
						{
							szValue = objValue.ToString().Trim();
						}
						// Column 6 goes through bool.Parse, so it must hold boolean text such as
						// 'True' or 'False'; null or empty counts as not primary.
						if (i==6 && ( objValue.Equals(System.DBNull.Value) || szValue == string.Empty || !bool.Parse(szValue) ) )
						{
							isTemp = false;
						}
						else if(i==6)
						{
							isTemp = true;
						}
						// A null TempTransferType on a non-primary row tags part-time, "1" tags
						// transferred in, and "0" tags transferred out. Other values leave no tag,
						// whereas the DataRow overload treats any non-1 value as transferred out.
						if(i==8 && columnName.ToLower() == "temptransfertype")
						{
							if(objValue.Equals(System.DBNull.Value) && !isTemp)
							{
								sztemp = "["+Kingdee.ERP.HRMS.Common.HRResource.GetResource("兼职",  "009020034594")+"]";
							}
							else if(szValue!=string.Empty)
							{
								if(szValue=="1")
								{
									sztemp = "["+Kingdee.ERP.HRMS.Common.HRResource.GetResource("借调调入",  "009020034597")+"]";
								}
								else if(szValue=="0")
								{
									sztemp = "["+Kingdee.ERP.HRMS.Common.HRResource.GetResource("借调调出",  "009020034598")+"]";
								}
							}
						}
						// Exact, case-sensitive match, unlike the DataRow overload.
						if(columnName == strName)
						{
							szValue = szValue + sztemp;
						}
						if (szValue.IndexOf("\n") != -1)
						{
							szValue = szValue.Replace("\n", "");
						}
						if (szValue.IndexOf("\r") != -1)
						{
							szValue = szValue.Replace("\r", "");
						}
						rowdata=rowdata+szValue;
					}
					rowdata=rowdata+"|";
				}
			}
			return System.Web.HttpUtility.JavaScriptStringEncode(rowdata);
		}


		/// <summary>
		/// 获得标题行
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetTitleRow(System.Data.DataTable dt)
		{
			// The header starts with the localized sequence caption, then lists each column name
			// not found in strSortSelect, each followed by '|'. The test here is case-sensitive,
			// while GetRowData compares upper-cased text.
			string title="";
            title = title + Kingdee.ERP.HRMS.Common.HRResource.GetResource("序号", "009020033890") + "|";
			for(int i=0; i<dt.Columns.Count; i++)
			{
                if (this.strSortSelect.IndexOf(dt.Columns[i].ColumnName) < 0)
                {
                    title += dt.Columns[i].ColumnName;
                    title += "|";
                }
			}
			return title;
		}

		//转义SQL字符串中的单引号
		private string EscapeSqlValue(string value)
		{
			// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g.
			// O'Neil becomes O''Neil; null gives an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Assembles and runs the report query, and as side effects sets strSortSelect, notShowCol
		/// and m_statOnlyForDept. The select, where, order and advanced parts come from the schema
		/// session named by the Type request value. The advanced part is split on '~' into
		/// positional fields; fields 0 and 4 to 9 are always read, so it needs at least ten fields.
		/// </summary>
		private System.Data.DataTable GetDataSource()
		{
			string strPermission="";
			// Example: ranges '01' and '02' give an AND group of two EmUnitCode Like prefix tests,
			// '01%' OR '02%'. An empty array produces ' AND (1=2)', which matches no rows.
			for(int i = 0; i < m_ranges.Length; i ++)
			{
				if (i==0)
				{
					strPermission = " AND (";
				} else {
					strPermission = strPermission + " OR ";
				}
                strPermission = strPermission + " ( EmUnitCode Like '" + EscapeSqlValue(m_ranges[i])  + "%') ";

			}
			if (strPermission != "")
			{
				strPermission = strPermission + ")";
			} else {
				strPermission = " AND (1=2)";
			}


			string SqlSelect="";
			string SqlWhere="";
			string SqlOrder="";
			string SqlWhereAdvance="";


			SchemaSession scsSchemaSession=SchemaSessionFactory.Instance.GetSchemaSession(Request["Type"]);

			SqlSelect=scsSchemaSession.SqlSelect;
			SqlWhere=scsSchemaSession.SqlWhere;
			SqlOrder=scsSchemaSession.SqlOrder;
			SqlWhereAdvance=scsSchemaSession.SqlWhereAdvance;
			string[] strConditions=SqlWhereAdvance.Split('~');
            // The three flag columns become CASE expressions that return the localized yes text
            // for '1' and the no text for anything else.
            SqlSelect = SqlSelect.Replace("HR_v_Report_EmployeeAllDetailInfo.IsPartTime", " case when HR_v_Report_EmployeeAllDetailInfo.IsPartTime = '1' then '" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("是", "009020034595") + "' else '" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("否", "009020034564") + "' end ");
            SqlSelect = SqlSelect.Replace("HR_v_Report_EmployeeAllDetailInfo.IsIncludedInPositionSetting", " case when HR_v_Report_EmployeeAllDetailInfo.IsIncludedInPositionSetting = '1' then '" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("是", "009020034595") + "' else '" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("否", "009020034564") + "' end ");
            SqlSelect = SqlSelect.Replace("HR_v_Report_EmployeeAllDetailInfo.IsIncludedInUnitCount", " case when HR_v_Report_EmployeeAllDetailInfo.IsIncludedInUnitCount = '1' then '" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("是", "009020034595") + "' else '" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("否", "009020034564") + "' end ");

            // When system parameter ServiceYearsLife is "1", the group service period gets the
            // employee's summed LastServiceYears from Wf_biz_InPositionInfo added, using 0 when
            // there are none.
            System.Data.DataTable dtParam = BaseInfo.GetSysParamValue("ServiceYearsLife");
            if (dtParam != null && dtParam.Rows.Count > 0)
            {
                if (dtParam.Rows[0]["FValue"].ToString().Trim() == "1")
                {
                    string sqlTemp = "HR_v_Report_EmployeeAllDetailInfo.GroupServicePeriod+(select 'sumlastserviceyear'=case when sum(C.LastServiceYears) is null then 0 else sum(C.LastServiceYears) end from Wf_biz_InPositionInfo C Where C.EM_ID = HR_v_Report_EmployeeAllDetailInfo.EM_ID And C.LastServiceYears is not Null)";
                    SqlSelect = SqlSelect.Replace("HR_v_Report_EmployeeAllDetailInfo.GroupServicePeriod", sqlTemp);
                }
            }
            
            // 解析排序
			string[] strOrders=SqlOrder.Split(',');

			// Fixed leading columns. The grouping and counting code reads them by name, and
			// GetRowData(int) reads positions 6 and 8. The company and department names are
			// aliased with the localized captions that GetUnitNameForCompany and
			// GetUnitNameForDept look up.
			string strTempOrderBy = " HR_v_Report_EmployeeAllDetailInfo.EM_ID ,HR_v_Report_EmployeeAllDetailInfo.CompanyCode,HR_v_Report_EmployeeAllDetailInfo.DepartmentCode,HR_v_Report_EmployeeAllDetailInfo.CompanyOrderCode,HR_v_Report_EmployeeAllDetailInfo.DepartmentOrderCode, HR_v_Report_EmployeeAllDetailInfo.PositionCode, HR_v_Report_EmployeeAllDetailInfo.IsPrimary,HR_v_Report_EmployeeAllDetailInfo.IsInCountOfUnit,HR_v_Report_EmployeeAllDetailInfo.TempTransferType, HR_v_Report_EmployeeAllDetailInfo.CompanyName as '"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("公司",  "009020034282")+"',HR_v_Report_EmployeeAllDetailInfo.DepartmentName as '"+Kingdee.ERP.HRMS.Common.HRResource.GetResource("部门", "009020033821")+"' ";
			// An empty schema select leaves only the fixed columns.
			SqlSelect= SqlSelect== "" ? strTempOrderBy : strTempOrderBy + " , " + SqlSelect ;
			SqlWhere=SqlWhere==""? "(1=1)": "("+SqlWhere +")";
			SqlOrder = SqlOrder=="" ? "" : " Order By " + SqlOrder ;
			
			string strOrder="";
			// Each ORDER BY item must end in ' ASC' or ' DESC', which is cut off by length:
			// 'EnterDate DESC' loses five characters and becomes 'EnterDate'. Items whose column
			// is missing from the select list are appended through strSortSelect, because SELECT
			// DISTINCT allows only ORDER BY items that appear in the select list. notShowCol
			// counts these additions.
			for (int j=0; j<strOrders.Length;j++)
			{
				if (strOrders[j].Trim() == "")
					continue;
				if (strOrders[j].Trim().ToUpper().IndexOf("ASC") >=0 && strOrders[j].Trim() !="")
				{
					strOrder = strOrders[j].Trim().Substring(0, strOrders[j].Trim().Length - 4);
				}
				else
				{
					strOrder = strOrders[j].Trim().Substring(0, strOrders[j].Trim().Length - 5);
				}
				if(SqlSelect.ToUpper().IndexOf(strOrder.ToUpper()) < 0 && strOrder.Trim() != "" )
				{
					strSortSelect = strSortSelect + "," + strOrder+ " " ;
                    this.notShowCol++;
					strOrder = "";
				}
			}

			// Field 0 is the employee status filter: either one number or four '|'-separated
			// booleans.
			SqlWhere+=GetEmpStatusSqlWhere(strConditions[0]);
			// Field 9, a comma list of unit codes, takes precedence over the single code in field
			// 8, and each code becomes a prefix match. An empty field 8 yields LIKE '%'.
			if(strConditions[9].Trim() != "")
			{
				string[] code = strConditions[9].Trim().Split(',');
				for(int t=0; t<code.Length; t++)
				{
					if (t==0)
					{
						SqlWhere = SqlWhere + " AND (EmUnitCode like '" + EscapeSqlValue(code[t].Trim())+ "%'";
					}
					else
					{
						SqlWhere = SqlWhere + " OR EmUnitCode like '" + EscapeSqlValue(code[t].Trim())+ "%'";
					}
				}
				SqlWhere = SqlWhere + ") ";
			}
			else
			{
				SqlWhere = SqlWhere + " AND (EmUnitCode LIKE '" + EscapeSqlValue(strConditions[8].Trim())+ "%')";
			}
			// Fields 4 and 5 are the entry-date bounds. Either may be empty, giving a one-sided
			// range; when both are empty no date condition is added.
			if(strConditions[4].Trim() != "" && strConditions[5].Trim() != "")
			{
				SqlWhere = SqlWhere+" and EnterDate BETWEEN  '"+EscapeSqlValue(strConditions[4].Trim())+"' and '"+EscapeSqlValue(strConditions[5].Trim())+"'";
			}
			else if(strConditions[4].Trim() == "" && strConditions[5].Trim() != "")
			{
				SqlWhere = SqlWhere+" and EnterDate <= '"+EscapeSqlValue(strConditions[5].Trim())+"'";
			}
			else if(strConditions[4].Trim() != "" && strConditions[5].Trim() == "")
			{
				SqlWhere = SqlWhere+" and EnterDate >= '"+EscapeSqlValue(strConditions[4].Trim())+"'";
			}

			if (strConditions[6].Trim() != "")
			{
				SqlWhere = SqlWhere+" and JobName='"+EscapeSqlValue(strConditions[6].Trim())+"'";
			}

            // Fields 10 and 11 are optional. When field 10 is false, rows that are neither primary
            // nor temporary transfers are excluded; these are the rows GetRowData tags as
            // part-time.
            if (strConditions.Length > 10 && !System.Convert.ToBoolean(strConditions[10]))
            {
                SqlWhere += " And NOT( IsPrimary <> 1 AND TempTransferType IS NULL ) ";
            }

			// 无需统计，统计方式（1公司，2部门）
			if(bool.Parse(strConditions[7].Trim()))
			{
				// Field 7 must be 'True' or 'False', since bool.Parse throws on anything else.
				this.m_statOnlyForDept=true;
			}
			else
			{
				this.m_statOnlyForDept=false;
			}

            //仅统计在职人员
            string WhereAddon = string.Empty;
            // When field 11 is false, only rows with StatusID 1 are kept.
            if (strConditions.Length > 11 && !Convert.ToBoolean(strConditions[11]))
            {
                WhereAddon = " AND  HR_v_Report_EmployeeAllDetailInfo.StatusID = 1 ";
            }

			// Clause order is: schema where, status, unit, date, job and transfer filters, then
			// the StatusID add-on and the permission clause, then ORDER BY. strSortSelect already
			// starts with a comma, so it extends the select list directly.
			string szSql="Select Distinct " + SqlSelect + strSortSelect + " From HR_v_Report_EmployeeAllDetailInfo  Where "+SqlWhere + WhereAddon + strPermission + SqlOrder;
            // References to v_Report_EmployeeDetailInfo in schema-supplied SQL are redirected to
            // the view in the FROM clause. The two names differ by 'All', so the FROM clause
            // itself is untouched.
            szSql = szSql.Replace("v_Report_EmployeeDetailInfo", "HR_v_Report_EmployeeAllDetailInfo");
			return Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Report.GetReportDataSource(szSql);
		}

		/// <summary>
		/// Codes 0, 7 and any unlisted value all produce the widest clause. Each clause begins with
		/// 'AND' and no leading space, which works because it is appended right after SqlWhere's
		/// closing parenthesis.
		/// </summary>
		private string MakeEmpStatusSqlWhere(int status)
		{
			switch (status)
			{
					//在职与待离
				case 0:
					return "AND (EmpStatus=1 OR EmpStatus=2 OR (EmpStatus=3 OR EmpReInPosType = 2))";
					//在职
				case 1:
					return "AND (EmpStatus=1)";
					//待离
				case 2:
					return "AND (EmpStatus=2)";
					//离职
				case 3:
					return "AND ((EmpStatus=3 OR EmpReInPosType = 2))";
					//在职 & 待离
				case 4:
					return "AND (EmpStatus=1 OR EmpStatus=2)";
					//在职 & 离职
				case 5:
					return "AND (EmpStatus=1 OR (EmpStatus=3 OR EmpReInPosType = 2))";
					//待离 & 离职
				case 6:
					return "AND (EmpStatus=2 OR (EmpStatus=3 OR EmpReInPosType = 2))";
					//在职 & 待离 & 离职
				case 7:
					return "AND (EmpStatus=1 OR EmpStatus=2 OR (EmpStatus=3 OR EmpReInPosType = 2))";
				default:
					return "AND (EmpStatus=1 OR EmpStatus=2 OR (EmpStatus=3 OR EmpReInPosType = 2))";
			}
		}

		/// <summary>
		/// A single token is an integer code for MakeEmpStatusSqlWhere, and int.Parse throws on
		/// other text. Otherwise at least four 'True'/'False' flags are read, for EmpStatus 1, 2, 3
		/// (or re-entry type 2) and 4, and ORed together. Example: 'True|False|True|False' gives '
		/// And ( EmpStatus=1  OR (EmpStatus=3 OR EmpReInPosType = 2))'. All false returns an empty
		/// string, so no status filter applies.
		/// </summary>
		private string GetEmpStatusSqlWhere(string status)
		{
			string[] statusItem=status.Split('|');
			string szReturn;

			if( statusItem.Length == 1 )
			{
				return MakeEmpStatusSqlWhere(int.Parse(statusItem[0]));
			}

			szReturn="";
			if( bool.Parse(statusItem[0]) )
			{
				szReturn=" EmpStatus=1 ";
			}

			if( bool.Parse(statusItem[1]) )
			{
				if( szReturn != string.Empty )
					szReturn = szReturn + " OR EmpStatus=2";
				else
					szReturn = szReturn + " EmpStatus=2";
			}

			if( bool.Parse(statusItem[2]) )
			{
				if( szReturn != string.Empty )
					szReturn = szReturn + " OR (EmpStatus=3 OR EmpReInPosType = 2)";
				else
					szReturn = szReturn + " (EmpStatus=3 OR EmpReInPosType = 2) ";
			}


			if( bool.Parse(statusItem[3]) )
			{
				if( szReturn != string.Empty )
					szReturn = szReturn + " OR EmpStatus=4 ";
				else
					szReturn = szReturn + " EmpStatus=4 ";
			}

			if( szReturn != string.Empty )
			{
				szReturn = " And ("+szReturn+")";
			}
			return szReturn;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Hooks Page_Load to the Load event before the base Init runs. Without this wiring the
		/// page would render with only the default output fields.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
