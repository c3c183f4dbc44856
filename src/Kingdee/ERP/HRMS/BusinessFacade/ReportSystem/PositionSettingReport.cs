/*
 * Builds the two reports that count position holdings against position settings. Scope runs three
 * queries once, for the base framework's active units, positions and holdings within the selected
 * code ranges. It sorts each holding into one of four kinds, splits it by whether it occupies the
 * setting, and keeps one Counts per position, seeded with that position's Number_.
 * GetPositionSettingByUnit rolls each position up into its nearest shown unit and ends with a
 * grand total. GetPositionSettingByPosition lists only the direct positions of shown units, with a
 * subtotal after each unit. AddRow writes a Counts into a table from NewTable and works out the
 * over-setting figure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 任职人数分类统计（组织任职人数分类统计表、职位任职人数分类统计表）。
    /// 职位编制为职位的Number_；任职为ORG_Position_Employee的一行：IsBorrow为1的是借调调入（借调来的任职），
    /// 职员另有借调任职时其主职为借调调出，其余IsPrimary 1为任职（主职）、0为兼职；IsIncludedInPositionSetting 1占编制。
    /// 在编人数为占编制的任职数，超编人数为在编人数超出职位编制的部分。
    /// 参数：orgUnit为统计的组织单元编码（逗号分隔，含下级）；displayLevel为统计层级：0只列所选组织单元，
    /// n列到第n级（编码的级数）的组织单元，200列全部下级；isReStat为1时只统计在职职员（HM_Employees.Status为1）的任职。
    /// </summary>
    public class PositionSettingReport
    {
        /// <summary>基本组织架构的在用组织单元u</summary>
        private const string BaseUnit = " u.StatusID = 1 AND u.FrameworkID = (SELECT ID FROM ORG_Framework WHERE IsBase = 1 LIMIT 1) AND ";

        /// <summary>
        /// Each query ends with BaseUnit's trailing AND, so a code-range condition has to be
        /// appended after it for the SQL to be complete.
        /// </summary>
        private const string UnitSql = "SELECT u.ID, u.Code, u.Name, u.CategoryID FROM ORG_Unit u WHERE" + BaseUnit;

        private const string PositionSql = "SELECT p.ID, p.UnitID, p.Name, p.Number_ FROM ORG_Position p JOIN ORG_Unit u ON u.ID = p.UnitID"
            + " WHERE p.IsDelete = 0 AND" + BaseUnit;

        private const string HoldingSql = "SELECT pe.PositionID, pe.IsPrimary, pe.IsBorrow, pe.IsIncludedInPositionSetting,"
            + " (pe.IsPrimary = 1 AND EXISTS (SELECT 1 FROM ORG_Position_Employee b WHERE b.EmID = pe.EmID AND b.IsBorrow = 1))::int AS IsBorrowedOut"
            + " FROM ORG_Position_Employee pe JOIN HM_Employees e ON e.EM_ID = pe.EmID JOIN ORG_Position p ON p.ID = pe.PositionID"
            + " JOIN ORG_Unit u ON u.ID = p.UnitID WHERE p.IsDelete = 0 AND (@restat = 0 OR e.Status = 1) AND" + BaseUnit;

        /// <summary>任职类别的列名（与页面读取的列一致）</summary>
        private static readonly string[] Kinds = { "FPrimary", "FPartTime", "FTempTransferOut", "FTempTransferIn" };

        /// <summary>
        /// 按组织单元：列序号、公司名称、部门名称、职位编制、在编人数、超编人数及各任职类别的总人数、占编制人数、不占编制人数；
        /// 每个列出的组织单元一行（含其未列出的下级单元的职位），最后为部门名称为空的合计行
        /// </summary>
        public DataTable GetPositionSettingByUnit(string orgUnit, int displayLevel, int isReStat)
        {
            Scope scope = new Scope(orgUnit, displayLevel, isReStat);
            DataTable result = NewTable(false);
            // Sums the positions under the shown unit each one rolls up to.
            Dictionary<Guid, Counts> byUnit = new Dictionary<Guid, Counts>();
            foreach (DataRow position in scope.Positions.Rows)
            {
                // A position in a unit that is not shown is counted under its nearest shown
                // ancestor. For example, with displayLevel 2, a position in unit 01.02.03 is
                // counted under 01.02.
                DataRow shown = scope.ShownUnitOf(DbUtils.GetGuidValue(position["UnitID"]));
                Guid unitId = DbUtils.GetGuidValue(shown["ID"]);
                if (!byUnit.ContainsKey(unitId))
                {
                    byUnit[unitId] = new Counts();
                }
                // Add only reads the per-position Counts, so the totals are built up in the unit's
                // own Counts object.
                byUnit[unitId].Add(scope.CountsOf(position));
            }
            Counts total = new Counts();
            int order = 0;
            // Units come ordered by code, so the rows follow the code tree.
            foreach (DataRow unit in scope.Units.Rows)
            {
                Guid unitId = DbUtils.GetGuidValue(unit["ID"]);
                if (!scope.IsShown(unit))
                {
                    continue;
                }
                // A shown unit that has no positions still gets a row of zeros.
                Counts counts = byUnit.ContainsKey(unitId) ? byUnit[unitId] : new Counts();
                total.Add(counts);
                AddRow(result, new object[] { ++order, scope.CompanyNameOf(unit), DbUtils.GetStringValue(unit["Name"]) }, counts);
            }
            // The grand total works out over-setting again from the summed figures, so it can be
            // less than the sum of the unit rows. Unit A with setting 5 and 7 in setting shows 2
            // over, and unit B with 5 and 3 shows 0. The total has setting 10 and 10 in setting,
            // so it shows 0 over, not 2.
            AddRow(result, new object[] { string.Empty, string.Empty, string.Empty }, total);
            return result;
        }

        /// <summary>
        /// 按职位：列序号、公司名称、部门名称、职位名称、职位编制、在编人数、超编人数及各任职类别的人数；
        /// 列出的组织单元（统计层级以内）的各职位一行，每个组织单元之后为职位名称为空的合计行
        /// </summary>
        public DataTable GetPositionSettingByPosition(string orgUnit, int displayLevel, int isReStat)
        {
            Scope scope = new Scope(orgUnit, displayLevel, isReStat);
            DataTable result = NewTable(true);
            int order = 0;
            foreach (DataRow unit in scope.Units.Rows)
            {
                if (!scope.IsShown(unit))
                {
                    continue;
                }
                Guid unitId = DbUtils.GetGuidValue(unit["ID"]);
                string company = scope.CompanyNameOf(unit);
                string department = DbUtils.GetStringValue(unit["Name"]);
                Counts unitTotal = new Counts();
                bool any = false;
                // Only positions placed directly in this unit are listed; positions of units that
                // are not shown do not appear in this report. The inner loop scans all positions
                // for each shown unit.
                foreach (DataRow position in scope.Positions.Rows)
                {
                    if (DbUtils.GetGuidValue(position["UnitID"]) != unitId)
                    {
                        continue;
                    }
                    any = true;
                    Counts counts = scope.CountsOf(position);
                    unitTotal.Add(counts);
                    AddRow(result, new object[] { ++order, company, department, DbUtils.GetStringValue(position["Name"]) }, counts);
                }
                // A unit with no direct positions gets neither position rows nor a subtotal.
                if (any)
                {
                    // The subtotal keeps company and department and leaves order and position name
                    // blank. This report has no grand total.
                    AddRow(result, new object[] { string.Empty, company, department, string.Empty }, unitTotal);
                }
            }
            return result;
        }

        /// <summary>
        /// Column order matters: AddRow fills the leading values by index, so FOrder, FCompanyName,
        /// FDepartmentName and, by position, FPositionName must come first, in the same order as
        /// the leading arrays.
        /// </summary>
        private static DataTable NewTable(bool byPosition)
        {
            DataTable table = new DataTable();
            table.Columns.Add("FOrder");
            table.Columns.Add("FCompanyName");
            table.Columns.Add("FDepartmentName");
            if (byPosition)
            {
                table.Columns.Add("FPositionName");
            }
            table.Columns.Add("FPositionSetting", typeof(int));
            table.Columns.Add("FInPositionSetting", typeof(int));
            table.Columns.Add("FOverPositionSetting", typeof(int));
            // Each kind gets a total column, an in-setting column and a not-in-setting column,
            // e.g. FPrimary, FPrimaryInPositionSettingCount and FPrimaryNotInPositionSettingCount.
            foreach (string kind in Kinds)
            {
                table.Columns.Add(kind, typeof(int));
                table.Columns.Add(kind + "InPositionSettingCount", typeof(int));
                table.Columns.Add(kind + "NotInPositionSettingCount", typeof(int));
            }
            return table;
        }

        private static void AddRow(DataTable table, object[] leading, Counts counts)
        {
            DataRow row = table.NewRow();
            for (int i = 0; i < leading.Length; i++)
            {
                row[i] = leading[i];
            }
            row["FPositionSetting"] = counts.Setting;
            row["FInPositionSetting"] = counts.InSetting;
            // Over-setting never goes below zero: setting 3 with 5 in setting gives 2, and setting
            // 5 with 3 gives 0.
            row["FOverPositionSetting"] = Math.Max(0, counts.InSetting - counts.Setting);
            for (int k = 0; k < Kinds.Length; k++)
            {
                // A kind's total is its in-setting count plus its not-in-setting count.
                row[Kinds[k]] = counts.In[k] + counts.NotIn[k];
                row[Kinds[k] + "InPositionSettingCount"] = counts.In[k];
                row[Kinds[k] + "NotInPositionSettingCount"] = counts.NotIn[k];
            }
            table.Rows.Add(row);
        }

        /// <summary>职位编制与各类任职的人数</summary>
        private class Counts
        {
            /// <summary>
            /// Setting comes from the position's Number_. InSetting counts the occupying holdings
            /// of all kinds, so it always equals the sum of In.
            /// </summary>
            public int Setting;
            public int InSetting;
            /// <summary>
            /// In and NotIn are indexed like Kinds: 0 primary, 1 part-time, 2 borrowed out, 3
            /// borrowed in.
            /// </summary>
            public readonly int[] In = new int[4];
            public readonly int[] NotIn = new int[4];

            public void Add(Counts other)
            {
                Setting += other.Setting;
                InSetting += other.InSetting;
                for (int k = 0; k < 4; k++)
                {
                    In[k] += other.In[k];
                    NotIn[k] += other.NotIn[k];
                }
            }
        }

        /// <summary>统计范围内的组织单元、职位与任职</summary>
        private class Scope
        {
            /// <summary>
            /// The trimmed, non-empty unit codes taken from orgUnit. They are always shown and
            /// bound every query.
            /// </summary>
            private readonly string[] roots;
            private readonly int displayLevel;
            private readonly Dictionary<Guid, DataRow> unitById = new Dictionary<Guid, DataRow>();
            /// <summary>
            /// Filled by the constructor from Positions and read through CountsOf.
            /// </summary>
            private readonly Dictionary<Guid, Counts> positionCounts = new Dictionary<Guid, Counts>();

            public DataTable Units;
            public DataTable Positions;

            public Scope(string orgUnit, int displayLevel, int isReStat)
            {
                List<string> codes = new List<string>();
                // Blank entries such as those in "01,,02 " are dropped, and a null orgUnit gives
                // no roots.
                foreach (string code in (orgUnit ?? string.Empty).Split(','))
                {
                    if (code.Trim().Length > 0)
                    {
                        codes.Add(code.Trim());
                    }
                }
                roots = codes.ToArray();
                this.displayLevel = displayLevel;

                // The list is passed to MakeCodeRangeCondition and then used as the command's
                // parameters, so it is cleared before each reuse.
                List<IDbDataParameter> parameters = new List<IDbDataParameter>();
                DbUtils.RunSelectCommand(UnitSql + DbUtils.MakeCodeRangeCondition("u.Code", roots, parameters) + " ORDER BY u.Code", out Units, parameters.ToArray());
                foreach (DataRow unit in Units.Rows)
                {
                    unitById[DbUtils.GetGuidValue(unit["ID"])] = unit;
                }
                parameters.Clear();
                DbUtils.RunSelectCommand(PositionSql + DbUtils.MakeCodeRangeCondition("u.Code", roots, parameters) + " ORDER BY u.Code, p.Code, p.Name",
                    out Positions, parameters.ToArray());
                foreach (DataRow position in Positions.Rows)
                {
                    Counts counts = new Counts();
                    counts.Setting = DbUtils.GetIntValue(position["Number_"]);
                    positionCounts[DbUtils.GetGuidValue(position["ID"])] = counts;
                }
                parameters.Clear();
                // restat is added first, and the code-range parameters come after it.
                parameters.Add(DbUtils.MakeIntInParam("restat", isReStat));
                DataTable holdings;
                DbUtils.RunSelectCommand(HoldingSql + DbUtils.MakeCodeRangeCondition("u.Code", roots, parameters), out holdings, parameters.ToArray());
                foreach (DataRow holding in holdings.Rows)
                {
                    Counts counts;
                    // Holdings whose position is not among the loaded positions are skipped.
                    if (!positionCounts.TryGetValue(DbUtils.GetGuidValue(holding["PositionID"]), out counts))
                    {
                        continue;
                    }
                    // Kinds are checked in this order: borrowed in (3), borrowed out (2), primary
                    // (0), and otherwise part-time (1). So a primary holding of an employee who
                    // also has a borrowed holding counts as borrowed out, not as primary.
                    int kind = DbUtils.GetIntValue(holding["IsBorrow"]) == 1 ? 3 : DbUtils.GetIntValue(holding["IsBorrowedOut"]) == 1 ? 2
                        : DbUtils.GetIntValue(holding["IsPrimary"]) == 1 ? 0 : 1;
                    // Each holding is counted once, in either In or NotIn, and only occupying
                    // holdings add to InSetting.
                    if (DbUtils.GetIntValue(holding["IsIncludedInPositionSetting"]) == 1)
                    {
                        counts.InSetting++;
                        counts.In[kind]++;
                    }
                    else
                    {
                        counts.NotIn[kind]++;
                    }
                }
            }

            private static int Level(string code)
            {
                // The level is the number of dot-separated segments, so 01.02.03 is level 3.
                return code.Split('.').Length;
            }

            private bool IsRoot(string code)
            {
                // Root codes are matched without regard to case.
                return Array.Exists(roots, r => string.Equals(r, code, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>组织单元是否列出：所选单元，或统计层级以内的下级单元</summary>
            public bool IsShown(DataRow unit)
            {
                string code = DbUtils.GetStringValue(unit["Code"]);
                // Roots are always shown. displayLevel 0 shows only the roots, 200 shows every
                // unit, and any other value shows units up to that level, e.g. 2 shows 01.02 but
                // not 01.02.03.
                return IsRoot(code) || (displayLevel != 0 && (displayLevel == 200 || Level(code) <= displayLevel));
            }

            /// <summary>职位所在组织单元归入的列出单元：它自己或最近的列出的上级单元</summary>
            public DataRow ShownUnitOf(Guid unitId)
            {
                DataRow unit = unitById[unitId];
                string code = DbUtils.GetStringValue(unit["Code"]);
                DataRow best = null;
                foreach (DataRow candidate in Units.Rows)
                {
                    string candidateCode = DbUtils.GetStringValue(candidate["Code"]);
                    // A candidate matches when it is the unit itself or a dotted prefix of it;
                    // requiring the dot keeps 01.1 from matching 01.10. The longest matching code
                    // wins, which is the nearest shown ancestor.
                    if (IsShown(candidate) && (code == candidateCode || code.StartsWith(candidateCode + "."))
                        && (best == null || candidateCode.Length > DbUtils.GetStringValue(best["Code"]).Length))
                    {
                        best = candidate;
                    }
                }
                // When no shown unit matches, the unit itself is returned.
                return best ?? unit;
            }

            /// <summary>组织单元所属公司的名称：它自己或最近的上级公司（集团时为集团）</summary>
            public string CompanyNameOf(DataRow unit)
            {
                string code = DbUtils.GetStringValue(unit["Code"]);
                // A unit with CategoryID up to 2 is its own company.
                if (DbUtils.GetIntValue(unit["CategoryID"]) <= 2)
                {
                    return DbUtils.GetStringValue(unit["Name"]);
                }
                // Otherwise one query per call picks the ancestor of category 1 or 2 whose code is
                // the longest dotted prefix of this unit's code.
                object name = DbUtils.RunScalarCommand("SELECT u.Name FROM ORG_Unit u WHERE" + BaseUnit + "u.CategoryID IN (1, 2) AND @code LIKE u.Code || '.%'"
                    + " ORDER BY length(u.Code) DESC LIMIT 1", DbUtils.MakeNVarCharInParam("code", code, 80));
                return DbUtils.GetStringValue(name);
            }

            /// <summary>
            /// Returns the shared per-position object, which is not a copy, so callers only read
            /// from it.
            /// </summary>
            public Counts CountsOf(DataRow position)
            {
                return positionCounts[DbUtils.GetGuidValue(position["ID"])];
            }
        }
    }
}
