/*
 * Builds the yearly plan-versus-actual position report as two DataTables. The constructor fixes
 * thirteen cut-off days and loads the in-scope positions, the planned numbers and the per-day
 * headcounts into fields keyed by position ID and month index. Figures turns one position row into
 * 13 groups of 7 integers. ToDept and ToPosition sum these with Add and write them through
 * NewTable and AddRow, which blanks all but the plan column after the chosen month. Both public
 * methods read position figures only from what Load stored, so either can be called repeatedly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 年度人力资源规划（表HR_PositionPlan：职位在某年某月的规划编制数，PlanMonth 0为年初）与实际的对比。
    /// 每个职位13组数（年初、1至12月），每组7列：规划编制数；实际编制数（当时已设立、未撤销的职位的编制Number_，
    /// 按职位的ValidFrom、ValidTo）；在编人数（在职职员占编制的任职）；任职人数（在职职员的任职，主职与兼职，不含借调）；
    /// 实际人数（当时主职在该职位的在职人数，见EmpBaseInfoRpt.Headcount）；空缺（规划编制数－在编人数）；空缺（实际编制数－在编人数）。
    /// 年初的时点为上年末，各月为月末（本月为今天）；month以后的月份只有规划编制数，其余为空。
    /// </summary>
    internal class YearlyHRPlan
    {
        private const string PositionSql = "SELECT p.ID, p.Code, p.Name, p.Number_, p.ValidFrom, p.ValidTo, p.UnitID, u.Code AS UnitCode, j.Name AS JobName,"
            + " (SELECT count(*) FROM ORG_Position_Employee pe JOIN HM_Employees e ON e.EM_ID = pe.EmID"
            + " WHERE pe.PositionID = p.ID AND e.Status = 1 AND pe.IsBorrow = 0)::int AS Holders,"
            + " (SELECT count(*) FROM ORG_Position_Employee pe JOIN HM_Employees e ON e.EM_ID = pe.EmID"
            + " WHERE pe.PositionID = p.ID AND e.Status = 1 AND pe.IsIncludedInPositionSetting = 1)::int AS InSetting"
            + " FROM ORG_Position p JOIN ORG_Unit u ON u.ID = p.UnitID AND u.FrameworkID = @fw AND u.StatusID = 1"
            + " LEFT JOIN ORG_Job j ON j.ID = p.JobID"
            + " WHERE p.IsDelete = 0 AND EXISTS (SELECT 1 FROM unnest(string_to_array(@ranges, ',')) AS r(code) WHERE u.Code LIKE r.code || '%')"
            + " ORDER BY u.Code, p.Code, p.Name";

        private readonly int year;
        private readonly int month;
        private readonly string ranges;
        /// <summary>
        /// Cut-off day per month index: 0 is the last day of the prior year, 1 to 12 the month
        /// ends.
        /// </summary>
        private readonly DateTime[] dates = new DateTime[13];
        private DataTable positions;
        /// <summary>
        /// Both keyed "positionId|monthIndex"; a missing key reads as 0 in Figures.
        /// </summary>
        private readonly Dictionary<string, int> plans = new Dictionary<string, int>();
        private readonly Dictionary<string, int> headcounts = new Dictionary<string, int>();

        public YearlyHRPlan(int year, int month, string ranges)
        {
            this.year = year;
            this.month = month;
            // Keeps the ranges SQL parameter from being null.
            this.ranges = ranges ?? string.Empty;
            dates[0] = new DateTime(year, 1, 1).AddDays(-1);
            for (int m = 1; m <= 12; m++)
            {
                DateTime end = new DateTime(year, m, 1).AddMonths(1).AddDays(-1);
                // Only the month containing today is cut at today. If today is the 10th of the
                // current month, that month's day is the 10th; later months keep their month end.
                dates[m] = end > DateTime.Today && new DateTime(year, m, 1) <= DateTime.Today ? DateTime.Today : end;
            }
            // Load runs once here; the report methods reuse its results.
            Load();
        }

        private void Load()
        {
            Guid fw = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;
            DbUtils.RunSelectCommand(PositionSql, out positions, DbUtils.MakeGuidInParam("fw", fw), DbUtils.MakeNVarCharInParam("ranges", ranges, 4000));
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT PositionID, PlanMonth, PlanNumber FROM HR_PositionPlan WHERE PlanYear = @year", out dt, DbUtils.MakeIntInParam("year", year));
            foreach (DataRow row in dt.Rows)
            {
                // A later row for the same position and month overwrites an earlier one.
                plans[row["PositionID"] + "|" + row["PlanMonth"]] = DbUtils.GetIntValue(row["PlanNumber"]);
            }
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeGuidInParam("fw", fw));
            parameters.Add(DbUtils.MakeNVarCharInParam("ranges", ranges, 4000));
            // Builds "(0, @d0::date)" through "(12, @d12::date)", pairing each month index with
            // its cut-off day.
            List<string> days = new List<string>();
            for (int m = 0; m <= 12; m++)
            {
                days.Add("(" + m + ", @d" + m + "::date)");
                parameters.Add(DbUtils.MakeDateTimeInParam("d" + m, dates[m]));
            }
            // Reuses the position query as a subquery with its ORDER BY cut off, crossed with the
            // 13 days so each position gets one headcount per month index. ID and M form the same
            // keys Figures looks up.
            DbUtils.RunSelectCommand("SELECT x.ID, d.M, " + EmpBaseInfoRpt.Headcount("p.ID = x.ID", "d.Day") + " AS Headcount"
                + " FROM (" + PositionSql.Substring(0, PositionSql.IndexOf(" ORDER BY")) + ") x CROSS JOIN (VALUES " + string.Join(", ", days.ToArray()) + ") AS d(M, Day)",
                out dt, parameters.ToArray());
            foreach (DataRow row in dt.Rows)
            {
                headcounts[row["ID"] + "|" + row["M"]] = DbUtils.GetIntValue(row["Headcount"]);
            }
        }

        /// <summary>一个职位（或一组职位）在各时点的7组数</summary>
        private int[] Figures(DataRow position)
        {
            int[] figures = new int[13 * 7];
            // A missing ValidFrom or ValidTo leaves the position open on that side.
            DateTime begin = position["ValidFrom"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(position["ValidFrom"]);
            DateTime end = position["ValidTo"] == DBNull.Value ? DateTime.MaxValue : Convert.ToDateTime(position["ValidTo"]);
            for (int m = 0; m <= 12; m++)
            {
                int plan;
                plans.TryGetValue(position["ID"] + "|" + m, out plan);
                // ValidTo is exclusive: a position ending on a cut-off day counts 0 for that day.
                int setting = begin <= dates[m] && end > dates[m] ? DbUtils.GetIntValue(position["Number_"]) : 0;
                // InSetting and Holders are the same in every group, since they are current
                // counts.
                int inSetting = DbUtils.GetIntValue(position["InSetting"]);
                int headcount;
                headcounts.TryGetValue(position["ID"] + "|" + m, out headcount);
                // Vacancies go negative when more employees are in the setting than planned or set
                // up. Group m fills indexes m*7 to m*7+6; month 2 fills 14 to 20.
                int[] group = { plan, setting, inSetting, DbUtils.GetIntValue(position["Holders"]), headcount, plan - inSetting, setting - inSetting };
                group.CopyTo(figures, m * 7);
            }
            return figures;
        }

        /// <summary>
        /// Adds in place; figures must be at least as long as total, 91 in every call here.
        /// </summary>
        private static void Add(int[] total, int[] figures)
        {
            for (int i = 0; i < total.Length; i++)
            {
                total[i] += figures[i];
            }
        }

        /// <summary>
        /// Columns added by name only are string columns, so figures are stored as text. Names run
        /// M0Plan to M12VacancyToSetting in the same order as Figures' groups.
        /// </summary>
        private DataTable NewTable(params string[] leading)
        {
            DataTable table = new DataTable();
            foreach (string column in leading)
            {
                table.Columns.Add(column);
            }
            for (int m = 0; m <= 12; m++)
            {
                foreach (string name in new string[] { "Plan", "Setting", "InSetting", "Holders", "Real", "VacancyToPlan", "VacancyToSetting" })
                {
                    table.Columns.Add("M" + m + name);
                }
            }
            return table;
        }

        private void AddRow(DataTable table, object[] leading, int[] figures)
        {
            DataRow row = table.NewRow();
            for (int i = 0; i < leading.Length; i++)
            {
                row[i] = leading[i];
            }
            // i / 7 is the month index and i % 7 the column in its group. With month 3, index 28
            // (month 4 plan) keeps its value and index 29 becomes null. Month index 0 is never
            // blanked while month is not negative.
            for (int i = 0; i < figures.Length; i++)
            {
                // month以后的月份只有规划编制数
                row[leading.Length + i] = i / 7 > month && i % 7 > 0 ? (object)DBNull.Value : figures[i];
            }
            table.Rows.Add(row);
        }

        /// <summary>
        /// 按组织单元：列FSerial、FUnitCode、FUnitName（按层次缩进），其后13组×7列；所选组织单元及其级次（编码以“.”分级的级数）
        /// 不大于statLevel的下级各一行，含其全部下级的职位
        /// </summary>
        public DataTable ToDept(int statLevel)
        {
            DataTable units;
            // Roots are units whose code equals a range code exactly, kept whatever their level.
            // Children join by ParentID while their level, dot count plus one, is at most
            // statLevel; "01.02.03" is level 3. DISTINCT drops units reached again at the same
            // depth.
            DbUtils.RunSelectCommand("WITH RECURSIVE units AS (SELECT ID, Code, Name, 0 AS Depth FROM ORG_Unit"
                + " WHERE FrameworkID = @fw AND StatusID = 1 AND Code = ANY(string_to_array(@ranges, ','))"
                + " UNION ALL SELECT c.ID, c.Code, c.Name, units.Depth + 1 FROM ORG_Unit c JOIN units ON c.ParentID = units.ID"
                + " WHERE c.StatusID = 1 AND length(c.Code) - length(replace(c.Code, '.', '')) + 1 <= @level)"
                + " SELECT DISTINCT Code, Name, Depth FROM units ORDER BY Code", out units,
                DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID),
                DbUtils.MakeNVarCharInParam("ranges", ranges, 4000), DbUtils.MakeIntInParam("level", statLevel));
            DataTable result = NewTable("FSerial", "FUnitCode", "FUnitName");
            int serial = 0;
            foreach (DataRow unit in units.Rows)
            {
                string code = unit["Code"].ToString();
                int[] figures = new int[13 * 7];
                // Each unit sums every loaded position in it or below it, even below statLevel;
                // the "." test keeps "010" out of "01".
                foreach (DataRow position in positions.Rows)
                {
                    string unitCode = position["UnitCode"].ToString();
                    if (unitCode == code || unitCode.StartsWith(code + "."))
                    {
                        Add(figures, Figures(position));
                    }
                }
                // Indents the name with one full-width space per depth level.
                AddRow(result, new object[] { ++serial, code, new string('　', DbUtils.GetIntValue(unit["Depth"])) + unit["Name"] }, figures);
            }
            return result;
        }

        /// <summary>
        /// 按职位：列FSerial、FUnitName、FPositionCode、FPositionName、FJobName，其后13组×7列；所选组织单元（含下级）的各职位一行，
        /// 每个组织单元的职位之后一行“小计”，最后一行“合计”（职位名称列）
        /// </summary>
        public DataTable ToPosition()
        {
            DataTable result = NewTable("FSerial", "FUnitName", "FPositionCode", "FPositionName", "FJobName");
            Dictionary<string, string> unitNames = new Dictionary<string, string>();
            DataTable dt;
            // Names are keyed by ID text. That text must equal UnitID.ToString() for a lookup to
            // hit; otherwise the name is empty.
            DbUtils.RunSelectCommand("SELECT ID::text AS ID, Name FROM ORG_Unit WHERE ID IN (SELECT UnitID FROM ORG_Position WHERE IsDelete = 0)", out dt);
            foreach (DataRow row in dt.Rows)
            {
                unitNames[row["ID"].ToString()] = row["Name"].ToString();
            }
            int[] total = new int[13 * 7];
            // Restarted with a fresh array after each unit's subtotal row.
            int[] subtotal = new int[13 * 7];
            int serial = 0;
            for (int i = 0; i < positions.Rows.Count; i++)
            {
                DataRow position = positions.Rows[i];
                string unitId = position["UnitID"].ToString();
                string unitName = unitNames.ContainsKey(unitId) ? unitNames[unitId] : string.Empty;
                int[] figures = Figures(position);
                Add(subtotal, figures);
                Add(total, figures);
                AddRow(result, new object[] { ++serial, unitName, position["Code"], position["Name"], position["JobName"] }, figures);
                // Closes a unit when the next row has another UnitID or this is the last row, so a
                // unit's positions must be adjacent.
                if (i == positions.Rows.Count - 1 || positions.Rows[i + 1]["UnitID"].ToString() != unitId)
                {
                    AddRow(result, new object[] { string.Empty, unitName, string.Empty, "小计", string.Empty }, subtotal);
                    subtotal = new int[13 * 7];
                }
            }
            // Always added, even with no positions, as all zeros outside the blanked months.
            AddRow(result, new object[] { string.Empty, string.Empty, string.Empty, "合计", string.Empty }, total);
            return result;
        }
    }
}
