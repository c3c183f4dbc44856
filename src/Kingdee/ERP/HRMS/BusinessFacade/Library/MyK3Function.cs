/*
 * Manages each user's grid of shortcut tiles and the tree of system functions they are picked
 * from. System functions form a tree through FParentID, and GetSubFunctionList returns one level
 * of it at a time as XML. Shortcuts are one user's rows, each placed by row and column, six to a
 * row; SetSelectedFunction turns a slot index into that pair before inserting. Each update and
 * delete also matches FUserID against WebUtils.CurrentUser, so an item ID of another user matches
 * no row and the call returns false.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;

namespace Kingdee.ERP.HRMS.BusinessFacade.Library
{
    /// <summary>
    /// 我的快捷功能：系统功能（表HR_K3SysFunction，树形：FParentID为0的是子系统，带URL的是可用的功能，FMenuID为其功能权限）
    /// 与用户安排的快捷方式（表HR_MyK3Function：第FRow行第FCol列，每行6个；FUserDefined为1的是用户自定义的功能）
    /// </summary>
    public class MyK3Function
    {
        /// <summary>每行的快捷方式个数</summary>
        private const int ColumnCount = 6;

        /// <summary>
        /// 用户的快捷方式：FItemID、FFunctionID、FSubSystem、FRow、FCol、FName、FCode、FUrl、FIcon、FUserDefined，
        /// 及系统功能的功能权限ID（列ID，自定义功能为空）
        /// </summary>
        public static DataTable GetUserFunctionList(Guid userId)
        {
            DataTable dt;
            // The condition m.FUserDefined = 0 sits in the ON clause, so user-defined shortcuts
            // are still listed but get a null ID. System shortcuts get their function's FMenuID as
            // text.
            DbUtils.RunSelectCommand("SELECT m.FItemID::text AS FItemID, m.FFunctionID, m.FSubSystem, m.FRow, m.FCol, m.FName, m.FCode, m.FUrl, m.FIcon,"
                + " m.FUserDefined, f.FMenuID::text AS ID FROM HR_MyK3Function m"
                + " LEFT JOIN HR_K3SysFunction f ON f.FFunctionID = m.FFunctionID AND m.FUserDefined = 0"
                + " WHERE m.FUserID = @user ORDER BY m.FRow, m.FCol", out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>可用的系统功能（带URL的）：FFunctionID、FSubSystem、FName、FCode、FUrl、FIcon</summary>
        public static DataTable GetSysFunctionList()
        {
            DataTable dt;
            // A null FUrl also fails the <> '' test in SQL, so functions without a URL are left
            // out as well as those with an empty one.
            DbUtils.RunSelectCommand("SELECT FFunctionID, FSubSystem, FName, FCode, FUrl, FIcon FROM HR_K3SysFunction"
                + " WHERE FUrl <> '' ORDER BY FSubSystem, FFunctionID", out dt);
            return dt;
        }

        /// <summary>
        /// 系统功能的下级（functionID为0时为各子系统），XML：
        /// &lt;Functions&gt;&lt;Function FunctionID Name Code Url Icon SubSystem HasChild(1/0)/&gt;...&lt;/Functions&gt;
        /// </summary>
        public static string GetSubFunctionList(int functionID)
        {
            DataTable dt;
            // HasChild is 1 when some function has this row's FFunctionID as its FParentID, and 0
            // otherwise.
            DbUtils.RunSelectCommand("SELECT f.FFunctionID, f.FName, f.FCode, f.FUrl, f.FIcon, f.FSubSystem,"
                + " CASE WHEN EXISTS (SELECT 1 FROM HR_K3SysFunction c WHERE c.FParentID = f.FFunctionID) THEN 1 ELSE 0 END AS HasChild"
                + " FROM HR_K3SysFunction f WHERE f.FParentID = @parent ORDER BY f.FFunctionID", out dt, DbUtils.MakeIntInParam("parent", functionID));
            StringWriter text = new StringWriter();
            // The XML declaration is left out, so the string holds only the Functions element. The
            // writer is disposed before text.ToString, which flushes its output into the
            // StringWriter. With no child rows the result is an empty Functions element.
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Functions");
                foreach (DataRow row in dt.Rows)
                {
                    writer.WriteStartElement("Function");
                    // XmlWriter escapes attribute text, so names containing quotes or ampersands
                    // still give well-formed XML.
                    writer.WriteAttributeString("FunctionID", DbUtils.GetStringValue(row["FFunctionID"]));
                    writer.WriteAttributeString("Name", DbUtils.GetStringValue(row["FName"]));
                    writer.WriteAttributeString("Code", DbUtils.GetStringValue(row["FCode"]));
                    writer.WriteAttributeString("Url", DbUtils.GetStringValue(row["FUrl"]));
                    writer.WriteAttributeString("Icon", DbUtils.GetStringValue(row["FIcon"]));
                    writer.WriteAttributeString("SubSystem", DbUtils.GetStringValue(row["FSubSystem"]));
                    writer.WriteAttributeString("HasChild", DbUtils.GetStringValue(row["HasChild"]));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        /// <summary>
        /// 为当前用户在第index个位置（从1起，每行6个）加一个快捷方式：系统功能（isUserDefined为0，所属子系统取自系统功能）
        /// 或自定义功能；返回其ID，位置已有快捷方式时不加，返回Guid.Empty
        /// </summary>
        public static Guid SetSelectedFunction(int functionID, string name, string code, string icon, string url, int isUserDefined, int index)
        {
            Guid userId = WebUtils.CurrentUser.ID;
            // The 1-based index becomes a 1-based row and column with six columns per row. Index 1
            // gives row 1, col 1; index 6 gives row 1, col 6; index 7 gives row 2, col 1. Index 0
            // gives row 1, col 0, because C# integer division truncates toward zero.
            int row = (index - 1) / ColumnCount + 1;
            int col = (index - 1) % ColumnCount + 1;
            Guid itemId = Guid.NewGuid();
            // INSERT ... SELECT ... WHERE NOT EXISTS writes only when the user's slot is empty,
            // and the affected-row count shows whether it did. FSubSystem is looked up only when
            // @userDefined is 0. For a custom shortcut or an unknown function ID the subquery
            // yields null and COALESCE stores ''. Null text arguments are stored as empty strings.
            int count = DbUtils.RunCommand("INSERT INTO HR_MyK3Function (FItemID, FUserID, FFunctionID, FSubSystem, FRow, FCol, FName, FCode, FUrl, FIcon, FUserDefined)"
                + " SELECT @item, @user, @function, COALESCE((SELECT FSubSystem FROM HR_K3SysFunction WHERE FFunctionID = @function AND @userDefined = 0), ''),"
                + " @row, @col, @name, @code, @url, @icon, @userDefined"
                + " WHERE NOT EXISTS (SELECT 1 FROM HR_MyK3Function WHERE FUserID = @user AND FRow = @row AND FCol = @col)",
                DbUtils.MakeGuidInParam("item", itemId), DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeIntInParam("function", functionID),
                DbUtils.MakeIntInParam("row", row), DbUtils.MakeIntInParam("col", col), DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 100),
                DbUtils.MakeNVarCharInParam("code", code ?? string.Empty, 50), DbUtils.MakeNVarCharInParam("url", url ?? string.Empty, 500),
                DbUtils.MakeNVarCharInParam("icon", icon ?? string.Empty, 100), DbUtils.MakeIntInParam("userDefined", isUserDefined));
            return count == 0 ? Guid.Empty : itemId;
        }

        /// <summary>把当前用户的快捷方式移到第row行第col列</summary>
        public static bool SetFunctionPosition(Guid itemId, int row, int col)
        {
            // An item that is missing or belongs to another user updates nothing, so the method
            // returns false.
            return DbUtils.RunCommand("UPDATE HR_MyK3Function SET FRow = @row, FCol = @col WHERE FItemID = @item AND FUserID = @user",
                DbUtils.MakeIntInParam("row", row), DbUtils.MakeIntInParam("col", col), DbUtils.MakeGuidInParam("item", itemId),
                DbUtils.MakeGuidInParam("user", WebUtils.CurrentUser.ID)) > 0;
        }

        /// <summary>删除当前用户的快捷方式</summary>
        public static bool DeleteUserFunction(Guid itemId)
        {
            return DbUtils.RunCommand("DELETE FROM HR_MyK3Function WHERE FItemID = @item AND FUserID = @user",
                DbUtils.MakeGuidInParam("item", itemId), DbUtils.MakeGuidInParam("user", WebUtils.CurrentUser.ID)) > 0;
        }

        /// <summary>修改当前用户的快捷方式的名称、代码、图标和URL</summary>
        public static bool UpdateUserFunction(Guid itemId, string name, string code, string icon, string url)
        {
            // Null code, icon and url are stored as empty strings. The row changes only if it
            // belongs to the current user.
            return DbUtils.RunCommand("UPDATE HR_MyK3Function SET FName = @name, FCode = @code, FIcon = @icon, FUrl = @url WHERE FItemID = @item AND FUserID = @user",
                DbUtils.MakeNVarCharInParam("name", name, 100), DbUtils.MakeNVarCharInParam("code", code ?? string.Empty, 50),
                DbUtils.MakeNVarCharInParam("icon", icon ?? string.Empty, 100), DbUtils.MakeNVarCharInParam("url", url ?? string.Empty, 500),
                DbUtils.MakeGuidInParam("item", itemId), DbUtils.MakeGuidInParam("user", WebUtils.CurrentUser.ID)) > 0;
        }

        /// <summary>系统功能的功能权限ID；不是系统功能或没有功能权限时为Guid.Empty</summary>
        public static Guid getPermIDByFunctionID(string functionID)
        {
            int id;
            // int.TryParse fails for null or for text that is not an integer, so such input
            // returns Guid.Empty without a query.
            if (!int.TryParse(functionID, out id))
            {
                return Guid.Empty;
            }
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT FMenuID FROM HR_K3SysFunction WHERE FFunctionID = @id", DbUtils.MakeIntInParam("id", id)));
        }
    }
}
