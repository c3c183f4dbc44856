/*
 * Web methods that let a client poll a user's new messages and tasks and mark one as handled, each
 * with session state enabled. HasNewMessageTask looks up the user from the authenticated identity
 * name and counts new items in the inbox and task folder. The other methods first get a database
 * connection string from GetConnectString, which matches the AccountNumber app setting against the
 * account list from LoginLib. Rows from Message.GetTask or Message.GetMessage are returned either
 * as XML with Root/Row elements or as a delimited string; in both forms each UrlPath is unescaped,
 * loses a leading '../' and is URL-encoded. SetMessageRead checks that the id is a GUID before it
 * calls Message.UpdateDealStatus.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
namespace HRWebUI.WebService
{
    /// <summary>
    /// MessageTaskService 的摘要说明。
    /// </summary>
    public class MessageTaskService : System.Web.Services.WebService
    {
        public MessageTaskService()
        {
            //CODEGEN: 该调用是 ASP.NET Web 服务设计器所必需的
            InitializeComponent();
        }

        #region 组件设计器生成的代码
        
        //Web 服务设计器所必需的
        private System.ComponentModel.IContainer components = null;
                
      
        #endregion


        private void InitializeComponent()
        {
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is never assigned in the code here, so in practice only the base Dispose
            // runs.
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The answer depends only on the caller's authenticated identity name, which is looked up
        /// through User.GetUser.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public bool HasNewMessageTask(string temp)
        {
            // The request must carry an authenticated identity, because its name is the key for
            // the user lookup.
            string k3AccountNumber = Context.User.Identity.Name;
            User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(k3AccountNumber);
            //查找新消息
        
            MessageFolder inbox;
            MessageFolder taskFolder;
            // Both collections come from the same user's personal folder: the inbox holds messages
            // and the task folder holds tasks.
            inbox = user.PersonalFolder.InBox;                    
            ICollection messageCollection = inbox.NewMessages;                  
            taskFolder = user.PersonalFolder.TaskFolder;                         
            ICollection taskCollection = taskFolder.NewMessages;
            //显示所有消息列表        
            int messageCount = messageCollection.Count;
            int taskCount = taskCollection.Count;
            // Returns true when the two folders together hold any new item, e.g. 0 messages and 2
            // tasks gives true.
            if (messageCount + taskCount > 0)
            {
                return true;
            }
            else
            {
                return false;
            }            
        }
        /// <summary>
        /// Returns &lt;Root&gt; with one &lt;Row&gt; per task, each row holding ID, UrlPath, Name,
        /// Subject and RecDate in that order. With no tasks, the result is the empty element
        /// "&lt;Root /&gt;".
        /// </summary>
        [WebMethod(EnableSession=true)]
        public string GetTaskReturnXml(string account)
        {           
            string returnValue = GetConnectString();
            // An empty string means the AccountNumber setting is missing or matches no account;
            // the method then throws an exception whose message gives a configuration hint, and no
            // query runs.
            if (returnValue == string.Empty)
            {
                System.Exception ex = new System.Exception("账套的编号错误，请通过账套管理工具获取账套编号，然后在Webconfig中配置！");
                throw ex;
            }
            System.Data.DataTable msg = Message.GetTask(account, 0, returnValue);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Root");
            doc.AppendChild(root);
            for (int i = 0; i < msg.Rows.Count; i++)
            {
                XmlElement rowElement = doc.CreateElement("Row");
                //任务Id
                XmlElement msgIdElement = doc.CreateElement("ID");
                msgIdElement.InnerText = msg.Rows[i]["ID"].ToString();
                rowElement.AppendChild(msgIdElement);

                //链接路径
                XmlElement urlPathElement = doc.CreateElement("UrlPath");
                // Turns the stored "&amp;" back into "&" and drops a leading "../", e.g.
                // "../a.aspx?x=1&amp;y=2" becomes "a.aspx?x=1&y=2". After encoding it reads
                // "a.aspx%3fx%3d1%26y%3d2".
                string tempUrlPath = msg.Rows[i]["UrlPath"].ToString().Replace("&amp;", "&");
                if (tempUrlPath.IndexOf("../") == 0)
                {
                    tempUrlPath = tempUrlPath.Substring(3, tempUrlPath.Length - 3);
                }
                // Encoding keeps the path's ?, = and & characters from being read as part of the
                // surrounding text; the client must decode it before use.
                urlPathElement.InnerText = Server.UrlEncode(tempUrlPath);
                rowElement.AppendChild(urlPathElement);
                //名称
                XmlElement nameElement = doc.CreateElement("Name");
                nameElement.InnerText = msg.Rows[i]["Name"].ToString();
                rowElement.AppendChild(nameElement);

                XmlElement subjectElement = doc.CreateElement("Subject");
                subjectElement.InnerText = msg.Rows[i]["Subject"].ToString();
                rowElement.AppendChild(subjectElement);

                //发送日期
                XmlElement recDateElement = doc.CreateElement("RecDate");
                recDateElement.InnerText = msg.Rows[i]["RecDate"].ToString();
                rowElement.AppendChild(recDateElement);

                root.AppendChild(rowElement);
            }

            return doc.OuterXml;
        }
        /// <summary>
        /// Returns the same task fields as GetTaskReturnXml as one flat string. Fields are joined
        /// by "~!~" and each row ends with "~#~", e.g. "id~!~path~!~name~!~subject~!~date~#~" for
        /// one row, and no rows give an empty string.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public string GetTaskReturnString(string account)
        {
            string returnValue = GetConnectString();
            if (returnValue == string.Empty)
            {
                System.Exception ex = new System.Exception("账套的编号错误，请通过账套管理工具获取账套编号，然后在Webconfig中配置！");
                throw ex;
            }
            System.Data.DataTable msg = Message.GetTask(account, 0, returnValue);
            // The content is built row by row with no XML at all, so the field text goes out
            // exactly as stored, apart from the UrlPath changes.
            StringBuilder xmlText = new StringBuilder("");   
            for (int i = 0; i < msg.Rows.Count; i++)
            {
                //Id
                xmlText.Append(msg.Rows[i]["ID"].ToString()+"~!~");
                //链接路径
                string tempUrlPath = msg.Rows[i]["UrlPath"].ToString().Replace("&amp;", "&");
                if (tempUrlPath.IndexOf("../") == 0)
                {
                    tempUrlPath = tempUrlPath.Substring(3, tempUrlPath.Length - 3);
                }
                xmlText.Append(Server.UrlEncode(tempUrlPath) + "~!~");

                //名称
                xmlText.Append(msg.Rows[i]["Name"].ToString()+"~!~");

                xmlText.Append(msg.Rows[i]["Subject"].ToString()+"~!~");

                //发送日期
                if (i < msg.Rows.Count)
                {
                    xmlText.Append(msg.Rows[i]["RecDate"].ToString()+"~#~");
                }
            }            
            return xmlText.ToString();
        }

        /// <summary>
        /// Same XML layout as GetTaskReturnXml, but the rows come from Message.GetMessage, and ID
        /// holds a message id.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public string GetMessageReturnXml(string account)
        {
            string returnValue = GetConnectString();
            if (returnValue == string.Empty)
            {
                System.Exception ex = new System.Exception("账套的编号错误，请通过账套管理工具获取账套编号，然后在Webconfig中配置！");
                throw ex;
            }
            System.Data.DataTable msg = Message.GetMessage(account, 0, returnValue);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Root");
            doc.AppendChild(root);
            for (int i = 0; i < msg.Rows.Count; i++)
            {
                XmlElement rowElement = doc.CreateElement("Row");
                //任务Id
                XmlElement msgIdElement = doc.CreateElement("ID");
                msgIdElement.InnerText = msg.Rows[i]["ID"].ToString();
                rowElement.AppendChild(msgIdElement);

                //链接路径
                XmlElement urlPathElement = doc.CreateElement("UrlPath");
                string tempUrlPath = msg.Rows[i]["UrlPath"].ToString().Replace("&amp;", "&");
                if (tempUrlPath.IndexOf("../") == 0)
                {
                    tempUrlPath = tempUrlPath.Substring(3, tempUrlPath.Length - 3);
                }
                urlPathElement.InnerText = Server.UrlEncode(tempUrlPath);
                rowElement.AppendChild(urlPathElement);
                //名称
                XmlElement nameElement = doc.CreateElement("Name");
                nameElement.InnerText = msg.Rows[i]["Name"].ToString();
                rowElement.AppendChild(nameElement);

                XmlElement subjectElement = doc.CreateElement("Subject");
                subjectElement.InnerText = msg.Rows[i]["Subject"].ToString();
                rowElement.AppendChild(subjectElement);

                //发送日期
                XmlElement recDateElement = doc.CreateElement("RecDate");
                recDateElement.InnerText = msg.Rows[i]["RecDate"].ToString();
                rowElement.AppendChild(recDateElement);

                root.AppendChild(rowElement);
            }

            return doc.OuterXml;
        }
        /// <summary>
        /// The string form of the message list, using the same "~!~" field and "~#~" row delimiters
        /// as GetTaskReturnString.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public string GetMessageReturnString(string account)
        {
            string returnValue = GetConnectString();
            if (returnValue == string.Empty)
            {
                System.Exception ex = new System.Exception("账套的编号错误，请通过账套管理工具获取账套编号，然后在Webconfig中配置！");
                throw ex;
            }
            System.Data.DataTable msg = Message.GetMessage(account, 0, returnValue);
            StringBuilder xmlText = new StringBuilder("");   
            for (int i = 0; i < msg.Rows.Count; i++)
            {
                //Id
                xmlText.Append(msg.Rows[i]["ID"].ToString()+"~!~");
                //链接路径
                string tempUrlPath = msg.Rows[i]["UrlPath"].ToString().Replace("&amp;", "&");
                if (tempUrlPath.IndexOf("../") == 0)
                {
                    tempUrlPath = tempUrlPath.Substring(3, tempUrlPath.Length - 3);
                }
                xmlText.Append(Server.UrlEncode(tempUrlPath)+"~!~");

                //名称
                xmlText.Append(msg.Rows[i]["Name"].ToString()+"~!~");

                xmlText.Append(msg.Rows[i]["Subject"].ToString()+"~!~");

                //发送日期
                if (i < msg.Rows.Count)
                {
                    xmlText.Append(msg.Rows[i]["RecDate"].ToString()+"~#~");
                }
            }
            return xmlText.ToString();
        }

        /// <summary>
        /// Checks run in this order: configuration, empty id, then GUID format. Only after all
        /// three pass is the deal status updated.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public void SetMessageRead(string msgId)
        {
            string returnValue = GetConnectString();
            if (returnValue == string.Empty)
            {
                System.Exception ex = new System.Exception("账套的编号错误，请通过账套管理工具获取账套编号，然后在Webconfig中配置！");
                throw ex;
            }
            // A null msgId passes this check, then fails in the Guid constructor below and is
            // reported as an invalid task ID.
            if (msgId == "")
            {
                System.Exception ex = new System.Exception("任务ID不能为空值！");
                throw ex;
            }
            // Any parse failure is replaced with a "task ID is wrong" exception, so callers never
            // see the original format error.
            System.Guid id;
            try
            {
                id = new Guid(msgId);
            }
            catch
            {
                System.Exception ex = new System.Exception("任务ID错误，请重新检查！");
                throw ex;
            }
            Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message.UpdateDealStatus(id, returnValue);
        }
   
        /// <summary>
        /// Returns the ConnectString of the first account whose Number exactly matches the
        /// AccountNumber app setting, or an empty string when the setting is missing or empty or no
        /// account matches.
        /// </summary>
        private string GetConnectString()
        {
            string connectionStr = string.Empty;
            string number = System.Configuration.ConfigurationSettings.AppSettings["AccountNumber"];
            if (number == string.Empty || number == null)
                return string.Empty;
            LoginLib login = new LoginLib();
            // The account list is fetched again on every call; nothing is cached between requests.
            AccountCollection accs = login.GetAccts("", "");

            // The comparison is ordinal and case-sensitive, and the loop stops at the first match.
            foreach (Account acc in accs)
            {
                if (number == acc.Number)
                {
                    connectionStr = acc.ConnectString;
                    break;
                }
            }
            return connectionStr;
        }

    }
}
