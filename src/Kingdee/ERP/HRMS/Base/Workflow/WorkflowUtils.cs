/*
 * Writes workflow notifications into MS_Message, as plain messages or as tasks, one row per
 * receiving user. The public senders build each user's subject and body and pass every row to the
 * private Insert overloads, which store it as unread and undealt with the server's current time.
 * Task IDs are made before the body or link is built, so the same ID can be placed in the text or
 * URL. The sender name prefers the employee behind the user account.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 工作流的通知：消息（MS_Message，MsgType 0）和任务（MsgType 1）
    /// </summary>
    public class WorkflowUtils
    {
        /// <summary>以sender的名义给每个用户发消息</summary>
        public static void SendMessage(UserCollection users, User sender, string title, string content)
        {
            // Each recipient gets its own row, and an empty collection inserts nothing.
            foreach (User user in users)
            {
                Insert(user.ID, SenderName(sender), title, content, Message.MessageType, null);
            }
        }

        /// <summary>以sender的名义给每个用户发任务：正文中的“@@@ID”换为该任务的ID（处理页面按它删除任务）</summary>
        public static void SendTask(UserCollection users, User sender, string subject, string body)
        {
            foreach (User user in users)
            {
                // The ID is made here rather than inside Insert so it can be put into the body
                // before the row is written; every occurrence of "@@@ID" is replaced.
                Guid id = Guid.NewGuid();
                Insert(id, user.ID, SenderName(sender), subject, body.Replace("@@@ID", id.ToString()), Message.TaskType, null);
            }
        }

        /// <summary>
        /// 给每个参与者发审批任务，链接到审批页面formUrl，带业务数据ID（dataID）、服务数据ID（MainDataId）、活动实例ID和任务ID（MessageId）
        /// </summary>
        public static void SendApproveTask(UserCollection participants, Guid senderId, string formUrl, string title, Guid dataId,
            Guid serviceDataId, Guid activityInstanceId)
        {
            // Resolved once, outside the loop, because every participant's task carries the same
            // sender.
            string sender = SenderName(User.GetUser(senderId));
            foreach (User user in participants)
            {
                Guid id = Guid.NewGuid();
                // "Approve.aspx" gets "?dataID=…" while "Approve.aspx?x=1" gets "&dataID=…"; the
                // trailing MessageId is the ID of the very row inserted below.
                string url = formUrl + (formUrl.IndexOf('?') < 0 ? "?" : "&") + "dataID=" + dataId + "&MainDataId=" + serviceDataId
                    + "&ActivityInstanceId=" + activityInstanceId + "&MessageId=" + id;
                string body = "<br>" + HRResource.GetResource("单击", "009020033769") + "<a href=\"" + url + "\" target=_blank>&nbsp;<span class=\"LinkFont\">"
                    + HRResource.GetResource("此处", "009020033770") + "</span>&nbsp;</a>" + HRResource.GetResource("处理任务", "009020033771");
                Insert(id, user.ID, sender, title, body, Message.TaskType, url);
            }
        }

        /// <summary>
        /// With no sender the stored name is empty. Otherwise the owning employee's name is used
        /// when the user has one, else the user's own name.
        /// </summary>
        private static string SenderName(User sender)
        {
            if (sender == null)
            {
                return string.Empty;
            }
            Employee owner = sender.Owner;
            return owner != null ? owner.Name : sender.Name;
        }

        /// <summary>
        /// Used for plain messages, where nothing refers back to the row, so a fresh ID is made
        /// here.
        /// </summary>
        private static void Insert(Guid receiverId, string senderName, string subject, string body, int type, string url)
        {
            Insert(Guid.NewGuid(), receiverId, senderName, subject, body, type, url);
        }

        private static void Insert(Guid id, Guid receiverId, string senderName, string subject, string body, int type, string url)
        {
            // New rows always start with IsRead and IsDeal at 0 and RecDate at now(). Subject,
            // body and URL are declared with lengths 400, 4000 and 1000.
            DbUtils.RunCommand("INSERT INTO MS_Message (ID, SenderName, RecieverID, Subject, Body, MsgType, UrlPath, IsRead, IsDeal, RecDate)"
                + " VALUES (@id, @sender, @reciever, @subject, @body, @type, @url, 0, 0, now())",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeNVarCharInParam("sender", senderName, 100),
                DbUtils.MakeGuidInParam("reciever", receiverId), DbUtils.MakeNVarCharInParam("subject", subject, 400),
                DbUtils.MakeNVarCharInParam("body", body, 4000), DbUtils.MakeIntInParam("type", type),
                DbUtils.MakeNVarCharInParam("url", url, 1000));
        }
    }
}
