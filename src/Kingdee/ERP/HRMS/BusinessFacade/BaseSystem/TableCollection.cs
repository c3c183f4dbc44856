/*
 * A typed list of tables built on CollectionBase, with an indexer that casts items back to Table
 * and an Add that returns the new item's index.
 */
using System.Collections;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 信息表的集合
    /// </summary>
    public class TableCollection : CollectionBase
    {
        public Table this[int index]
        {
            get { return (Table)List[index]; }
        }

        public int Add(Table table)
        {
            return List.Add(table);
        }
    }
}
