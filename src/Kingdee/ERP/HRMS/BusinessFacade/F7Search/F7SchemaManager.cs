/*
 * Stores per-user F7 favourites: saved queries in HR_RPT_Schema and folders in HR_Item, both
 * scoped by a category key and an owner. HR_ItemRef links a schema to the folder holding it.
 * Folder codes are dot-separated paths. CreateFolder finds the parent by code, and changing a code
 * rewrites the prefix of every descendant. The update and delete methods run their statements
 * inside one RunInTransaction delegate and return "true". CreateFolder returns either the new ID
 * or a message.
 */
using System;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// F7的收藏夹与群组：用户保存的查询（方案，表HR_RPT_Schema，ReportName为分类键，如"employee_F7_Schema"）
    /// 放在其文件夹（分类项目FItem，表HR_Item，同一分类键）中；方案所在的文件夹记在HR_ItemRef，不在文件夹中的方案在根下。
    /// </summary>
    public class F7SchemaManager
    {
        /// <summary>用户在该分类中的文件夹（FItemID、FNumber、FName、FRemark、FParentID、FLevel），按代码排列</summary>
        public static DataTable GetSchemaTypeList(string itemClassKey, Guid ownerId)
        {
            DataTable dt;
            // Sorting by code puts a parent such as "01" before its children such as "01.02".
            DbUtils.RunSelectCommand("SELECT FItemID, FNumber, FName, FRemark, FParentID, FLevel FROM HR_Item WHERE FItemClassKey = @key AND FOwnerID = @owner ORDER BY FNumber",
                out dt, DbUtils.MakeVarCharInParam("key", itemClassKey, 100), DbUtils.MakeGuidInParam("owner", ownerId));
            return dt;
        }

        /// <summary>
        /// 用户在该分类中的方案（ID、SchemaName、searchType为方案内容中的查询类型、FItemID为所在文件夹，在根下时为空），按名称排列
        /// </summary>
        public static DataTable GetSchemaList(string itemClassKey, Guid ownerId)
        {
            DataTable dt;
            // The LEFT JOIN keeps schemas with no HR_ItemRef row, whose FItemID is null; a schema
            // with several link rows appears once per row.
            DbUtils.RunSelectCommand("SELECT s.ID, s.Name AS SchemaName, s.Content, r.FItemID FROM HR_RPT_Schema s LEFT JOIN HR_ItemRef r ON r.FRefID = s.ID"
                + " WHERE s.ReportName = @key AND s.OwnerID = @owner ORDER BY s.Name",
                out dt, DbUtils.MakeVarCharInParam("key", itemClassKey, 100), DbUtils.MakeGuidInParam("owner", ownerId));
            // searchType is derived from each row's Content, which is then removed from the
            // returned table.
            dt.Columns.Add("searchType", typeof(string));
            foreach (DataRow row in dt.Rows)
            {
                row["searchType"] = SearchType(DbUtils.GetStringValue(row["Content"]));
            }
            dt.Columns.Remove("Content");
            return dt;
        }

        private static string SearchType(string content)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver keeps LoadXml from fetching external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(content);
                // Takes the first searchType under any Schema/Advance element; a missing node
                // gives an empty string.
                XmlNode node = doc.SelectSingleNode("//Schema/Advance/searchType");
                return node == null ? string.Empty : node.InnerText;
            }
            catch (XmlException)
            {
                // Content that is not well-formed XML, an empty string included, yields an empty
                // searchType instead of failing the whole list.
                return string.Empty;
            }
        }

        /// <summary>
        /// 新建文件夹：代码以“.”分级，上级为去掉最后一级的代码的文件夹。成功时为新文件夹的ID，否则为提示文字
        /// （名称或代码为空、最后一级为空、名称或代码重复、上级不存在）
        /// </summary>
        public static string CreateFolder(string name, string number, string remark, Guid ownerId, string itemClassKey)
        {
            name = (name ?? string.Empty).Trim();
            number = (number ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                return HRResource.GetResource("名称不能为空", "009020035572");
            }
            // A code ending in "." has an empty last level and gets the same message as an empty
            // code.
            if (number.Length == 0 || number.EndsWith("."))
            {
                return HRResource.GetResource("代码不能为空", "009020035599");
            }
            // Any answer other than "true" from FItem.CheckData is returned as the message.
            string check = FItem.CheckData(name, string.Empty, number, string.Empty, ownerId, itemClassKey);
            if (check != "true")
            {
                return check;
            }
            Guid parentId = Guid.Empty;
            // "01.02.03" has its last dot at 5, so the parent's code is "01.02". A code without
            // dots stays at the root with Guid.Empty.
            int dot = number.LastIndexOf('.');
            if (dot > 0)
            {
                object parent = DbUtils.RunScalarCommand("SELECT FItemID FROM HR_Item WHERE FNumber = @number AND FOwnerID = @owner AND FItemClassKey = @key",
                    DbUtils.MakeNVarCharInParam("number", number.Substring(0, dot), 200), DbUtils.MakeGuidInParam("owner", ownerId),
                    DbUtils.MakeVarCharInParam("key", itemClassKey, 100));
                if (parent == null)
                {
                    return HRResource.GetResource("上级文件夹不存在", "");
                }
                parentId = DbUtils.GetGuidValue(parent);
            }
            Guid id = Guid.NewGuid();
            // At the root, NULL is written into FParentID. FLevel counts the dot-separated parts,
            // e.g. 3 for "01.02.03".
            DbUtils.RunCommand("INSERT INTO HR_Item (FItemID, FItemClassKey, FOwnerID, FNumber, FName, FRemark, FParentID, FLevel)"
                + " VALUES (@id, @key, @owner, @number, @name, @remark, " + (parentId == Guid.Empty ? "NULL" : "@parent") + ", @level)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeVarCharInParam("key", itemClassKey, 100), DbUtils.MakeGuidInParam("owner", ownerId),
                DbUtils.MakeNVarCharInParam("number", number, 200), DbUtils.MakeNVarCharInParam("name", name, 200),
                DbUtils.MakeNVarCharInParam("remark", remark ?? string.Empty, 400), DbUtils.MakeGuidInParam("parent", parentId),
                DbUtils.MakeIntInParam("level", number.Split('.').Length));
            return id.ToString();
        }

        /// <summary>修改文件夹的名称、代码与说明（下级文件夹的代码随之改前缀）；为"true"</summary>
        public static string UpdateFolder(Guid itemId, string name, string number, string remark)
        {
            new RunInTransaction().Run(delegate()
            {
                // The old code must be read before the folder row changes, because the prefix
                // rewrite needs it.
                string old = DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT FNumber FROM HR_Item WHERE FItemID = @id", DbUtils.MakeGuidInParam("id", itemId)));
                // Rewrites descendants only. With old "01.02" and new "01.05", "01.02.03" becomes
                // "01.05" plus ".03". The pattern "01.02.%" leaves the folder itself and "01.020"
                // alone, and the subqueries keep the rewrite within this owner and category.
                DbUtils.RunCommand("UPDATE HR_Item SET FNumber = @new || substr(FNumber, length(@old) + 1) WHERE FNumber LIKE @prefix"
                    + " AND FOwnerID = (SELECT FOwnerID FROM HR_Item WHERE FItemID = @id) AND FItemClassKey = (SELECT FItemClassKey FROM HR_Item WHERE FItemID = @id)",
                    DbUtils.MakeNVarCharInParam("new", number, 200), DbUtils.MakeNVarCharInParam("old", old, 200),
                    DbUtils.MakeNVarCharInParam("prefix", old.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + ".%", 200),
                    DbUtils.MakeGuidInParam("id", itemId));
                // The folder's own name, code and remark change last; the new values are not
                // checked here.
                DbUtils.RunCommand("UPDATE HR_Item SET FName = @name, FNumber = @number, FRemark = @remark WHERE FItemID = @id",
                    DbUtils.MakeNVarCharInParam("name", name, 200), DbUtils.MakeNVarCharInParam("number", number, 200),
                    DbUtils.MakeNVarCharInParam("remark", remark ?? string.Empty, 400), DbUtils.MakeGuidInParam("id", itemId));
            });
            return "true";
        }

        /// <summary>删除文件夹与其下级文件夹；其中的方案回到根下；为"true"</summary>
        public static string DeleteFolder(Guid itemId)
        {
            new RunInTransaction().Run(delegate()
            {
                // The recursive CTE collects the folder and every folder below it through
                // FParentID, and UNION drops rows already collected. It is prefixed to both
                // statements because a WITH clause covers only one statement.
                const string Folders = "WITH RECURSIVE f AS (SELECT FItemID FROM HR_Item WHERE FItemID = @id"
                    + " UNION SELECT i.FItemID FROM HR_Item i JOIN f ON i.FParentID = f.FItemID) ";
                // Links go first, so the schemas in these folders are kept and show at the root
                // through GetSchemaList's LEFT JOIN.
                DbUtils.RunCommand(Folders + "DELETE FROM HR_ItemRef WHERE FItemID IN (SELECT FItemID FROM f)", DbUtils.MakeGuidInParam("id", itemId));
                DbUtils.RunCommand(Folders + "DELETE FROM HR_Item WHERE FItemID IN (SELECT FItemID FROM f)", DbUtils.MakeGuidInParam("id", itemId));
            });
            return "true";
        }

        /// <summary>方案改名，并从文件夹oldItemId移到newItemId（Guid.Empty为根）；为"true"</summary>
        public static string UpdateSchema(Guid newItemId, Guid oldItemId, Guid schemaId, string schemaName)
        {
            new RunInTransaction().Run(delegate()
            {
                DbUtils.RunCommand("UPDATE HR_RPT_Schema SET Name = @name WHERE ID = @id",
                    DbUtils.MakeNVarCharInParam("name", schemaName ?? string.Empty, 200), DbUtils.MakeGuidInParam("id", schemaId));
                // The name is always updated; the folder links change only when the folder
                // differs.
                if (newItemId != oldItemId)
                {
                    // Guid.Empty stands for the root, which has no HR_ItemRef row, so no call is
                    // made for it.
                    if (oldItemId != Guid.Empty)
                    {
                        FItem.RefItem(oldItemId, schemaId, Guid.Empty);
                    }
                    if (newItemId != Guid.Empty)
                    {
                        FItem.RefItem(newItemId, Guid.Empty, schemaId);
                    }
                }
            });
            return "true";
        }

        /// <summary>删除方案（及其在文件夹oldItemId中的记录）；为"true"</summary>
        public static string DeleteSchema(Guid oldItemId, Guid schemaId)
        {
            new RunInTransaction().Run(delegate()
            {
                // Removes the schema's links in every folder, then the schema.
                DbUtils.RunCommand("DELETE FROM HR_ItemRef WHERE FRefID = @id", DbUtils.MakeGuidInParam("id", schemaId));
                DbUtils.RunCommand("DELETE FROM HR_RPT_Schema WHERE ID = @id", DbUtils.MakeGuidInParam("id", schemaId));
            });
            return "true";
        }
    }
}
