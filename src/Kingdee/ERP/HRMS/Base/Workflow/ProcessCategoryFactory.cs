/*
 * Reads a process category from T_WF_defcategory through one shared factory instance, and returns
 * null when no row matches the ID.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 取流程定义的分类
    /// </summary>
    public class ProcessCategoryFactory
    {
        private static readonly ProcessCategoryFactory instance = new ProcessCategoryFactory();

        public static ProcessCategoryFactory Instance
        {
            get { return instance; }
        }

        /// <summary>按ID取分类，没有时为null</summary>
        public ProcessCategory GetProcessCategory(Guid categoryId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FCategoryID, FName FROM T_WF_defcategory WHERE FCategoryID = @id", out dt, DbUtils.MakeGuidInParam("id", categoryId));
            // The category's ID comes from the argument, and only the first row's FName is used.
            return dt.Rows.Count == 0 ? null : new ProcessCategory(categoryId, DbUtils.GetStringValue(dt.Rows[0]["FName"]));
        }
    }
}
