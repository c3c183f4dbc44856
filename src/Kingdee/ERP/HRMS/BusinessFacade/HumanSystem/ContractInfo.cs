/*
 * Lists the contracts filed under one category, identified by its HR_Base_Item item ID.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 合同（表HM_EM_ContractInfo），属于一个合同类别（CategoryID，HR_Base_Item.FItemID）
    /// </summary>
    public class ContractInfo
    {
        /// <summary>合同类别下的合同，列ContractID、Name，按名称排列</summary>
        public static DataTable List(Guid categoryId)
        {
            DataTable dt;
            // An unknown category returns an empty table. Ordering is by Name alone, so contracts
            // with equal names come back in no fixed order.
            DbUtils.RunSelectCommand("SELECT ContractID, Name FROM HM_EM_ContractInfo WHERE CategoryID = @category ORDER BY Name",
                out dt, DbUtils.MakeGuidInParam("category", categoryId));
            return dt;
        }
    }
}
