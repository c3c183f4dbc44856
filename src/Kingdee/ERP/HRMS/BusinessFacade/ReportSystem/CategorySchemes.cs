/*
 * Reads and writes where report schemes sit in categories (HR_RPT_CategorySchemes joined to
 * HR_RPT_SchemeType), and lists schemes and history reports. An instance holds one placement row.
 * The constructors fill it through Load, which throws when no row matches, and Save upserts it by
 * ID. The static members each run single queries: name and code lookups, the next sort code,
 * membership tests through InCategoryType, and scheme lists that List builds from ListSql, a
 * caller's WHERE clause and OrderSql.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessObjects.ReportSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 方案的归类（表HR_RPT_CategorySchemes）：方案在某类别（HR_RPT_SchemeType，见SchemeTypeTree）中的位置；
    /// 以及方案列表、历史报表。类别类型：0报表统一分类，1个人收藏夹，2历史报表。
    /// </summary>
    public class CategorySchemes
    {
        /// <summary>方案列表的列：ID（方案）、SchemaName、ReportName、Name（方案提供者即维护者）、SortCode、CategoryID</summary>
        private const string ListSql = "SELECT s.ID, s.Name AS SchemaName, s.ReportName, coalesce(u.Name, '') AS Name, cs.SortCode, cs.CategoryID"
            + " FROM HR_RPT_CategorySchemes cs JOIN HR_RPT_Schema s ON s.ID = cs.SchemeID JOIN HR_RPT_SchemeType t ON t.ID = cs.CategoryID"
            + " LEFT JOIN HRMS_Users u ON u.ID = s.OwnerID ";

        /// <summary>
        /// This is appended after every WHERE clause in List, so lists come sorted by sort code and
        /// then by scheme name. A WHERE clause passed to List must therefore carry no ORDER BY of
        /// its own.
        /// </summary>
        private const string OrderSql = " ORDER BY cs.SortCode, s.Name";

        /// <summary>
        /// Leaves every property at its default. A caller building a new placement sets ID,
        /// CategoryID, SchemeID and SortCode before Save, because Save upserts by ID.
        /// </summary>
        public CategorySchemes()
        {
        }

        /// <summary>方案在某类类别（0报表统一分类，1个人收藏夹）中的归类；没有时抛出异常</summary>
        public CategorySchemes(Guid schemeID, int categoryType)
        {
            // Any category of that type matches. If the scheme sits in several such categories,
            // Load keeps the one with the lowest SortCode.
            Load("WHERE cs.SchemeID = @scheme AND t.CategoryType = @type", DbUtils.MakeGuidInParam("scheme", schemeID),
                DbUtils.MakeIntInParam("type", categoryType));
        }

        /// <summary>方案在当前用户个人收藏夹中的归类（所有者等于当前用户）；没有时抛出异常</summary>
        public CategorySchemes(Guid schemeID, FilterOperator ownerOperator)
        {
            User user = WebUtils.CurrentUser;
            // When there is no current user, Guid.Empty is used as the owner. Only a favourites
            // category whose OwnerID equals it could then match, so Load normally throws.
            Load("WHERE cs.SchemeID = @scheme AND t.CategoryType = 1 AND t.OwnerID = @owner", DbUtils.MakeGuidInParam("scheme", schemeID),
                DbUtils.MakeGuidInParam("owner", user == null ? Guid.Empty : user.ID));
        }

        /// <summary>方案在报表统一分类中已有的归类；没有时抛出异常</summary>
        public CategorySchemes(Guid schemeID, ObjectState state)
            : this(schemeID, 0)
        {
        }

        /// <summary>
        /// Shared by the constructors. It runs the select with the given WHERE clause, which may
        /// use the aliases cs and t. It then copies the first row, in SortCode order, into the four
        /// properties.
        /// </summary>
        private void Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT cs.ID, cs.CategoryID, cs.SchemeID, cs.SortCode FROM HR_RPT_CategorySchemes cs"
                + " JOIN HR_RPT_SchemeType t ON t.ID = cs.CategoryID " + where + " ORDER BY cs.SortCode", out dt, parameters);
            // An empty result throws a plain Exception instead of leaving the properties at their
            // defaults. For a yes/no answer, IsSchemeType or IsFavSchemeTypeExist give one without
            // throwing.
            if (dt.Rows.Count == 0)
            {
                throw new Exception("the scheme is not in such a category");
            }
            ID = DbUtils.GetGuidValue(dt.Rows[0]["ID"]);
            CategoryID = DbUtils.GetGuidValue(dt.Rows[0]["CategoryID"]);
            SchemeID = DbUtils.GetGuidValue(dt.Rows[0]["SchemeID"]);
            SortCode = DbUtils.GetIntValue(dt.Rows[0]["SortCode"]);
        }

        public Guid ID { get; set; }

        public Guid CategoryID { get; set; }

        public Guid SchemeID { get; set; }

        /// <summary>
        /// This is the position within the category. Lists order by it ascending, and
        /// GetMaxSortCode gives the next value when appending.
        /// </summary>
        public int SortCode { get; set; }

        /// <summary>保存（新的或已有的）归类</summary>
        public void Save()
        {
            // Upsert keyed on ID using PostgreSQL ON CONFLICT. If a row with this ID exists, its
            // category, scheme and sort code are overwritten. Saving a loaded placement with a
            // changed CategoryID therefore moves the scheme rather than adding a second placement.
            DbUtils.RunCommand("INSERT INTO HR_RPT_CategorySchemes (ID, CategoryID, SchemeID, SortCode) VALUES (@id, @category, @scheme, @sort)"
                + " ON CONFLICT (ID) DO UPDATE SET CategoryID = @category, SchemeID = @scheme, SortCode = @sort",
                DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeGuidInParam("category", CategoryID),
                DbUtils.MakeGuidInParam("scheme", SchemeID), DbUtils.MakeIntInParam("sort", SortCode));
        }

        #region 类别与方案
        /// <summary>类别的编码，没有该类别时为空串</summary>
        public static string GetSchemeTypeCode(Guid categoryId)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Code FROM HR_RPT_SchemeType WHERE ID = @id", DbUtils.MakeGuidInParam("id", categoryId)));
        }

        public static string GetSchemeTypeName(Guid categoryId)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Name FROM HR_RPT_SchemeType WHERE ID = @id", DbUtils.MakeGuidInParam("id", categoryId)));
        }

        /// <summary>
        /// GetSchemeName and GetSchemeReportName read HR_RPT_Schema directly, not the placement
        /// table. They answer for schemes that are in no category at all.
        /// </summary>
        public static string GetSchemeName(Guid schemeId)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Name FROM HR_RPT_Schema WHERE ID = @id", DbUtils.MakeGuidInParam("id", schemeId)));
        }

        /// <summary>方案的报表类型</summary>
        public static string GetSchemeReportName(Guid schemeId)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT ReportName FROM HR_RPT_Schema WHERE ID = @id", DbUtils.MakeGuidInParam("id", schemeId)));
        }

        /// <summary>类别中下一个顺序号（已有最大者加1）</summary>
        public static int GetMaxSortCode(Guid categoryId)
        {
            // coalesce turns an empty category into 0 before adding 1, so the first scheme gets 1.
            // With sort codes 1, 2 and 5 present, the result is 6; gaps are not reused.
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT coalesce(max(SortCode), 0) + 1 FROM HR_RPT_CategorySchemes WHERE CategoryID = @id",
                DbUtils.MakeGuidInParam("id", categoryId)));
        }

        public static void UpDateSortCode(Guid schemeId, int sortCode)
        {
            // Only SchemeID is filtered, so the scheme's placement in every category gets the new
            // sort code. A scheme in both the unified classification and a favourites folder gets
            // the same number in both.
            DbUtils.RunCommand("UPDATE HR_RPT_CategorySchemes SET SortCode = @sort WHERE SchemeID = @id",
                DbUtils.MakeIntInParam("sort", sortCode), DbUtils.MakeGuidInParam("id", schemeId));
        }

        private static bool InCategoryType(Guid schemeId, int categoryType, Guid owner)
        {
            // Counts placements of the scheme in categories of the given type. Passing Guid.Empty
            // as owner removes the owner condition. Any other owner restricts the count to
            // categories held by that owner. The ::uuid cast is PostgreSQL syntax.
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_RPT_CategorySchemes cs JOIN HR_RPT_SchemeType t ON t.ID = cs.CategoryID"
                + " WHERE cs.SchemeID = @scheme AND t.CategoryType = @type AND (@owner = '00000000-0000-0000-0000-000000000000'::uuid OR t.OwnerID = @owner)",
                DbUtils.MakeGuidInParam("scheme", schemeId), DbUtils.MakeIntInParam("type", categoryType), DbUtils.MakeGuidInParam("owner", owner))) > 0;
        }

        /// <summary>方案是否已在某人的个人收藏夹中</summary>
        public static bool IsFavSchemeType(Guid schemeId)
        {
            // Guid.Empty as owner makes this true when the favourites folder of any user holds the
            // scheme.
            return InCategoryType(schemeId, 1, Guid.Empty);
        }

        /// <summary>方案是否已在该用户的个人收藏夹中</summary>
        public static bool IsFavSchemeTypeExist(Guid schemeId, Guid userId)
        {
            return InCategoryType(schemeId, 1, userId);
        }

        /// <summary>方案是否已在报表统一分类中（可分配）</summary>
        public static bool IsSchemeType(Guid schemeId)
        {
            // Any unified category counts, whoever owns it.
            return InCategoryType(schemeId, 0, Guid.Empty);
        }

        /// <summary>用户是否为方案的维护者</summary>
        public static bool IsMyScheme(Guid schemeId, Guid userId)
        {
            // Compares the scheme's OwnerID with the user ID, so it is true only for the single
            // recorded maintainer.
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_RPT_Schema WHERE ID = @id AND OwnerID = @user",
                DbUtils.MakeGuidInParam("id", schemeId), DbUtils.MakeGuidInParam("user", userId))) > 0;
        }

        /// <summary>把方案从拥有者（职员）的个人收藏夹中拿掉</summary>
        public static void DelFavCategorySchemes(Guid schemeId, Guid ownerId)
        {
            // ownerId is matched against HRMS_Users.FEmpID, not against a user ID as in
            // IsFavSchemeTypeExist. The scheme is removed from every favourites category of each
            // user linked to that employee ID.
            DbUtils.RunCommand("DELETE FROM HR_RPT_CategorySchemes WHERE SchemeID = @scheme AND CategoryID IN (SELECT t.ID FROM HR_RPT_SchemeType t"
                + " JOIN HRMS_Users u ON u.ID = t.OwnerID WHERE t.CategoryType = 1 AND u.FEmpID = @owner)",
                DbUtils.MakeGuidInParam("scheme", schemeId), DbUtils.MakeGuidInParam("owner", ownerId));
        }
        #endregion

        #region 方案列表
        /// <summary>
        /// Concatenates ListSql, the WHERE clause and OrderSql. The clause may use the aliases cs,
        /// s, t and u that ListSql defines.
        /// </summary>
        private static DataTable List(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(ListSql + where + OrderSql, out dt, parameters);
            return dt;
        }

        /// <summary>职员可用的、在报表统一分类中编码为categoryCode的类别里的方案</summary>
        public static DataTable GetSchemaListByEmployee(Guid employeeId, Guid userId, string categoryCode)
        {
            return GetSchemaListByEmployee(employeeId, userId, categoryCode, false);
        }

        /// <summary>职员可用的、在报表统一分类中编码为categoryCode的类别（includeSubCategories时含其下级类别）里的方案</summary>
        public static DataTable GetSchemaListByEmployee(Guid employeeId, Guid userId, string categoryCode, bool includeSubCategories)
        {
            // Matches the category with this code. When includeSubCategories is set, it also
            // matches every category whose code starts with the code plus a dot: for A01 that
            // takes A01.02 and A01.02.03 but not A010. A null code becomes an empty string.
            // FilterSchema.AvailableCondition is appended as SQL text, and the @user and @emp
            // parameters are supplied for it.
            return List("WHERE t.CategoryType = 0 AND (t.Code = @code OR (@sub = 1 AND t.Code LIKE @code || '.%')) AND " + FilterSchema.AvailableCondition,
                DbUtils.MakeNVarCharInParam("code", categoryCode ?? string.Empty, 200), DbUtils.MakeIntInParam("sub", includeSubCategories ? 1 : 0),
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeGuidInParam("emp", employeeId));
        }

        /// <summary>类别里的全部方案</summary>
        public static DataTable GetSchemaListByEmployee(Guid categoryId)
        {
            // There is no type, availability or owner condition: every scheme placed in the
            // category is listed.
            return List("WHERE cs.CategoryID = @category", DbUtils.MakeGuidInParam("category", categoryId));
        }

        /// <summary>类别里的全部方案（排序用）</summary>
        public static DataTable GetSchemaListDTByEmployee(Guid categoryId)
        {
            return GetSchemaListByEmployee(categoryId);
        }

        /// <summary>用户个人收藏夹中编码为categoryCode的类别里的方案</summary>
        public static DataTable GetFavSchemaListByEmployee(Guid userId, string categoryCode)
        {
            // Unlike the unified list, this applies no availability condition and no subcategory
            // option. Only the user's own favourites category with exactly this code matches.
            return List("WHERE t.CategoryType = 1 AND t.OwnerID = @user AND t.Code = @code",
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeNVarCharInParam("code", categoryCode ?? string.Empty, 200));
        }
        #endregion

        #region 历史报表
        /// <summary>用户的历史报表：FRptHistoryID、FHistoryCode、FHistoryName、RptCategory、FUserName、FCreateDate、FDescript</summary>
        public static DataTable GetRptHistoryList(Guid userId)
        {
            DataTable dt;
            // Newest history first, with ties broken by history code. The LEFT JOIN keeps reports
            // whose user row is missing, and FUserName is then an empty string.
            DbUtils.RunSelectCommand("SELECT h.FRptHistoryID, h.FHistoryCode, h.FHistoryName, h.RptCategory, coalesce(u.Name, '') AS FUserName, h.FCreateDate, h.FDescript"
                + " FROM HR_RPT_History h LEFT JOIN HRMS_Users u ON u.ID = h.FUserID WHERE h.FUserID = @user ORDER BY h.FCreateDate DESC, h.FHistoryCode",
                out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>历史报表的文件（PDF），没有时为null</summary>
        public static byte[] GetHistoryRptFileByID(Guid id)
        {
            object file = DbUtils.RunScalarCommand("SELECT FRptFile FROM HR_RPT_History WHERE FRptHistoryID = @id", DbUtils.MakeGuidInParam("id", id));
            // A missing row (null) and a NULL column (DBNull) both give null. Any other value is
            // cast to byte[].
            return file == null || file == DBNull.Value ? null : (byte[])file;
        }
        #endregion
    }
}
