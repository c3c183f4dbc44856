/*
 * Reads one user's messages of one type from the message table, newest received first. Both
 * properties run the same query through Load with a different extra condition, either all messages
 * or only the unread ones, and turn each row into a Message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 用户的一个消息夹：收件箱（消息）或任务夹（任务），按接收时间倒序
    /// </summary>
    public class MessageFolder
    {
        private readonly Guid userId;
        private readonly int msgType;

        public MessageFolder(Guid userId, int msgType)
        {
            this.userId = userId;
            this.msgType = msgType;
        }

        /// <summary>夹中全部消息</summary>
        public ICollection Messages
        {
            // Each read runs a fresh query and returns a new list, so the result reflects the
            // table at that moment.
            get { return Load(string.Empty); }
        }

        /// <summary>夹中未读的消息</summary>
        public ICollection NewMessages
        {
            get { return Load(" AND IsRead = 0"); }
        }

        private ICollection Load(string condition)
        {
            DataTable dt;
            // The condition is spliced between the type filter and ORDER BY, so it must be empty
            // or begin with " AND". Message.SelectSql has to end in whitespace because "WHERE" is
            // appended to it directly.
            DbUtils.RunSelectCommand(Message.SelectSql + "WHERE RecieverID = @user AND MsgType = @type" + condition + " ORDER BY RecDate DESC",
                out dt, DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeIntInParam("type", msgType));
            List<Message> messages = new List<Message>();
            foreach (DataRow row in dt.Rows)
            {
                messages.Add(Message.FromRow(row));
            }
            return messages;
        }
    }
}
