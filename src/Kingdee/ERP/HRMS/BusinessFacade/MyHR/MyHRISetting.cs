/*
 * Saves which granted units and statistic targets an employee shows on the My HR page, and the
 * order of the targets. The caller's user is mapped to an employee, and both lists are parsed into
 * parameter sets. Only then are the UPDATE statements run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MyHR
{
    /// <summary>
    /// 我的HR统计指标的显示设置：授予职员的组织单元（表HR_ST_EmpUnit）与统计指标（表HR_ST_EmpTarget）中，
    /// 哪些显示（Selected）及指标的顺序（Serial）
    /// </summary>
    public class MyHRISetting
    {
        /// <summary>
        /// 保存设置。参数（多行"名称=值"）：Units=组织单元ID:是否显示(1/0),...；Targets=指标ID:是否显示:顺序号,...；
        /// UserID=当前用户ID（设置的是其职员的）。只改已授予的组织单元和指标；参数有误时什么也不改。
        /// </summary>
        public string SaveMyHRISetting(string arg)
        {
            Dictionary<string, string> args = MyTeam.ParseArgs(arg);
            // UserID must name a user linked to an employee; otherwise the employee ID text is
            // empty and new Guid throws before anything is written.
            Guid employee = new Guid(new MyTeam().GetEMIDByUserID(new Guid(args["UserID"])));
            List<IDbDataParameter[]> units = new List<IDbDataParameter[]>();
            // All items are parsed before the first UPDATE, so a malformed ID or number throws
            // while nothing has changed yet.
            foreach (string[] unit in Items(args, "Units"))
            {
                units.Add(new IDbDataParameter[] { DbUtils.MakeIntInParam("selected", int.Parse(unit[1])), DbUtils.MakeGuidInParam("emp", employee),
                    DbUtils.MakeGuidInParam("unit", new Guid(unit[0])) });
            }
            List<IDbDataParameter[]> targets = new List<IDbDataParameter[]>();
            foreach (string[] target in Items(args, "Targets"))
            {
                targets.Add(new IDbDataParameter[] { DbUtils.MakeIntInParam("selected", int.Parse(target[1])), DbUtils.MakeIntInParam("serial", int.Parse(target[2])),
                    DbUtils.MakeGuidInParam("emp", employee), DbUtils.MakeGuidInParam("target", new Guid(target[0])) });
            }
            foreach (IDbDataParameter[] parameters in units)
            {
                DbUtils.RunCommand("UPDATE HR_ST_EmpUnit SET Selected = @selected WHERE EM_ID = @emp AND UnitID = @unit", parameters);
            }
            foreach (IDbDataParameter[] parameters in targets)
            {
                DbUtils.RunCommand("UPDATE HR_ST_EmpTarget SET Selected = @selected, Serial = @serial WHERE EM_ID = @emp AND TargetID = @target", parameters);
            }
            return "true";
        }

        /// <summary>
        /// Splits a value such as "u1:1, u2:0" on commas, drops blank pieces and splits each piece
        /// on colons, giving [u1, 1] and [u2, 0]. A missing name yields an empty list.
        /// </summary>
        private static List<string[]> Items(Dictionary<string, string> args, string name)
        {
            List<string[]> items = new List<string[]>();
            string value;
            if (args.TryGetValue(name, out value))
            {
                foreach (string item in value.Split(','))
                {
                    if (item.Trim().Length > 0)
                    {
                        items.Add(item.Trim().Split(':'));
                    }
                }
            }
            return items;
        }
    }
}
