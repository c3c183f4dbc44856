/*
 * Serializable per-report holder for a schema document and the SQL pieces derived from it, kept in
 * the web session by SchemaSessionFactory. The constructor sets every SQL string to empty, while
 * SchemaContent starts as null.
 */
using System;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 正在运行的报表的方案：方案内容与由它得出的SQL各部分（没有时为空串）
    /// </summary>
    [Serializable]
    public class SchemaSession
    {
        public SchemaSession()
        {
            SqlSelect = string.Empty;
            SqlWhere = string.Empty;
            SqlOrder = string.Empty;
            SqlWhereAdvance = string.Empty;
            SqlStatistic = string.Empty;
        }

        public XmlDocument SchemaContent { get; set; }

        public string SqlSelect { get; set; }

        public string SqlWhere { get; set; }

        public string SqlOrder { get; set; }

        /// <summary>高级条件</summary>
        public string SqlWhereAdvance { get; set; }

        /// <summary>统计方式</summary>
        public string SqlStatistic { get; set; }
    }
}
