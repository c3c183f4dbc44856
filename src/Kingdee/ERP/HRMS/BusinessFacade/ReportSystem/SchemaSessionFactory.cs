using System.Web;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 按报表类别（不分大小写）把报表当前使用的方案存于会话
    /// </summary>
    public class SchemaSessionFactory
    {
        public static readonly SchemaSessionFactory Instance = new SchemaSessionFactory();

        /// <summary>会话中存放某报表方案的键</summary>
        private static string SessionKey(string reportType)
        {
            return "SchemaSession_" + (reportType ?? string.Empty).ToLower();
        }

        public void SaveSchemaSession(string reportType, SchemaSession schemaSession)
        {
            HttpContext.Current.Session[SessionKey(reportType)] = schemaSession;
        }
    }
}
