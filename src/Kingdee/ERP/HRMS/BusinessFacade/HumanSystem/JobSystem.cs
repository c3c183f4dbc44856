/*
 * Loads job systems from the JobSystem table and reads the group-wide management mode. Every
 * lookup goes through the private Load, which appends a WHERE or ORDER BY fragment to the fixed
 * SELECT and maps each row to a JobSystem in an untyped ArrayList. GetJobSystemByUnit returns the
 * unit's own job system or inherits the nearest ancestor's. ManageModel tells whether companies
 * keep separate systems.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务体系（表JobSystem），属于一个组织单元（集团或公司）；
    /// 组织单元使用的职务体系为ORG_Unit.PositionSystemKey，没有时用上级单元的。
    /// </summary>
    [Serializable]
    public class JobSystem
    {
        private const string SelectSql = "SELECT JobSystemID, JobSystemName, UnitID FROM JobSystem ";

        public Guid JobSystemID { get; private set; }

        public string JobSystemName { get; private set; }

        /// <summary>职务体系所属的组织单元</summary>
        public Guid UnitID { get; private set; }

        /// <summary>全部职务体系，按名称排列</summary>
        public static ArrayList GetJobSystemList()
        {
            return Load("ORDER BY JobSystemName");
        }

        /// <summary>组织单元使用的职务体系：本单元或最近的上级单元的，没有时为null</summary>
        public static JobSystem GetJobSystemByUnit(Guid unitId)
        {
            // The subquery joins unit x to each unit u in the same framework whose code equals x's
            // code or is a dotted prefix of it, which is x and its ancestors. It keeps rows with a
            // PositionSystemKey and takes the longest code, the closest one. Example: for x with
            // code 0001.0002.0003, where only 0001 has a key, 0001's system is returned.
            ArrayList list = Load("WHERE JobSystemID = (SELECT u.PositionSystemKey FROM ORG_Unit u JOIN ORG_Unit x ON x.FrameworkID = u.FrameworkID"
                + " AND (x.Code = u.Code OR x.Code LIKE u.Code || '.%') WHERE x.ID = @unit AND u.PositionSystemKey IS NOT NULL"
                + " ORDER BY length(u.Code) DESC LIMIT 1)", DbUtils.MakeGuidInParam("unit", unitId));
            return list.Count == 0 ? null : (JobSystem)list[0];
        }

        /// <summary>
        /// The where text is concatenated into the SQL as is, so the shown callers pass fixed
        /// fragments and put values into parameters.
        /// </summary>
        private static ArrayList Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + where, out dt, parameters);
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                JobSystem jobSystem = new JobSystem();
                jobSystem.JobSystemID = DbUtils.GetGuidValue(row["JobSystemID"]);
                jobSystem.JobSystemName = DbUtils.GetStringValue(row["JobSystemName"]);
                jobSystem.UnitID = DbUtils.GetGuidValue(row["UnitID"]);
                list.Add(jobSystem);
            }
            return list;
        }

        /// <summary>
        /// 职务体系的管理模式（系统参数JobSystemManageModel）：1为各公司各用自己的职务体系（PersonalModel），
        /// 其它为全集团统一（UnifiedModel）
        /// </summary>
        public static JobSystemType ManageModel
        {
            get
            {
                DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.GetSysParamValue("JobSystemManageModel");
                // A missing parameter row, or any value other than "1" after trimming (including
                // an empty one), gives UnifiedModel.
                return dt.Rows.Count > 0 && DbUtils.GetStringValue(dt.Rows[0]["FValue"]).Trim() == "1" ? JobSystemType.PersonalModel : JobSystemType.UnifiedModel;
            }
        }

        /// <summary>编码为companyCodes（以逗号分开）之一的组织单元的职务体系，按名称排列</summary>
        public static ArrayList GetJobSystemListByCompanyCode(string companyCodes)
        {
            // Codes are matched exactly after splitting on commas, so "A,B" yields two codes, and
            // spaces around a comma stay part of a code.
            return Load("WHERE UnitID IN (SELECT ID FROM ORG_Unit WHERE Code = ANY (string_to_array(@codes, ','))) ORDER BY JobSystemName",
                DbUtils.MakeNVarCharInParam("codes", companyCodes, 4000));
        }
    }
}
