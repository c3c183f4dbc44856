/*
 * Holds a process category's ID and name, which cannot change after the internal constructor used
 * by ProcessCategoryFactory.
 */
using System;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程定义的分类（表T_WF_defcategory）
    /// </summary>
    [Serializable]
    public class ProcessCategory
    {
        internal ProcessCategory(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }
    }
}
