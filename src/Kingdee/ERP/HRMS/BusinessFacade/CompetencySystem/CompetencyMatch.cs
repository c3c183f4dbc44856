/*
 * Code-table item for competency match degrees; List returns every CP_CompetencyMatch row through
 * the shared Load, in FIndex order.
 */
using System.Collections;

namespace Kingdee.ERP.HRMS.BusinessFacade.CompetencySystem
{
    /// <summary>
    /// 素质指标符合程度（表CP_CompetencyMatch）：序号FIndex、代码Code、名称Name
    /// </summary>
    public class CompetencyMatch : CompetencyCodeItem
    {
        /// <summary>全部素质指标符合程度，按序号排列</summary>
        public static ArrayList List()
        {
            return Load<CompetencyMatch>("CP_CompetencyMatch");
        }
    }
}
