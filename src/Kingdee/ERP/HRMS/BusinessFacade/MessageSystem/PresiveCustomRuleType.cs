/*
 * Manages a tree of custom warning categories, stored as base items of one class, together with
 * the owners who may see each category. The dotted code carries the tree: "HR.Leave" is a child of
 * "HR" at level 2. Create, update and delete keep the tree consistent by code prefix. Changing a
 * code rewrites the codes of every descendant and of the rules filed under them, and deletion is
 * refused while any rule sits in the subtree. Visibility for an employee reuses
 * PresiveCustomOwner.MemberCondition.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 自定义预警的类别：基础资料项目（HR_Base_Item，类别CustomTypeClassID；FNumber以“.”分级，FLevel为级次），
    /// 其拥有者（HR_MS_PresiveCustomTypeOwner：职员、职位、职务或组织单元）看得到类别及其中的规则；
    /// FOwnerID不为空的类别属于该职员，FOwnerID为空且它与上级类别都没有拥有者的是公共的
    /// </summary>
    public class PresiveCustomRuleType
    {
        /// <summary>自定义预警类别的基础资料类别</summary>
        public static readonly Guid CustomTypeClassID = new Guid("C4C847A4-E239-40DD-AA8E-0424BFE64CE8");

        /// <summary>
        /// 新建类别（代码中最后一个“.”之前为上级类别的代码），建立者（职员）为其拥有者：成功时返回新类别的ID，
        /// 代码或名称为空、重复，或上级类别不存在时返回说明
        /// </summary>
        public static string CreateFolder(string name, string number, string remark, Guid itemClassId, Guid ownerId, string ownerType)
        {
            // Null inputs become empty strings so the checks below apply. A code ending in "." is
            // rejected because its last segment would be empty.
            name = (name ?? string.Empty).Trim();
            number = (number ?? string.Empty).Trim();
            if (name.Length == 0 || number.Length == 0 || number.EndsWith("."))
            {
                return "类别的代码和名称不能为空。";
            }
            // Any non-empty text from the duplicate check is returned in place of an ID, so
            // callers only see a string either way.
            string duplicate = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.HRBaseItem.CheckData(name, null, number, null, itemClassId);
            if (duplicate.Length > 0)
            {
                return duplicate;
            }
            object parentId = DBNull.Value;
            // Only a dot after the first character gives a parent. For "HR.Leave" the parent code
            // "HR" is looked up within the same class, and a missing parent stops creation before
            // anything is written.
            int dot = number.LastIndexOf('.');
            if (dot > 0)
            {
                parentId = DbUtils.RunScalarCommand("SELECT FItemID FROM HR_Base_Item WHERE FClassID = @class AND FNumber = @number",
                    DbUtils.MakeGuidInParam("class", itemClassId), DbUtils.MakeNVarCharInParam("number", number.Substring(0, dot), 80));
                if (parentId == null)
                {
                    return "上级类别“" + number.Substring(0, dot) + "”不存在。";
                }
            }
            Guid id = Guid.NewGuid();
            // FLevel counts the dot-separated segments, so "HR.Leave.Annual" gets level 3.
            DbUtils.RunCommand("INSERT INTO HR_Base_Item (FItemID, FClassID, FNumber, FName, FParentID, FLevel, FRemark)"
                + " VALUES (@id, @class, @number, @name, NULLIF(@parent, '00000000-0000-0000-0000-000000000000'::uuid), @level, @remark)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("class", itemClassId), DbUtils.MakeNVarCharInParam("number", number, 80),
                DbUtils.MakeNVarCharInParam("name", name, 200), DbUtils.MakeGuidInParam("parent", parentId is Guid ? (Guid)parentId : Guid.Empty),
                DbUtils.MakeIntInParam("level", number.Split('.').Length), DbUtils.MakeNVarCharInParam("remark", remark ?? string.Empty, 400));
            // Owner rows are added only when an owner ID is given. FOwnerID is not set here, so a
            // category without owner rows counts as public unless an ancestor has owners.
            if (ownerId != Guid.Empty)
            {
                new PresiveCustomRuleType().AddOwner(id, ownerId, ownerType);
            }
            return id.ToString();
        }

        /// <summary>修改类别的名称、代码和说明（下级类别的代码随之改变）：名称或代码与其它类别重复时不修改，返回"true"，否则返回"false"</summary>
        public static string UpdateFolder(Guid itemId, string name, string number, string remark)
        {
            // A missing category and a duplicate name or code both return "true". Only "false"
            // means the change was written.
            DataTable dt = GetRuleTypeByItemId(itemId);
            if (dt.Rows.Count == 0)
            {
                return "true";
            }
            Guid classId = DbUtils.GetGuidValue(dt.Rows[0]["FClassID"]);
            string oldNumber = DbUtils.GetStringValue(dt.Rows[0]["FNumber"]);
            if (Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.HRBaseItem.CheckData(name, DbUtils.GetStringValue(dt.Rows[0]["FName"]), number, oldNumber, classId).Length > 0)
            {
                return "true";
            }
            // Three statements run in one command. The first sets the name and remark on this
            // item. The second replaces the old code prefix on the item and its descendants, and
            // the third does the same on custom rules filed under the subtree. Example: old "HR",
            // new "PER" turns "HR.Leave" into "PER" + substr("HR.Leave", 3) = "PER.Leave".
            // Matching on old || ".%" keeps "HRX" out. FLevel and FParentID are left unchanged.
            DbUtils.RunCommand("UPDATE HR_Base_Item SET FName = @name, FRemark = @remark WHERE FItemID = @id; UPDATE HR_Base_Item SET FNumber = @number || substr(FNumber, length(@old) + 1)"
                + " WHERE FClassID = @class AND (FNumber = @old OR FNumber LIKE @old || '.%'); UPDATE HR_MS_PreviseRuleCustom SET ItemNumber = @number || substr(ItemNumber, length(@old) + 1)"
                + " WHERE ItemNumber = @old OR ItemNumber LIKE @old || '.%'",
                DbUtils.MakeGuidInParam("id", itemId), DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 200), DbUtils.MakeNVarCharInParam("remark", remark ?? string.Empty, 400),
                DbUtils.MakeNVarCharInParam("number", number ?? string.Empty, 80), DbUtils.MakeNVarCharInParam("old", oldNumber, 80), DbUtils.MakeGuidInParam("class", classId));
            return "false";
        }

        /// <summary>删除类别及其下级类别：成功时返回"1"；类别或下级类别中还有预警规则时不删除，返回说明</summary>
        public static string DeleteFolder(Guid itemId)
        {
            // A category that is not found counts as already deleted.
            DataTable dt = GetRuleTypeByItemId(itemId);
            if (dt.Rows.Count == 0)
            {
                return "1";
            }
            string number = DbUtils.GetStringValue(dt.Rows[0]["FNumber"]);
            // The rule check covers the whole subtree by code prefix, with no class filter, so one
            // rule anywhere below blocks the delete.
            if (Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_MS_PreviseRuleCustom WHERE ItemNumber = @number OR ItemNumber LIKE @number || '.%'",
                DbUtils.MakeNVarCharInParam("number", number, 80))) > 0)
            {
                return "类别“" + DbUtils.GetStringValue(dt.Rows[0]["FName"]) + "”中还有预警规则，不能删除。";
            }
            // Owner rows are deleted first because they are found through their items. Deleting
            // the items first would leave that subquery empty and the owner rows behind.
            DbUtils.RunCommand("DELETE FROM HR_MS_PresiveCustomTypeOwner WHERE ItemID IN (SELECT FItemID FROM HR_Base_Item WHERE FClassID = @class AND (FNumber = @number OR FNumber LIKE @number || '.%'));"
                + " DELETE FROM HR_Base_Item WHERE FClassID = @class AND (FNumber = @number OR FNumber LIKE @number || '.%')",
                DbUtils.MakeGuidInParam("class", DbUtils.GetGuidValue(dt.Rows[0]["FClassID"])), DbUtils.MakeNVarCharInParam("number", number, 80));
            return "1";
        }

        /// <summary>类别：FItemID、FClassID、FNumber、FName、FRemark、FParentID、FLevel</summary>
        public static DataTable GetRuleTypeByItemId(Guid itemId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FItemID, FClassID, FNumber, FName, FRemark, FParentID, FLevel FROM HR_Base_Item WHERE FItemID = @id", out dt,
                DbUtils.MakeGuidInParam("id", itemId));
            return dt;
        }

        /// <summary>
        /// 职员看得到的类别（FItemID、FNumber、FName、FName_CHT、FName_EN、FParentID、FLevel），按代码：属于该职员的（FOwnerID），
        /// 职员为其拥有者之一的类别及其下级类别，与公共的；没有职员（Guid.Empty，如系统管理员）时为全部类别
        /// </summary>
        public static DataTable GetRuleTypeList(Guid itemClassId, Guid employeeId)
        {
            // ownedBy matches any category t with owner rows that is i itself or an ancestor of i
            // by code prefix. The condition on o added after it therefore also tests the owners of
            // ancestors.
            const string ownedBy = "SELECT 1 FROM HR_Base_Item t JOIN HR_MS_PresiveCustomTypeOwner o ON o.ItemID = t.FItemID"
                + " WHERE t.FClassID = i.FClassID AND (i.FNumber = t.FNumber OR i.FNumber LIKE t.FNumber || '.%')";
            DataTable dt;
            // A row is visible when no employee is given, when FOwnerID is the employee, or when
            // an owner of i or an ancestor covers the employee. It is also visible when i has no
            // FOwnerID and neither i nor any ancestor has owners. Example: if "HR" is owned by a
            // unit containing the employee, "HR.Leave" is visible too.
            DbUtils.RunSelectCommand(F7HRBaseItem.ItemColumns + "i WHERE i.FClassID = @class AND (@emp = '00000000-0000-0000-0000-000000000000'::uuid"
                + " OR i.FOwnerID = @emp OR EXISTS (" + ownedBy + " AND (" + string.Format(PresiveCustomOwner.MemberCondition, "@emp") + "))"
                + " OR (i.FOwnerID IS NULL AND NOT EXISTS (" + ownedBy + ")))"
                + " ORDER BY i.FNumber", out dt, DbUtils.MakeGuidInParam("class", itemClassId), DbUtils.MakeGuidInParam("emp", employeeId));
            return dt;
        }

        /// <summary>类别的拥有者：ID、OwnerID、OwnerType、Owner（名称）</summary>
        public static DataTable GetOwner(Guid itemId)
        {
            DataTable dt;
            // Names and ordering work as in PresiveCustomOwner.GetPresiveCustomOwnerList, but over
            // the category owner table.
            DbUtils.RunSelectCommand("SELECT o.ID, o.OwnerID, o.OwnerType, coalesce(" + PresiveCustomOwner.OwnerName + ", '') AS Owner FROM HR_MS_PresiveCustomTypeOwner o"
                + " WHERE o.ItemID = @id ORDER BY o.OwnerType, Owner", out dt, DbUtils.MakeGuidInParam("id", itemId));
            return dt;
        }

        /// <summary>加入类别的拥有者（已是拥有者的不重复加入）</summary>
        public void AddOwner(Guid itemId, Guid ownerId, string ownerType)
        {
            // Duplicates are judged by item and owner ID only, and each insert gets a fresh row
            // ID.
            DbUtils.RunCommand("INSERT INTO HR_MS_PresiveCustomTypeOwner (ID, ItemID, OwnerID, OwnerType) SELECT @id, @item, @owner, @type"
                + " WHERE NOT EXISTS (SELECT 1 FROM HR_MS_PresiveCustomTypeOwner WHERE ItemID = @item AND OwnerID = @owner)",
                DbUtils.MakeGuidInParam("id", Guid.NewGuid()), DbUtils.MakeGuidInParam("item", itemId), DbUtils.MakeGuidInParam("owner", ownerId),
                DbUtils.MakeVarCharInParam("type", ownerType, 20));
        }

        /// <summary>删除拥有者（拥有者记录的ID，以逗号分隔）</summary>
        public static void DelOwner(string ids)
        {
            // Blank entries are skipped, so extra commas do no harm. An entry that is not a Guid
            // throws FormatException after the IDs before it are already deleted.
            foreach (string id in (ids ?? string.Empty).Split(','))
            {
                if (id.Trim().Length > 0)
                {
                    DbUtils.RunCommand("DELETE FROM HR_MS_PresiveCustomTypeOwner WHERE ID = @id", DbUtils.MakeGuidInParam("id", new Guid(id.Trim())));
                }
            }
        }
    }
}
