/*
 * Represents one named variable value of a process instance, stored in T_WF_RunVariant under the
 * pair of instance ID and name. Save writes a value, updating the row if it exists and inserting
 * it otherwise. Load reads one or all of an instance's values. SetValue converts an object to
 * text, saves it and then updates the in-memory Value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程实例中一个变量的值（表T_WF_RunVariant，按变量名）；职员变量的值为职员ID
    /// </summary>
    [Serializable]
    public class VariantInstance
    {
        internal VariantInstance(Guid processInstanceId, string name, string value)
        {
            ProcessInstanceId = processInstanceId;
            Name = name;
            Value = value;
        }

        public Guid ProcessInstanceId { get; private set; }

        public string Name { get; private set; }

        public string Value { get; private set; }

        /// <summary>设置变量的值（职员为其ID）并保存</summary>
        public void SetValue(object value)
        {
            Employee employee = value as Employee;
            // An Employee is stored as its ID; other values go through Convert.ToString, which
            // gives an empty string for null.
            string text = employee != null ? employee.ID.ToString() : Convert.ToString(value);
            Save(ProcessInstanceId, Name, text);
            // Value changes only after Save has run.
            Value = text;
        }

        internal static void Save(Guid processInstanceId, string name, string value)
        {
            // The UPDATE runs first; when it touches no row, the pair is new and is inserted, so a
            // second save of the same name updates instead of adding a row.
            if (DbUtils.RunCommand("UPDATE T_WF_RunVariant SET FValue = @value WHERE FProcessInstID = @process AND FName = @name",
                DbUtils.MakeNVarCharInParam("value", value, 4000), DbUtils.MakeGuidInParam("process", processInstanceId),
                DbUtils.MakeNVarCharInParam("name", name, 100)) == 0)
            {
                DbUtils.RunCommand("INSERT INTO T_WF_RunVariant (FProcessInstID, FName, FValue) VALUES (@process, @name, @value)",
                    DbUtils.MakeGuidInParam("process", processInstanceId), DbUtils.MakeNVarCharInParam("name", name, 100),
                    DbUtils.MakeNVarCharInParam("value", value, 4000));
            }
        }

        /// <summary>流程实例的变量值，按名称；name不为null时只取该变量</summary>
        internal static List<VariantInstance> Load(Guid processInstanceId, string name = null)
        {
            DataTable dt;
            // With name null, the FName condition is left out and every variable of the instance
            // is read; the name parameter is still bound, as an empty string.
            DbUtils.RunSelectCommand("SELECT FName, FValue FROM T_WF_RunVariant WHERE FProcessInstID = @process"
                + (name == null ? string.Empty : " AND FName = @name") + " ORDER BY FName",
                out dt, DbUtils.MakeGuidInParam("process", processInstanceId), DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 100));
            List<VariantInstance> list = new List<VariantInstance>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new VariantInstance(processInstanceId, DbUtils.GetStringValue(row["FName"]), DbUtils.GetStringValue(row["FValue"])));
            }
            return list;
        }
    }
}
