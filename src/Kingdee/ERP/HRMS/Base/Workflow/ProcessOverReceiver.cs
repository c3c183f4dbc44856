/*
 * Loads the employees registered in Wf_ProcessOverReceivers to be told when a process ends, and
 * sends each one a message. ListReceiversOfProcess creates receivers that hold only an employee
 * ID. The caller sets ProcessInstance before SendMessage so that a receiver with an empty ID can
 * resolve to the instance's initiator.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程结束时接收通知的人（表Wf_ProcessOverReceivers）：按结果（Conditions，0为不论结果）登记的职员，
    /// EmID为空的是流程实例的发起人
    /// </summary>
    public class ProcessOverReceiver
    {
        /// <summary>
        /// Guid.Empty stands for the initiator of ProcessInstance and is resolved in SendMessage.
        /// </summary>
        private Guid employeeId;

        /// <summary>所通知的流程实例（EmID为空的接收人即其发起人）</summary>
        public ProcessInstance ProcessInstance { get; set; }

        /// <summary>流程中为这些结果登记的接收人；没有时为空表</summary>
        public static ArrayList ListReceiversOfProcess(Guid processId, Conditions[] conditions)
        {
            string list = string.Empty;
            foreach (Conditions condition in conditions)
            {
                // Builds the IN list from the enum's integer values: conditions with values 1 and
                // 2 give "1, 2".
                list += (list.Length == 0 ? string.Empty : ", ") + (int)condition;
            }
            DataTable dt;
            // DISTINCT gives one receiver per employee, even when several matching conditions name
            // the same one.
            DbUtils.RunSelectCommand("SELECT DISTINCT EmID FROM Wf_ProcessOverReceivers WHERE ProcessID = @process AND Conditions IN (" + list + ")",
                out dt, DbUtils.MakeGuidInParam("process", processId));
            ArrayList receivers = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                ProcessOverReceiver receiver = new ProcessOverReceiver();
                receiver.employeeId = DbUtils.GetGuidValue(row["EmID"]);
                receivers.Add(receiver);
            }
            return receivers;
        }

        /// <summary>以sender的名义给接收人（其用户）发消息；接收人没有用户时不发</summary>
        public void SendMessage(string title, string content, User sender)
        {
            // If ProcessInstance is not set, an empty ID is looked up as it is.
            Guid emp = employeeId == Guid.Empty && ProcessInstance != null ? ProcessInstance.InitiatorEmID : employeeId;
            User user = User.GetUserByEmployee(emp);
            if (user == null)
            {
                return;
            }
            UserCollection users = new UserCollection();
            users.Add(user);
            WorkflowUtils.SendMessage(users, sender, title, content);
        }
    }
}
