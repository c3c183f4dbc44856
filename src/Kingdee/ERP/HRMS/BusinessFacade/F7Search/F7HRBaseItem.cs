/*
 * Reads the items of one base-data class from HR_Base_Item for an F7 tree, adding a computed level
 * column.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 基础资料（HR_Base_Item）的F7树的数据：一个类别（业务类型）的各项
    /// </summary>
    public class F7HRBaseItem
    {
        /// <summary>基础资料项目的列：FItemID、FNumber、FName、FName_CHT、FName_EN、FParentID，FLevel为编码的级数（以“.”分级）</summary>
        internal const string ItemColumns = "SELECT FItemID, FNumber, FName, FName_CHT, FName_EN, FParentID,"
            + " length(FNumber) - length(replace(FNumber, '.', '')) + 1 AS FLevel FROM HR_Base_Item ";

        /// <summary>类别的各项，按编码排列</summary>
        public DataTable GetItemListByBusinessTypeID(Guid classId)
        {
            DataTable dt;
            // FLevel counts the dots and adds one, so FNumber 01.02.03 has two dots and gives
            // level 3; ItemColumns ends with a space so the WHERE clause can follow it.
            DbUtils.RunSelectCommand(ItemColumns + "WHERE FClassID = @class ORDER BY FNumber", out dt, DbUtils.MakeGuidInParam("class", classId));
            return dt;
        }
    }
}
