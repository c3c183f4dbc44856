/*
 * Builds the employee salary view report from saved pay results. GetPaCurClsYearPeriod reads the
 * most recent year, period and pay run from HR_PA_Data. GetDataSource works in three steps. It
 * splits the scheme's advanced condition and turns its start and end periods into numbers with
 * Period. It then runs three queries that share the parameters from Parameters: pay items with
 * results in the range, primary-post employees with EmpStatus 1, and summed amounts per employee
 * and item. Last, it pivots these into one table: ten fixed employee columns, then one decimal
 * column for each item paid to at least one listed employee.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 职员薪资查看报表的数据：工资项目（表HR_PA_Item）的发放结果（表HR_PA_Data：职员在某年、某期、第几次发放的各项目金额）。
    /// 方案的高级条件为“组织单元编码（逗号分隔）~名称~起始期间~截止期间~统计层级”，期间为年（4位）、期（2位）、次（2位），0为不限。
    /// </summary>
    public class EmployeeSalaryViewXmlDoc
    {
        /// <summary>
        /// 当前的工资期间：发放结果中最近的年、期、次（CurrentYear、CurrentPeriod、CurrentPutNo）；还没有发放结果时为今年、本月、第1次
        /// </summary>
        public Hashtable GetPaCurClsYearPeriod(string userName)
        {
            DataTable dt;
            // Sorting by year, period and run number in descending order with LIMIT 1 keeps only
            // the latest pay result. An empty table means nothing has been paid yet.
            DbUtils.RunSelectCommand("SELECT FYear, FPeriod, FPutNo FROM HR_PA_Data ORDER BY FYear DESC, FPeriod DESC, FPutNo DESC LIMIT 1", out dt);
            Hashtable period = new Hashtable();
            // All three values use the same Rows.Count test. So either all of them come from the
            // row, or all fall back to the current year, the current month and run 1.
            period["CurrentYear"] = dt.Rows.Count == 0 ? DateTime.Now.Year : DbUtils.GetIntValue(dt.Rows[0]["FYear"]);
            period["CurrentPeriod"] = dt.Rows.Count == 0 ? DateTime.Now.Month : DbUtils.GetIntValue(dt.Rows[0]["FPeriod"]);
            period["CurrentPutNo"] = dt.Rows.Count == 0 ? 1 : DbUtils.GetIntValue(dt.Rows[0]["FPutNo"]);
            return period;
        }

        /// <summary>
        /// 所选组织单元与数据范围（ranges）的交集内在职职员（按主职）在所选期间内各工资项目的合计：
        /// 列EM_ID、CompanyCode、DepartmentCode、CompanyOrderCode、DepartmentOrderCode、IsPrimary、公司、部门、职员代码、姓名，
        /// 其后为这些职员期间内有发放结果的工资项目（按顺序），按公司、部门、职员代码排列；没有方案或高级条件时为null
        /// </summary>
        public DataTable GetDataSource(XmlDocument schemaContent, string userName, string[] ranges)
        {
            if (schemaContent == null)
            {
                return null;
            }
            SchemaContentParser parser = new SchemaContentParser(schemaContent, false);
            // The fields are split on '~'. Index 0 holds the comma-separated unit codes, and
            // indexes 2 and 3 hold the start and end periods.
            string[] advance = parser.Advance.InnerText.Split('~');
            if (advance.Length < 4)
            {
                return null;
            }
            string units = FunctionUtils.getRangesIntesection(advance[0], ranges);
            // A missing or zero start becomes 0, and a missing or zero end becomes int.MaxValue.
            // An unset bound therefore leaves that side of the BETWEEN open.
            int from = Period(advance[2], 0), to = Period(advance[3], int.MaxValue);
            // Each pay result is compared as one number: year*10000 + period*100 + run. For
            // example, period 5, run 2 of year Y gives Y*10000 + 502. Ordering by this number
            // matches ordering by year, then period, then run.
            const string Period_ = "(d.FYear * 10000 + d.FPeriod * 100 + d.FPutNo) BETWEEN @pfrom AND @pto";

            DataTable items;
            // Only items with at least one result in the range are fetched. They come in FSequence
            // then FName order, which later becomes the column order.
            DbUtils.RunSelectCommand("SELECT i.FItemID::text AS FItemID, i.FName FROM HR_PA_Item i WHERE EXISTS (SELECT 1 FROM HR_PA_Data d WHERE d.FItemID = i.FItemID AND "
                + Period_ + ") ORDER BY i.FSequence, i.FName", out items, Parameters(units, from, to));
            DataTable employees;
            // A unit code such as 01 matches every employee whose EmUnitCode starts with 01, so
            // sub-units are included. The first ten selected columns must stay in this order,
            // because they are copied into the result by index.
            DbUtils.RunSelectCommand("SELECT v.EM_ID, v.CompanyCode, v.DepartmentCode, v.CompanyOrderCode, v.DepartmentOrderCode, v.IsPrimary,"
                + " v.CompanyName, v.DepartmentName, v.Code, v.Name FROM HR_v_Report_EmployeeAllDetailInfo v"
                + " WHERE v.IsPrimary AND v.EmpStatus = 1 AND EXISTS (SELECT 1 FROM unnest(string_to_array(@units, ',')) AS r(code) WHERE v.EmUnitCode LIKE r.code || '%')"
                + " ORDER BY v.CompanyOrderCode, v.DepartmentOrderCode, v.Code", out employees, Parameters(units, from, to));
            DataTable values;
            // Amounts are summed over every run in the range, per employee and item, for all
            // employees. Rows for employees outside the employee list are dropped below.
            DbUtils.RunSelectCommand("SELECT d.EM_ID::text AS EM_ID, d.FItemID::text AS FItemID, sum(d.FValue) AS FValue FROM HR_PA_Data d WHERE " + Period_
                + " GROUP BY d.EM_ID, d.FItemID", out values, Parameters(units, from, to));

            DataTable result = new DataTable();
            // These five code columns are untyped. Together with IsPrimary and the four localized
            // caption columns, they make ten columns that line up with the ten employee query
            // columns.
            foreach (string column in new string[] { "EM_ID", "CompanyCode", "DepartmentCode", "CompanyOrderCode", "DepartmentOrderCode" })
            {
                result.Columns.Add(column);
            }
            result.Columns.Add("IsPrimary", typeof(bool));
            result.Columns.Add(HRResource.GetResource("公司", "009020034282"));
            result.Columns.Add(HRResource.GetResource("部门", "009020033821"));
            result.Columns.Add(HRResource.GetResource("职员代码", ""));
            result.Columns.Add(HRResource.GetResource("姓名", ""));
            // amounts is keyed by the text EM_ID|FItemID. listed and used are plain lists, so each
            // Contains call scans the whole list.
            Dictionary<string, decimal> amounts = new Dictionary<string, decimal>();
            List<string> listed = new List<string>();
            foreach (DataRow employee in employees.Rows)
            {
                listed.Add(employee["EM_ID"].ToString());
            }
            List<string> used = new List<string>();
            foreach (DataRow value in values.Rows)
            {
                // Only amounts of listed employees are kept. An item paid only to employees
                // outside the selected units therefore gets no column.
                if (listed.Contains(value["EM_ID"].ToString()))
                {
                    amounts[value["EM_ID"] + "|" + value["FItemID"]] = DbUtils.GetDecimalValue(value["FValue"]);
                    used.Add(value["FItemID"].ToString());
                }
            }
            // Walking backwards lets RemoveAt delete a row without shifting the rows that are
            // still to be checked.
            for (int i = items.Rows.Count - 1; i >= 0; i--)
            {
                if (!used.Contains(items.Rows[i]["FItemID"].ToString()))
                {
                    items.Rows.RemoveAt(i);
                }
            }
            foreach (DataRow item in items.Rows)
            {
                result.Columns.Add(item["FName"].ToString(), typeof(decimal));
            }
            foreach (DataRow employee in employees.Rows)
            {
                DataRow row = result.NewRow();
                // Indexes 0 to 9 copy the fixed columns by position. The i-th kept item lands in
                // column 10 + i.
                for (int i = 0; i < 10; i++)
                {
                    row[i] = employee[i];
                }
                for (int i = 0; i < items.Rows.Count; i++)
                {
                    decimal amount;
                    // If an employee has no result for an item, that cell stays DBNull rather than
                    // zero.
                    if (amounts.TryGetValue(employee["EM_ID"] + "|" + items.Rows[i]["FItemID"], out amount))
                    {
                        row[10 + i] = amount;
                    }
                }
                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Builds the units, pfrom and pto parameters that all three queries receive. units is
        /// declared with size 4000.
        /// </summary>
        private static IDbDataParameter[] Parameters(string units, int from, int to)
        {
            return new IDbDataParameter[] { DbUtils.MakeNVarCharInParam("units", units, 4000), DbUtils.MakeIntInParam("pfrom", from), DbUtils.MakeIntInParam("pto", to) };
        }

        /// <summary>期间yyyymmtt的数值，"0"或不是期间时为unset</summary>
        private static int Period(string text, int unset)
        {
            int period;
            // The text is trimmed before both the zero test and parsing. Null, blank, " 0 " and
            // non-numeric text all yield unset.
            return text != null && text.Trim() != "0" && int.TryParse(text.Trim(), out period) ? period : unset;
        }
    }
}
