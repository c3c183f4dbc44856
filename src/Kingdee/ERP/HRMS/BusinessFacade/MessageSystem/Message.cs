using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 消息与任务（表MS_Message，MsgType：0消息，1任务）
    /// </summary>
    public partial class Message
    {
        public const int MessageType = 0;
        public const int TaskType = 1;

        internal const string SelectSql = "SELECT ID, SenderName, RecieverID, Subject, Body, MsgType, UrlPath, IsRead, IsDeal, RecDate FROM MS_Message ";

        public static string m_stmp = string.Empty;
        public static string m_account = string.Empty;
        public static string m_password = string.Empty;
        public static string m_authenType = string.Empty;
        public static string m_adminEmail = string.Empty;
        /// <summary>是否发送邮件</summary>
        public static bool m_sendemai;

        public Guid ID { get; private set; }

        public string SenderName { get; private set; }

        public Guid RecieverID { get; private set; }

        public string Subject { get; private set; }

        public string Body { get; private set; }

        public int MsgType { get; private set; }

        public string UrlPath { get; private set; }

        private bool isRead;

        /// <summary>是否已读；设置时写入数据库</summary>
        public bool IsRead
        {
            get { return isRead; }
            set
            {
                DbUtils.RunCommand("UPDATE MS_Message SET IsRead = @read WHERE ID = @id",
                    DbUtils.MakeIntInParam("read", value ? 1 : 0), DbUtils.MakeGuidInParam("id", ID));
                isRead = value;
            }
        }

        public bool IsDeal { get; private set; }

        public DateTime RecDate { get; private set; }

        internal static Message FromRow(DataRow row)
        {
            Message m = new Message();
            m.ID = DbUtils.GetGuidValue(row["ID"]);
            m.SenderName = DbUtils.GetStringValue(row["SenderName"]);
            m.RecieverID = DbUtils.GetGuidValue(row["RecieverID"]);
            m.Subject = DbUtils.GetStringValue(row["Subject"]);
            m.Body = DbUtils.GetStringValue(row["Body"]);
            m.MsgType = DbUtils.GetIntValue(row["MsgType"]);
            m.UrlPath = DbUtils.GetStringValue(row["UrlPath"]);
            m.isRead = DbUtils.GetBoolValue(row["IsRead"]);
            m.IsDeal = DbUtils.GetBoolValue(row["IsDeal"]);
            m.RecDate = (DateTime)row["RecDate"];
            return m;
        }

        /// <summary>用户未处理的任务数</summary>
        public static int GetNotDealTaskMsgNums(Guid userId)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM MS_Message WHERE RecieverID = @user AND MsgType = 1 AND IsDeal = 0",
                DbUtils.MakeGuidInParam("user", userId)));
        }

        /// <summary>从通知设置读取发信服务器和管理员邮箱</summary>
        public static void InitMessage()
        {
            m_stmp = NoticeSettings.SMTPADDRESS;
            m_account = NoticeSettings.SMTP_Account;
            m_password = NoticeSettings.SMTP_Password;
            m_authenType = NoticeSettings.SMTP_AuthenType;
            m_adminEmail = NoticeSettings.AdminEmail;
        }

        private Message()
        {
        }

        /// <summary>按ID取消息，没有时出错</summary>
        public Message(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("Message " + id + " does not exist.");
            }
            Message m = FromRow(dt.Rows[0]);
            ID = m.ID;
            SenderName = m.SenderName;
            RecieverID = m.RecieverID;
            Subject = m.Subject;
            Body = m.Body;
            MsgType = m.MsgType;
            UrlPath = m.UrlPath;
            isRead = m.isRead;
            IsDeal = m.IsDeal;
            RecDate = m.RecDate;
        }
    }
}
