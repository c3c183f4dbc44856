/*
 * Queries contract categories stored as items in HR_Base_Item, where FNumber codes form a
 * hierarchy with "." between levels and FParentID links a child to its parent. The leaf listing,
 * the permission-filtered listing and the code lookup are independent queries that share no state.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 合同类别：基础资料（HR_Base_Item）中类别FClassID为ClassID的项目，FNumber为以“.”分级的编码，FParentID为上级项目
    /// </summary>
    public class ContractCategory
    {
        /// <summary>合同类别在基础资料中的类别</summary>
        private static readonly Guid ClassID = new Guid("14BA6361-D49E-48DB-9468-996922AC36CB");

        /// <summary>没有下级的合同类别，列ID、Name，按编码排列</summary>
        public static DataTable LeafageList()
        {
            DataTable dt;
            // An item counts as a leaf when no item at all names it in FParentID; the child check
            // is not limited to the same class.
            DbUtils.RunSelectCommand("SELECT hi.FItemID AS ID, hi.FName AS Name FROM HR_Base_Item hi WHERE hi.FClassID = @class"
                + " AND NOT EXISTS (SELECT 1 FROM HR_Base_Item c WHERE c.FParentID = hi.FItemID) ORDER BY hi.FNumber",
                out dt, DbUtils.MakeGuidInParam("class", ClassID));
            return dt;
        }

        /// <summary>
        /// 操作员（职员ownerId的用户）可用的基础资料项目（类别classId）：管理员为全部；
        /// 其他用户为其角色组对classId授予的范围（HRMS_RightGroupRanges.UnitCode为项目编码，含下级）内的项目。
        /// 列FItemID、FNumber、FParentID、ContractCategoryName，按编码排列
        /// </summary>
        public static DataTable GetContractCategoryList(Guid classId, Guid ownerId)
        {
            DataTable dt;
            // A user with UserType 1 sees every item of the class, and an ownerId with no
            // HRMS_Users row gives an empty table. A range code matches itself and its
            // descendants: code 01 admits 01 and 01.02 but not 010. EXISTS keeps each item to one
            // row even when several ranges cover it.
            DbUtils.RunSelectCommand("SELECT hi.FItemID, hi.FNumber, hi.FParentID, hi.FName AS ContractCategoryName FROM HR_Base_Item hi"
                + " WHERE hi.FClassID = @class AND EXISTS (SELECT 1 FROM HRMS_Users u WHERE u.FEmpID = @owner AND (u.UserType = 1 OR EXISTS"
                + " (SELECT 1 FROM HRMS_UserRightGroups ug JOIN HRMS_RightGroupRanges r ON r.GroupID = ug.GroupID"
                + " WHERE ug.UserID = u.ID AND r.PermissionID = @class AND (hi.FNumber = r.UnitCode OR hi.FNumber LIKE r.UnitCode || '.%'))))"
                + " ORDER BY hi.FNumber",
                out dt, DbUtils.MakeGuidInParam("class", classId), DbUtils.MakeGuidInParam("owner", ownerId));
            return dt;
        }

        /// <summary>合同类别（基础资料项目ID）的编码：一行一列FNumber，项目不存在时没有行</summary>
        public static DataTable GetFNumberByFItemID(string itemId)
        {
            DataTable dt;
            // The uuid is compared as text against the lowercased input, because PostgreSQL prints
            // uuids in lowercase. An upper-case ID string therefore still matches.
            DbUtils.RunSelectCommand("SELECT FNumber FROM HR_Base_Item WHERE CAST(FItemID AS varchar(36)) = lower(@id)",
                out dt, DbUtils.MakeVarCharInParam("id", itemId, 50));
            return dt;
        }
    }
}
