/*
 * Checks that a basic-data item's name and code are not already used in its class in HR_Base_Item.
 * It returns the first clash as a message quoting the value, or an empty string when both are
 * free.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 基础资料项目（表HR_Base_Item：FClassID为类别，FNumber为代码，以“.”分级）
    /// </summary>
    public class HRBaseItem
    {
        /// <summary>
        /// 检查类别中的名称和代码是否已被其它项目使用（oldName、oldNumber为修改前的，不算重复）：
        /// 不重复时为空串，否则为说明
        /// </summary>
        public static string CheckData(string name, string oldName, string number, string oldNumber, Guid itemClassId)
        {
            // The name is checked first, so if both clash only the name message is returned; a
            // value equal to the old one is not queried at all.
            if (name != oldName && Count("FName", name, itemClassId) > 0)
            {
                return "名称“" + name + "”已经存在";
            }
            if (number != oldNumber && Count("FNumber", number, itemClassId) > 0)
            {
                return "代码“" + number + "”已经存在";
            }
            return string.Empty;
        }

        private static int Count(string column, string value, Guid itemClassId)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_Base_Item WHERE FClassID = @class AND " + column + " = @value",
                DbUtils.MakeGuidInParam("class", itemClassId), DbUtils.MakeNVarCharInParam("value", value ?? string.Empty, 200)));
        }
    }
}
