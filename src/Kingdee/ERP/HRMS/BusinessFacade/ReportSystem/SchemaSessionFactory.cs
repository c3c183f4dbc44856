/*
 * Stores and reads SchemaSession objects in the current ASP.NET session under keys built from the
 * report type, through one shared instance. Every call needs HttpContext.Current with a session.
 */
using System.Web;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 会话中正在运行的报表方案：按报表类型（不区分大小写）保存与读取
    /// </summary>
    public class SchemaSessionFactory
    {
        private static readonly SchemaSessionFactory instance = new SchemaSessionFactory();

        private SchemaSessionFactory()
        {
        }

        public static SchemaSessionFactory Instance
        {
            get { return instance; }
        }

        private static string Key(string reportType)
        {
            // Lower-casing makes keys case-insensitive, and null maps to the same key as an empty
            // type. For example, Salary and SALARY both give SchemaSession_salary.
            return "SchemaSession_" + (reportType ?? string.Empty).ToLower();
        }

        public void SaveSchemaSession(string reportType, SchemaSession schemaSession)
        {
            HttpContext.Current.Session[Key(reportType)] = schemaSession;
            // 条件页提交后转到的报表页不带报表类型（Type）时，按空类型读到刚提交的方案
            HttpContext.Current.Session[Key(null)] = schemaSession;
        }

        /// <summary>报表的方案，没有时为null</summary>
        public SchemaSession GetSchemaSession(string reportType)
        {
            // The as cast gives null both for a missing key and for a value of another type.
            return HttpContext.Current.Session[Key(reportType)] as SchemaSession;
        }

        /// <summary>报表的方案内容，没有时为null</summary>
        public XmlDocument GetSchemaContentFromSession(string reportType)
        {
            SchemaSession schemaSession = GetSchemaSession(reportType);
            return schemaSession == null ? null : schemaSession.SchemaContent;
        }
    }
}
