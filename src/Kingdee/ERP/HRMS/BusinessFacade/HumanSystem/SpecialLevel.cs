/*
 * Works like SpecialCategory but for title levels: each row of HM_EM_Speciality_Level becomes an
 * ID and name pair, and GetAllLevels wraps each row of GetAllLevelsTableFormat in a SpecialLevel.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职称级别（表HM_EM_Speciality_Level）
    /// </summary>
    [Serializable]
    public class SpecialLevel
    {
        public SpecialLevel(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>全部级别，按名称排列</summary>
        public static ArrayList GetAllLevels()
        {
            ArrayList list = new ArrayList();
            // The list follows the row order, which the SQL sorts by name. No rows gives an empty
            // list, not null.
            foreach (DataRow row in GetAllLevelsTableFormat().Rows)
            {
                list.Add(new SpecialLevel(DbUtils.GetGuidValue(row["ID"]), DbUtils.GetStringValue(row["Name"])));
            }
            return list;
        }

        /// <summary>全部级别，列ID、Name，按名称排列</summary>
        public static DataTable GetAllLevelsTableFormat()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM HM_EM_Speciality_Level ORDER BY Name", out dt);
            return dt;
        }
    }
}
