/*
 * Supplies F7 tree data for custom indicator categories by passing the class and employee IDs
 * straight to PresiveCustomRuleType.GetRuleTypeList.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 灵活查询中用户自定义指标的类别的F7树的数据
    /// </summary>
    public class F7CustomPreviseType
    {
        /// <summary>类别的各项中公共的与该职员自己的（列见F7HRBaseItem）</summary>
        public DataTable GetItemListByBusinessTypeIDAndEmID(Guid classId, Guid employeeId)
        {
            return PresiveCustomRuleType.GetRuleTypeList(classId, employeeId);
        }
    }
}
