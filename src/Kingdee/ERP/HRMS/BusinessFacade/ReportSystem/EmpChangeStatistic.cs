using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 职员变动分类统计表的数据：雇佣（入职，按职员类别）、晋升（职级变动中SubType为1的，按晋升后职位的职位类型）、
    /// 离职（离职与离退休，按离开的职位的职位类型）、调动（调出，按调动前职位的职位类型）、期末人数（按职位类型）、
    /// 内部升迁（晋升前后都在本单元的晋升），变动见HM_EM_ChangeRecord，职员类别见HM_EM_EmployeeType，
    /// 职位类型见Position（ORG_Position.Type）
    /// </summary>
    public class EmpChangeStatistic
    {
        /// <summary>编码（逗号分隔）对应的组织单元（基本组织架构）：Name、Code、ID，按编码排列</summary>
        public static DataTable GetUnitNamesByCodes(string codes)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name, Code, ID FROM ORG_Unit WHERE FrameworkID = @fw AND Code = ANY(string_to_array(@codes, ',')) ORDER BY Code",
                out dt, DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID),
                DbUtils.MakeNVarCharInParam("codes", codes ?? string.Empty, 4000));
            return dt;
        }

        private static DataTable HireTypes()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FieldValue, Text_ FROM HM_EM_EmployeeType ORDER BY FieldValue", out dt);
            return dt;
        }

        /// <summary>雇佣类型（职员类别）的个数</summary>
        public static int GetHireTypeNum()
        {
            return HireTypes().Rows.Count;
        }

        /// <summary>职位类型的个数</summary>
        public static int GetPositionTypeNum()
        {
            return Position.GetPositionProperyCtg().Rows.Count;
        }

        /// <summary>雇佣类型（职员类别）的名称，逗号分隔，与GetEmpChangeStatisticData的雇佣各列同序</summary>
        public static string GetHireTypeNames(string cultureName)
        {
            List<string> names = new List<string>();
            foreach (DataRow row in HireTypes().Rows)
            {
                names.Add(row["Text_"].ToString());
            }
            return string.Join(",", names.ToArray());
        }

        /// <summary>
        /// 各组织单元的变动分类统计：统计范围的组织单元（编码逗号分隔）及displayLevel层以内的下级，按编码排列，最后一行为合计（统计范围各单元之和）。
        /// 列依次为：层级（统计范围的单元为“0”，下级为“1”）、FOrderCode、编码、名称、助记码、下级组织单元数；
        /// 雇佣：各职员类别、合计、年累计；晋升：所选各职位类型（posTypeIds，逗号分隔）、合计、年累计；
        /// 离职：各类型、合计、年累计、离职率(%)；调动：各类型、合计、年累计、调动率(%)；期末人数：各类型、合计、总人数；
        /// 内部升迁：各类型、合计、内部升迁率(%)。人数为startDate至endDate间的（年累计为endDate所在年初至endDate），
        /// 比率为合计占期末总人数的百分比；isStatPromotedEmp为0时，期间内晋升的职员的离职与调动不计。
        /// </summary>
        public static DataTable GetEmpChangeStatisticData(DateTime startDate, DateTime endDate, string orgScope, int displayLevel, string posTypeIds, int isStatPromotedEmp)
        {
            List<string> hireTypes = new List<string>();
            foreach (DataRow row in HireTypes().Rows)
            {
                hireTypes.Add(row["FieldValue"].ToString());
            }
            List<string> types = new List<string>();
            foreach (string id in (posTypeIds ?? string.Empty).Split(','))
            {
                if (id.Trim().Length > 0)
                {
                    types.Add(new Guid(id.Trim()).ToString());
                }
            }

            string inFrom = "ce.FromCode LIKE x.Code || '%'", inTo = "ce.ToCode LIKE x.Code || '%'";
            string notPromoted = isStatPromotedEmp == 1 ? string.Empty
                : " AND NOT EXISTS (SELECT 1 FROM ce pr WHERE pr.EM_ID = ce.EM_ID AND pr.ChangeType = 13 AND pr.SubType = 1 AND pr.ChangeDate BETWEEN @start AND @end)";
            string hire = "ce.ChangeType = 1 AND " + inTo;
            string promotion = "ce.ChangeType = 13 AND ce.SubType = 1 AND " + inTo;
            string resign = "ce.ChangeType IN (3, 4) AND " + inFrom + notPromoted;
            string transfer = "ce.ChangeType = 5 AND " + inFrom + notPromoted;
            string inside = "ce.ChangeType = 13 AND ce.SubType = 1 AND " + inFrom + " AND " + inTo;

            StringBuilder columns = new StringBuilder();
            for (int i = 0; i < hireTypes.Count; i++)
            {
                columns.Append(Count(hire + " AND ce.EmpType = @h" + i, false, "H" + i));
            }
            columns.Append(Count(hire, false, "HSum")).Append(Count(hire, true, "HYear"));
            Group(columns, types, "P", promotion, "ce.ToType", true);
            Group(columns, types, "R", resign, "ce.FromType", true);
            Group(columns, types, "T", transfer, "ce.FromType", true);
            for (int i = 0; i < types.Count; i++)
            {
                columns.Append(", " + EmpBaseInfoRpt.Headcount("u.Code LIKE x.Code || '%' AND lower(p.Type) = @t" + i, "@end") + " AS E" + i);
            }
            columns.Append(", " + EmpBaseInfoRpt.Headcount("u.Code LIKE x.Code || '%'", "@end") + " AS ETotal");
            Group(columns, types, "I", inside, "ce.ToType", false);

            string sql = "WITH RECURSIVE units AS (SELECT ID, Code, Name, 0 AS Depth FROM ORG_Unit"
                + " WHERE FrameworkID = @fw AND StatusID = 1 AND Code = ANY(string_to_array(@codes, ','))"
                + " UNION ALL SELECT c.ID, c.Code, c.Name, units.Depth + 1 FROM ORG_Unit c JOIN units ON c.ParentID = units.ID WHERE c.StatusID = 1 AND units.Depth < @level),"
                + " x AS (SELECT DISTINCT ID, Code, Name, Depth FROM units),"
                + " ce AS (SELECT c.EM_ID, c.ChangeType, c.SubType, c.ChangeDate, fu.Code AS FromCode, tu.Code AS ToCode, lower(fp.Type) AS FromType, lower(tp.Type) AS ToType,"
                + " w.Type_::text AS EmpType FROM HM_EM_ChangeRecord c LEFT JOIN HM_EM_WorkInfo w ON w.EM_ID = c.EM_ID"
                + " LEFT JOIN ORG_Position fp ON fp.ID = c.FromPositionID LEFT JOIN ORG_Unit fu ON fu.ID = fp.UnitID AND fu.FrameworkID = @fw"
                + " LEFT JOIN ORG_Position tp ON tp.ID = c.ToPositionID LEFT JOIN ORG_Unit tu ON tu.ID = tp.UnitID AND tu.FrameworkID = @fw)"
                + " SELECT x.Depth, x.Code, repeat('　', x.Depth) || x.Name AS Name,"
                + " (SELECT count(*) FROM ORG_Unit c WHERE c.ParentID = x.ID AND c.StatusID = 1)::int AS SubCount" + columns
                + " FROM x ORDER BY x.Code";
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeGuidInParam("fw", Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID));
            parameters.Add(DbUtils.MakeNVarCharInParam("codes", orgScope ?? string.Empty, 4000));
            parameters.Add(DbUtils.MakeIntInParam("level", displayLevel));
            parameters.Add(DbUtils.MakeDateTimeInParam("start", startDate.Date));
            parameters.Add(DbUtils.MakeDateTimeInParam("end", endDate.Date));
            parameters.Add(DbUtils.MakeDateTimeInParam("yearStart", new DateTime(endDate.Year, 1, 1)));
            for (int i = 0; i < hireTypes.Count; i++)
            {
                parameters.Add(DbUtils.MakeNVarCharInParam("h" + i, hireTypes[i], 20));
            }
            for (int i = 0; i < types.Count; i++)
            {
                parameters.Add(DbUtils.MakeNVarCharInParam("t" + i, types[i], 50));
            }
            DataTable counts;
            DbUtils.RunSelectCommand(sql, out counts, parameters.ToArray());
            return Layout(counts, hireTypes.Count, types.Count);
        }

        private static string Count(string condition, bool yearToDate, string name)
        {
            return ", (SELECT count(*) FROM ce WHERE ce.ChangeDate BETWEEN " + (yearToDate ? "@yearStart" : "@start") + " AND @end AND " + condition + ")::int AS " + name;
        }

        /// <summary>各职位类型的人数（prefix0、prefix1…）、合计（prefixSum），withYear时另有年累计（prefixYear）</summary>
        private static void Group(StringBuilder columns, List<string> types, string prefix, string condition, string typeColumn, bool withYear)
        {
            for (int i = 0; i < types.Count; i++)
            {
                columns.Append(Count(condition + " AND " + typeColumn + " = @t" + i, false, prefix + i));
            }
            columns.Append(Count(condition, false, prefix + "Sum"));
            if (withYear)
            {
                columns.Append(Count(condition, true, prefix + "Year"));
            }
        }

        /// <summary>按报表的列序排出各单元行，加上比率与合计行</summary>
        private static DataTable Layout(DataTable counts, int hireTypeCount, int typeCount)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("FLevel", typeof(string));
            dt.Columns.Add("FOrderCode", typeof(string));
            dt.Columns.Add("FCode", typeof(string));
            dt.Columns.Add("FName", typeof(string));
            dt.Columns.Add("FMnemonic", typeof(string));
            dt.Columns.Add("FSubCount", typeof(int));
            List<string> names = new List<string>();
            for (int i = 0; i < hireTypeCount; i++)
            {
                names.Add("H" + i);
            }
            names.AddRange(new string[] { "HSum", "HYear" });
            AddNames(names, "P", typeCount, "PSum", "PYear");
            AddNames(names, "R", typeCount, "RSum", "RYear", "RRate");
            AddNames(names, "T", typeCount, "TSum", "TYear", "TRate");
            AddNames(names, "E", typeCount, "ESum", "ETotal");
            AddNames(names, "I", typeCount, "ISum", "IRate");
            foreach (string name in names)
            {
                dt.Columns.Add(name, name.EndsWith("Rate") ? typeof(decimal) : typeof(int));
            }

            DataRow total = dt.NewRow();
            total["FLevel"] = string.Empty;
            total["FSubCount"] = 0;
            foreach (DataRow row in counts.Rows)
            {
                DataRow line = dt.NewRow();
                line["FLevel"] = Convert.ToInt32(row["Depth"]) == 0 ? "0" : "1";
                line["FOrderCode"] = row["Code"];
                line["FCode"] = row["Code"];
                line["FName"] = row["Name"];
                line["FMnemonic"] = string.Empty;
                line["FSubCount"] = row["SubCount"];
                int eSum = 0;
                foreach (string name in names)
                {
                    if (name.StartsWith("E") && name != "ETotal" && name != "ESum")
                    {
                        eSum += Convert.ToInt32(row[name]);
                    }
                    if (counts.Columns.Contains(name))
                    {
                        line[name] = row[name];
                    }
                }
                line["ESum"] = eSum;
                Rates(line);
                dt.Rows.Add(line);
                if (Convert.ToInt32(row["Depth"]) == 0)
                {
                    foreach (string name in names)
                    {
                        if (!name.EndsWith("Rate"))
                        {
                            total[name] = (total[name] == DBNull.Value ? 0 : (int)total[name]) + (int)line[name];
                        }
                    }
                    total["FSubCount"] = (int)total["FSubCount"] + (int)line["FSubCount"];
                }
            }
            foreach (string name in names)
            {
                if (total[name] == DBNull.Value && !name.EndsWith("Rate"))
                {
                    total[name] = 0;
                }
            }
            Rates(total);
            dt.Rows.Add(total);
            return dt;
        }

        private static void AddNames(List<string> names, string prefix, int typeCount, params string[] more)
        {
            for (int i = 0; i < typeCount; i++)
            {
                names.Add(prefix + i);
            }
            names.AddRange(more);
        }

        /// <summary>离职率、调动率、内部升迁率：合计占期末总人数的百分比（两位小数，总人数为0时为0）</summary>
        private static void Rates(DataRow row)
        {
            int headcount = (int)row["ETotal"];
            row["RRate"] = Rate((int)row["RSum"], headcount);
            row["TRate"] = Rate((int)row["TSum"], headcount);
            row["IRate"] = Rate((int)row["ISum"], headcount);
        }

        private static decimal Rate(int count, int headcount)
        {
            return headcount == 0 ? 0m : Math.Round(count * 100m / headcount, 2);
        }
    }
}
