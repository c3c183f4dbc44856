using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 取和删除流程实例
    /// </summary>
    public class ProcessInstanceFactory
    {
        private static readonly ProcessInstanceFactory instance = new ProcessInstanceFactory();

        public static ProcessInstanceFactory Instance
        {
            get { return instance; }
        }

        /// <summary>按ID取流程实例，没有时为null</summary>
        public ProcessInstance GetProcessInstance(Guid processInstanceId)
        {
            ProcessInstanceCollection list = Load("WHERE p.ID = @id", DbUtils.MakeGuidInParam("id", processInstanceId));
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>以逗号分隔的ID（可带引号）所指的流程实例；不是ID的项和不存在的实例略过</summary>
        public ProcessInstanceCollection GetProcessInstanceList(string processInstanceIds)
        {
            ProcessInstanceCollection result = new ProcessInstanceCollection();
            foreach (Guid id in ParseIds(processInstanceIds))
            {
                ProcessInstance pi = GetProcessInstance(id);
                if (pi != null)
                {
                    result.Add(pi);
                }
            }
            return result;
        }

        /// <summary>
        /// 查询流程实例，新的在前：process不为null时为该流程的，startUser不为null时为其职员发起的，
        /// checkUser不为null时为其职员参与审批的
        /// </summary>
        public ProcessInstanceCollection GetProcessInstanceList(Process process, User startUser, User checkUser)
        {
            string where = "WHERE 1 = 1";
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            if (process != null)
            {
                where += " AND p.DefinitionID = @process";
                parameters.Add(DbUtils.MakeGuidInParam("process", process.ID));
            }
            if (startUser != null)
            {
                where += " AND p.InitiatorEmID = @start";
                parameters.Add(DbUtils.MakeGuidInParam("start", startUser.EmployeeID));
            }
            if (checkUser != null)
            {
                where += " AND EXISTS (SELECT 1 FROM T_WF_RunAssignment a JOIN T_WF_RunObject o ON o.FKey = a.FActivityInstID"
                    + " WHERE a.FProcessInstID = p.ID AND o.FActivityDefId IS NOT NULL AND a.FResourceID = @check)";
                parameters.Add(DbUtils.MakeGuidInParam("check", checkUser.EmployeeID));
            }
            return Load(where, parameters.ToArray());
        }

        /// <summary>
        /// 删除以逗号分隔的ID所指的流程实例，连同其在工作流引擎中的活动和分派；其未处理的任务标为已处理
        /// </summary>
        public void DropProcessInstance(string processInstanceIds)
        {
            List<Guid> ids = ParseIds(processInstanceIds);
            new RunInTransaction().Run(delegate()
            {
                foreach (Guid id in ids)
                {
                    DbUtils.RunCommand("UPDATE MS_Message SET IsDeal = 1 WHERE MsgType = 1 AND EXISTS (SELECT 1 FROM T_WF_RunObject o"
                        + " WHERE o.FProcessInstID = @id AND MS_Message.UrlPath LIKE '%ActivityInstanceId=' || o.FKey || '&%')", DbUtils.MakeGuidInParam("id", id));
                    DbUtils.RunCommand("DELETE FROM T_WF_RunAssignment WHERE FProcessInstID = @id", DbUtils.MakeGuidInParam("id", id));
                    DbUtils.RunCommand("DELETE FROM T_WF_RunObject WHERE FKey = @id OR FProcessInstID = @id", DbUtils.MakeGuidInParam("id", id));
                    DbUtils.RunCommand("DELETE FROM Wf_ProcessInstances WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
                }
            });
        }

        /// <summary>会话中筛选页（WorkflowExcute/ProcessInstanceFilter.aspx）最后给出的查询的键</summary>
        public const string FilterSessionKey = "ProcessInstanceFilter";

        /// <summary>
        /// 业务的已提交的流程实例，新的在前，每行为流程实例（ID、DefinitionID、InitiatorEmID、State、CreationTime、Status审批结果文字、
        /// EmployeeName发起人）连同其业务表bizTable的一行（按业务表的ProcessInstanceID，其列保持原名，如PositionName）；
        /// bizTable为null时不连，PositionName为发起人的主要职位。
        /// filter不为空时为筛选页（WorkflowExcute/ProcessInstanceFilter.aspx）给出的查询，只取其结果中的流程实例（其Id列）；
        /// 不是筛选页在本会话中最后给出的（会话的FilterSessionKey）时不用它
        /// </summary>
        public DataTable GetProcessInstanceList(Guid serviceId, string bizTable, string filter)
        {
            bool joined = !string.IsNullOrEmpty(bizTable);
            return GetList(serviceId, joined ? ", b.*" : InitiatorPosition, joined ? " JOIN " + bizTable + " b ON b.ProcessInstanceID = p.ID" : string.Empty, filter);
        }

        /// <summary>
        /// 同GetProcessInstanceList，业务数据为服务数据（Wf_ServiceData）所指的表dataTable中ID为其DataID的一行的列columns（如"b.Name"，
        /// 没有时为空）
        /// </summary>
        internal DataTable GetServiceDataInstanceList(Guid serviceId, string dataTable, string columns, string filter)
        {
            return GetList(serviceId, InitiatorPosition + ", " + columns, " LEFT JOIN Wf_ServiceData s ON s.ProcessInstanceID = p.ID LEFT JOIN " + dataTable + " b ON b.ID = s.DataID", filter);
        }

        /// <summary>发起人的主要职位（列PositionName）</summary>
        private const string InitiatorPosition = ", (SELECT po.Name FROM ORG_Position_Employee pe JOIN ORG_Position po ON po.ID = pe.PositionID"
            + " WHERE pe.EmID = p.InitiatorEmID AND pe.IsPrimary = 1 LIMIT 1) AS PositionName";

        private static DataTable GetList(Guid serviceId, string bizColumns, string bizJoin, string filter)
        {
            string sql = "SELECT p.ID, p.DefinitionID, p.InitiatorEmID, p.FProcessEmpID, p.State, p.CreationTime, e.Name AS InitiatorName, d.FName AS ProcessName,"
                + " e.Name AS EmployeeName"
                + bizColumns
                + " FROM Wf_ProcessInstances p JOIN T_WF_defprocess d ON d.FProcessID = p.DefinitionID LEFT JOIN HM_Employees e ON e.EM_ID = p.InitiatorEmID"
                + bizJoin + " WHERE d.FServiceID = @service AND p.State <> 0";
            HttpContext context = HttpContext.Current;
            if (!string.IsNullOrEmpty(filter) && filter.Trim().Length > 0
                && context != null && context.Session != null && filter == context.Session[FilterSessionKey] as string)
            {
                sql += " AND p.ID IN (SELECT f.Id FROM (" + filter + ") f)";
            }
            DataTable dt;
            DbUtils.RunSelectCommand(sql + " ORDER BY p.CreationTime DESC", out dt, DbUtils.MakeGuidInParam("service", serviceId));
            dt.Columns.Add("Status", typeof(string));
            foreach (DataRow row in dt.Rows)
            {
                row["Status"] = ProcessInstance.GetStateName((ProcessInstanceState)DbUtils.GetIntValue(row["State"]));
            }
            return dt;
        }

        private static List<Guid> ParseIds(string ids)
        {
            List<Guid> result = new List<Guid>();
            foreach (string item in (ids ?? string.Empty).Split(','))
            {
                Guid id;
                if (Guid.TryParse(item.Trim().Trim('\'').Trim(), out id) && !result.Contains(id))
                {
                    result.Add(id);
                }
            }
            return result;
        }

        private static ProcessInstanceCollection Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(ProcessInstance.SelectSql + where + " ORDER BY p.CreationTime DESC", out dt, parameters);
            ProcessInstanceCollection list = new ProcessInstanceCollection();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(ProcessInstance.FromRow(row));
            }
            return list;
        }
    }
}
