/*
 * Stores, counts, lists and sends messages and tasks kept in the MS_Message table, told apart by
 * MsgType 0 or 1. Sending goes through Insert, which works out the sender's display name, writes
 * the row, then reloads it through the Message(Guid) constructor and passes it to Messenger.Send.
 * Read and handled flags change through the IsRead setter or the static Update methods, and the
 * count and list queries filter on them with StatusCondition. Some list methods return SQL text
 * for a grid to run; others run the query themselves, some against the database named by
 * connectString. The static m_ fields are mail settings shared across the process and filled by
 * InitMessage.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 消息与任务（表MS_Message，MsgType：0消息，1任务）
    /// </summary>
    public class Message
    {
        public const int MessageType = 0;
        public const int TaskType = 1;

        /// <summary>
        /// Lists the columns that FromRow reads. The trailing space lets a WHERE clause be appended
        /// directly.
        /// </summary>
        internal const string SelectSql = "SELECT ID, SenderName, RecieverID, Subject, Body, MsgType, UrlPath, IsRead, IsDeal, RecDate FROM MS_Message ";

        /// <summary>
        /// Static, so every caller in the process shares these values. They stay empty strings
        /// until InitMessage copies them from NoticeSettings.
        /// </summary>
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
            // The database is written before the field. If RunCommand throws, the object keeps its
            // old value. Setting the same value again still runs an UPDATE.
            set
            {
                DbUtils.RunCommand("UPDATE MS_Message SET IsRead = @read WHERE ID = @id",
                    DbUtils.MakeIntInParam("read", value ? 1 : 0), DbUtils.MakeGuidInParam("id", ID));
                isRead = value;
            }
        }

        public bool IsDeal { get; private set; }

        public DateTime RecDate { get; private set; }

        /// <summary>
        /// Reads the columns shared by every query here. RecDate is cast directly, so a null
        /// RecDate throws InvalidCastException. Properties not read here stay at their defaults.
        /// </summary>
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
            // count(*) always returns one row, so Convert.ToInt32 always gets a number. The result
            // equals GetTaskNums with status 0.
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM MS_Message WHERE RecieverID = @user AND MsgType = 1 AND IsDeal = 0",
                DbUtils.MakeGuidInParam("user", userId)));
        }

        /// <summary>从通知设置读取发信服务器和管理员邮箱</summary>
        public static void InitMessage()
        {
            // m_sendemai and m_sendsms are not set here; they keep whatever value was assigned
            // elsewhere.
            m_stmp = NoticeSettings.SMTPADDRESS;
            m_account = NoticeSettings.SMTP_Account;
            m_password = NoticeSettings.SMTP_Password;
            m_authenType = NoticeSettings.SMTP_AuthenType;
            m_adminEmail = NoticeSettings.AdminEmail;
        }

        /// <summary>是否发送短信</summary>
        public static bool m_sendsms;

        /// <summary>消息（任务）的状态：未处理（未读）</summary>
        public enum MessageStatus
        {
            UnBroseed = 0
        }

        /// <summary>消息的重要程度</summary>
        public enum MessageImportantStatus
        {
            High = 1
        }

        /// <summary>
        /// FromRow is the only user of this constructor, and it fills in only the columns it reads.
        /// </summary>
        private Message()
        {
        }

        /// <summary>按ID取消息（任务）；没有该消息（如已删除）时各项为空</summary>
        public Message(Guid id)
        {
            // Text properties start as empty strings. When no row has this ID the constructor
            // returns early, leaving ID as given and the other properties empty or at their
            // defaults.
            ID = id;
            SenderName = Subject = Body = UrlPath = Attach = string.Empty;
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT * FROM MS_Message WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                return;
            }
            DataRow row = dt.Rows[0];
            // FromRow fills the shared columns. The columns below come from SELECT *, so
            // MS_Message must have SenderID, Important, Attach, AttachmentID and ProcessInstID.
            Message m = FromRow(row);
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
            SenderID = DbUtils.GetGuidValue(row["SenderID"]);
            Important = DbUtils.GetIntValue(row["Important"]);
            Attach = DbUtils.GetStringValue(row["Attach"]);
            AttachmentID = DbUtils.GetGuidValue(row["AttachmentID"]);
            ProcessInstID = DbUtils.GetGuidValue(row["ProcessInstID"]);
        }

        /// <summary>发送人（用户）ID，系统发出的为Guid.Empty</summary>
        public Guid SenderID { get; private set; }

        /// <summary>发送人名称</summary>
        public string Name
        {
            get { return SenderName; }
        }

        /// <summary>重要程度（MessageImportantStatus）</summary>
        public int Important { get; private set; }

        /// <summary>附件所在的表：HR_Pub_AttachmentFile为公共附件（按附件ID为来源），否则为人事附件</summary>
        public string Attach { get; private set; }

        public Guid AttachmentID { get; private set; }

        /// <summary>任务所属的流程实例</summary>
        public Guid ProcessInstID { get; private set; }

        #region 删除、状态
        public void Drop()
        {
            MessageDropByID(ID);
        }

        public static void MessageDropByID(Guid id)
        {
            // Deletes by ID alone. A message that is already gone affects zero rows.
            DbUtils.RunCommand("DELETE FROM MS_Message WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        public static void UpdateReadStatus(Guid id)
        {
            DbUtils.RunCommand("UPDATE MS_Message SET IsRead = 1 WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>在connectString所指的账套中把消息（任务）置为已处理：任务已处理，消息已读</summary>
        public static void UpdateDealStatus(Guid id, string connectString)
        {
            // Uses the database named by connectString instead of the default one. It sets IsRead
            // along with IsDeal, so a handled task also counts as read.
            DbUtils.RunCommand("UPDATE MS_Message SET IsDeal = 1, IsRead = 1 WHERE ID = @id", connectString, DbUtils.MakeGuidInParam("id", id));
        }
        #endregion

        #region 计数与列表
        // status：0未处理（未读），1已处理（已读），其它（9）为全部
        private static string StatusCondition(string column, int status)
        {
            // Example: for m.IsDeal, status 0 gives ' AND m.IsDeal = 0' and status 1 gives ' AND
            // m.IsDeal <> 0'. Status 9, or any other value, adds nothing. The <> 0 form treats any
            // nonzero flag as set.
            if (status == 0)
            {
                return " AND " + column + " = 0";
            }
            if (status == 1)
            {
                return " AND " + column + " <> 0";
            }
            return string.Empty;
        }

        private static int Count(string sql, params IDbDataParameter[] parameters)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand(sql, parameters));
        }

        /// <summary>用户的任务数（status按是否已处理）</summary>
        public static int GetTaskNums(Guid userId, int status)
        {
            // MsgType 1 selects tasks, and status filters on IsDeal.
            return Count("SELECT count(*) FROM MS_Message m WHERE m.RecieverID = @user AND m.MsgType = 1" + StatusCondition("m.IsDeal", status),
                DbUtils.MakeGuidInParam("user", userId));
        }

        /// <summary>
        /// 用户的消息数（status按是否已读）。本库的消息都是本系统的：各登录系统计的是同样的消息，宿主系统的消息不在本库中
        /// </summary>
        public static int GetMessageNums(Guid userId, int status, LoginSystemEnum loginSystem)
        {
            // MsgType 0 selects messages, and status filters on IsRead rather than IsDeal.
            return Count("SELECT count(*) FROM MS_Message m WHERE m.RecieverID = @user AND m.MsgType = 0" + StatusCondition("m.IsRead", status),
                DbUtils.MakeGuidInParam("user", userId));
        }

        // 职员代为处理的任务：把审批代理给该职员的职员（被代理人）所收的任务
        private const string ProxyTaskFrom = " FROM MS_Message m JOIN HRMS_Users u ON u.ID = m.RecieverID"
            + " JOIN HR_WF_ApproveProxy p ON p.PrincipalEmID = u.FEmpID";

        /// <summary>职员的代理任务数（status按是否已处理）</summary>
        public static int GetProxyTaskNums(Guid employeeId, int status)
        {
            // ProxyTaskFrom joins each message to its receiver's user row, then to proxy records
            // where that user's employee is the principal. Only records naming employeeId as proxy
            // are kept. A message is counted once for each matching proxy record.
            return Count("SELECT count(*)" + ProxyTaskFrom + " WHERE p.ProxyEmID = @emp AND m.MsgType = 1" + StatusCondition("m.IsDeal", status),
                DbUtils.MakeGuidInParam("emp", employeeId));
        }

        // 表格的列：ID、IDAndUrl（ID,链接）、UrlPath、IsRead、IsDeal、Important、Name（发送人）、Subject、RecDate
        private const string GridColumns = "SELECT m.ID, m.ID || ',' || coalesce(m.UrlPath, '') AS IDAndUrl, m.UrlPath, m.IsRead <> 0 AS IsRead, m.IsDeal <> 0 AS IsDeal,"
            + " m.Important, m.SenderName AS Name, m.Subject, m.RecDate";

        /// <summary>用户的任务列表的查询（表格按此SQL取数）</summary>
        public static string GetTaskQuery(Guid userId, int status)
        {
            // Returns SQL text, not data, and the user ID is written into it as a quoted string.
            // IDAndUrl is the ID, a comma, then UrlPath, or nothing after the comma when UrlPath
            // is null. IsRead and IsDeal come back as booleans.
            return GridColumns + " FROM MS_Message m WHERE m.RecieverID = '" + userId.ToString() + "' AND m.MsgType = 1"
                + StatusCondition("m.IsDeal", status) + " ORDER BY m.RecDate DESC";
        }

        /// <summary>职员的代理任务列表的查询，另有Principal（被代理人）、PrincipalPosition（其主要职位）</summary>
        public static string GetProxyTaskQuery(Guid employeeId, int status)
        {
            // The inner join to HM_Employees drops tasks whose receiver's user has no employee
            // row. The LEFT JOIN with coalesce gives an empty PrincipalPosition when the principal
            // has no primary position.
            return GridColumns + ", e.Name AS Principal, coalesce(pos.Name, '') AS PrincipalPosition" + ProxyTaskFrom
                + " JOIN HM_Employees e ON e.EM_ID = u.FEmpID"
                + " LEFT JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1 LEFT JOIN ORG_Position pos ON pos.ID = pe.PositionID"
                + " WHERE p.ProxyEmID = '" + employeeId.ToString() + "' AND m.MsgType = 1" + StatusCondition("m.IsDeal", status) + " ORDER BY m.RecDate DESC";
        }

        /// <summary>用户的消息列表的查询（status按是否已读）</summary>
        public static string GetMessageQuery(Guid userId, int status, LoginSystemEnum loginSystem)
        {
            return GridColumns + " FROM MS_Message m WHERE m.RecieverID = '" + userId.ToString() + "' AND m.MsgType = 0"
                + StatusCondition("m.IsRead", status) + " ORDER BY m.RecDate DESC";
        }

        // 按账号取账套connectString中的任务或消息：ID、UrlPath、Name（发送人）、Subject、RecDate
        private static DataTable GetItems(string account, int msgType, string statusColumn, int status, string connectString)
        {
            DataTable dt;
            // Finds the receiver by account name, compared without regard to case through lower()
            // on both sides, in the database named by connectString. A null account is sent as an
            // empty string.
            DbUtils.RunSelectCommand("SELECT m.ID, m.UrlPath, m.SenderName AS Name, m.Subject, m.RecDate FROM MS_Message m JOIN HRMS_Users u ON u.ID = m.RecieverID"
                + " WHERE lower(u.Account) = lower(@account) AND m.MsgType = @type" + StatusCondition(statusColumn, status) + " ORDER BY m.RecDate DESC",
                connectString, out dt, DbUtils.MakeNVarCharInParam("account", account ?? string.Empty, 80), DbUtils.MakeIntInParam("type", msgType));
            return dt;
        }

        /// <summary>账号在账套connectString中的任务（status按是否已处理）</summary>
        public static DataTable GetTask(string account, int status, string connectString)
        {
            // Tasks filter on IsDeal; GetMessage uses the same helper but filters on IsRead.
            return GetItems(account, TaskType, "m.IsDeal", status, connectString);
        }

        /// <summary>账号在账套connectString中的消息（status按是否已读）</summary>
        public static DataTable GetMessage(string account, int status, string connectString)
        {
            return GetItems(account, MessageType, "m.IsRead", status, connectString);
        }
        #endregion

        #region 发送
        private static Guid Insert(Guid receiverId, Guid senderId, string subject, string body, int msgType, string urlPath, Guid processInstId)
        {
            string senderName = string.Empty;
            // When senderId is Guid.Empty, or no user is found for it, SenderName stays empty.
            // Otherwise the owning employee's name is used, falling back to the user's own name
            // when the user has no owner.
            User sender = senderId == Guid.Empty ? null : User.GetUser(senderId);
            if (sender != null)
            {
                Employee owner = sender.Owner;
                senderName = owner != null ? owner.Name : sender.Name;
            }
            Guid id = Guid.NewGuid();
            // NULLIF(@sender, @empty) stores NULL when senderId equals Guid.Empty, and the process
            // instance is handled the same way. IsRead, IsDeal, Important and RecDate are not
            // written by this INSERT.
            DbUtils.RunCommand("INSERT INTO MS_Message (ID, SenderID, SenderName, RecieverID, Subject, Body, MsgType, UrlPath, ProcessInstID)"
                + " VALUES (@id, NULLIF(@sender, @empty), @senderName, @receiver, @subject, @body, @type, @url, NULLIF(@process, @empty))",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("sender", senderId), DbUtils.MakeNVarCharInParam("senderName", senderName, 100),
                DbUtils.MakeGuidInParam("receiver", receiverId), DbUtils.MakeNVarCharInParam("subject", subject ?? string.Empty, 400),
                DbUtils.MakeNVarCharInParam("body", body ?? string.Empty, int.MaxValue), DbUtils.MakeIntInParam("type", msgType),
                DbUtils.MakeNVarCharInParam("url", urlPath, 1000), DbUtils.MakeGuidInParam("process", processInstId),
                DbUtils.MakeGuidInParam("empty", Guid.Empty));
            // The row is read back through the constructor after the INSERT, so Messenger.Send
            // gets the stored values, including columns the INSERT did not set.
            Messenger.Send(new Message(id));
            return id;
        }

        /// <summary>发消息给一个用户（按m_sendemai、m_sendsms另发邮件、短信）；返回消息ID</summary>
        public static Guid SendMessageForSingle(Guid receiverId, Guid senderId, string subject, string body)
        {
            // Messages carry no URL and no process instance.
            return Insert(receiverId, senderId, subject, body, MessageType, null, Guid.Empty);
        }

        /// <summary>发任务给一个用户：url为处理任务的页面，processInstanceId为所属的流程实例；返回任务ID</summary>
        public static Guid SendTaskForSingle(Guid receiverId, Guid senderId, string subject, string body, string url, Guid processInstanceId)
        {
            return Insert(receiverId, senderId, subject, body, TaskType, url, processInstanceId);
        }

        /// <summary>以senderId的用户的名义给每个用户发消息</summary>
        public static void SendMessages(UserCollection users, Guid senderId, string subject, string body)
        {
            // Each user gets a separate INSERT and Send. If one throws part-way, the messages
            // already sent stay in place.
            foreach (User user in users)
            {
                SendMessageForSingle(user.ID, senderId, subject, body);
            }
        }
        #endregion

        /// <summary>用户的任务（status：0未处理，1已处理，其它为全部），新的在前</summary>
        public static DataTable GetTask(Guid userId, int status)
        {
            DataTable dt;
            // Uses the same status rule as StatusCondition, written inline. The aliases are
            // double-quoted so the result columns keep their mixed-case names instead of being
            // folded to lowercase.
            DbUtils.RunSelectCommand("SELECT ID, UrlPath, IsRead <> 0 AS \"IsRead\", IsDeal <> 0 AS \"IsDeal\", SenderName AS \"Name\", Subject, RecDate FROM MS_Message"
                + " WHERE RecieverID = @user AND MsgType = 1" + (status == 0 ? " AND IsDeal = 0" : status == 1 ? " AND IsDeal <> 0" : string.Empty)
                + " ORDER BY RecDate DESC",
                out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }

        /// <summary>按查询语句（消息中心的查询拼成的SQL）取任务</summary>
        public static DataTable GetTask(string sql)
        {
            DataTable dt;
            // Runs the given SQL unchanged on the default database, such as the text GetTaskQuery
            // returns.
            DbUtils.RunSelectCommand(sql, out dt);
            return dt;
        }
    }
}
