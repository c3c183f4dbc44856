/*
 * Typed wrapper over CollectionBase for TableField items: Add returns the new item's index, and
 * the indexer casts the stored object back to TableField.
 */
using System.Collections;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 字段的集合
    /// </summary>
    public class TableFieldCollection : CollectionBase
    {
        public TableField this[int index]
        {
            get { return (TableField)List[index]; }
        }

        public int Add(TableField field)
        {
            return List.Add(field);
        }
    }
}
