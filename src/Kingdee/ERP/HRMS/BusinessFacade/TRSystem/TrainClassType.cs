/*
 * Returns the whole training course category tree as one flat table, in which parentId links each
 * row to its parent.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 培训课程类别（表HR_TR_TrainClassType，树形：ParentID）
    /// </summary>
    public class TrainClassType
    {
        /// <summary>全部课程类别，列id、name、parentId（ID为大写的文本），按名称排列</summary>
        public static DataTable GetList()
        {
            DataTable dt;
            // Upper-casing the text form of both IDs lets id and parentId be compared as plain
            // strings. For a root category ParentID is null, and upper(NULL) stays null.
            DbUtils.RunSelectCommand("SELECT upper(ID::text) AS id, Name AS name, upper(ParentID::text) AS parentId FROM HR_TR_TrainClassType ORDER BY Name", out dt);
            return dt;
        }
    }
}
