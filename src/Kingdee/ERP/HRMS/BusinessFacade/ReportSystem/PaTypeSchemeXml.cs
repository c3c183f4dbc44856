/*
 * Supports pay type schemes in two ways: it tells whether HR_PaTypeScheme still refers to a
 * scheme, and it turns the condition posted from the condition page into an SQL condition.
 * GetSQLParsed reads the current HTTP request, so it works only inside a web request.
 */
using System;
using System.Web;
using System.Xml;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 薪酬（工资）类别方案（报表类型PaTypeScheme）：工资类别按方案选定其职员（表HR_PaTypeScheme）；
    /// 保存方案时一并保存由条件解析出的SQL
    /// </summary>
    public class PaTypeSchemeXml
    {
        /// <summary>方案能否删除：没有工资类别使用它时才能删除</summary>
        public bool IsAllowDelScheme(Guid schemeId)
        {
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_PaTypeScheme WHERE SchemeID = @id",
                DbUtils.MakeGuidInParam("id", schemeId))) == 0;
        }

        /// <summary>由条件页提交的条件（hdWhere）解析出的SQL条件</summary>
        public string GetSQLParsed()
        {
            // A missing hdWhere field becomes an empty string before URL decoding.
            string where = HttpUtility.UrlDecode(HttpContext.Current.Request.Form["hdWhere"] ?? string.Empty);
            // Only the condition argument is filled, and the other scheme parts are passed empty.
            XmlDocument content = SchemaFactory.Instance.CreateSchemaContent("", "", where, "", "", "", "", "");
            return SchemaConvert.GetSqlWhere(content);
        }
    }
}
