/*
 * Builds an employee salary report page. On the first request it loads a filter schema from
 * session, asks EmployeeSalaryViewXmlDoc for the result table, and turns that table into client
 * script text held in protected fields: the title, pipe-separated row literals, column alignment
 * and width lines, and VBScript branches that colour inserted rows. With grouping on, rows are
 * sorted by company and department order codes, and subtotal, roll-up and grand-total rows are
 * inserted whenever the unit changes, using a stack of parent departments that are waiting for a
 * roll-up. Head counts follow the EmpStatRule system parameter, counting either every matching row
 * or each distinct EM_ID. m_dtSource must be filled before GetRowData(int) runs, EmpStat must be
 * set before spAppendCount runs, and the grouped builder also sets m_rows and m_vbscript as a side
 * effect.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Xml;
using System.Web.Security;
using System.Web.UI;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using HRMSUIV92.UserControls;
namespace HRWebUI.Report
{
    /// <summary>
    /// 职员薪资查看报表
    /// 该类型用于职员薪资查看报表
    /// </summary>
    public class EmployeeSalaryView : Kingdee.HR.Base.KDBasePage
    {
        protected framebase banReportName;
        protected System.Web.UI.WebControls.Literal ltscript;
        /// <summary>
        /// Grid row count including the title row: data rows plus one without grouping, or every
        /// emitted rowdata entry plus one with grouping.
        /// </summary>
        protected int m_rows;
        /// <summary>
        /// Data columns plus one for the leading serial-number column.
        /// </summary>
        protected int m_cols;
        protected string m_title;
        /// <summary>
        /// Script assigning document.dict.rowdata and document.dict.rowid entries, one pair per
        /// grid row below the title.
        /// </summary>
        protected string m_javascript;
        /// <summary>
        /// VBScript elseif branches, one per inserted subtotal or total row, giving that row its
        /// background colour; only the grouped builder sets it.
        /// </summary>
        protected string m_vbscript;
        /// <summary>
        /// Result table for the current request; GetRowData(int) and GetJavascriptStringWithoutStat
        /// read it directly, so it must be assigned before they run. It is only filled when the
        /// request is not a postback.
        /// </summary>
        private DataTable m_dtSource;
        protected string m_alignSet;
        protected string m_widthSet;
        /// <summary>
        /// When this holds "true", each inserted subtotal or total row also shows a unit name and
        /// head count text; any other value leaves that cell empty.
        /// </summary>
        private string EmpStat;  //是否按任职情况统计
        /// <summary>
        /// Schema XML read from session; SchemaContentParser reads its Advance and StatMode
        /// elements.
        /// </summary>
        private System.Xml.XmlDocument m_schemaContent;
        /// <summary>
        /// Kept in ViewState so a name taken from a saved schema survives postbacks; falls back to
        /// the localized default title when nothing was stored.
        /// </summary>
        protected string ReportName
        {
            get
            {
                if (ViewState["ReportName"] != null)
                {
                    return ViewState["ReportName"].ToString();
                }
                return HRResource.GetResource("职员薪资查看报表", "009020034599");
            }
            set
            {
                ViewState["ReportName"] = value;
            }
        }

        /// <summary>
        /// 取得是否按任职情况统计
        /// </summary>
        protected string IsReStat
        {
            // Reads EmpStatRule afresh on every access, and each count helper reads it once per
            // call. Returns "1" only when the first row's trimmed FValue is "1"; a null or empty
            // table, or any other value, gives "0". With "1" the count helpers count every
            // matching row, so one employee with two primary rows counts twice; with "0" they
            // count distinct EM_ID values.
            get
            {
                DataTable dbtSysPara = BaseInfo.GetSysParamValue("EmpStatRule");
                if (dbtSysPara != null && dbtSysPara.Rows.Count > 0)
                {
                    if (dbtSysPara.Rows[0]["FValue"].ToString().Trim() == "1")
                    {
                        return "1";
                    }
                    else
                    {
                        return "0";
                    }
                }
                else
                {
                    return "0";
                }
            }

        }

        //文件保存信息
        protected string ReportInfo;

        /// <summary>
        /// Runs on every request. The employee check and the default-schema script are produced
        /// even on postbacks, but the report data and every script field are built only on the
        /// first request, so on a postback m_javascript and the related fields stay unset.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(EmployeeSalaryView));
            banReportName.text = HRResource.GetResource("职员薪资查看报表", "009020034599");

            Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee
                = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;
            string EmpID;
            //当前登录人不是职员或者找不到信息，关闭登录页面
            if (employee == null)
            {
                // With no current employee the page only emits a close-window statement and stops;
                // nothing else is computed.
                ltscript.Text = "window.close();";
                return;
            }
            else
            {
                EmpID = employee.ID.ToString();
            }
            LedgerSetup ledgerSetup = new LedgerSetup();
            string xmlString;
            /*default value*/
            xmlString = ledgerSetup.GetDefaultSchema(EmpID, typeof(EmployeeSalaryView).ToString());
            // The schema XML becomes a double-quoted script string. EscapeScriptText escapes
            // quotes, backslashes, angle brackets and line breaks, so the XML cannot end the
            // literal or the surrounding script block.
            ltscript.Text = "var blobString = \"" + EscapeScriptText(xmlString) + "\";";

            if (!IsPostBack)
            {
                string filterName = "";
                // SchemaId is optional. When present it must parse as a Guid, or the Guid
                // constructor throws FormatException; the saved schema supplies the report name
                // and the filter name shown in the summary line.
                if (Request["SchemaId"] != null && Request["SchemaId"] != string.Empty)
                {
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));
                    this.ReportName = schema.ReportName;
                    filterName = schema.Name;
                }

                // The Type query value selects which schema content to take from session; every
                // step below reads this content.
                m_schemaContent = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);

                EmployeeSalaryViewXmlDoc xmlDoc = new EmployeeSalaryViewXmlDoc();

                string[] salaryPmt = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode((new Guid("867ce51c-bfec-42f8-9e71-042a80cf10bf")));

                m_dtSource = xmlDoc.GetDataSource(m_schemaContent, Kingdee.ERP.HRMS.WebUI.WebUtils.GetCurrentUserName(), salaryPmt);

                // Response.End stops the request here, so the null table is never read below. The
                // message is written raw with its own script tags, unlike the bare statements
                // placed in ltscript.
                if (m_dtSource == null)
                {
                    string js = "<script>alert('" + HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034276") + "'); window.close();</script>";
                    Response.Write(js);
                    Response.End();
                }

                if ( m_dtSource.Rows.Count > 0)
                {
                    m_title = this.GetTitleRow(m_dtSource);

                    // One extra column for the serial number that GetTitleRow and every rowdata
                    // entry put first.
                    m_cols = m_dtSource.Columns.Count + 1;

                    m_alignSet = this.GetColAlignString(m_dtSource);

                    m_widthSet = this.GetColWidthString(m_dtSource);

                    SchemaContentParser parser1 = new SchemaContentParser(m_schemaContent, true);
                    
                    // The Advance text is a '~'-separated list whose third and fourth items are
                    // the start and end periods, so it needs at least four items. A value of "0"
                    // means that bound is not set, and it is left out of ReportInfo.
                    string sTail = parser1.Advance.InnerText;
                    string[] arrStr = sTail.Split('~');
                    string sStPeriod = arrStr[2];
                    string sEdPeriod = arrStr[3];
                    string sPeriod = "";
                    string sStPeriodYear = "";
                    string sStPeriodNo = "";
                    string sEdPeriodYear = "";
                    string sEdPeriodNo = "";

                    //获取总的报表人数
                    string sEmpNum = Convert.ToString(this.GetAllStatEmpCount(m_dtSource));
                    // ReportInfo starts with the filter name, which is empty when no SchemaId was
                    // given, and the report-wide head count from GetAllStatEmpCount.
                    string strReportInfo = HRResource.GetResource("过滤方案：", "009020034600") + filterName + "  " + HRResource.GetResource("总人数：", "009020034583") + sEmpNum + "  ";
                    if (sStPeriod != "0")
                    {
                        // A period value is read as four characters of year, two of period number
                        // and two of run number, so it must be at least eight characters long. The
                        // last two parts go through Convert.ToInt32, so a part such as "07" prints
                        // as 7.
                        sStPeriodYear = sStPeriod.Substring(0, 4);
                        sStPeriodNo = Convert.ToInt32(sStPeriod.Substring(4, 2)).ToString(); //去掉前面可能的0
                        sStPeriod = Convert.ToInt32(sStPeriod.Substring(6, 2)).ToString(); //去掉前面可能的0
                        strReportInfo = strReportInfo + HRResource.GetResource("会计期间：", "009020034601") + sStPeriodYear + HRResource.GetResource("年", "009020034602") + sStPeriodNo + HRResource.GetResource("期", "009020034603") + sStPeriod  + HRResource.GetResource("次", "009020034604");
                    }                  
                    if (sEdPeriod != "0")
                    {
                        sEdPeriodYear = sEdPeriod.Substring(0, 4);
                        sEdPeriodNo = Convert.ToInt32(sEdPeriod.Substring(4, 2)).ToString();//去掉前面可能的0
                        sEdPeriod = Convert.ToInt32(sEdPeriod.Substring(6, 2)).ToString();//去掉前面可能的0
                        strReportInfo = strReportInfo + HRResource.GetResource("至", "009020034605") + sEdPeriodYear + HRResource.GetResource("年", "009020034602") + sEdPeriodNo + HRResource.GetResource("期", "009020034603") + sEdPeriod +HRResource.GetResource("次", "009020034604");
                    }
                    ReportInfo = strReportInfo;
                    // The StatMode text is also '~'-separated: its first item chooses grouping
                    // ("true") or a flat list ("false"), and its second becomes EmpStat. Any other
                    // first item leaves m_javascript and m_rows unset.
                    string sStatMode = parser1.StatMode.InnerText;
                    string[] arrStatMode = sStatMode.Split('~');
                    string strIsStat = arrStatMode[0].Trim();

                    EmpStat = arrStatMode[1].Trim();

                    if (strIsStat == "false")
                    {
                        // Flat list: one title row plus one grid row per data row, with no
                        // inserted rows.
                        m_rows = m_dtSource.Rows.Count + 1;

                        m_javascript = GetJavascriptStringWithoutStat(m_dtSource);
                    }
                    else if (strIsStat == "true")
                    {
                        // The grouped builder computes m_rows and m_vbscript itself, because the
                        // inserted subtotal rows change the row count.
                        m_javascript = GetJavascriptStringStatForDept(m_dtSource);
                    }

                }
                else
                {
                    // Empty result: no script fields are built, and the window shows a message and
                    // closes.
                    ltscript.Text = "alert('" + HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034276") + "');window.close();";
                }
            }
        }

        /// <summary>
        /// 获取公司\部门的遍历JavaScript脚本－分统计时使用
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetJavascriptStringStatForDept(DataTable dt)
        {
            StringBuilder strSb = new StringBuilder();
            StringBuilder strVBSb = new StringBuilder();
            // Rows are walked in company order, then department order, so each unit's rows are
            // contiguous and a change between neighbouring rows marks the end of a unit.
            DataRow[] dr = GetDataRowForStat(dt);

            // irow is the rowdata index and counts inserted rows too, while i counts data rows
            // only; the serial number i+1 therefore skips subtotal rows.
            int irow = 0;
            // Stack of parent departments waiting for a roll-up total. Once an entry's DeptAmount
            // row is written, the entry is marked with "!hasUsed" instead of being removed, and
            // the IndexOf("hasUsed") tests skip marked entries.
            ArrayList arrDept = new ArrayList();
            string firstDept = "";
            // Example: one company with departments "01", "01.02" and "03" in that order. "01" is
            // written at index 0. At "01.02" the previous code is its parent, so "01" is pushed,
            // its DeptCount goes to 1 and the row to 2. At "03" the DeptCount of "01.02" goes to
            // 3; "01" is not a parent of "03", so its DeptAmount goes to 4 and the row to 5. After
            // the loop, DeptCount of "03" is at 6, AllCount at 7, and m_rows is 9.
            for (int i = 0; i < dr.Length; i++)
            {
                // The first row has no predecessor to compare with, so it is always written as a
                // plain data row.
                if (i == 0)  //第一行
                {
                    strSb.Append("document.dict.rowdata[" + irow.ToString() + "]  = '");
                    strSb.Append((i + 1).ToString() + "|");
                    strSb.Append(GetRowData(dr[i]));
                    strSb.Append("';");
                    strSb.Append("\n");
                    strSb.Append("document.dict.rowid[" + irow.ToString() + "] = " + irow.ToString() + ";");
                    strSb.Append("\n");
                    irow = irow + 1;
                    continue;
                }
                // DBNull.ToString() is empty, so a row without a department reads as "" here, and
                // the empty checks below treat it as a company-level row.
                string firstRow = dr[i - 1]["DepartmentCode"].ToString().Trim();
                string secondRow = dr[i]["DepartmentCode"].ToString().Trim();
                //公司编码是否相同
                string firstCompanyRow = dr[i - 1]["CompanyCode"].ToString().Trim();
                string secondCompanyRow = dr[i]["CompanyCode"].ToString().Trim();

                // Same company: a change of department code closes the previous department before
                // the current row is written.
                if (firstCompanyRow == secondCompanyRow)
                {    
                    if (firstRow == secondRow) //部门代码相同
                    {
                        strSb.Append("document.dict.rowdata[" + irow.ToString() + "] = '");
                        strSb.Append((i + 1).ToString() + "|");
                        strSb.Append(GetRowData(dr[i]));
                        strSb.Append("';");
                        strSb.Append("\n");
                        strSb.Append("document.dict.rowid[" + irow.ToString() + "] = " + irow.ToString() + ";");
                        strSb.Append("\n");
                        irow = irow + 1;
                        continue;
                    }
                    else   //部门代码不相同不相同，分为隶属关系和递进关系两种情况
                    {
                        // The previous row had no department, so the company's own rows without a
                        // department get a CompanySelf subtotal.
                        if (firstRow == null || firstRow == "")
                        {
                            strSb.Append(spAppendCount(dt, firstCompanyRow, "CompanySelf", irow.ToString()));
                            // Each inserted row gets a VBScript branch keyed on irow + 2, two more
                            // than the rowdata index it styles. The same three-line pattern
                            // follows every inserted row, with one colour for subtotals, a second
                            // for DeptAmount roll-ups and a third for the grand total.
                            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                            strVBSb.Append("\n");
                            strVBSb.Append("strMsg = GetRowData(lRow -1)");
                            strVBSb.Append("\n");
                            strVBSb.Append("clrBack = RGB(223,234,225)");
                            strVBSb.Append("\n");
                            irow = irow + 1;
                        }
                        else if (IsSubUnit(firstRow, secondRow)) //第一部门是否为其上级部门
                        {
                            
                            // The previous department is a parent of the current one. It is pushed
                            // so a roll-up over its whole subtree can be written once the walk
                            // leaves that subtree; its own DeptCount covers only rows with exactly
                            // its code.
                            arrDept.Add(firstRow);
                            strSb.Append(spAppendCount(dt, firstRow, "DeptCount", irow.ToString()));
                            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                            strVBSb.Append("\n");
                            strVBSb.Append("strMsg = GetRowData(lRow -1)");
                            strVBSb.Append("\n");
                            strVBSb.Append("clrBack = RGB(223,234,225)");
                            strVBSb.Append("\n");
                            irow = irow + 1;
                        }
                        else   //第一部门不为其上级部门
                        {
                            // Sibling or unrelated department: the previous one is closed first,
                            // then the stack of open parents is unwound.
                            strSb.Append(spAppendCount(dt, firstRow, "DeptCount", irow.ToString()));
                            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                            strVBSb.Append("\n");
                            strVBSb.Append("strMsg = GetRowData(lRow -1)");
                            strVBSb.Append("\n");
                            strVBSb.Append("clrBack = RGB(223,234,225)");
                            strVBSb.Append("\n");
                            irow = irow + 1;
                            
                            if (arrDept != null)
                            {
                                // Walks the stack from the innermost parent outward and writes a
                                // DeptAmount roll-up for each open parent that is not an ancestor
                                // of the current department. Ancestors stay open because the
                                // current row still belongs to their subtree.
                                for (int m = arrDept.Count - 1; m >= 0; m--)
                                {
                                    if (arrDept[m].ToString().IndexOf("hasUsed") == -1)
                                    {
                                        firstDept = arrDept[m].ToString();
                                        //应该判断与第二部门是否具有隶属关系
                                        if (!IsSubUnit(firstDept, secondRow))
                                        {
                                            strSb.Append(spAppendCount(dt, firstDept, "DeptAmount", irow.ToString()));
                                            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                                            strVBSb.Append("\n");
                                            strVBSb.Append("strMsg = GetRowData(lRow -1)");
                                            strVBSb.Append("\n");
                                            strVBSb.Append("clrBack = RGB(196,230,227)");
                                            strVBSb.Append("\n");
                                            irow = irow + 1;
                                            arrDept[m] = arrDept[m].ToString() + "!hasUsed";
                                        }
                                    }
                                }
                            }
                        }
                        // The current data row always follows any rows inserted for the unit that
                        // just ended.
                        strSb.Append("document.dict.rowdata[" + irow.ToString() + "] = '");
                        strSb.Append((i + 1).ToString() + "|");
                        strSb.Append(GetRowData(dr[i]));
                        strSb.Append("';\n");
                        strSb.Append("document.dict.rowid[" + irow.ToString() + "] = " + irow.ToString() + ";");
                        strSb.Append("\n");
                        irow = irow + 1;
                    }
                }
                else  //两个记录行为两个不同的公司
                {
                    //无隶属关系的判断（即内存中XML结构的统计方案）
                    if (IsSubUnit(firstCompanyRow,secondCompanyRow))
                    {
                        //更改为由表出发的统计方案
                        if (firstRow != null && firstRow != "")
                        {
                            // The current company code lies under the previous one, so only the
                            // previous unit gets its subtotal: its department, or CompanySelf when
                            // it had none. The department stack is left as it is.
                            strSb.Append(spAppendCount(dt, firstRow, "DeptCount", irow.ToString()));
                            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                            strVBSb.Append("\n");
                            strVBSb.Append("strMsg = GetRowData(lRow -1)");
                            strVBSb.Append("\n");
                            strVBSb.Append("clrBack = RGB(223,234,225)");
                            strVBSb.Append("\n");
                            irow = irow + 1;
                        }
                        else
                        {
                            strSb.Append(spAppendCount(dt, firstCompanyRow, "CompanySelf", irow.ToString()));
                            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                            strVBSb.Append("\n");
                            strVBSb.Append("strMsg = GetRowData(lRow -1)");
                            strVBSb.Append("\n");
                            strVBSb.Append("clrBack = RGB(223,234,225)");
                            strVBSb.Append("\n");
                            irow = irow + 1;
                        }
                    }
                    else
                    {
                        // Unrelated company: subtotal the previous department, or the whole
                        // previous company with CompanyCount when the previous row had no
                        // department.
                        if (firstRow != null && firstRow != "")
                        {
                            strSb.Append(spAppendCount(dt, firstRow, "DeptCount", irow.ToString()));
                            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                            strVBSb.Append("\n");
                            strVBSb.Append("strMsg = GetRowData(lRow -1)");
                            strVBSb.Append("\n");
                            strVBSb.Append("clrBack = RGB(223,234,225)");
                            strVBSb.Append("\n");
                            irow = irow + 1;
                        }
                        else
                        {
                            strSb.Append(spAppendCount(dt, firstCompanyRow, "CompanyCount", irow.ToString()));
                            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                            strVBSb.Append("\n");
                            strVBSb.Append("strMsg = GetRowData(lRow -1)");
                            strVBSb.Append("\n");
                            strVBSb.Append("clrBack = RGB(223,234,225)");
                            strVBSb.Append("\n");
                            irow = irow + 1;
                        }
                        // Department codes on the stack are tested against the new company code;
                        // any that are not its prefix get their DeptAmount roll-up now.
                        if (arrDept != null)
                        {
                            for (int m = arrDept.Count - 1; m >= 0; m--)
                            {
                                if (arrDept[m].ToString().IndexOf("hasUsed") == -1)
                                {
                                    firstDept = arrDept[m].ToString();
                                    //针对于上文无法保存的结构化信息，这里判断是否具有隶属，有的话不处理。
                                    if (!IsSubUnit(firstDept, secondCompanyRow))
                                    {
                                        strSb.Append(spAppendCount(dt, firstDept, "DeptAmount", irow.ToString()));
                                        strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                                        strVBSb.Append("\n");
                                        strVBSb.Append("strMsg = GetRowData(lRow -1)");
                                        strVBSb.Append("\n");
                                        strVBSb.Append("clrBack = RGB(196,230,227)");
                                        strVBSb.Append("\n");
                                        irow = irow + 1;
                                        arrDept[m] = arrDept[m].ToString() + "!hasUsed";
                                    }
                                }
                            }
                        }
                    }
                    strSb.Append("document.dict.rowdata[" + irow.ToString() + "] = '");
                    strSb.Append((i + 1).ToString() + "|");
                    strSb.Append(GetRowData(dr[i]));
                    strSb.Append("';");
                    strSb.Append("\n");
                    strSb.Append("document.dict.rowid[" + irow.ToString() + "] = " + irow.ToString() + ";");
                    strSb.Append("\n");
                    irow = irow + 1;
                }
            }
            //加入最后的小计
            string secondLastCompanyRow = dr[dr.Length - 1]["CompanyCode"].ToString().Trim();
            string secondLastRow = dr[dr.Length - 1]["DepartmentCode"].ToString().Trim();
            if (secondLastRow != null && secondLastRow != "")
            {
                strSb.Append(spAppendCount(dt, secondLastRow, "DeptCount", irow.ToString()));
            }
            else
            {
                strSb.Append(spAppendCount(dt, secondLastCompanyRow, "CompanyCount", irow.ToString()));
            }

            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
            strVBSb.Append("\n");
            strVBSb.Append("strMsg = GetRowData(lRow -1)");
            strVBSb.Append("\n");
            strVBSb.Append("clrBack = RGB(223,234,225)");
            strVBSb.Append("\n");
            irow = irow + 1;
            //第三种情况－第一部门为前部门的第二遍－－在上面已经实现
            //然后，可能上层结构还有其他还剩余的部门数据

            if (arrDept != null)
            {
                // Any parents still open after the last row get their roll-ups, innermost first.
                for (int m = arrDept.Count - 1; m >= 0; m--)
                {
                    firstDept = arrDept[m].ToString();
                    if (firstDept.IndexOf("hasUsed") == -1)
                    {
                        strSb.Append(spAppendCount(dt, firstDept, "DeptAmount", irow.ToString()));
                        strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
                        strVBSb.Append("\n");
                        strVBSb.Append("strMsg = GetRowData(lRow -1)");
                        strVBSb.Append("\n");
                        strVBSb.Append("clrBack = RGB(196,230,227)");
                        strVBSb.Append("\n");
                        irow = irow + 1;
                        arrDept[m] = firstDept + "!hasUsed";
                    }
                }
            }
            //加入合计数
            strSb.Append(spAppendCount(dt, "", "AllCount", irow.ToString()));
            // The grand-total row before this covers every row with a non-empty EM_ID and
            // IsPrimary = 1, and it gets its own colour.
            strVBSb.Append("elseif (lRow = " + (irow + 2).ToString() + ") then");
            strVBSb.Append("\n");
            strVBSb.Append("strMsg = GetRowData(lRow -1)");
            strVBSb.Append("\n");
            strVBSb.Append("clrBack = RGB(250,249,225)");
            strVBSb.Append("\n");

            irow = irow + 1;

            // The extra one is the title row.
            m_rows = irow + 1;
            m_vbscript = strVBSb.ToString();

            return strSb.ToString();
        }

        /// <summary>
        /// Takes the display name from the first row of the company. The column name comes from
        /// HRResource, so the table must have a column titled with that localized text; returns ""
        /// when no row matches.
        /// </summary>
        private string GetUnitNameForCompany(string code, DataTable dt)
        {
            string strWhere = "CompanyCode = '" + code + "'";

            DataRow[] rows = dt.Select(strWhere);
            if (rows.Length > 0)
            {
                return rows[0][HRResource.GetResource("公司", "009020034282")].ToString();
            }
            return "";
        }
        /// <summary>
        /// Same lookup as the company version, by exact DepartmentCode, reading the column titled
        /// with the localized department text.
        /// </summary>
        private string GetUnitNameForDept(string code, DataTable dt)
        {
            string strWhere = "DepartmentCode = '" + code + "'";

            DataRow[] rows = dt.Select(strWhere);
            if (rows.Length > 0)
            {
                return rows[0][HRResource.GetResource("部门", "009020033821")].ToString();
            }
            return "";
        }
        /// <summary>
        /// 获取结点的总人数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetAllStatEmpCount(DataTable dt)
        {
            // Report-wide head count over rows with a non-empty EM_ID and IsPrimary = 1, counted
            // per row or per distinct EM_ID depending on IsReStat. It feeds both ReportInfo and
            // the grand-total row.
            string strWhere = "EM_ID <> '' AND IsPrimary = 1";
            DataRow[] rows = dt.Select(strWhere);
            ArrayList list = new ArrayList();

            if (IsReStat == "1")
            {
                return rows.Length;
            }

            // Distinct EM_ID values: rows for employees A, A and B give 2.
            for (int i = 0; i < rows.Length; i++)
            {
                string employeeID = rows[i]["EM_ID"].ToString();
                if (!list.Contains(employeeID))
                {
                    list.Add(employeeID);
                }
            }

            return list.Count;
        }
        /// <summary>
        /// 获取部门人数
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        private int GetUnitEmpAmountForDept(DataTable dt, string code)
        {
            // Prefix match that counts the department and every code starting with it, the same
            // rows a DeptAmount roll-up sums.
            string strWhere = "DepartmentCode LIKE '" + code + "%'";
            strWhere += " AND EM_ID <> '' AND IsPrimary = 1";

            DataRow[] rows = dt.Select(strWhere);
            if (IsReStat == "1")
            {
                return rows.Length;
            }
            ArrayList list = new ArrayList();
            for (int i = 0; i < rows.Length; i++)
            {
                string empId = rows[i]["EM_ID"].ToString();
                if (!list.Contains(empId))
                {
                    list.Add(empId);
                }
            }

            return list.Count; 
        }
        /// <summary>
        /// 获取公司所有人数
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        private int GetUnitEmpCountForCompany(DataTable dt, string code)
        {
            // Every primary row of the company, with or without a department; this matches the
            // CompanyCount filter.
            string strWhere = "CompanyCode = '" + code + "'";
            strWhere += " AND EM_ID <> '' AND IsPrimary = 1";

            DataRow[] rows = dt.Select(strWhere);
            if (IsReStat == "1")
            {
                return rows.Length;
            }

            ArrayList list = new ArrayList();
            for (int i = 0; i < rows.Length; i++)
            {
                string empId = rows[i]["EM_ID"].ToString();
                if (!list.Contains(empId))
                {
                    list.Add(empId);
                }
            }

            return list.Count;
        }
        /// <summary>
        /// 获取部门人数
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        private int GetUnitEmpCountForDept(DataTable dt, string code)
        {
            // Exact department only; this matches the DeptCount filter.
            string strWhere = "DepartmentCode = '" + code + "'";
            strWhere += " AND EM_ID <> '' AND IsPrimary = 1";

            DataRow[] rows = dt.Select(strWhere);
            if (IsReStat == "1")
            {
                return rows.Length;
            }

            ArrayList list = new ArrayList();

            for (int i = 0; i < rows.Length; i++)
            {
                string empId = rows[i]["EM_ID"].ToString();
                if (!list.Contains(empId))
                {
                    list.Add(empId);
                }
            }

            return list.Count; 
        }
        /// <summary>
        /// 获取人数
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <param name="code">查询部门</param>
        /// <returns></returns>
        private int GetUnitEmpCountForCompanySelf(DataTable dt, string code)
        {
            // Only rows whose DepartmentCode is DBNull; this matches the CompanySelf filter.
            string strWhere = "CompanyCode = '" + code + "'";
            strWhere += " AND EM_ID <> '' AND IsPrimary = 1 AND DepartmentCode is null";

            DataRow[] rows = dt.Select(strWhere);
            if (IsReStat == "1")
            {
                return rows.Length;
            }

            ArrayList list = new ArrayList();

            for (int i = 0; i < rows.Length; i++)
            {
                string empId = rows[i]["EM_ID"].ToString();
                if (!list.Contains(empId))
                {
                    list.Add(empId);
                }
            }

            return list.Count;
        }
        private DataRow[] GetDataRowForStat(DataTable dt)
        {
            // "1 = 1" selects every row; the sort string orders by CompanyOrderCode, then
            // DepartmentOrderCode, both ascending.
            string strWhere = "1 = 1";
            string strSort = "CompanyOrderCode,DepartmentOrderCode ASC";

            DataRow[] rows = dt.Select(strWhere, strSort);
            return rows;
        }
        /// <summary>
        /// True when nextCode starts with code followed by a dot. For example, "01" matches
        /// "01.03" and "01.03.02" but not "01", "010.1" or "02.01.05".
        /// </summary>
        private bool IsSubUnit(string code, string nextCode)
        {
            string Code = code + ".";
            return nextCode.StartsWith(Code);
        }
        /// <summary>
        /// 获取不分统计的遍历JavaScript脚本
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetJavascriptStringWithoutStat(DataTable dt)
        {
            // dt only sets the loop bound; the values come from m_dtSource through
            // GetRowData(int), so both must be the same table. The rowdata index and rowid are
            // both i, and the serial number is i+1.
            StringBuilder strSb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strSb.Append("document.dict.rowdata[" + i.ToString() + "] = '");
                strSb.Append((i + 1).ToString() + "|");
                strSb.Append(GetRowData(i));
                strSb.Append("';");
                strSb.Append("\n");
                strSb.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
                strSb.Append("\n");
            }
 
            return strSb.ToString();
        }

        /// <summary>
        /// 取表格的数据对齐方式(viewgrid)
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetColAlignString(DataTable dt)
        {
            StringBuilder strCol = new StringBuilder();
            // One line per grid column, 1-based: a table with 12 columns gives lines for grid
            // columns 1 to 13.
            for (int i = 1; i <= Convert.ToInt32(dt.Columns.Count) + 1; i++) //第一列是序号
            {   
                strCol.Append(".col(" + i.ToString() + ").Align = E_LDG_AlignCenter");
                strCol.Append("\n");
            }

            return strCol.ToString();
        }

        /// <summary>
        /// 取表格的列宽(viewgrid)－目前统一为100
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetColWidthString(DataTable dt)
        {
            StringBuilder strCol = new StringBuilder();
            // Widths are set only from grid column 11 on, so columns 1 to 10 keep their default
            // width. With 15 data columns this writes columns 11 to 16; with fewer than 10 data
            // columns the result is empty.
            for (int i = 11; i <= Convert.ToInt32(dt.Columns.Count)  + 1; i++)
            {  
                strCol.Append(".col(" + i.ToString() + ").Width = 100");
                strCol.Append("\n");
            }

            return strCol.ToString();
        }
        /// <summary>
        /// Joins every column of the row into pipe-separated text with a trailing '|'. n columns
        /// give n pipes, so Split('|') gives n + 1 parts with the last one empty; spAppendCount
        /// relies on that.
        /// </summary>
        private string GetRowData(DataRow row)
        {
            string strReturnStr = "";

            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                object objFieldValue = row[i];

                // Dates print with ToShortDateString under the current culture, and decimals with
                // their default ToString, both unescaped. DBNull values fall through to the text
                // branch and become "".
                if (objFieldValue.GetType().ToString() == "System.DateTime")
                {
                    strReturnStr += ((DateTime)objFieldValue).ToShortDateString();
                }
                else if (objFieldValue.GetType().ToString() == "System.Decimal")
                {
                    strReturnStr += (objFieldValue is System.DBNull ? 0 : Convert.ToDecimal(objFieldValue.ToString()));
                }
                else
                {
                    // Line breaks are removed rather than escaped so the cell stays on one line;
                    // the rest is escaped for the single-quoted rowdata literal.
                    string strFieldValue = objFieldValue.ToString().Trim();
                    if (strFieldValue.IndexOf("\n") != -1)
                    {
                        strFieldValue = strFieldValue.Replace("\n", "");
                    }
                    if (strFieldValue.IndexOf("\r") != -1)
                    {
                        strFieldValue = strFieldValue.Replace("\r", "");
                    }
                    strReturnStr += EscapeScriptText(strFieldValue);
                }
                strReturnStr += "|";
            }

            return strReturnStr;
        }

        /// <summary>
        /// 取行数据
        /// </summary>
        /// <param name="nRow"></param>
        /// <returns></returns>
        private string GetRowData(int nRow)
        {
            // Same formatting as the DataRow overload, but it reads row nRow of m_dtSource, so
            // that field must already be set.
            string strReturnStr = "";

            for (int i = 0; i < this.m_dtSource.Columns.Count; i++)
            {
                object objFieldValue = this.m_dtSource.Rows[nRow][i];

                if (objFieldValue.GetType().ToString() == "System.DateTime")
                {
                    strReturnStr += ((DateTime)objFieldValue).ToShortDateString();
                }
                else if (objFieldValue.GetType().ToString() == "System.Decimal")
                {
                    strReturnStr += (objFieldValue is System.DBNull ? 0 : Convert.ToDecimal(objFieldValue.ToString()));
                }
                else
                {
                    string strFieldValue = objFieldValue.ToString().Trim();
                    if (strFieldValue.IndexOf("\n") != -1)
                    {
                        strFieldValue = strFieldValue.Replace("\n", "");
                    }
                    if (strFieldValue.IndexOf("\r") != -1)
                    {
                        strFieldValue = strFieldValue.Replace("\r", "");
                    }
                    strReturnStr += EscapeScriptText(strFieldValue);
                }
                strReturnStr += "|";
            }

            return strReturnStr;
        }

        /// <summary>
        /// 转义放入JavaScript字符串常量中的文本
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeScriptText(string value)
        {
            // Escapes text for use inside either a single- or a double-quoted script string; null
            // gives "". Example: a'b<c becomes a\'b\x3Cc.
            if (value == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    // Writing < and > as hex escapes keeps a value such as "</script>" from
                    // appearing literally in the page text.
                    case '<': sb.Append("\\x3C"); break;
                    case '>': sb.Append("\\x3E"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    // U+2028 and U+2029 end a line inside older script string literals, so they
                    // are escaped as well.
                    case '\u2028': sb.Append("\\u2028"); break;
                    case '\u2029': sb.Append("\\u2029"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// 计算并生成小计、合计行的脚本
        /// </summary>
        /// <param name="dt">报表数据表</param>
        /// <param name="code">公司或部门代码</param>
        /// <param name="flag">统计方式</param>
        /// <param name="currRow">当前行</param>
        /// <returns></returns>
        private string spAppendCount(DataTable dt, string code, string flag, string currRow)
        {
            /*计算并填写附加行信息*/
            string condition = "";
            // Picks the row filter for the kind of inserted row. Each filter keeps only rows with
            // a non-empty EM_ID and IsPrimary = 1, and it matches the head-count helper used for
            // the same kind. An unknown flag leaves condition empty, and Select("") returns every
            // row.
            switch (flag)
            {
                case "CompanySelf":
                    condition = "CompanyCode = '" + code + "'";
                    condition += " AND EM_ID <> '' AND IsPrimary = 1 AND DepartmentCode is null";
                    break;
                case "DeptCount":
                    condition = "DepartmentCode = '" + code + "'";
                    condition += " AND EM_ID <> '' AND IsPrimary = 1";
                    break;
                case "DeptAmount":
                    condition = "DepartmentCode LIKE '" + code + "%'";
                    condition += " AND EM_ID <> '' AND IsPrimary = 1";
                    break;
                case "CompanyCount":
                    condition = "CompanyCode = '" + code + "'";
                    condition += " AND EM_ID <> '' AND IsPrimary = 1";
                    break;
                case "AllCount":
                    condition = "EM_ID <> '' AND IsPrimary = 1";
                    break;
                default:
                    break;
            }
            
            DataRow[] dr = dt.Select(condition);

            // Accumulator row; NewRow does not add it to the table, and its columns start at their
            // default value, DBNull unless a default was set.
            DataRow tempRow = dt.NewRow();

            foreach (DataRow row in dr)
            {
                foreach (DataColumn column in dt.Columns)
                {
                    // Only Single, Double, Int32, Int16 and Decimal columns are summed; other
                    // columns stay at their default and print as "". A numeric column is set to 0
                    // before its first addition, and null source values are skipped, so values
                    // 3000, null and 2000 give 5000. A column reads 0 rather than "" only when at
                    // least one row matched.
                    switch (column.DataType.Name)
                    {
                        case "Single":
                            if (tempRow[column.ColumnName] == System.DBNull.Value)
                            {
                                tempRow[column.ColumnName] = 0;
                            }
                            if (row[column.ColumnName] == System.DBNull.Value)
                            {
                                break;
                            }
                            tempRow[column.ColumnName] = DbUtils.GetFloatValue(tempRow[column.ColumnName]) + DbUtils.GetFloatValue(row[column.ColumnName]);
                            break;
                        case "Double":
                            if (tempRow[column.ColumnName] == System.DBNull.Value)
                            {
                                tempRow[column.ColumnName] = 0;
                            }
                            if (row[column.ColumnName] == System.DBNull.Value)
                            {
                                break;
                            }
                            tempRow[column.ColumnName] = Convert.ToDouble(tempRow[column.ColumnName]) + Convert.ToDouble(row[column.ColumnName]);
                            break;
                        case "Int32":
                            if (tempRow[column.ColumnName] == System.DBNull.Value)
                            {
                                tempRow[column.ColumnName] = 0;
                            }
                            if (row[column.ColumnName] == System.DBNull.Value)
                            {
                                break;
                            }
                            tempRow[column.ColumnName] = DbUtils.GetInt32Value(tempRow[column.ColumnName])+ DbUtils.GetInt32Value(row[column.ColumnName]);
                            break;
                        case "Int16":
                            if (tempRow[column.ColumnName] == System.DBNull.Value)
                            {
                                tempRow[column.ColumnName] = 0;
                            }
                            if (row[column.ColumnName] == System.DBNull.Value)
                            {
                                break;
                            }
                            tempRow[column.ColumnName] = DbUtils.GetInt16Value(tempRow[column.ColumnName])+ DbUtils.GetInt16Value(row[column.ColumnName]);
                            break;
                        case "Decimal":
                            if (tempRow[column.ColumnName] == System.DBNull.Value)
                            {
                                tempRow[column.ColumnName] = 0;
                            }
                            if (row[column.ColumnName] != System.DBNull.Value)
                            {
                                tempRow[column.ColumnName] = DbUtils.GetDecimalValue(tempRow[column.ColumnName]) + DbUtils.GetDecimalValue(row[column.ColumnName]);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            string strRow;
            strRow = GetRowData(tempRow);

            // The summed text is re-cut: the leading columns are dropped (8 for subtotals, 9 for
            // the grand total), and the empty part after the trailing pipe is skipped. This lines
            // the values up under the label and count cells written in front.
            string[] aRow = strRow.Split('|');
            strRow = "";
            if (flag == "AllCount")
            {
                for (int i = 9; i < aRow.Length - 1; i++)
                {
                    strRow = strRow + aRow[i].Trim() + "|";
                }
            }
            else
            {
                for (int i = 8; i < aRow.Length - 1; i++)
                {
                    strRow = strRow + aRow[i].Trim() + "|";
                }
            }
            // This tail closes the quote opened in strSqlValues and appends the rowid statement.
            strRow = strRow + "';\ndocument.dict.rowid[" + currRow.ToString() + "] = " + currRow.ToString() + ";\n";

            string strSqlValues = "";
            switch (flag)
            {
                case "CompanySelf":
                    // The label takes the serial slot, the eight pipes leave columns 0 to 6 empty,
                    // and column 7 holds the count text or stays empty, so the summed values from
                    // column 8 follow in place. The "** " and "* " prefixes set company-self and
                    // department subtotals apart.
                    strSqlValues = "document.dict.rowdata[" + currRow.ToString() + "] = '" + HRResource.GetResource("小计", "009020034279") + "||||||||";
                    if (this.EmpStat == "true")
                    {
                        strSqlValues = strSqlValues + "** " + EscapeScriptText(this.GetUnitNameForCompany(code, dt)) + HRResource.GetResource("人数：", "009020034280") + this.GetUnitEmpCountForCompanySelf(dt, code) + "" + HRResource.GetResource("人", "009020034277") + "|";
                    }
                    else
                    {
                        strSqlValues = strSqlValues + "|";
                    }
                    strSqlValues = strSqlValues + strRow;
                    break;
                case "DeptCount":
                    {
                        strSqlValues = "document.dict.rowdata[" + currRow.ToString() + "] = '" + HRResource.GetResource("小计", "009020034279") + "||||||||";
                        if (this.EmpStat == "true")
                        {
                            strSqlValues = strSqlValues + "* " + EscapeScriptText(this.GetUnitNameForDept(code, dt)) + HRResource.GetResource("人数：", "009020034280") + this.GetUnitEmpCountForDept(dt, code) + "" + HRResource.GetResource("人", "009020034277") + "|";
                        }
                        else
                        {
                            strSqlValues = strSqlValues + "|";
                        }
                        strSqlValues = strSqlValues + strRow;
                        break;
                    }
                case "DeptAmount":  //两者差异是统计的方法的不同，其实可以当成一个来处理
                    {
                        // Roll-up row: same layout as a subtotal, but the count comes from the
                        // prefix match, so it includes every sub-department.
                        strSqlValues = "document.dict.rowdata[" + currRow.ToString() + "] = '" + HRResource.GetResource("合计", "009020034278") + "||||||||";
                        if (this.EmpStat == "true")
                        {
                            strSqlValues = strSqlValues  + EscapeScriptText(this.GetUnitNameForDept(code, dt)) + HRResource.GetResource("人数：", "009020034280") + this.GetUnitEmpAmountForDept(dt, code) + "" + HRResource.GetResource("人", "009020034277") + "|";
                        }
                        else
                        {
                            strSqlValues = strSqlValues + "|";
                        }
                        strSqlValues = strSqlValues + strRow;
                        break;
                    }
                case "CompanyCount": //与DeptCount的实现相异只在于获取人数的方法不同，其他一样，其实可以当成一个来处理
                    {
                        // Whole-company subtotal: the count covers every primary row of the
                        // company, with no prefix marker on the text.
                        strSqlValues = "document.dict.rowdata[" + currRow.ToString() + "] = '" + HRResource.GetResource("小计", "009020034279") + "||||||||";
                        if (this.EmpStat == "true")
                        {
                            strSqlValues = strSqlValues + EscapeScriptText(this.GetUnitNameForCompany(code, dt)) + HRResource.GetResource("人数：", "009020034280") + this.GetUnitEmpCountForCompany(dt, code) + "" + HRResource.GetResource("人", "009020034277") + "|";
                        }
                        else
                        {
                            strSqlValues = strSqlValues + "|";
                        }
                        strSqlValues = strSqlValues + strRow;
                        break;
                    }
                case "AllCount":
                    // Nine pipes: the grand total leaves columns 0 to 7 empty and puts its head
                    // count, without a unit name, in column 8, which is why its tail starts at
                    // column 9.
                    strSqlValues = "document.dict.rowdata[" + currRow.ToString() + "] = '" + HRResource.GetResource("总计", "009020034281") + "|||||||||";
                    if (this.EmpStat == "true")
                    {
                        strSqlValues = strSqlValues + this.GetAllStatEmpCount(dt).ToString() + "" + HRResource.GetResource("人", "009020034277") + "|";
                    }
                    else
                    {
                        strSqlValues = strSqlValues + "|";
                    }
                    strSqlValues = strSqlValues + strRow;
                    break;
                default:
                    break;
            }
            return strSqlValues;
        }

        /// <summary>
        /// 取标题行信息
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetTitleRow(DataTable dt)
        {
            string titleRow = "";

            // Header text: the serial-number label, then every column name, each followed by '|';
            // columns A and B give label|A|B|.
            titleRow = titleRow + HRResource.GetResource("序号", "009020033890") + "|";

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                titleRow += dt.Columns[i].ColumnName;
                titleRow += "|";
            }

            return titleRow;
        }


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="e">事件</param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Hooks Page_Load to the Load event; OnInit calls this before base.OnInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
    }
}
