// Stand-in for the host platform's message plug-in (Kingdee.K3.CRM.OPP.PlugIn.MessagesPlugIn, its own
// assembly, which the message centre loads from the site's bin folder): lists the messages
// (MS_Message, MsgType 0) of the users bound to a host user (HRMS_Users.K3UserID) from the database
// of the logged-in account set (session "ConnectionString", else the system connection "hr").
using System.Configuration;
using System.Data;
using System.Web;
using Npgsql;

namespace Kingdee.K3.CRM.OPP.PlugIn
{
    public class MessagesPlugIn
    {
        /// <summary>
        /// The host user's messages, newest first; readStatus 0 unread, 1 read, any other all.
        /// Columns: ID, IsRead, Important, Name (sender), Subject, RecDate.
        /// </summary>
        public DataTable GetK3MessageList(int k3UserId, int readStatus)
        {
            string sql = "SELECT m.ID, m.IsRead <> 0 AS IsRead, m.Important, m.SenderName AS Name, m.Subject, m.RecDate"
                + " FROM MS_Message m JOIN HRMS_Users u ON u.ID = m.RecieverID WHERE u.K3UserID = @user AND m.MsgType = 0";
            if (readStatus == 0)
            {
                sql += " AND m.IsRead = 0";
            }
            else if (readStatus == 1)
            {
                sql += " AND m.IsRead <> 0";
            }
            HttpContext context = HttpContext.Current;
            string connString = context != null && context.Session != null ? context.Session["ConnectionString"] as string : null;
            DataTable table = new DataTable();
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(sql + " ORDER BY m.RecDate DESC",
                string.IsNullOrEmpty(connString) ? ConfigurationManager.ConnectionStrings["hr"].ConnectionString : connString))
            {
                adapter.SelectCommand.Parameters.AddWithValue("user", k3UserId);
                adapter.Fill(table);
            }
            return table;
        }
    }
}
