/*
 * Groups a user's inbox and task folder under the user's ID. These are two MessageFolder views
 * over the same user, selected by Message.MessageType and Message.TaskType.
 */
using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 用户的个人消息夹
    /// </summary>
    public class PersonalFolder
    {
        public PersonalFolder(Guid userId)
        {
            ID = userId;
            InBox = new MessageFolder(userId, Message.MessageType);
            TaskFolder = new MessageFolder(userId, Message.TaskType);
        }

        /// <summary>收件箱</summary>
        public MessageFolder InBox { get; private set; }

        /// <summary>任务夹</summary>
        public MessageFolder TaskFolder { get; private set; }

        /// <summary>个人消息夹的ID（即用户ID）</summary>
        public Guid ID { get; private set; }

        /// <summary>草稿夹</summary>
        public Folder Drafts
        {
            // A new Folder is built on each read, and it is not given this user's ID.
            get { return new Folder(); }
        }
    }
}
