/*
 * Passes a category ID to a new F7HRBaseItem and returns that item table unchanged, keeping no
 * state between calls.
 */
using System;
using System.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 公共代码（入职方式、入职形式等，为基础资料的类别）的F7树的数据
    /// </summary>
    public class F7PublicCode
    {
        /// <summary>类别的各项（列见F7HRBaseItem），按编码排列</summary>
        public DataTable GetItemListByBusinessTypeID(Guid classId)
        {
            return new F7HRBaseItem().GetItemListByBusinessTypeID(classId);
        }
    }
}
