/*
 * Produces an employee contract report page: it checks the user's permission codes, builds a SQL
 * query from the active report schema session plus request filters, runs it, and turns the
 * resulting DataTable into script and grid-setting strings held in protected fields. Page_Load
 * calls GetDataSource, which calls GetSqlString; that method combines MakeRangeCode, GetSelectSql,
 * GetFromSql with GetLeftJoinTable, and GetWhereSql. The table then feeds GetTitleRow,
 * GetColAlignString, GetColWidthString and a row-script builder. Separate builders emit rows with
 * subtotal rows inserted, grouped by dotted company and department codes, and record a matching
 * VBScript colouring fragment. ViewState keeps the report name and filter strings across
 * postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using Kingdee.HR.Base;

namespace HRWebUI.Report
{
    /// <summary>
    /// Page class built on KDBasePage, whose Resources indexer supplies the numbered labels used
    /// below; request-scoped results go into the fields declared at the bottom of the class, and
    /// ViewState-backed values into the properties that follow.
    /// </summary>
    public class EmpContractReport : KDBasePage
    {
        /// <summary>
        /// Caption for the report, persisted in ViewState so it survives postbacks; Page_Load sets
        /// it from a filter schema's Name when the request carries a SchemaId.
        /// </summary>
        protected string ReportName
        {
            get
            {
                // With nothing stored yet, the getter answers with resource entry 472515 instead
                // of null.
                if (this.ViewState["ReportName"] != null)
                    return this.ViewState["ReportName"].ToString();
                else
                    return base.Resources["472515"];
            }
            set
            {
                this.ViewState["ReportName"] = value;

            }
        }

        /// <summary>
        /// Stored SQL text; GetSqlString returns it unchanged whenever it is non-null, skipping the
        /// whole build from the schema session. The cast gives null when the ViewState key is
        /// missing.
        /// </summary>
        protected string SqlString
        {
            get
            {
                return (string)ViewState["SqlString"];
            }
            set
            {
                ViewState["SqlString"] = value;
            }
        }

        /// <summary>
        /// Filter string kept in ViewState; like BeginTime and EndTime below, the getter casts
        /// directly, so it yields null before a value is assigned and throws InvalidCastException
        /// if something other than a string sits under the key.
        /// </summary>
        protected string EmpIds
        {
            get { return (string)ViewState["EmpIds"]; }
            set { ViewState["EmpIds"] = value; }
        }

        protected string BeginTime
        {
            get { return (string)ViewState["BeginTime"]; }
            set { ViewState["BeginTime"] = value; }
        }

        protected string EndTime
        {
            get { return (string)ViewState["EndTime"]; }
            set { ViewState["EndTime"] = value; }
        }

        /// <summary>
        /// Runs on every request, so the permission check and the blobString script are rebuilt
        /// each time, while querying and formatting happen only when IsPostBack is false. Order
        /// matters: a failed permission check ends the response before any user lookup or SQL, and
        /// the ltscript assignments further down can replace the blobString text written first.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // Loads this page type's resources before anything reads base.Resources, including the
            // ReportName getter and the row builders.
            base.PrepareResources(typeof(HRWebUI.Report.EmpContractReport));
            this.MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员合同报表", "009020034551");

            // Permission codes for the report function identified by this Guid; MakeRangeCode
            // later turns each code into an org-unit code prefix condition, so the array is both
            // the access gate here and the data scope of the query.
            m_rangs = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new Guid("27870A71-F575-43CE-A9A7-800723BC78F1"));
            // A null or empty array means no access: an alert script is written, the window is
            // closed on the client and Response.End stops the page, so GetDataSource is not
            // reached.
            if (null == m_rangs || m_rangs.Length == 0)
            {
                string strAlert = "<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034316") + "');window.close();</script>";
                Response.Write(strAlert);
                Response.End();
                return;
            }

            // The current user's record decides below whether a saved default schema is exposed to
            // the client script.
            string userName = Kingdee.ERP.HRMS.WebUI.WebUtils.GetCurrentUserName();
            Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userName);

            // Only employee-type users get a saved default schema, fetched by the owner's id and
            // this page's full type name; other users get an empty blobString.
            if (user.UserType == Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserTypeEnum.TEmployee)
            {
                string strEmpID = user.Owner.ID.ToString();
                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.LedgerSetup ledgerSetup = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.LedgerSetup();
                string strResult = ledgerSetup.GetDefaultSchema(strEmpID, typeof(HRWebUI.Report.EmpContractReport).ToString());
                // JavaScriptStringEncode escapes quotes, backslashes and line breaks, so the
                // schema text stays inside the double-quoted JavaScript literal.
                ltscript.Text = "var blobString = \"" + HttpUtility.JavaScriptStringEncode(strResult) + "\";";
            }
            else
                ltscript.Text = " var blobString = \"\";";
            // Report data is built only on the first load; on a postback this page instance keeps
            // default values in m_title, m_javascript, m_rows and the other rendering fields.
            if (!IsPostBack)
            {
                // SchemaId must be a valid Guid string; the Guid constructor throws
                // FormatException otherwise, and that happens before the try block, so it is not
                // turned into an alert.
                if (Request["SchemaId"] != null && Request["SchemaId"] != string.Empty)
                {
                    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema SchemaObj = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema(new Guid(Request["SchemaId"]));
                    // Stores the schema's name in ViewState through ReportName, replacing the
                    // resource fallback.
                    this.ReportName = SchemaObj.Name;
                }
                try
                {
                    // GetDataSource answers null both for a missing table and for one without
                    // rows, so the null branch covers the no-results case.
                    m_dtSource = GetDataSource();

                    if (null == m_dtSource)
                    {
                        string strAlert = "<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034557") + "'); window.close();</script>";
                        Response.Write(strAlert);
                        Response.End();
                    }


                    // m_cols is the column count plus one for the leading sequence field that
                    // GetTitleRow and the row script prepend, and m_rows is the row count plus
                    // one; with 12 columns and 30 rows they become 13 and 31. m_alignSet and
                    // ColWidth receive grid setting lines, m_title the header text.
                    if (m_dtSource.Rows.Count > 0)
                    {
                        this.m_title = GetTitleRow(m_dtSource);
                        this.m_cols = m_dtSource.Columns.Count + 1;
                        this.m_alignSet = this.GetColAlignString(m_dtSource);
                        this.ColWidth = this.GetColWidthString(m_dtSource);
                        this.m_rows = m_dtSource.Rows.Count + 1;
                        // Uses the ungrouped row script, which numbers rows by their DataTable
                        // position and leaves m_vbscript untouched.
                        this.m_javascript = GetJavascriptStringWithoutStat(m_dtSource);
                    }
                    else
                    {
                        // Replaces ltscript.Text entirely, so the blobString declaration from
                        // above is dropped in favour of an alert-and-close script.
                        ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034557") + "');" + "window.close();";
                    }
                }
                catch (Exception ex)
                {
                    // An exception from building or running the query lands here: its message
                    // becomes an alert and the window closes, again replacing the blobString text.
                    this.ltscript.Text = "alert('" + ex.Message + "');" + "window.close();";
                }
            }
        }

        /// <summary>
        /// Reports whether any permission code belongs to an organisational unit whose Category
        /// converts to 1 or 2. Each non-empty code is resolved against the base framework ID, and
        /// the loop stops at the first match; an empty array, or one holding only null or empty
        /// codes, yields false. Each code costs one organisational-unit lookup until a match is
        /// found.
        /// </summary>
        private bool IsCompanyPermission(string[] ranges)
        {
            bool isPermission = false;
            for (int i = 0; i < ranges.Length; i++)
            {
                string code = ranges[i];
                // Null and empty codes are skipped rather than looked up.
                if (null != code && "" != code)
                {
                    Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit ou = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetOrganizationalUnit(Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID, code);
                    int iCategory = (int)ou.Category;
                    if (iCategory == 1 || iCategory == 2)
                    {
                        isPermission = true;
                        break;
                    }
                }
            }
            return isPermission;
        }

        /// <summary>
        /// Builds the row script for combined company-and-department grouping. Rows are taken in
        /// company then department order; whenever the grouping key changes between consecutive
        /// rows, subtotal rows are written before the current row, and parent units that have just
        /// been left get an aggregate row. Each emitted line assigns document.dict.rowdata[n] and
        /// rowid[n] with n = iRowNumber, which counts every emitted row, data or summary. Summary
        /// rows also append an elseif branch to a VBScript fragment. On return m_vbscript holds
        /// that fragment and m_rows is the emitted row count plus one.
        /// </summary>
        private string GetJavascriptStringStat(DataTable dt)
        {
            System.Text.StringBuilder sbDataRow = new System.Text.StringBuilder();
            System.Text.StringBuilder sbVBScriptRow = new System.Text.StringBuilder();

            // Sorted by CompanyOrderCode then DepartmentOrderCode, so rows of one unit are
            // adjacent, and a child unit follows its parent when the order codes follow the code
            // hierarchy.
            DataRow[] drCollection = GetDataRowForStat(dt, "comp&dept");
            int iRowNumber = 0;

            // Stack of parent units whose aggregate row is still pending. Entries have the form
            // code!comp or code!dept; once the aggregate row is written, !hasUsed is appended, so
            // the entry stays in the list but the IndexOf test skips it in later scans. Because
            // hasUsed lands in a third segment, Split('!') still returns the code and the kind at
            // positions 0 and 1.
            ArrayList arrayList = new ArrayList();
            // Working values for the stack scans; hasusedFlag holds the kind segment, comp or
            // dept, not a used marker.
            string unitCode = "";
            string hasusedFlag = "";
            for (int i = 0; i < drCollection.Length; i++)
            {
                // The first row has no predecessor, so it is written with sequence 1 and no
                // comparison.
                if (i == 0)
                {
                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                    sbDataRow.Append((i + 1).ToString() + "|");
                    sbDataRow.Append(GetRowData(drCollection[i]));
                    sbDataRow.Append("';");
                    sbDataRow.Append("\n");
                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                    sbDataRow.Append("\n");
                    iRowNumber++;
                }
                else
                {
                    // Codes are trimmed string forms of the columns; a DBNull department becomes
                    // an empty string, which is how rows attached directly to a company are
                    // recognised below.
                    string preDeptCode = drCollection[i - 1]["DepartmentCode"].ToString().Trim();
                    string nowDeptCode = drCollection[i]["DepartmentCode"].ToString().Trim();

                    string preCompCode = drCollection[i - 1]["CompanyCode"].ToString().Trim();
                    string nowCompCode = drCollection[i]["CompanyCode"].ToString().Trim();

                    // Same company: only a department change needs summary rows; an unchanged
                    // department just writes the row.
                    if (preCompCode == nowCompCode)
                    {
                        if (preDeptCode == nowDeptCode)
                        {
                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                            // The sequence field is i + 1, the position in the sorted source, not
                            // iRowNumber; once summary rows are inserted the two diverge, e.g.
                            // source row 1 written as rowdata[2] still carries 2 as its sequence.
                            sbDataRow.Append((i + 1).ToString() + "|");
                            sbDataRow.Append(GetRowData(drCollection[i]));
                            sbDataRow.Append("';");
                            sbDataRow.Append("\n");
                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                            sbDataRow.Append("\n");
                            iRowNumber++;
                        }
                        else
                        {
                            // The previous row had no department, so the company's own rows end
                            // here: the company is pushed as a pending parent and a subtotal
                            // prefixed with ** counts only its department-less employees via
                            // GetUnitEmpCountForCompanySelf.
                            if (preDeptCode == null || preDeptCode == "")
                            {
                                arrayList.Add(preCompCode + "!" + "comp");
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append("** " + GetUnitNameForCompany(preCompCode, dt) + base.Resources["504961"] + GetUnitEmpCountForCompanySelf(dt, preCompCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                // Each summary row gets a VBScript branch keyed to its rowdata
                                // index plus two that reads GetRowData(lRow - 1); a subtotal
                                // written at rowdata[3] tests lRow = 5 and reads GetRowData(4).
                                // Data rows get no branch. Subtotal rows use the clrBack value
                                // RGB(223,234,225).
                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }
                            else
                            {
                                // IsSubUnit true means the new department lies below the previous
                                // one (01.01 followed by 01.01.03), so the previous department is
                                // pushed as a pending parent and gets a subtotal marked with *
                                // that counts only employees whose DepartmentCode equals it
                                // exactly; its descendants are counted later by the aggregate row.
                                if (IsSubUnit(preDeptCode, nowDeptCode))
                                {
                                    arrayList.Add(preDeptCode + "!" + "dept");
                                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                    sbDataRow.Append("* " + GetUnitNameForDept(preDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, preDeptCode) + "" + base.Resources["504940"] + "|");
                                    sbDataRow.Append(GetSpaceStringForCompany(dt));
                                    sbDataRow.Append("';");
                                    sbDataRow.Append("\n");
                                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                    sbDataRow.Append("\n");

                                    sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                    sbVBScriptRow.Append("\n");
                                    sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                    sbVBScriptRow.Append("\n");
                                    sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                    sbVBScriptRow.Append("\n");
                                    iRowNumber++;
                                }
                                else
                                {
                                    // The new department is not below the previous one: the
                                    // previous department is closed with a plain subtotal, then
                                    // pending parents are checked.
                                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                    sbDataRow.Append(GetUnitNameForDept(preDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, preDeptCode) + "" + base.Resources["504940"] + "|");
                                    sbDataRow.Append(GetSpaceStringForCompany(dt));
                                    sbDataRow.Append("';");
                                    sbDataRow.Append("\n");
                                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                    sbDataRow.Append("\n");

                                    sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                    sbVBScriptRow.Append("\n");
                                    sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                    sbVBScriptRow.Append("\n");
                                    sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                    sbVBScriptRow.Append("\n");
                                    iRowNumber++;

                                    if (arrayList != null)
                                    {
                                        // Scans the stack from the newest entry down, so inner
                                        // units close before outer ones. Each pending entry that
                                        // is not an ancestor of the new department gets an
                                        // aggregate row counting distinct employees of every code
                                        // starting with it, then is marked used. Trace with
                                        // departments 01.01, 01.01.01, 01.02 in one company: 01.01
                                        // is pushed with a * subtotal, 01.01.01 gets a plain
                                        // subtotal, then 01.01 is no ancestor of 01.02 and gets
                                        // its aggregate row.
                                        for (int j = arrayList.Count - 1; j >= 0; j--)
                                        {
                                            if (arrayList[j].ToString().IndexOf("hasUsed") == -1)
                                            {
                                                unitCode = arrayList[j].ToString().Split('!')[0];
                                                hasusedFlag = arrayList[j].ToString().Split('!')[1];

                                                if (!IsSubUnit(unitCode, nowDeptCode))
                                                {
                                                    // Aggregate rows carry resource 504946 as their
                                                    // label instead of the subtotal label 504960, and
                                                    // the counting helper follows the entry's kind.
                                                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504946"] + "||||||||");
                                                    if (hasusedFlag == "comp")
                                                    {
                                                        sbDataRow.Append(GetUnitNameForCompany(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForCompany(dt, unitCode) + "" + base.Resources["504940"] + "|");
                                                    }
                                                    else
                                                    {
                                                        sbDataRow.Append(GetUnitNameForDept(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForDept(dt, unitCode) + "" + base.Resources["504940"] + "|");
                                                    }
                                                    sbDataRow.Append(GetSpaceStringForCompany(dt));
                                                    sbDataRow.Append("';");
                                                    sbDataRow.Append("\n");
                                                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                                    sbDataRow.Append("\n");

                                                    sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                                    sbVBScriptRow.Append("\n");
                                                    sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                                    sbVBScriptRow.Append("\n");
                                                    // Aggregate rows are coloured by kind:
                                                    // RGB(208,247,215) for company entries,
                                                    // RGB(196,230,227) for department entries.
                                                    if (hasusedFlag == "comp")
                                                    {
                                                        sbVBScriptRow.Append("clrBack = RGB(208,247,215)");
                                                    }
                                                    else
                                                    {
                                                        sbVBScriptRow.Append("clrBack = RGB(196,230,227)");
                                                    }
                                                    sbVBScriptRow.Append("\n");
                                                    iRowNumber++;
                                                    // Marking the entry keeps this scan, later scans and
                                                    // the final flush from emitting its aggregate row
                                                    // again.
                                                    arrayList[j] = arrayList[j].ToString() + "!hasUsed";
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // After any summary rows, the current source row itself is written.
                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                            sbDataRow.Append((i + 1).ToString() + "|");
                            sbDataRow.Append(GetRowData(drCollection[i]));
                            sbDataRow.Append("';");
                            sbDataRow.Append("\n");
                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                            sbDataRow.Append("\n");
                            iRowNumber++;
                        }
                    }
                    else
                    {
                        // Company changed to a child company, whose code starts with the previous
                        // code plus a dot. The previous department, if any, gets a subtotal;
                        // otherwise the previous company is pushed as pending and gets a **
                        // subtotal of its department-less employees. No stack scan happens here,
                        // since the ancestors of the child stay open.
                        if (IsSubUnit(preCompCode, nowCompCode))
                        {
                            if (preDeptCode != null && preDeptCode != "")
                            {
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append(GetUnitNameForDept(preDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, preDeptCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }
                            else
                            {
                                arrayList.Add(preCompCode + "!" + "comp");
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append("** " + GetUnitNameForCompany(preCompCode, dt) + base.Resources["504961"] + GetUnitEmpCountForCompanySelf(dt, preCompCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }
                        }
                        else
                        {
                            // Company changed to a unit that is not a child: the previous
                            // department or company is closed with a subtotal, using
                            // GetUnitEmpCountForCompany for a company, which counts rows with that
                            // exact company code whatever their department.
                            if (preDeptCode != null && preDeptCode != "")
                            {
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append(GetUnitNameForDept(preDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, preDeptCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }
                            else
                            {
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append(GetUnitNameForCompany(preCompCode, dt) + base.Resources["504961"] + GetUnitEmpCountForCompany(dt, preCompCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }

                            // Pending entries that are not ancestors of the new company code get
                            // aggregate rows; the comparison uses nowCompCode for both kinds of
                            // entry.
                            if (arrayList != null)
                            {
                                for (int j = arrayList.Count - 1; j >= 0; j--)
                                {
                                    if (arrayList[j].ToString().IndexOf("hasUsed") == -1)
                                    {
                                        unitCode = arrayList[j].ToString().Split('!')[0];
                                        hasusedFlag = arrayList[j].ToString().Split('!')[1];

                                        if (!IsSubUnit(unitCode, nowCompCode))
                                        {
                                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504946"] + "||||||||");
                                            if (hasusedFlag == "comp")
                                            {
                                                sbDataRow.Append(GetUnitNameForCompany(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForCompany(dt, unitCode) + "" + base.Resources["504940"] + "|");
                                            }
                                            else
                                            {
                                                sbDataRow.Append(GetUnitNameForDept(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForDept(dt, unitCode) + "" + base.Resources["504940"] + "|");
                                            }
                                            sbDataRow.Append(GetSpaceStringForCompany(dt));
                                            sbDataRow.Append("';");
                                            sbDataRow.Append("\n");
                                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                            sbDataRow.Append("\n");

                                            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                            sbVBScriptRow.Append("\n");
                                            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                            sbVBScriptRow.Append("\n");
                                            if (hasusedFlag == "comp")
                                            {
                                                sbVBScriptRow.Append("clrBack = RGB(208,247,215)");
                                            }
                                            else
                                            {
                                                sbVBScriptRow.Append("clrBack = RGB(196,230,227)");
                                            }
                                            sbVBScriptRow.Append("\n");
                                            iRowNumber++;
                                            arrayList[j] = arrayList[j].ToString() + "!hasUsed";
                                        }
                                    }
                                }
                            }
                        }

                        // The row that triggered the company change is written after its summary
                        // rows.
                        sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                        sbDataRow.Append((i + 1).ToString() + "|");
                        sbDataRow.Append(GetRowData(drCollection[i]));
                        sbDataRow.Append("';");
                        sbDataRow.Append("\n");
                        sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                        sbDataRow.Append("\n");
                        iRowNumber++;
                    }
                }
            }
            // After the loop the last unit is closed. This reads the final element directly, so an
            // empty table throws IndexOutOfRangeException here.
            string lastCompCode = drCollection[drCollection.Length - 1]["CompanyCode"].ToString().Trim();
            string lastDeptCode = drCollection[drCollection.Length - 1]["DepartmentCode"].ToString().Trim();
            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
            // A department on the last row gives a department subtotal; otherwise the company
            // subtotal counts every row with that exact company code.
            if (lastDeptCode != null && lastDeptCode != "")
            {
                sbDataRow.Append(GetUnitNameForDept(lastDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, lastDeptCode) + "" + base.Resources["504940"] + "|");
            }
            else
            {
                sbDataRow.Append(GetUnitNameForCompany(lastCompCode, dt) + base.Resources["504961"] + "** " + GetUnitEmpCountForCompany(dt, lastCompCode) + "" + base.Resources["504940"] + "|");
            }
            sbDataRow.Append(GetSpaceStringForCompany(dt));
            sbDataRow.Append("';");
            sbDataRow.Append("\n");
            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
            sbDataRow.Append("\n");

            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
            sbVBScriptRow.Append("\n");
            iRowNumber++;

            // Final flush: each still-pending entry gets its aggregate row, newest first, without
            // an ancestor test, since no later row remains.
            if (arrayList != null)
            {
                for (int j = arrayList.Count - 1; j >= 0; j--)
                {
                    if (arrayList[j].ToString().IndexOf("hasUsed") == -1)
                    {
                        unitCode = arrayList[j].ToString().Split('!')[0];
                        hasusedFlag = arrayList[j].ToString().Split('!')[1];

                        sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504946"] + "||||||||");
                        if (hasusedFlag == "comp")
                        {
                            sbDataRow.Append(GetUnitNameForCompany(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForCompany(dt, unitCode) + "" + base.Resources["504940"] + "|");
                        }
                        else
                        {
                            sbDataRow.Append(GetUnitNameForDept(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForDept(dt, unitCode) + "" + base.Resources["504940"] + "|");
                        }
                        sbDataRow.Append(GetSpaceStringForCompany(dt));
                        sbDataRow.Append("';");
                        sbDataRow.Append("\n");
                        sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                        sbDataRow.Append("\n");

                        sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                        sbVBScriptRow.Append("\n");
                        sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                        sbVBScriptRow.Append("\n");
                        if (hasusedFlag == "comp")
                        {
                            sbVBScriptRow.Append("clrBack = RGB(208,247,215)");
                        }
                        else
                        {
                            sbVBScriptRow.Append("clrBack = RGB(196,230,227)");
                        }
                        sbVBScriptRow.Append("\n");
                        iRowNumber++;
                        arrayList[j] = arrayList[j].ToString() + "!hasUsed";
                    }
                }
            }

            // Grand total row: label 504968, nine separators, then the distinct count of primary
            // employees across the whole table, with a VBScript branch using RGB(250,249,225).
            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504968"] + "|||||||||");
            sbDataRow.Append("" + GetAllStatEmpCount(dt) + "" + base.Resources["504940"] + "|");
            sbDataRow.Append("';");
            sbDataRow.Append("\n");
            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
            sbDataRow.Append("\n");

            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("clrBack = RGB(250,249,225)");
            sbVBScriptRow.Append("\n");
            iRowNumber++;

            // m_rows is the emitted row count plus one; for the three-department trace above
            // (three data rows, three subtotals, one aggregate, one grand total) iRowNumber ends
            // at 8 and m_rows is 9.
            m_rows = iRowNumber + 1;
            m_vbscript = sbVBScriptRow.ToString();

            return sbDataRow.ToString();
        }

        /// <summary>
        /// Variant of the combined builder for department grouping: same sort and subtotal rules,
        /// but the pending stack holds only department codes, pushed when the next department is a
        /// child of the previous one. Companies get subtotal rows but are never pushed, so
        /// aggregate rows are always department aggregates coloured RGB(196,230,227). The row
        /// script is returned, and m_vbscript and m_rows are set as in the combined builder.
        /// </summary>
        private string GetJavascriptStringStatForDept(DataTable dt)
        {
            System.Text.StringBuilder sbDataRow = new System.Text.StringBuilder();
            System.Text.StringBuilder sbVBScriptRow = new System.Text.StringBuilder();

            // Any type other than comp sorts by both order codes, so dept is ordered like
            // comp&dept.
            DataRow[] drCollection = GetDataRowForStat(dt, "dept");
            int iRowNumber = 0;

            // Entries are bare department codes; used ones get !hasUsed appended and the IndexOf
            // test skips them afterwards.
            ArrayList arrayList = new ArrayList();
            string unitCode = "";

            for (int i = 0; i < drCollection.Length; i++)
            {
                if (i == 0)
                {
                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                    sbDataRow.Append((i + 1).ToString() + "|");
                    sbDataRow.Append(GetRowData(drCollection[i]));
                    sbDataRow.Append("';");
                    sbDataRow.Append("\n");
                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                    sbDataRow.Append("\n");
                    iRowNumber++;
                }
                else
                {
                    string preDeptCode = drCollection[i - 1]["DepartmentCode"].ToString().Trim();
                    string nowDeptCode = drCollection[i]["DepartmentCode"].ToString().Trim();

                    string preCompCode = drCollection[i - 1]["CompanyCode"].ToString().Trim();
                    string nowCompCode = drCollection[i]["CompanyCode"].ToString().Trim();

                    if (preCompCode == nowCompCode)
                    {
                        if (preDeptCode == nowDeptCode)
                        {
                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                            sbDataRow.Append((i + 1).ToString() + "|");
                            sbDataRow.Append(GetRowData(drCollection[i]));
                            sbDataRow.Append("';");
                            sbDataRow.Append("\n");
                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                            sbDataRow.Append("\n");
                            iRowNumber++;
                        }
                        else
                        {
                            if (preDeptCode == null || preDeptCode == "")
                            {
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append("** " + GetUnitNameForCompany(preCompCode, dt) + base.Resources["504961"] + GetUnitEmpCountForCompanySelf(dt, preCompCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }
                            else
                            {
                                if (IsSubUnit(preDeptCode, nowDeptCode))
                                {
                                    arrayList.Add(preDeptCode);
                                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                    sbDataRow.Append("* " + GetUnitNameForDept(preDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, preDeptCode) + "" + base.Resources["504940"] + "|");
                                    sbDataRow.Append(GetSpaceStringForCompany(dt));
                                    sbDataRow.Append("';");
                                    sbDataRow.Append("\n");
                                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                    sbDataRow.Append("\n");

                                    sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                    sbVBScriptRow.Append("\n");
                                    sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                    sbVBScriptRow.Append("\n");
                                    sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                    sbVBScriptRow.Append("\n");
                                    iRowNumber++;
                                }
                                else
                                {
                                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                    sbDataRow.Append(GetUnitNameForDept(preDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, preDeptCode) + "" + base.Resources["504940"] + "|");
                                    sbDataRow.Append(GetSpaceStringForCompany(dt));
                                    sbDataRow.Append("';");
                                    sbDataRow.Append("\n");
                                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                    sbDataRow.Append("\n");

                                    sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                    sbVBScriptRow.Append("\n");
                                    sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                    sbVBScriptRow.Append("\n");
                                    sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                    sbVBScriptRow.Append("\n");
                                    iRowNumber++;

                                    if (arrayList != null)
                                    {
                                        for (int j = arrayList.Count - 1; j >= 0; j--)
                                        {
                                            if (arrayList[j].ToString().IndexOf("hasUsed") == -1)
                                            {
                                                // The whole entry is the code here, so there is no
                                                // kind segment to split off.
                                                unitCode = arrayList[j].ToString();

                                                if (!IsSubUnit(unitCode, nowDeptCode))
                                                {
                                                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504946"] + "||||||||");
                                                    sbDataRow.Append(GetUnitNameForDept(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForDept(dt, unitCode) + "" + base.Resources["504940"] + "|");
                                                    sbDataRow.Append(GetSpaceStringForCompany(dt));
                                                    sbDataRow.Append("';");
                                                    sbDataRow.Append("\n");
                                                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                                    sbDataRow.Append("\n");

                                                    sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                                    sbVBScriptRow.Append("\n");
                                                    sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                                    sbVBScriptRow.Append("\n");
                                                    sbVBScriptRow.Append("clrBack = RGB(196,230,227)");
                                                    sbVBScriptRow.Append("\n");
                                                    iRowNumber++;
                                                    arrayList[j] = arrayList[j].ToString() + "!hasUsed";
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                            sbDataRow.Append((i + 1).ToString() + "|");
                            sbDataRow.Append(GetRowData(drCollection[i]));
                            sbDataRow.Append("';");
                            sbDataRow.Append("\n");
                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                            sbDataRow.Append("\n");
                            iRowNumber++;
                        }
                    }
                    else
                    {
                        if (IsSubUnit(preCompCode, nowCompCode))
                        {
                            if (preDeptCode != null && preDeptCode != "")
                            {
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append(GetUnitNameForDept(preDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, preDeptCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }
                            else
                            {
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append("** " + GetUnitNameForCompany(preCompCode, dt) + base.Resources["504961"] + GetUnitEmpCountForCompanySelf(dt, preCompCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }
                        }
                        else
                        {
                            if (preDeptCode != null && preDeptCode != "")
                            {
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append(GetUnitNameForDept(preDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, preDeptCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }
                            else
                            {
                                sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                                sbDataRow.Append(GetUnitNameForCompany(preCompCode, dt) + base.Resources["504961"] + GetUnitEmpCountForCompany(dt, preCompCode) + "" + base.Resources["504940"] + "|");
                                sbDataRow.Append(GetSpaceStringForCompany(dt));
                                sbDataRow.Append("';");
                                sbDataRow.Append("\n");
                                sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                sbDataRow.Append("\n");

                                sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                sbVBScriptRow.Append("\n");
                                sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                                sbVBScriptRow.Append("\n");
                                iRowNumber++;
                            }

                            if (arrayList != null)
                            {
                                for (int j = arrayList.Count - 1; j >= 0; j--)
                                {
                                    if (arrayList[j].ToString().IndexOf("hasUsed") == -1)
                                    {
                                        unitCode = arrayList[j].ToString();

                                        // Department entries are compared with the new company
                                        // code, so an entry is closed when that company code does
                                        // not start with the entry plus a dot.
                                        if (!IsSubUnit(unitCode, nowCompCode))
                                        {
                                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504946"] + "||||||||");
                                            sbDataRow.Append(GetUnitNameForDept(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForDept(dt, unitCode) + "" + base.Resources["504940"] + "|");
                                            sbDataRow.Append(GetSpaceStringForCompany(dt));
                                            sbDataRow.Append("';");
                                            sbDataRow.Append("\n");
                                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                            sbDataRow.Append("\n");

                                            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                            sbVBScriptRow.Append("\n");
                                            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                            sbVBScriptRow.Append("\n");
                                            sbVBScriptRow.Append("clrBack = RGB(196,230,227)");
                                            sbVBScriptRow.Append("\n");
                                            iRowNumber++;
                                            arrayList[j] = arrayList[j].ToString() + "!hasUsed";
                                        }
                                    }
                                }
                            }
                        }

                        sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                        sbDataRow.Append((i + 1).ToString() + "|");
                        sbDataRow.Append(GetRowData(drCollection[i]));
                        sbDataRow.Append("';");
                        sbDataRow.Append("\n");
                        sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                        sbDataRow.Append("\n");
                        iRowNumber++;
                    }
                }
            }

            // Closing the last unit reads the final sorted row; an empty table throws
            // IndexOutOfRangeException.
            string lastCompCode = drCollection[drCollection.Length - 1]["CompanyCode"].ToString().Trim();
            string lastDeptCode = drCollection[drCollection.Length - 1]["DepartmentCode"].ToString().Trim();
            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
            if (lastDeptCode != null && lastDeptCode != "")
            {
                sbDataRow.Append(GetUnitNameForDept(lastDeptCode, dt) + base.Resources["504961"] + GetUnitEmpCountForDept(dt, lastDeptCode) + "" + base.Resources["504940"] + "|");
            }
            else
            {
                sbDataRow.Append(GetUnitNameForCompany(lastCompCode, dt) + base.Resources["504961"] + "** " + GetUnitEmpCountForCompany(dt, lastCompCode) + "" + base.Resources["504940"] + "|");
            }
            sbDataRow.Append(GetSpaceStringForCompany(dt));
            sbDataRow.Append("';");
            sbDataRow.Append("\n");
            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
            sbDataRow.Append("\n");

            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
            sbVBScriptRow.Append("\n");
            iRowNumber++;

            // The final flush reads the entry first and then checks it for the used marker; unused
            // entries become aggregate rows, newest first.
            if (arrayList != null)
            {
                for (int j = arrayList.Count - 1; j >= 0; j--)
                {
                    unitCode = arrayList[j].ToString();
                    if (unitCode.IndexOf("hasUsed") == -1)
                    {
                        sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504946"] + "||||||||");
                        sbDataRow.Append(GetUnitNameForDept(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForDept(dt, unitCode) + "" + base.Resources["504940"] + "|");
                        sbDataRow.Append(GetSpaceStringForCompany(dt));
                        sbDataRow.Append("';");
                        sbDataRow.Append("\n");
                        sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                        sbDataRow.Append("\n");

                        sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                        sbVBScriptRow.Append("\n");
                        sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                        sbVBScriptRow.Append("\n");
                        sbVBScriptRow.Append("clrBack = RGB(196,230,227)");
                        sbVBScriptRow.Append("\n");
                        iRowNumber++;
                        arrayList[j] = unitCode + "!hasUsed";
                    }
                }
            }

            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504968"] + "|||||||||");
            sbDataRow.Append("" + GetAllStatEmpCount(dt) + "" + base.Resources["504940"] + "|");
            sbDataRow.Append("';");
            sbDataRow.Append("\n");
            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
            sbDataRow.Append("\n");

            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("clrBack = RGB(250,249,225)");
            sbVBScriptRow.Append("\n");
            iRowNumber++;

            m_rows = iRowNumber + 1;
            m_vbscript = sbVBScriptRow.ToString();

            return sbDataRow.ToString();
        }


        /// <summary>
        /// Company-only grouping: rows sorted by CompanyOrderCode alone, a subtotal whenever the
        /// company code changes, and a stack of parent companies pushed when the next company is a
        /// child of the previous one. Department codes play no part in grouping. Summary rows, the
        /// VBScript fragment, m_rows and the return value follow the same scheme as the other
        /// builders; aggregate rows use RGB(208,247,215).
        /// </summary>
        private string GetJavascriptStringStatForCompany(DataTable dt)
        {
            System.Text.StringBuilder sbDataRow = new System.Text.StringBuilder();
            System.Text.StringBuilder sbVBScriptRow = new System.Text.StringBuilder();

            DataRow[] drCollection = GetDataRowForStat(dt, "comp");
            int iRowNumber = 0;

            ArrayList arrayList = new ArrayList();
            string unitCode = "";
            for (int i = 0; i < drCollection.Length; i++)
            {
                if (i == 0)
                {
                    sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                    sbDataRow.Append((i + 1).ToString() + "|");
                    sbDataRow.Append(GetRowData(drCollection[i]));
                    sbDataRow.Append("';");
                    sbDataRow.Append("\n");
                    sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                    sbDataRow.Append("\n");
                    iRowNumber++;
                }
                else
                {
                    // When either CompanyCode cell is a null reference the row is written without
                    // any grouping check and the loop moves on.
                    if (drCollection[i - 1]["CompanyCode"] == null || drCollection[i]["CompanyCode"] == null)
                    {
                        sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                        sbDataRow.Append((i + 1).ToString() + "|");
                        sbDataRow.Append(GetRowData(drCollection[i]));
                        sbDataRow.Append("';");
                        sbDataRow.Append("\n");
                        sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                        sbDataRow.Append("\n");
                        iRowNumber++;
                        continue;
                    }
                    string preCompCode = drCollection[i - 1]["CompanyCode"].ToString().Trim();
                    string nowCompCode = drCollection[i]["CompanyCode"].ToString().Trim();

                    // Same company as the previous row: just the row, no summary.
                    if (nowCompCode == preCompCode)
                    {
                        sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                        sbDataRow.Append((i + 1).ToString() + "|");
                        sbDataRow.Append(GetRowData(drCollection[i]));
                        sbDataRow.Append("';");
                        sbDataRow.Append("\n");
                        sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                        sbDataRow.Append("\n");
                        iRowNumber++;
                    }
                    else
                    {
                        // Name of the previous company, taken from the first table row with that
                        // code, for the subtotal label.
                        string strName = GetUnitNameForCompany(preCompCode, dt);

                        // A child company follows (02 then 02.01): the previous company is pushed
                        // and its ** subtotal counts only rows whose CompanyCode equals it
                        // exactly; descendants are counted later by its aggregate row.
                        if (IsSubUnit(preCompCode, nowCompCode))
                        {
                            arrayList.Add(preCompCode);
                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                            sbDataRow.Append("** " + strName + base.Resources["504961"] + GetUnitEmpCountForCompany(dt, preCompCode) + "" + base.Resources["504940"] + "|");
                            sbDataRow.Append(GetSpaceStringForCompany(dt));
                            sbDataRow.Append("';");
                            sbDataRow.Append("\n");
                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                            sbDataRow.Append("\n");

                            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                            sbVBScriptRow.Append("\n");
                            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                            sbVBScriptRow.Append("\n");
                            sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                            sbVBScriptRow.Append("\n");
                            iRowNumber++;
                        }
                        else
                        {
                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
                            sbDataRow.Append(strName + base.Resources["504961"] + GetUnitEmpCountForCompany(dt, preCompCode) + "" + base.Resources["504940"] + "|");
                            sbDataRow.Append(GetSpaceStringForCompany(dt));
                            sbDataRow.Append("';");
                            sbDataRow.Append("\n");
                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                            sbDataRow.Append("\n");

                            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                            sbVBScriptRow.Append("\n");
                            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                            sbVBScriptRow.Append("\n");
                            sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
                            sbVBScriptRow.Append("\n");
                            iRowNumber++;

                            // A non-child follows: after the plain subtotal, pending companies
                            // that are not ancestors of the new code get aggregate rows counting
                            // rows whose CompanyCode starts with them; with 02 pending, moving
                            // from 02.01 to 03 closes 02, while moving to 02.02 keeps it open.
                            if (arrayList != null)
                            {
                                for (int j = arrayList.Count - 1; j >= 0; j--)
                                {
                                    unitCode = arrayList[j].ToString();
                                    if (unitCode.IndexOf("hasUsed") == -1)
                                    {
                                        if (!IsSubUnit(unitCode, nowCompCode))
                                        {
                                            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504946"] + "||||||||");
                                            sbDataRow.Append(GetUnitNameForCompany(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForCompany(dt, unitCode) + "" + base.Resources["504940"] + "|");
                                            sbDataRow.Append(GetSpaceStringForCompany(dt));
                                            sbDataRow.Append("';");
                                            sbDataRow.Append("\n");
                                            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                                            sbDataRow.Append("\n");

                                            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                                            sbVBScriptRow.Append("\n");
                                            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                                            sbVBScriptRow.Append("\n");
                                            sbVBScriptRow.Append("clrBack = RGB(208,247,215)");
                                            sbVBScriptRow.Append("\n");
                                            iRowNumber++;
                                            arrayList[j] = arrayList[j].ToString() + "!hasUsed";
                                        }
                                    }
                                }
                            }
                        }

                        sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '");
                        sbDataRow.Append((i + 1).ToString() + "|");
                        sbDataRow.Append(GetRowData(drCollection[i]));
                        sbDataRow.Append("';");
                        sbDataRow.Append("\n");
                        sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                        sbDataRow.Append("\n");
                        iRowNumber++;
                    }
                }
            }

            // Closes the last company; reading the final element needs at least one row.
            string lastCompCode = drCollection[drCollection.Length - 1]["CompanyCode"].ToString().Trim();
            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504960"] + "||||||||");
            sbDataRow.Append(GetUnitNameForCompany(lastCompCode, dt) + base.Resources["504961"] + GetUnitEmpCountForCompany(dt, lastCompCode) + "" + base.Resources["504940"] + "|");
            sbDataRow.Append(GetSpaceStringForCompany(dt));
            sbDataRow.Append("';");
            sbDataRow.Append("\n");
            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
            sbDataRow.Append("\n");

            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("clrBack = RGB(223,234,225)");
            sbVBScriptRow.Append("\n");
            iRowNumber++;

            // Final flush of still-pending companies, newest first, with no ancestor check.
            if (arrayList != null)
            {
                for (int j = arrayList.Count - 1; j >= 0; j--)
                {
                    unitCode = arrayList[j].ToString();
                    if (unitCode.IndexOf("hasUsed") == -1)
                    {
                        sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504946"] + "||||||||");
                        sbDataRow.Append(GetUnitNameForCompany(unitCode, dt) + base.Resources["504961"] + GetUnitEmpAmountForCompany(dt, unitCode) + "" + base.Resources["504940"] + "|");
                        sbDataRow.Append(GetSpaceStringForCompany(dt));
                        sbDataRow.Append("';");
                        sbDataRow.Append("\n");
                        sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
                        sbDataRow.Append("\n");

                        sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
                        sbVBScriptRow.Append("\n");
                        sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
                        sbVBScriptRow.Append("\n");
                        sbVBScriptRow.Append("clrBack = RGB(208,247,215)");
                        sbVBScriptRow.Append("\n");
                        iRowNumber++;
                        arrayList[j] = unitCode + "!hasUsed";
                    }
                }
            }

            // Grand total row with the distinct primary-employee count, followed by the same
            // padding as the summary rows.
            sbDataRow.Append("document.dict.rowdata[" + iRowNumber.ToString() + "] = '" + base.Resources["504968"] + "||||||||");
            sbDataRow.Append("" + GetAllStatEmpCount(dt) + "" + base.Resources["504940"] + "|");
            sbDataRow.Append(GetSpaceStringForCompany(dt));
            sbDataRow.Append("';");
            sbDataRow.Append("\n");
            sbDataRow.Append("document.dict.rowid[" + iRowNumber.ToString() + "] = " + iRowNumber.ToString() + ";");
            sbDataRow.Append("\n");

            sbVBScriptRow.Append("elseif (lRow = " + (iRowNumber + 2).ToString() + ") then");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("strMsg = GetRowData(lRow -1)");
            sbVBScriptRow.Append("\n");
            sbVBScriptRow.Append("clrBack = RGB(250,249,225)");
            sbVBScriptRow.Append("\n");
            iRowNumber++;

            m_rows = iRowNumber + 1;
            m_vbscript = sbVBScriptRow.ToString();

            return sbDataRow.ToString();
        }

        /// <summary>
        /// Returns a company's display name from the first row whose CompanyCode equals code, read
        /// from the column named by resource 504980, or an empty string when no row matches. The
        /// code is placed inside a quoted DataTable filter expression, so a code containing a
        /// single quote makes Select throw.
        /// </summary>
        private string GetUnitNameForCompany(string code, DataTable dt)
        {
            string strFilter = "CompanyCode = '" + code + "'";
            DataRow[] drs = dt.Select(strFilter);
            if (drs.Length > 0)
            {
                return drs[0][base.Resources["504980"]].ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// Department counterpart: first row with an equal DepartmentCode, name read from the
        /// column named by resource 504981, empty string when none matches.
        /// </summary>
        private string GetUnitNameForDept(string code, DataTable dt)
        {
            string strFilter = "DepartmentCode = '" + code + "'";
            DataRow[] drs = dt.Select(strFilter);
            if (drs.Length > 0)
            {
                return drs[0][base.Resources["504981"]].ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// Counts the dot-separated segments of a code: 01.02.03 gives 3, a code without a dot
        /// gives 1, and an empty string also gives 1.
        /// </summary>
        private int GetCodeLevel(string code)
        {
            string[] codeArray = code.Split('.');
            return codeArray.Length;
        }

        /// <summary>
        /// Counts distinct EM_ID values among rows with a non-empty EM_ID and IsPrimary = 1 across
        /// the whole table. Duplicates are removed with ArrayList.Contains, a linear search, so
        /// rows e1, e1, e2 give 2. The table needs EM_ID and IsPrimary columns, otherwise Select
        /// throws.
        /// </summary>
        private int GetAllStatEmpCount(DataTable dt)
        {
            string strFilter = "EM_ID <> '' AND IsPrimary = 1";
            DataRow[] drs = dt.Select(strFilter);
            ArrayList arrayList = new ArrayList();

            for (int i = 0; i < drs.Length; i++)
            {
                string empID = drs[i]["EM_ID"].ToString();
                if (!arrayList.Contains(empID))
                    arrayList.Add(empID);
            }

            int iAmount = arrayList.Count;

            return iAmount;
        }

        /// <summary>
        /// Distinct primary employees under a company and its descendants: LIKE 'code%' matches
        /// CompanyCode values starting with the code, so 01 covers 01, 01.02 and 01.02.05.
        /// Aggregate rows use this prefix count, while subtotals use the exact-match helpers below.
        /// </summary>
        private int GetUnitEmpAmountForCompany(DataTable dt, string code)
        {
            string strFilter = "CompanyCode LIKE '" + code + "%'";
            strFilter += " AND EM_ID <> '' AND IsPrimary = 1";
            DataRow[] drs = dt.Select(strFilter);
            ArrayList arrayList = new ArrayList();

            for (int i = 0; i < drs.Length; i++)
            {
                string empID = drs[i]["EM_ID"].ToString();
                if (!arrayList.Contains(empID))
                    arrayList.Add(empID);
            }

            int iAmount = arrayList.Count;

            return iAmount;
        }


        /// <summary>
        /// Department version of the prefix count, used for aggregate rows of department entries,
        /// with the same filter and de-duplication.
        /// </summary>
        private int GetUnitEmpAmountForDept(DataTable dt, string code)
        {
            string strFilter = "DepartmentCode LIKE '" + code + "%'";
            strFilter += " AND EM_ID <> '' AND IsPrimary = 1";
            DataRow[] drs = dt.Select(strFilter);
            ArrayList arrayList = new ArrayList();

            for (int i = 0; i < drs.Length; i++)
            {
                string empID = drs[i]["EM_ID"].ToString();
                if (!arrayList.Contains(empID))
                    arrayList.Add(empID);
            }

            int iAmount = arrayList.Count;

            return iAmount;
        }

        /// <summary>
        /// Distinct primary employees whose CompanyCode equals code exactly, with or without a
        /// department; used when a company closes and for the company-grouped subtotals.
        /// </summary>
        private int GetUnitEmpCountForCompany(DataTable dt, string code)
        {
            string strFilter = "CompanyCode = '" + code + "'";
            strFilter += " AND EM_ID <> '' AND IsPrimary = 1";
            DataRow[] drs = dt.Select(strFilter);
            ArrayList arrayList = new ArrayList();

            for (int i = 0; i < drs.Length; i++)
            {
                string empID = drs[i]["EM_ID"].ToString();
                if (!arrayList.Contains(empID))
                    arrayList.Add(empID);
            }

            int iAmount = arrayList.Count;

            return iAmount;
        }

        /// <summary>
        /// Distinct primary employees whose DepartmentCode equals code exactly, so employees of
        /// sub-departments are left out; used for department subtotals.
        /// </summary>
        private int GetUnitEmpCountForDept(DataTable dt, string code)
        {
            string strFilter = "DepartmentCode = '" + code + "'";
            strFilter += " AND EM_ID <> '' AND IsPrimary = 1";
            DataRow[] drs = dt.Select(strFilter);
            ArrayList arrayList = new ArrayList();

            for (int i = 0; i < drs.Length; i++)
            {
                string empID = drs[i]["EM_ID"].ToString();
                if (!arrayList.Contains(empID))
                    arrayList.Add(empID);
            }

            int iAmount = arrayList.Count;

            return iAmount;
        }

        /// <summary>
        /// Like the exact company count but limited to rows whose DepartmentCode is null, that is
        /// employees placed directly under the company; the builders use it for ** subtotals that
        /// open a company group.
        /// </summary>
        private int GetUnitEmpCountForCompanySelf(DataTable dt, string code)
        {
            string strFilter = "CompanyCode = '" + code + "'";
            strFilter += " AND EM_ID <> '' AND IsPrimary = 1 AND DepartmentCode is null";
            DataRow[] drs = dt.Select(strFilter);
            ArrayList arrayList = new ArrayList();

            for (int i = 0; i < drs.Length; i++)
            {
                string empID = drs[i]["EM_ID"].ToString();
                if (!arrayList.Contains(empID))
                    arrayList.Add(empID);
            }

            int iAmount = arrayList.Count;

            return iAmount;
        }

        /// <summary>
        /// Returns all rows sorted for a builder: the filter 1 = 1 keeps every row, comp sorts by
        /// CompanyOrderCode alone, and any other value, including dept and comp&amp;dept, sorts by
        /// CompanyOrderCode then DepartmentOrderCode ascending. The builders compare neighbours in
        /// this array, so their grouping depends entirely on this order.
        /// </summary>
        private DataRow[] GetDataRowForStat(DataTable dt, string statisticType)
        {
            string strFilter = "1 = 1";
            string strSort = "";

            switch (statisticType)
            {
                case "comp":
                    {
                        strSort = "CompanyOrderCode ASC";
                        break;
                    }
                default:
                    {
                        strSort = "CompanyOrderCode,DepartmentOrderCode ASC";
                        break;
                    }
            }

            DataRow[] drs = dt.Select(strFilter, strSort);

            return drs;
        }

        /// <summary>
        /// Tells whether any row's CompanyCode contains code followed by a dot. IndexOf matches
        /// anywhere in the string, unlike the prefix test in IsSubUnit, so 01 is found in 02.01.03
        /// as well as in 01.05.
        /// </summary>
        private bool HasSubUnit(string code, DataTable dt)
        {
            string unitCode = code + ".";
            bool hasSub = false;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string tmpCode = dt.Rows[i]["CompanyCode"].ToString().Trim();

                if (tmpCode.IndexOf(unitCode) != -1)
                {
                    hasSub = true;
                    break;
                }
            }
            return hasSub;
        }

        /// <summary>
        /// Padding appended after the name-and-count field of summary rows: Columns.Count - 5 pipe
        /// characters, so 12 columns give 7 and a table with 5 or fewer columns gives an empty
        /// string.
        /// </summary>
        private string GetSpaceStringForCompany(DataTable dt)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; i < (dt.Columns.Count - 5); i++)
            {
                sb.Append("|");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same padding with Columns.Count - 7 pipes; 12 columns give 5, and 7 or fewer give an
        /// empty string.
        /// </summary>
        private string GetSpaceStringAmountForCompany(DataTable dt)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; i < dt.Columns.Count - 7; i++)
            {
                sb.Append("|");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Child test on dotted codes: true when nextCode starts with code plus a dot. 01.02 then
        /// 01.02.03 gives true; 01.02 then 01.020 gives false because the dot is required; equal
        /// codes give false.
        /// </summary>
        private bool IsSubUnit(string code, string nextCode)
        {
            string unitCode = code + ".";
            return nextCode.StartsWith(unitCode);
        }

        /// <summary>
        /// Compares two codes after dropping their last five characters, so 01001.01002 and
        /// 01001.01003 match through the shared 01001. prefix. A code shorter than five characters
        /// makes Remove throw ArgumentOutOfRangeException.
        /// </summary>
        private bool IsEqualLevelUnit(string code, string nextCode)
        {
            string unit = code.Remove(code.Length - 5, 5);
            string nextUnit = nextCode.Remove(nextCode.Length - 5, 5);
            return unit == nextUnit;
        }


        /// <summary>
        /// Plain row script used by Page_Load: for each DataTable row i it writes rowdata[i] as the
        /// sequence i + 1 followed by the row's cells, and rowid[i] = i, so row 0 becomes
        /// rowdata[0] = '1|...'. Row order is the DataTable order, which is the query's ORDER BY
        /// when one was given.
        /// </summary>
        private string GetJavascriptStringWithoutStat(DataTable dt)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("document.dict.rowdata[" + i.ToString() + "] = '");
                sb.Append((i + 1).ToString() + "|");
                // The cell text is JavaScript-encoded before it goes between the single quotes, so
                // apostrophes and backslashes in data stay inside the literal. GetRowData(int)
                // reads m_dtSource, which Page_Load assigns before calling this method.
                sb.Append(HttpUtility.JavaScriptStringEncode(GetRowData(i)));
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + i.ToString() + "] = " + i.ToString() + ";");
                sb.Append("\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds one width line per DataTable column, addressing grid column i + 2. Widths derive
        /// from the column name's length: outside en, four fields looked up by Guid get 40 per
        /// character, one further field 25 and other columns 20; under en every non-id column uses
        /// 15; id and em_id get 0. A six-character ordinary name therefore gets 120, or 90 under
        /// en.
        /// </summary>
        private string GetColWidthString(DataTable dt)
        {
            // The culture name is lowercased and compared to en exactly, so en-us or en-gb take
            // the non-en multipliers.
            string language = Kingdee.ERP.HRMS.Common.HRResource.GetCultureInfo().Name.ToLower();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // Column names are compared with field names resolved from these Guids at run
                // time; the four share the widest multiplier.
                if (dt.Columns[i].ColumnName == Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractControlReport.GetFieldName("CBA47B2B-CAC6-45D3-BD10-EB5BC7850B3C") || dt.Columns[i].ColumnName == Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractControlReport.GetFieldName("5C5420A1-CBC6-4263-AD63-0E801A3511A9") || dt.Columns[i].ColumnName == Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractControlReport.GetFieldName("ECABC9C6-AB1B-4B7D-815F-46B2B4246C79") || dt.Columns[i].ColumnName == Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractControlReport.GetFieldName("81C24485-280F-4304-BF9A-57ED47A5DA8F"))
                {
                    if (language == "en")
                    {
                        sb.Append(".col(" + (i + 2).ToString() + ").Width = " + (dt.Columns[i].ColumnName.Length * 15).ToString());
                    }
                    else
                    {
                        sb.Append(".col(" + (i + 2).ToString() + ").Width = " + (dt.Columns[i].ColumnName.Length * 40).ToString());
                    }

                    sb.Append("\n");
                }
                else if (dt.Columns[i].ColumnName.ToLower() == "id" || dt.Columns[i].ColumnName.ToLower() == "em_id")
                {
                    // id and em_id, matched case-insensitively, get zero width; these are the two
                    // key columns GetSelectSql puts in front of the select list.
                    sb.Append(".col(" + (i + 2).ToString() + ").Width = 0");
                    sb.Append("\n");
                }
                else if (dt.Columns[i].ColumnName == Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractControlReport.GetFieldName("A9A85984-2C37-4222-B43E-7F2D63AFD086"))
                {
                    if (language == "en")
                    {
                        sb.Append(".col(" + (i + 2).ToString() + ").Width = " + (dt.Columns[i].ColumnName.Length * 15).ToString());
                    }
                    else
                    {
                        sb.Append(".col(" + (i + 2).ToString() + ").Width = " + (dt.Columns[i].ColumnName.Length * 25).ToString());
                    }

                    sb.Append("\n");
                }
                else
                {
                    if (language == "en")
                    {
                        sb.Append(".col(" + (i + 2).ToString() + ").Width = " + (dt.Columns[i].ColumnName.Length * 15).ToString());
                    }
                    else
                    {
                        sb.Append(".col(" + (i + 2).ToString() + ").Width = " + (dt.Columns[i].ColumnName.Length * 20).ToString());
                    }

                    sb.Append("\n");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Emits an alignment line for grid columns 1 through Columns.Count + 1, the same count as
        /// m_cols; 10 columns give col(1) to col(11).
        /// </summary>
        private string GetColAlignString(DataTable dt)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 1; i <= dt.Columns.Count + 1; i++)
            {
                sb.Append(".col(" + i.ToString() + ").Align = E_LDG_AlignCenter");
                sb.Append("\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Serialises one row as pipe-separated text: every cell is followed by a pipe, so n
        /// columns give n pipes. Formatting goes by the value's runtime type: DateTime as a short
        /// date in the current culture, Boolean as a localized yes or no resource, Decimal with two
        /// decimals (3.5 becomes 3.50), anything else trimmed with CR and LF removed.
        /// </summary>
        private string GetRowData(DataRow row)
        {
            string lineData = "";
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                object dataItem = row[i];

                // The type is matched by its full name string; a DBNull cell falls through to the
                // last branch and becomes an empty field.
                if (dataItem.GetType().ToString() == "System.DateTime")
                    lineData += ((DateTime)dataItem).ToShortDateString();
                else if (dataItem.GetType().ToString() == "System.Boolean")
                {
                    if ((bool)dataItem == true)
                        lineData += Kingdee.ERP.HRMS.Common.HRResource.GetResource("是", "009020034563");
                    else
                        lineData += Kingdee.ERP.HRMS.Common.HRResource.GetResource("否", "009020034564");
                }
                else if (dataItem.GetType().ToString() == "System.Decimal")
                    lineData += ((decimal)dataItem).ToString("0.00");
                else
                {
                    string item = dataItem.ToString().Trim();
                    // Line breaks are removed so one cell cannot split the single-line script
                    // assignment the row ends up in.
                    if (item.IndexOf("\n") != -1)
                        item = item.Replace("\n", "");
                    if (item.IndexOf("\r") != -1)
                        item = item.Replace("\r", "");
                    lineData += item;
                }
                // The trailing pipe follows every cell, including the last one.
                lineData += "|";
            }

            return lineData;
        }

        /// <summary>
        /// Index-based twin of the DataRow overload, reading row nRow of m_dtSource with the same
        /// formatting rules; m_dtSource must be set and nRow must be a valid row index.
        /// </summary>
        private string GetRowData(int nRow)
        {
            string lineData = "";
            for (int i = 0; i < m_dtSource.Columns.Count; i++)
            {
                object dataItem = m_dtSource.Rows[nRow][i];

                if (dataItem.GetType().ToString() == "System.DateTime")
                    lineData += ((DateTime)dataItem).ToShortDateString();
                else if (dataItem.GetType().ToString() == "System.Boolean")
                {
                    if ((bool)dataItem == true)
                        lineData += Kingdee.ERP.HRMS.Common.HRResource.GetResource("是", "009020034563");
                    else
                        lineData += Kingdee.ERP.HRMS.Common.HRResource.GetResource("否", "009020034564");
                }
                else if (dataItem.GetType().ToString() == "System.Decimal")
                    lineData += ((decimal)dataItem).ToString("0.00");
                else
                {
                    string item = dataItem.ToString().Trim();
                    if (item.IndexOf("\n") != -1)
                        item = item.Replace("\n", "");
                    if (item.IndexOf("\r") != -1)
                        item = item.Replace("\r", "");
                    lineData += item;
                }
                lineData += "|";


            }

            return lineData;
        }

        /// <summary>
        /// Header text: a localized caption for the leading numbering field, then every column
        /// name, each followed by a pipe, so columns Name and Date give caption|Name|Date|. Its
        /// field count matches a data row's sequence field plus its cells.
        /// </summary>
        private string GetTitleRow(DataTable dt)
        {
            string lineData = "";
            lineData = lineData + Kingdee.ERP.HRMS.Common.HRResource.GetResource("序号", "009020033890") + "|";
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                lineData += dt.Columns[i].ColumnName;
                lineData += "|";
            }
            return lineData;
        }

        /// <summary>
        /// Builds the org-scope condition from m_rangs: each code becomes a LIKE prefix test on the
        /// position's unit code, joined with OR inside one AND group. For codes 01 and 02 the
        /// result is AND ( ( s__ORG_Unit.Code Like '01%') OR ( s__ORG_Unit.Code Like '02%') ). An
        /// empty array gives AND (1=2), which matches no rows. m_rangs must be non-null; Page_Load
        /// checks that before a query is built.
        /// </summary>
        private string MakeRangeCode()
        {
            string strRangeCode = "";
            for (int i = 0; i < m_rangs.Length; i++)
            {
                if (i == 0)
                {
                    strRangeCode = " AND (";
                }
                else
                {
                    strRangeCode = strRangeCode + " OR ";
                }
                // Each condition is wrapped in its own parentheses and later ones are preceded by
                // OR; the closing bracket of the group is added after the loop.
                strRangeCode = strRangeCode + " ( s__ORG_Unit.Code Like '" + m_rangs[i] + "%') ";
            }
            if (strRangeCode != "")
                strRangeCode = strRangeCode + ")";
            else
                strRangeCode = " AND (1=2)";

            return strRangeCode;
        }

        /// <summary>
        /// Assembles the report query from the schema session chosen by the Type request value.
        /// Pieces come in this order: SELECT list, FROM with joins, WHERE from the schema plus
        /// fixed status conditions, contract-status and date filters, contract category, contract,
        /// employee selection, unit selection, permission scope, then ORDER BY. The advanced-filter
        /// string must contain at least four ~-separated parts; fewer make the indexing below throw
        /// IndexOutOfRangeException.
        /// </summary>
        private string GetSqlString()
        {
            if (null != SqlString)
                return SqlString;

            // Computed first and appended near the end, so the permission scope is part of each
            // query built here.
            string strRangeCode = MakeRangeCode();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string select;
            string where;
            string order;

            Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSession schemaSession = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSessionFactory.Instance.GetSchemaSession(Request["Type"]);
            // Empty schema parts fall back to * for the select list, the always-true 1 <> 2 for
            // the where clause, and a blank order.
            select = schemaSession.SqlSelect == "" ? "*" : schemaSession.SqlSelect;
            where = schemaSession.SqlWhere == "" ? "1 <> 2" : " (" + schemaSession.SqlWhere + ") ";
            order = schemaSession.SqlOrder == "" ? " " : " Order By " + schemaSession.SqlOrder;
            string statType = "";

            // statType stays empty unless the schema has statistics text; an empty string later
            // splits into a single item, which skips the status block.
            if (schemaSession.SqlStatistic != "")
            {
                statType = schemaSession.SqlStatistic == "" ? "" : schemaSession.SqlStatistic;
            }
            string advWhere = schemaSession.SqlWhereAdvance;
            // GetSelectSql puts the contract's Em_ID and ID columns in front; with the * fallback
            // the list becomes SELECT s__HM_EM_Contracts.Em_ID,s__HM_EM_Contracts.ID,*. sb starts
            // with exactly this text, so select.Length later marks the end of the select list.
            select = GetSelectSql(select);
            sb.Append(select);
            // The FROM clause and its joins follow the select list directly, including joins for
            // tables the schema fields refer to.
            sb.Append(GetFromSql(select, where, order));

            where = GetWhereSql(where);
            // where now carries the fixed employee, position and unit status conditions from
            // GetWhereSql, after WHERE.
            sb.Append(where);

            // Advanced filters are ~-separated: part 0 the contract category, part 1 the contract,
            // part 2 the unit selection, part 3 the employee selection. A value of 1 in part 0 or
            // part 1 means no filter for that part.
            string[] advWheres = advWhere.Split('~');
            string sqlContractTypeWhere = "";
            string sqlContractWhere = "";
            // An empty category part queues an alert-and-close script in ltscript and leaves
            // sqlContractTypeWhere empty; building continues.
            if (advWheres[0] != string.Empty)
            {
                sqlContractTypeWhere = advWheres[0];
                if (sqlContractTypeWhere == "1")
                {
                    sqlContractTypeWhere = "";
                }
                else
                {
                    // Doubling single quotes keeps the category value inside its SQL string
                    // literal.
                    sqlContractTypeWhere = " AND s__HM_EM_Contracts.ContractCategoryID ='" + sqlContractTypeWhere.Replace("'", "''") + "'";

                }
            }
            else
            {
                ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("合同类别不能为空,请重新查询!", "009020034558") + "');" + "window.close()";
            }

            // An empty contract part, like the value 1, adds no contract condition.
            if (advWheres[1] != string.Empty)
            {
                sqlContractWhere = advWheres[1];
                if (sqlContractWhere == "1")
                {
                    sqlContractWhere = "";
                }
                else
                {
                    sqlContractWhere = " AND s__HM_EM_Contracts.ContractID ='" + sqlContractWhere.Replace("'", "''") + "'";
                }
            }
            string strEmWhere = "";
            string unitWhere = "";

            // Unit and employee parts are !-separated: position 0 is an enabled flag compared
            // case-insensitively with true, position 2 a comma-separated id list.
            string[] unitItem = advWheres[2].Split('!');
            string[] empItem = advWheres[3].Split('!');

            // The unit selection wins: the employee list is considered only when the unit flag is
            // not true.
            if (unitItem[0].ToLower().Trim() == "true")
            {
                if (unitItem[2] != string.Empty)
                {
                    string[] unitArray = unitItem[2].Split(',');
                    string code = System.Guid.Empty.ToString();

                    // Each unit Guid is resolved to its org code and becomes a LIKE prefix test,
                    // ORed together; two units with codes 01 and 03 give AND (s__ORG_Unit.Code
                    // LIKE '01%' OR s__ORG_Unit.Code LIKE '03%'). An entry that is not a Guid
                    // makes the Guid constructor throw.
                    for (int i = 0; i < unitArray.Length; i++)
                    {
                        code = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetCode(new Guid(unitArray[i]));
                        if (i == 0)
                            unitWhere = " AND (s__ORG_Unit.Code LIKE '" + code + "%' ";
                        else
                            unitWhere += " OR s__ORG_Unit.Code LIKE '" + code + "%'";
                    }
                    if (unitWhere != "")
                        unitWhere += ") ";
                }
            }
            else if (empItem[0].ToLower().Trim() == "true")
            {
                if (empItem[2] != string.Empty)
                {
                    string[] empArray = empItem[2].Split(',');
                    // Each id is quoted with single quotes doubled and preceded by a comma;
                    // Substring(1) drops the first comma, so ids x and y give EM_ID in( 'x' , 'y'
                    // ).
                    for (int i = 0; i < empArray.Length; i++)
                    {
                        strEmWhere = strEmWhere + ", '" + empArray[i].Replace("'", "''") + "' ";
                    }
                    if (strEmWhere != "")
                        strEmWhere = " AND s__HM_Employees.EM_ID in(" + strEmWhere.Substring(1) + ") ";
                    else
                        strEmWhere = " AND (1=2)";
                }
            }
            string data = "";

            // Statistics settings are ~-separated and need at least eight items: item 0 enables
            // the status filter, items 1 to 5 each add one contract-status id, items 6 and 7 are
            // the signing-date lower bound and the end-date upper bound. With fewer items neither
            // status nor date filters are applied.
            string[] items = statType.Split('~');
            if (items.Length > 7)
            {
                if (items[0].ToLower().Trim() == "true")
                {
                    string strStatus = "";
                    // Ids are collected in item order with commas between them; with items 1 and 4
                    // true the list holds the first and fourth ids, giving a two-value IN list.
                    if (items[1].ToLower().Trim() == "true")
                    {
                        strStatus = "'2A25A63D-51BD-410F-BE19-7189A29FDB09'";
                    }
                    if (items[2].ToLower().Trim() == "true")
                    {
                        if (strStatus != string.Empty)
                        {
                            strStatus += ",'6AFAD56D-1A85-4656-913B-A6FFE352870F'";
                        }
                        else
                            strStatus += "'6AFAD56D-1A85-4656-913B-A6FFE352870F'";
                    }
                    if (items[3].ToLower().Trim() == "true")
                    {
                        if (strStatus != string.Empty)
                        {
                            strStatus += ",'34868D8C-25CF-486F-9F2A-A1FDBB0F3306'";
                        }
                        else
                            strStatus += "'34868D8C-25CF-486F-9F2A-A1FDBB0F3306'";
                    }

                    bool bEndCheck = false;
                    if (items[4].ToLower().Trim() == "true")
                    {
                        bEndCheck = true;
                        if (strStatus != string.Empty)
                        {
                            strStatus += ",'53E9D1C7-B37C-477B-8526-39EA0EF31666'";
                        }
                        else
                            strStatus += "'53E9D1C7-B37C-477B-8526-39EA0EF31666'";
                    }
                    bool bSubEndCheck = false;
                    if (items[5].ToLower().Trim() == "true")
                    {
                        bSubEndCheck = true;
                        if (strStatus != string.Empty)
                        {
                            strStatus += ",'19249139-ADB8-457F-9790-ADED8FB75042'";
                        }
                        else
                            strStatus += "'19249139-ADB8-457F-9790-ADED8FB75042'";
                    }


                    // Items 4 or 5 add an extra column right after the select list: inserting at
                    // select.Length puts it before the FROM text, since sb began with exactly that
                    // select string.
                    if (bEndCheck || bSubEndCheck)
                    {
                        sb.Insert(select.Length, ",s__HM_EM_Contracts.EndReason As '" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("终止/解除原因", "009020034561") + "' ");
                    }
                    // With no status item set to true, no status condition is added even though
                    // item 0 enabled the block.
                    if (strStatus != string.Empty)
                    {
                        data = data + " And s__HM_EM_Contracts.ContractStatus in (" + strStatus + ") ";
                    }

                    // Date bounds are trimmed, quote-doubled and placed in SQL string literals.
                    if (items[6] != string.Empty)
                    {
                        data = data + " And  s__HM_EM_Contracts.SignatureDate >='" + ((string)items[6]).Trim().Replace("'", "''") + "'";
                    }
                    if (items[7] != string.Empty)
                    {
                        data = data + " And  s__HM_EM_Contracts.EndDate <='" + ((string)items[7]).Trim().Replace("'", "''") + "'";
                    }
                }
                else
                {
                    // With status filtering off, the two date bounds still apply.
                    if (items[6] != string.Empty)
                    {
                        data = data + " And  s__HM_EM_Contracts.SignatureDate >='" + ((string)items[6]).Trim().Replace("'", "''") + "'";
                    }
                    if (items[7] != string.Empty)
                    {
                        data = data + " And  s__HM_EM_Contracts.EndDate <='" + ((string)items[7]).Trim().Replace("'", "''") + "'";
                    }
                }

            }
            where = where + data;

            // Each extra condition starts with AND, so they chain after the WHERE text; the ORDER
            // BY text comes last.
            sb.Append(data + sqlContractTypeWhere + sqlContractWhere + strEmWhere + unitWhere + strRangeCode + order);
            return sb.ToString();
        }

        /// <summary>
        /// Returns the FROM clause: a fixed set of aliased LEFT JOINs around HM_EM_Contracts,
        /// followed by joins that schema fields need. Later conditions refer to these aliases, for
        /// example s__ORG_Unit in the permission and unit filters and s__ORG_Position_Employee in
        /// GetWhereSql.
        /// </summary>
        private string GetFromSql(string select, string where, string order)
        {
            System.Text.StringBuilder strFromSql = new System.Text.StringBuilder();

            strFromSql.Append(@"
FROM HM_EM_Contracts s__HM_EM_Contracts");

            strFromSql.Append(@"
LEFT JOIN HM_EM_ContractInfo s__HM_EM_ContractInfo ON s__HM_EM_ContractInfo.ContractID=s__HM_EM_Contracts.ContractID");
            strFromSql.Append(@"
LEFT JOIN HM_Employees s__HM_Employees ON s__HM_EM_Contracts.EM_ID = s__HM_Employees.EM_ID ");
            strFromSql.Append(@"
LEFT JOIN HM_Employees HM_Employees1 ON s__HM_EM_Contracts.A_DelegatePerson = HM_Employees1.EM_ID ");
            strFromSql.Append(@"
LEFT JOIN HM_EmployeesAddInfo s__HM_EmployeesAddInfo ON s__HM_Employees.EM_ID = s__HM_EmployeesAddInfo.EM_ID ");
            strFromSql.Append(@"
LEFT JOIN HM_EM_SkillInfo s__HM_EM_SkillInfo ON s__HM_Employees.EM_ID = s__HM_EM_SkillInfo.EM_ID AND s__HM_EM_SkillInfo.IsDefaultSingletonValue = 1 ");
            strFromSql.Append(@"
LEFT JOIN HM_EM_WorkInfo s__HM_EM_WorkInfo ON s__HM_EM_WorkInfo.EM_ID = s__HM_Employees.EM_ID ");
            strFromSql.Append(@"
LEFT JOIN HM_EM_WorkAddInfo s__HM_EM_WorkAddInfo ON s__HM_EM_WorkAddInfo.EM_ID = s__HM_EM_WorkInfo.EM_ID ");
            strFromSql.Append(@"
LEFT JOIN HM_EM_WorkType s__HM_EM_WorkType ON s__HM_EM_WorkType.ID = s__HM_Em_WorkInfo.Type_");
            strFromSql.Append(@"
LEFT JOIN ORG_JobClass s__ORG_JobClass ON s__ORG_JobClass.ID=s__HM_Em_WorkInfo.GradeID");
            strFromSql.Append(@"
LEFT JOIN ORG_Job s__ORG_Job ON s__ORG_Job.ID = s__ORG_JobClass.JobID");
            strFromSql.Append(@"
LEFT JOIN ORG_Position_Employee s__ORG_Position_Employee ON s__ORG_Position_Employee.EmID = s__HM_Employees.EM_ID ");
            strFromSql.Append(@"
LEFT JOIN ORG_Position s__ORG_Position ON s__ORG_Position.ID = s__ORG_Position_Employee.PositionID ");
            strFromSql.Append(@"
LEFT JOIN ORG_Unit s__ORG_Unit ON s__ORG_Unit.ID = s__ORG_Position.UnitID ");
            strFromSql.Append(@"
LEFT JOIN ORG_Unit s__OrgUnitA ON s__OrgUnitA.ID = s__HM_EM_Contracts.A_UnitID");
            strFromSql.Append(@"
LEFT JOIN HR_Base_PublicCode s__HR_Base_PublicCode ON s__HR_Base_PublicCode.FID = s__HM_EmployeesAddInfo.FCostCenterID");
            strFromSql.Append(@"
LEFT JOIN HR_Base_PublicCode HR_Base_PublicCode1 ON HR_Base_PublicCode1.FID = s__HM_EM_Contracts.ContractStatus");
            strFromSql.Append(@"
LEFT JOIN HR_Base_PublicCode s__hbpc ON s__hbpc.FID = s__HM_EM_Contracts.FWorkContractType");
            strFromSql.Append(@"
LEFT JOIN HR_Base_PublicCode s__hbpc1 ON s__hbpc1.FID = s__HM_EM_Contracts.FEndWorkContractReason");
            strFromSql.Append(@"
LEFT JOIN HR_Base_PublicCode s__hbpc2 ON s__hbpc2.FEnum = s__HM_Em_WorkInfo.FIsReserved AND s__hbpc2.FCategoryTypeID='36923DC7-D782-4A8E-AB5E-BB97F80D069B'");
            strFromSql.Append(@"
LEFT JOIN HR_Base_PublicCode s__hbpc3 ON s__hbpc3.FEnum = s__HM_Em_WorkInfo.FIsReview AND s__hbpc3.FCategoryTypeID='36923DC7-D782-4A8E-AB5E-BB97F80D069B'");
            strFromSql.Append(@"
LEFT JOIN HR_Base_PublicCode s__hbpc4 ON s__hbpc4.FID = s__HM_EmployeesAddInfo.WorkAddress AND s__hbpc4.FCategoryTypeID='58E7EF4A-FEA1-4242-866B-F8F341F718CF'");
            strFromSql.Append(@"
LEFT JOIN HR_Base_PublicCode s__hbpc5 ON s__hbpc5.FID = s__HM_EmployeesAddInfo.OtherUnit AND s__hbpc5.FCategoryTypeID='8BC4238B-6F41-4B69-8510-95B63F687FE2'");
            strFromSql.Append(@"
LEFT JOIN HR_Base_Item s__HR_Base_Item ON s__HR_Base_Item.FItemID=s__HM_EM_ContractInfo.CategoryID");

            // Aliases already joined, each in brackets; GetLeftJoinTable skips a table whose
            // bracketed name already appears and appends new ones, so a table used by Select,
            // Where and Order nodes is joined once.
            string strTables = @"[s__HM_EM_Contracts]|[s__HM_EM_ContractInfo]|[s__HM_Employees]|[HM_Employees1]|[s__HM_EmployeesAddInfo]|[s__HM_EM_SkillInfo]|[s__HM_EM_WorkInfo]|[s__HM_EM_WorkAddInfo]|[s__HM_EM_WorkType]|[s__ORG_JobClass]|[s__ORG_Job]|[s__ORG_Position_Employee]|[s__ORG_Position]|[s__ORG_Unit]|[s__OrgUnitA]|"
                + @"[s__HR_Base_PublicCode]|[HR_Base_PublicCode1]|[s__hbpc]|[s__hbpc1]|[s__HR_Base_Item]|[s__HM_EM_Data]|[s__hbpc2]|[s__hbpc3][s__hbpc4][s__hbpc5]";

            // Select nodes first, then Where, then Order; strTables, passed by ref, carries what
            // earlier calls already joined.
            strFromSql.Append(GetLeftJoinTable("Select", ref strTables));
            strFromSql.Append(GetLeftJoinTable("Where", ref strTables));
            strFromSql.Append(GetLeftJoinTable("Order", ref strTables));

            return strFromSql.ToString();
        }

        /// <summary>
        /// For the first element named nodeName in the schema content, walks its children; each
        /// child must have sysName and tableName attributes. A tableName not yet in strTables is
        /// recorded there and its join text from ContractControlReport.GetSqlFromPart is appended
        /// on a new line. A null schema session yields an empty string. If no element carries the
        /// name, nodes[0] is null and reading ChildNodes throws NullReferenceException.
        /// </summary>
        private string GetLeftJoinTable(string nodeName, ref string strTables)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSession schemaSession = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSessionFactory.Instance.GetSchemaSession(Request["Type"]);
            if (null != schemaSession)
            {
                System.Xml.XmlNodeList nodes = schemaSession.SchemaContent.GetElementsByTagName(nodeName);
                foreach (System.Xml.XmlNode node in nodes[0].ChildNodes)
                {
                    string strSysName = node.Attributes["sysName"].Value;
                    string strTableName = node.Attributes["tableName"].Value;

                    // The check looks for the bracketed table name, so a name that is only part of
                    // a longer one does not count as already joined.
                    if (strTables.IndexOf("[" + strTableName + "]") == -1)
                    {
                        strTables = strTables + "|[" + strTableName + "]";
                        sb.Append("\r\n" + Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractControlReport.GetSqlFromPart(strSysName, strTableName));
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Prefixes WHERE and appends fixed conditions: employee Status = 1, primary position,
        /// position IsDelete = 0 and unit StatusID = 1. A blank argument yields just the fixed
        /// conditions; otherwise the argument comes first and is joined to them with AND.
        /// </summary>
        private string GetWhereSql(string data)
        {
            if (data.Trim().Length == 0)
            {
                string strWhere = "s__HM_Employees.Status = 1 "
                    + " AND s__ORG_Position_Employee.IsPrimary = 1 "
                    + " AND s__ORG_Position.IsDelete = 0 "
                    + "AND s__ORG_Unit.StatusID = 1 ";
                return " WHERE " + strWhere;
            }
            else
            {
                string strWhere = data + " AND s__HM_Employees.Status = 1 "
                    + " AND s__ORG_Position_Employee.IsPrimary = 1 "
                    + " AND s__ORG_Position.IsDelete = 0 "
                    + "AND s__ORG_Unit.StatusID = 1 ";
                return " WHERE " + strWhere;
            }
        }

        /// <summary>
        /// Builds the SELECT clause; a non-empty list gets the contract's Em_ID and ID columns
        /// placed in front, an empty one becomes SELECT * with no extra columns.
        /// </summary>
        private string GetSelectSql(string data)
        {
            if (data != "")
            {
                return "SELECT s__HM_EM_Contracts.Em_ID,s__HM_EM_Contracts.ID," + data;
            }
            else
            {
                return "SELECT  * ";
            }
        }

        /// <summary>
        /// Configures a BoundColumn with header and data field set to the column name and wrapping
        /// off; Guid columns are skipped.
        /// </summary>
        private void CreateGridColumn(DataColumn column)
        {
            if (column.DataType != typeof(System.Guid))
            {
                BoundColumn bc = new BoundColumn();
                bc.HeaderText = column.ColumnName;
                bc.DataField = column.ColumnName;
                bc.ItemStyle.Wrap = false;

            }
        }

        /// <summary>
        /// Runs the query from GetSqlString with an empty parameter array and returns the table
        /// only when it has rows; otherwise null. Each column is passed to CreateGridColumn before
        /// the table is returned.
        /// </summary>
        private DataTable GetDataSource()
        {
            DataTable dt = null;
            Kingdee.ERP.HRMS.Data.DbUtils.RunSelectCommand(GetSqlString(), out dt, new System.Data.IDbDataParameter[0]);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Columns.Count; i++) { CreateGridColumn(dt.Columns[i]); }
                return dt;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Hooks Page_Load onto the Load event before base.OnInit, so the handler is registered
        /// before the page reaches its load phase.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();

            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Banner control whose text Page_Load sets from the resource helper.
        /// </summary>
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        /// <summary>
        /// Grid row count: data rows plus one in Page_Load, emitted rows plus one in the grouped
        /// builders.
        /// </summary>
        protected int m_rows;
        /// <summary>
        /// Grid column count: table columns plus one for the sequence field.
        /// </summary>
        protected int m_cols;
        protected string m_title;
        /// <summary>
        /// Row script from the builder Page_Load calls.
        /// </summary>
        protected string m_javascript;
        /// <summary>
        /// VBScript elseif fragments, one per summary row, written by the grouped builders.
        /// </summary>
        protected string m_vbscript;
        /// <summary>
        /// Query result for this request; GetRowData(int) reads it by row index.
        /// </summary>
        private DataTable m_dtSource;
        protected string m_alignSet;
        protected int m_statType;
        protected string ColWidth;
        /// <summary>
        /// Receives client script: the blobString declaration, or an alert-and-close script that
        /// replaces it.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdKDFTitle;
        /// <summary>
        /// Permission codes loaded in Page_Load; non-empty once the page passes the access check,
        /// and the source of the scope condition in MakeRangeCode.
        /// </summary>
        private string[] m_rangs;
    }
}
