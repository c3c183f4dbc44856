using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 消息与任务：工作流（WorkflowWebUtils、面试流程）所用的发送和删除。
    /// Drop和SendTaskForSingle与消息中心的分支（issue 6）所加的同名同参，合并时以那边的为准、删去这里的两个
    /// </summary>
    public partial class Message
    {
        /// <summary>删除该消息（任务）</summary>
        public void Drop()
        {
            DbUtils.RunCommand("DELETE FROM MS_Message WHERE ID = @id", DbUtils.MakeGuidInParam("id", ID));
        }

        /// <summary>发任务给一个用户：url为处理任务的页面，processInstanceId为所属的流程实例；返回任务ID</summary>
        public static Guid SendTaskForSingle(Guid receiverId, Guid senderId, string subject, string body, string url, Guid processInstanceId)
        {
            return Insert(receiverId, senderId, subject, body, TaskType, url);
        }

        /// <summary>以senderId的用户的名义给每个用户发消息</summary>
        public static void SendMessages(UserCollection users, Guid senderId, string subject, string body)
        {
            foreach (User user in users)
            {
                Insert(user.ID, senderId, subject, body, MessageType, null);
            }
        }

        private static Guid Insert(Guid receiverId, Guid senderId, string subject, string body, int msgType, string url)
        {
            User sender = User.GetUser(senderId);
            Employee owner = sender == null ? null : sender.Owner;
            Guid id = Guid.NewGuid();
            DbUtils.RunCommand("INSERT INTO MS_Message (ID, SenderName, RecieverID, Subject, Body, MsgType, UrlPath, IsRead, IsDeal, RecDate)"
                + " VALUES (@id, @sender, @reciever, @subject, @body, @type, @url, 0, 0, now())",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeNVarCharInParam("sender", owner != null ? owner.Name : sender == null ? string.Empty : sender.Name, 100),
                DbUtils.MakeGuidInParam("reciever", receiverId), DbUtils.MakeNVarCharInParam("subject", subject, 400),
                DbUtils.MakeNVarCharInParam("body", body, 4000), DbUtils.MakeIntInParam("type", msgType),
                DbUtils.MakeNVarCharInParam("url", url, 1000));
            return id;
        }
    }
}
