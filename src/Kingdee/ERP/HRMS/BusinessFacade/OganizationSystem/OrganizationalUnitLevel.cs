/*
 * Reads the whole organizational unit level table and returns each level's ID, code and name in
 * one DataTable, sorted by code.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.OganizationSystem
{
    /// <summary>
    /// 组织单元级别（表ORG_UnitLevel），按Code分级：下级为上级编码加“.”和4位序号
    /// </summary>
    public class OrganizationalUnitLevel
    {
        /// <summary>全部级别，列ID、Code、Name，按编码排列（第一行为根）</summary>
        public static DataTable GetOrgUnitLevelDataTable()
        {
            DataTable dt;
            // Sorting by Code puts a parent ahead of its children, because each child's code
            // begins with its parent's code.
            DbUtils.RunSelectCommand("SELECT ID, Code, Name FROM ORG_UnitLevel ORDER BY Code", out dt);
            return dt;
        }
    }
}
