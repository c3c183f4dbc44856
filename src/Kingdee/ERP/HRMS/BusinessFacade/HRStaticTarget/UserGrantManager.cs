/*
 * Builds an employee's statistics grid and the related settings lists.
 * GetUserAllGrantedSchemaDetailInfo runs three queries: the selected targets, the selected units,
 * and the stored values limited to both. It then pivots those values into a table with one row per
 * unit and one column per target, matching cells through "unitId|targetId" string keys. The
 * settings methods return the raw grant rows, including unselected ones, and the mailing list
 * holds every employee with at least one target grant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HRStaticTarget
{
    /// <summary>
    /// 授予职员的HR统计指标：统计指标（表HR_ST_Target，统计期间StaticStartTime～StaticEndTime），
    /// 授予职员的组织单元（HR_ST_EmpUnit）与指标（HR_ST_EmpTarget）及其显示设置，
    /// 各组织单元各指标的统计结果（HR_ST_TargetValue，由统计计算写入）
    /// </summary>
    public class UserGrantManager
    {
        /// <summary>
        /// 职员设为显示的组织单元（行）的各显示指标（列）的统计结果：第0列UnitID，第1列组织单元名称，
        /// 其后每个指标一列（按顺序号），列名为"指标名称\t指标ID"，没有结果的为"---"；没有显示的组织单元时为null。
        /// targets为这些指标：Target_ID、Code、Name、StaticStartTime、StaticEndTime。
        /// </summary>
        public static DataTable GetUserAllGrantedSchemaDetailInfo(Guid employeeId, out DataTable targets)
        {
            // This parameter object is used only by the first query; each later query builds its
            // own parameter with the same name and value.
            IDbDataParameter emp = DbUtils.MakeGuidInParam("emp", employeeId);
            // Selected = 1 keeps only targets the employee chose to show, and ORDER BY Serial,
            // Code fixes the grid's column order. targets is filled before the unit check, so the
            // out parameter is set even when the method returns null.
            DbUtils.RunSelectCommand("SELECT t.ID::text AS Target_ID, t.Code, t.Name, t.StaticStartTime, t.StaticEndTime"
                + " FROM HR_ST_EmpTarget et JOIN HR_ST_Target t ON t.ID = et.TargetID WHERE et.EM_ID = @emp AND et.Selected = 1"
                + " ORDER BY et.Serial, t.Code", out targets, emp);
            DataTable units;
            DbUtils.RunSelectCommand("SELECT u.ID::text AS ID, u.Name FROM HR_ST_EmpUnit eu JOIN ORG_Unit u ON u.ID = eu.UnitID"
                + " WHERE eu.EM_ID = @emp AND eu.Selected = 1 ORDER BY u.Code", out units, DbUtils.MakeGuidInParam("emp", employeeId));
            if (units.Rows.Count == 0)
            {
                return null;
            }
            DataTable values;
            // Joining both grant tables with Selected = 1 drops values for hidden units or
            // targets, so the dictionary holds only cells the grid can show.
            DbUtils.RunSelectCommand("SELECT v.TargetID::text AS TargetID, v.UnitID::text AS UnitID, v.Value FROM HR_ST_TargetValue v"
                + " JOIN HR_ST_EmpUnit eu ON eu.UnitID = v.UnitID AND eu.EM_ID = @emp AND eu.Selected = 1"
                + " JOIN HR_ST_EmpTarget et ON et.TargetID = v.TargetID AND et.EM_ID = @emp AND et.Selected = 1",
                out values, DbUtils.MakeGuidInParam("emp", employeeId));
            Dictionary<string, string> valueOf = new Dictionary<string, string>();
            foreach (DataRow row in values.Rows)
            {
                // Unit and target IDs are cast to text in every query, so these keys match the
                // ones built in the fill loop. A duplicate unit/target pair keeps the last value
                // read.
                valueOf[row["UnitID"] + "|" + row["TargetID"]] = DbUtils.GetStringValue(row["Value"]);
            }

            DataTable dt = new DataTable();
            dt.Columns.Add("UnitID");
            // The second column's caption is a localized resource string; the fill loop writes to
            // it by index 1, not by this name.
            dt.Columns.Add(HRResource.GetResource("组织单元", "009020036016"));
            foreach (DataRow target in targets.Rows)
            {
                // Appending a tab and the target ID keeps column names distinct when two targets
                // share a display name. Without it, DataTable would reject the duplicate column
                // name.
                dt.Columns.Add(target["Name"] + "\t" + target["Target_ID"]);
            }
            foreach (DataRow unit in units.Rows)
            {
                DataRow row = dt.NewRow();
                row[0] = unit["ID"];
                row[1] = unit["Name"];
                for (int i = 0; i < targets.Rows.Count; i++)
                {
                    string value;
                    // Target i sits in column i + 2 because columns 0 and 1 hold the unit ID and
                    // name. A unit with a stored value for only its first target gets that value
                    // in column 2 and "---" in every later column.
                    row[i + 2] = valueOf.TryGetValue(unit["ID"] + "|" + targets.Rows[i]["Target_ID"], out value) ? value : "---";
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>授予职员的组织单元：UnitID、UnitName、Selected（1显示）</summary>
        public DataTable GetEmpUnitSettingDetailInfo(Guid employeeId)
        {
            DataTable dt;
            // Returns every granted unit, shown or hidden; the Selected column tells them apart.
            DbUtils.RunSelectCommand("SELECT u.ID::text AS UnitID, u.Name AS UnitName, eu.Selected FROM HR_ST_EmpUnit eu"
                + " JOIN ORG_Unit u ON u.ID = eu.UnitID WHERE eu.EM_ID = @emp ORDER BY u.Code", out dt, DbUtils.MakeGuidInParam("emp", employeeId));
            return dt;
        }

        /// <summary>授予职员的统计指标：ID、Name、Name_cht、Name_en、Selected（1显示）、Serial（顺序号）</summary>
        public DataTable GetEmpTargetSettingDetailInfo(Guid employeeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT t.ID::text AS ID, t.Name, t.Name_cht, t.Name_en, et.Selected, et.Serial FROM HR_ST_EmpTarget et"
                + " JOIN HR_ST_Target t ON t.ID = et.TargetID WHERE et.EM_ID = @emp ORDER BY et.Serial, t.Code", out dt,
                DbUtils.MakeGuidInParam("emp", employeeId));
            return dt;
        }

        /// <summary>
        /// 可收人力指标邮件的职员（授予了统计指标的职员）：employeeid、employeename、unitname（主要职位的组织单元）、
        /// positionname（主要职位）、sex（性别代码），按姓名排列
        /// </summary>
        public static DataTable GetAllMailedUser()
        {
            DataTable dt;
            // The LEFT JOINs keep employees who have no primary position, and coalesce turns their
            // missing unit and position names into empty strings. EXISTS lists an employee once,
            // however many targets they hold.
            DbUtils.RunSelectCommand("SELECT e.EM_ID AS employeeid, e.Name AS employeename, coalesce(u.Name, '') AS unitname, coalesce(p.Name, '') AS positionname,"
                + " e.Sex AS sex FROM HM_Employees e LEFT JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1"
                + " LEFT JOIN ORG_Position p ON p.ID = pe.PositionID LEFT JOIN ORG_Unit u ON u.ID = p.UnitID"
                + " WHERE EXISTS (SELECT 1 FROM HR_ST_EmpTarget et WHERE et.EM_ID = e.EM_ID) ORDER BY e.Name, e.Code", out dt);
            return dt;
        }

        /// <summary>授予职员的统计指标（每项有ID、Code、Name、StaticStartTime、StaticEndTime），按顺序号</summary>
        public static ArrayList GetUserAllGrantedSchema(Guid employeeId)
        {
            DataTable dt;
            // Unlike the detail grid, this query does not filter on Selected, so hidden targets
            // are included.
            DbUtils.RunSelectCommand("SELECT t.ID, t.Code, t.Name, t.StaticStartTime, t.StaticEndTime FROM HR_ST_EmpTarget et"
                + " JOIN HR_ST_Target t ON t.ID = et.TargetID WHERE et.EM_ID = @emp ORDER BY et.Serial, t.Code", out dt,
                DbUtils.MakeGuidInParam("emp", employeeId));
            // Each list item is a DataRowView from the table's default view and is read by column
            // name, such as ID or Name.
            return new ArrayList(dt.DefaultView);
        }
    }
}
