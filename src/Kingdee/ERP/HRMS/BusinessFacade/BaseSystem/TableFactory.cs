/*
 * Answers which employee information tables a user may open, and at what level, and looks up
 * entries in the table and field directory. UserRights is a shared subquery that joins a user's
 * rights groups to their table rights and keeps the highest RightType per table. GetRightTables
 * keeps the Human.Employee directory tables from it, while GetAlterateRightTables keeps the table
 * IDs not in the directory at all. Administrators get every employee table with RightType 2,
 * without looking at groups.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 职员信息表的访问权限：用户所在角色组对信息表的权限（HRMS_RightGroupTables，RightType 0无 1查看 2修改，多个组取最大）。
    /// 职员信息表为表目录中类别Human.Employee的表；其它表ID（培训历史、任职历史等不在表目录中的）为替代表。
    /// 信息表目录（HRMS_Tables、HRMS_Fields）的查询。
    /// </summary>
    public class TableFactory
    {
        private const string EmployeeCategory = "Human.Employee";

        /// <summary>
        /// Taking the max means a user in one group with 1 and another with 2 gets 2 for that
        /// table; tables with no group row are absent rather than 0.
        /// </summary>
        private const string UserRights = "SELECT r.TableID, max(r.RightType) AS RightType FROM HRMS_RightGroupTables r"
            + " JOIN HRMS_UserRightGroups ug ON ug.GroupID = r.GroupID JOIN HRMS_Users u ON u.ID = ug.UserID"
            + " WHERE u.FEmpID = @emp GROUP BY r.TableID";

        /// <summary>管理员：全部职员信息表，有修改权限（TableID、Name、sys_table_name、RightType）</summary>
        public DataTable GetAdministratorRightTables()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID AS TableID, Name, sys_table_name, 2 AS RightType FROM HRMS_Tables WHERE Category = @category ORDER BY Name",
                out dt, DbUtils.MakeNVarCharInParam("category", EmployeeCategory, 100));
            return dt;
        }

        /// <summary>该职员（其用户）有权限的职员信息表（TableID、Name、sys_table_name、RightType）</summary>
        public DataTable GetRightTables(Guid employeeId)
        {
            DataTable dt;
            // Inner join: a directory table for which the user holds no rights row is left out.
            DbUtils.RunSelectCommand("SELECT t.ID AS TableID, t.Name, t.sys_table_name, r.RightType FROM HRMS_Tables t JOIN (" + UserRights + ") r ON r.TableID = t.ID"
                + " WHERE t.Category = @category ORDER BY t.Name",
                out dt, DbUtils.MakeGuidInParam("emp", employeeId), DbUtils.MakeNVarCharInParam("category", EmployeeCategory, 100));
            return dt;
        }

        /// <summary>该职员（其用户）对替代表的权限（TableID、RightType）</summary>
        public DataTable GetAlterateRightTables(Guid employeeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT r.TableID, r.RightType FROM (" + UserRights + ") r WHERE r.TableID NOT IN (SELECT ID FROM HRMS_Tables) ORDER BY r.TableID",
                out dt, DbUtils.MakeGuidInParam("emp", employeeId));
            return dt;
        }

        /// <summary>表的名称：信息表目录（HRMS_Tables）中该数据库表的名称，不在目录中时为表名本身</summary>
        public string GetTableName(string sysTableName)
        {
            object name = DbUtils.RunScalarCommand("SELECT Name FROM HRMS_Tables WHERE lower(sys_table_name) = lower(@table) LIMIT 1",
                DbUtils.MakeVarCharInParam("table", sysTableName ?? string.Empty, 100));
            // Matching ignores case. When the scalar result is null, the argument itself is
            // returned, so a null sysTableName gives null.
            return name == null ? sysTableName : name.ToString();
        }

        /// <summary>信息表的字段（按顺序）：id、Name、SysName、dataType（SQL Server类型名）、RefFieldID（引用的字段，没有时为空）</summary>
        public DataTable GetTableFields(Guid tableId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID AS id, Name, sys_field_name_ AS SysName, DataType AS dataType, RefFieldID FROM HRMS_Fields"
                + " WHERE TableID = @id ORDER BY Sequence_, Name", out dt, DbUtils.MakeGuidInParam("id", tableId));
            return dt;
        }
    }
}
