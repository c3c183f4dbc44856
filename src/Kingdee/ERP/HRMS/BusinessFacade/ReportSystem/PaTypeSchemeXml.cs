using System.Web;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 薪酬类别方案（报表类型PaTypeScheme）：保存方案时一并保存由条件解析出的SQL
    /// </summary>
    public class PaTypeSchemeXml
    {
        /// <summary>由条件页提交的条件（hdWhere）解析出的SQL条件</summary>
        public string GetSQLParsed()
        {
            string where = HttpUtility.UrlDecode(HttpContext.Current.Request.Form["hdWhere"] ?? string.Empty);
            XmlDocument content = SchemaFactory.Instance.CreateSchemaContent("", "", where, "", "", "", "", "");
            return SchemaConvert.GetSqlWhere(content);
        }
    }
}
