/*
 * Computes a time-weighted headcount per organization unit. One query averages the daily headcount
 * over each year, quarter or month, each period clipped to the requested range. GetData then
 * pivots the per-unit, per-period rows into one row per unit, with one Count column per period.
 * The three public methods differ only in the date_trunc part, interval step and to_char format
 * spliced into Sql. sumCurrentLevel chooses whether a unit's count covers its code-prefix subtree
 * or the unit alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 加权人数统计：各期间（年、季度或月，限于beginDate至endDate之间）每天的在职人数（主职位在该单元，
    /// 见EmpBaseInfoRpt.Headcount）的平均数，四舍五入为整数。
    /// 行：所选组织单元（编码逗号分隔，基本组织架构）及其级次（编码以“.”分级的级数）不大于displayLevel的下级，按编码排列；
    /// sumCurrentLevel为1时各单元的人数含其下级，为0时只算本单元。
    /// 列：FUnitID、FCode、FParentID、FDepth、FOrderCode（不显示），FUnitName（按层次缩进），
    /// 其后每期一列，列名为“Count”加期间：年“2024”，季度“2024_1”，月“2024_01”。
    /// </summary>
    public class EmpCountStatByWeight
    {
        private const string Sql = "WITH RECURSIVE units AS (SELECT ID, ParentID, Code, Name, OrderCode, 0 AS Depth FROM ORG_Unit"
            + " WHERE FrameworkID = @fw AND StatusID = 1 AND Code = ANY(string_to_array(@codes, ','))"
            + " UNION ALL SELECT c.ID, c.ParentID, c.Code, c.Name, c.OrderCode, units.Depth + 1 FROM ORG_Unit c JOIN units ON c.ParentID = units.ID"
            + " WHERE c.StatusID = 1 AND length(c.Code) - length(replace(c.Code, '.', '')) + 1 <= @level),"
            + " x AS (SELECT DISTINCT ID, ParentID, Code, Name, OrderCode, Depth FROM units),"
            + " periods AS (SELECT g AS PFirst, greatest(g::date, @begin::date) AS PStart, least((g + interval '{1}' - interval '1 day')::date, @end::date) AS PStop"
            + " FROM generate_series(date_trunc('{0}', @begin::timestamp), @end::timestamp, interval '{1}') g),"
            + " days AS (SELECT p.PFirst, d::date AS Day FROM periods p CROSS JOIN generate_series(p.PStart::timestamp, p.PStop::timestamp, interval '1 day') d)"
            + " SELECT x.ID::text AS FUnitID, x.Code AS FCode, x.ParentID::text AS FParentID, x.Depth AS FDepth, x.OrderCode AS FOrderCode,"
            + " repeat('　', x.Depth) || x.Name AS FUnitName, to_char(d.PFirst, '{2}') AS FPeriod,"
            + " round(avg({3}))::int AS FCount"
            + " FROM x CROSS JOIN days d GROUP BY x.ID, x.ParentID, x.Code, x.Name, x.OrderCode, x.Depth, d.PFirst ORDER BY x.Code, d.PFirst";

        public static DataTable GetDataStat4Year(string ranges, DateTime beginDate, DateTime endDate, int displayLevel, int sumCurrentLevel)
        {
            return GetData(ranges, beginDate, endDate, displayLevel, sumCurrentLevel, "year", "1 year", "YYYY");
        }

        public static DataTable GetDataStat4Quarter(string ranges, DateTime beginDate, DateTime endDate, int displayLevel, int sumCurrentLevel)
        {
            return GetData(ranges, beginDate, endDate, displayLevel, sumCurrentLevel, "quarter", "3 months", "YYYY_Q");
        }

        public static DataTable GetDataStat4Month(string ranges, DateTime beginDate, DateTime endDate, int displayLevel, int sumCurrentLevel)
        {
            return GetData(ranges, beginDate, endDate, displayLevel, sumCurrentLevel, "month", "1 month", "YYYY_MM");
        }

        private static DataTable GetData(string ranges, DateTime beginDate, DateTime endDate, int displayLevel, int sumCurrentLevel,
            string part, string step, string format)
        {
            // Prefix match on code makes a unit's count include its subunits. Any other
            // sumCurrentLevel value counts only positions of that exact unit.
            string unit = sumCurrentLevel == 1 ? "u.Code LIKE x.Code || '%'" : "u.ID = x.ID";
            DataTable dt;
            DbUtils.RunSelectCommand(string.Format(Sql, part, step, format, EmpBaseInfoRpt.Headcount(unit, "d.Day")), out dt,
                DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID),
                DbUtils.MakeNVarCharInParam("codes", ranges ?? string.Empty, 4000), DbUtils.MakeIntInParam("level", displayLevel),
                DbUtils.MakeDateTimeInParam("begin", beginDate.Date), DbUtils.MakeDateTimeInParam("end", endDate.Date));

            // 每个单元一行，每期一列
            DataTable result = new DataTable();
            // These Add calls give no type, so the columns hold strings, even FDepth.
            foreach (string column in new string[] { "FUnitID", "FCode", "FParentID", "FDepth", "FOrderCode", "FUnitName" })
            {
                result.Columns.Add(column);
            }
            // Keyed by unit id, so each unit gets one output row, added in the query's Code order.
            Dictionary<string, DataRow> rows = new Dictionary<string, DataRow>();
            foreach (DataRow row in dt.Rows)
            {
                // Period columns are created when first seen. Rows come ordered by code then
                // period, and every unit is crossed with all days, so the first unit fixes a
                // chronological column order.
                string column = "Count" + row["FPeriod"];
                if (!result.Columns.Contains(column))
                {
                    result.Columns.Add(column, typeof(int));
                }
                string id = row["FUnitID"].ToString();
                DataRow target;
                if (!rows.TryGetValue(id, out target))
                {
                    target = result.NewRow();
                    foreach (string name in new string[] { "FUnitID", "FCode", "FParentID", "FDepth", "FOrderCode", "FUnitName" })
                    {
                        target[name] = row[name];
                    }
                    result.Rows.Add(target);
                    rows[id] = target;
                }
                target[column] = row["FCount"];
            }
            return result;
        }
    }
}
