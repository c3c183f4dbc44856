/*
 * Checks that a classification folder's name and code are unique within one owner's
 * classification, and links folders to the objects they hold through HR_ItemRef. CheckData runs
 * two counting queries through Count, name before code, and stops at the first clash. RefItem
 * removes the old link before adding the new one, so one call swaps a reference.
 */
using System;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 分类项目（文件夹，表HR_Item）：属于一个用户（FOwnerID），用于一种分类（FItemClassKey，如F7收藏夹"employee_F7_Schema"），
    /// FNumber为以“.”分级的代码（上级为FParentID，级数FLevel）。项目引用的对象（如收藏的方案）记在HR_ItemRef。
    /// </summary>
    public class FItem
    {
        /// <summary>
        /// 名称、代码在该用户的该分类中是否不重复（修改时与原名称、原代码相同的不算）：不重复为"true"，否则为提示文字
        /// </summary>
        public static string CheckData(string name, string oldName, string number, string oldNumber, Guid ownerId, string itemClassKey)
        {
            // An unchanged name is skipped, so editing a folder without renaming it does not clash
            // with its own row; name "A" with oldName "A" runs no query.
            if (name != oldName && Count("FName", name, ownerId, itemClassKey) > 0)
            {
                return HRResource.GetResource("名称已经存在！", "");
            }
            if (number != oldNumber && Count("FNumber", number, ownerId, itemClassKey) > 0)
            {
                return HRResource.GetResource("代码已经存在！", "");
            }
            return "true";
        }

        private static int Count(string column, string value, Guid ownerId, string itemClassKey)
        {
            // Null values and class keys are searched as empty strings.
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_Item WHERE " + column + " = @value AND FOwnerID = @owner AND FItemClassKey = @key",
                DbUtils.MakeNVarCharInParam("value", value ?? string.Empty, 200), DbUtils.MakeGuidInParam("owner", ownerId),
                DbUtils.MakeVarCharInParam("key", itemClassKey ?? string.Empty, 100)));
        }

        /// <summary>项目改为引用newRefId（不为空时），不再引用oldRefId（不为空时）</summary>
        public static void RefItem(Guid itemId, Guid oldRefId, Guid newRefId)
        {
            // Guid.Empty on either side means no change on that side, so passing only newRefId
            // adds a link and passing only oldRefId removes one.
            if (oldRefId != Guid.Empty)
            {
                DbUtils.RunCommand("DELETE FROM HR_ItemRef WHERE FItemID = @item AND FRefID = @ref",
                    DbUtils.MakeGuidInParam("item", itemId), DbUtils.MakeGuidInParam("ref", oldRefId));
            }
            if (newRefId != Guid.Empty)
            {
                DbUtils.RunCommand("INSERT INTO HR_ItemRef (FItemID, FRefID) VALUES (@item, @ref)",
                    DbUtils.MakeGuidInParam("item", itemId), DbUtils.MakeGuidInParam("ref", newRefId));
            }
        }
    }
}
