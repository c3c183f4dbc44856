/*
 * Base for code-table items read from the database. A subclass passes its table name to Load,
 * which selects FIndex, Code and Name ordered by FIndex and fills one new T per row. Because the
 * setters are private, only Load assigns these values.
 */
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.CompetencySystem
{
    /// <summary>
    /// 素质模型的代码项（级别、符合程度等）：序号FIndex、代码Code、名称Name
    /// </summary>
    public abstract class CompetencyCodeItem
    {
        public int FIndex { get; private set; }

        public string Code { get; private set; }

        public string Name { get; private set; }

        /// <summary>代码表table的全部项目，按序号排列</summary>
        protected static ArrayList Load<T>(string table) where T : CompetencyCodeItem, new()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FIndex, Code, Name FROM " + table + " ORDER BY FIndex", out dt);
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                // The new() constraint lets the base create the concrete subclass; an empty table
                // yields an empty list.
                T item = new T();
                item.FIndex = DbUtils.GetIntValue(row["FIndex"]);
                item.Code = DbUtils.GetStringValue(row["Code"]);
                item.Name = DbUtils.GetStringValue(row["Name"]);
                list.Add(item);
            }
            return list;
        }
    }
}
