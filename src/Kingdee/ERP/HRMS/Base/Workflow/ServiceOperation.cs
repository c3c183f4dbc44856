/*
 * Submits one form of a service as the current user. GetProcessId finds the process the current
 * employee may use for the service. Submit takes the form values gathered in ProcessData and, in
 * one RunInTransaction call, creates a process instance, writes the values as a row of the
 * service's business table, stores the temporary values as instance variables and starts the
 * instance. The business row and the variables are both keyed by the new instance's ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Human;
using Kingdee.ERP.HRMS.WebUI;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 以当前用户提交业务的一张单据：按表单数据在业务的业务表（HRMS_Services.BizTable）中写一行，
    /// 新建流程实例并提交（其第一个审批活动的参与者收到任务）
    /// </summary>
    public class ServiceOperation
    {
        /// <summary>
        /// Null when the single-argument constructor is used; Submit needs it to be a ProcessData.
        /// </summary>
        private readonly IProcessData data;
        private readonly Service service;

        public ServiceOperation(Service service)
        {
            this.service = service;
        }

        public ServiceOperation(IProcessData data, Service service)
        {
            this.data = data;
            this.service = service;
        }

        /// <summary>当前用户（其职员）可用的该业务的流程的ID；没有时出错</summary>
        public string GetProcessId()
        {
            // Without a current employee no process is looked up, and the same WorkflowException
            // is thrown as when the service has no process.
            Employee employee = WebUtils.CurrentEmployee;
            Process process = employee == null ? null : ServiceFactory.Instance.GetProcess(service, employee, false);
            if (process == null)
            {
                throw new WorkflowException(HRResource.GetResource("该业务未设置流程！", "009020033725"));
            }
            return process.ID.ToString();
        }

        /// <summary>
        /// 提交：在一个事务中写业务表的一行（其EmID为流程对象，没有时为当前用户的职员）和临时值，新建并启动流程实例
        /// </summary>
        public void Submit()
        {
            ProcessData processData = (ProcessData)data;
            Process process = ProcessFactory.Instance.GetProcess(processData.ProcessID);
            string table = service.BizTable;
            // Checked before the transaction, so a service without a business table fails before
            // anything is created.
            if (string.IsNullOrEmpty(table))
            {
                throw new WorkflowException("业务“" + service.Name + "”没有业务表。");
            }
            User user = WebUtils.CurrentUser;
            string empValue;
            Guid processEmpId;
            // The instance's process employee is the GUID in the EmID form value. A missing or
            // unparsable value falls back to the current user's employee, so an empty EmID field
            // submits for oneself.
            if (!processData.Values.TryGetValue("EmID", out empValue) || !Guid.TryParse(empValue, out processEmpId))
            {
                processEmpId = user.EmployeeID;
            }
            new RunInTransaction().Run(delegate()
            {
                // Created first because its ID is needed for the business row and the variables;
                // the initiator is the current user's employee, while the process employee may
                // differ.
                ProcessInstance processInstance = process.CreateProcessInstance(user.EmployeeID, processEmpId, user.ID);
                InsertBizRow(table, processInstance.Id, processData.Values);
                foreach (KeyValuePair<string, string> temp in processData.TempValues)
                {
                    VariantInstance.Save(processInstance.Id, temp.Key, temp.Value);
                }
                // Started only after the business row and variables are written, so they already
                // exist when the instance starts.
                processInstance.Start();
                // Handed back through processData so the caller can read the new instance.
                processData.ProcessInstance = processInstance;
            });
        }

        /// <summary>写业务表的一行：值按列的类型转换，空串为NULL</summary>
        private static void InsertBizRow(string table, Guid processInstanceId, Dictionary<string, string> values)
        {
            DataTable columns;
            // Column types come from information_schema for the current schema, with the table
            // name compared in lower case.
            DbUtils.RunSelectCommand("SELECT column_name, data_type FROM information_schema.columns WHERE table_schema = current_schema() AND table_name = lower(@table)",
                out columns, DbUtils.MakeVarCharInParam("table", table, 100));
            // Case-insensitive, so form keys match column names whatever their case.
            Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in columns.Rows)
            {
                types[DbUtils.GetStringValue(row["column_name"])] = DbUtils.GetStringValue(row["data_type"]);
            }
            string names = "ID, ProcessInstanceID";
            string parameters = "@id, @process";
            List<IDbDataParameter> list = new List<IDbDataParameter>();
            list.Add(DbUtils.MakeGuidInParam("id", Guid.NewGuid()));
            list.Add(DbUtils.MakeGuidInParam("process", processInstanceId));
            foreach (KeyValuePair<string, string> value in values)
            {
                string type;
                // A form key that is not a column of the table stops with a WorkflowException
                // before the INSERT runs.
                if (!types.TryGetValue(value.Key, out type))
                {
                    throw new WorkflowException("业务表" + table + "没有列" + value.Key + "。");
                }
                // Parameter names follow the list size: the first value is v2, after @id and
                // @process, and the next is v3.
                string name = "v" + list.Count;
                names += ", " + value.Key;
                // Every value is sent as text and converted by CAST to the column's type, for
                // example CAST(@v2 AS date) for a date column. An empty string becomes NULL, so it
                // casts to a typed NULL rather than an empty text value.
                parameters += ", CAST(@" + name + " AS " + type + ")";
                list.Add(DbUtils.MakeNVarCharInParam(name, string.IsNullOrEmpty(value.Value) ? null : value.Value, 4000));
            }
            DbUtils.RunCommand("INSERT INTO " + table + " (" + names + ") VALUES (" + parameters + ")", list.ToArray());
        }
    }
}
