/*
 * Code-table item for competency levels; List returns every CP_CompetencyLevel row through the
 * shared Load, in FIndex order.
 */
using System.Collections;

namespace Kingdee.ERP.HRMS.BusinessFacade.CompetencySystem
{
    /// <summary>
    /// 素质指标级别（表CP_CompetencyLevel）：序号FIndex、代码Code、名称Name
    /// </summary>
    public class CompetencyLevel : CompetencyCodeItem
    {
        /// <summary>全部素质指标级别，按序号排列</summary>
        public static ArrayList List()
        {
            return Load<CompetencyLevel>("CP_CompetencyLevel");
        }
    }
}
