using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表当前使用的方案：方案内容及由它得出的SQL各部分，经SchemaSessionFactory存于会话
    /// </summary>
    public class SchemaSession
    {
        public XmlDocument SchemaContent { get; set; }

        public string SqlSelect { get; set; }

        public string SqlWhere { get; set; }

        public string SqlOrder { get; set; }

        public string SqlWhereAdvance { get; set; }

        public string SqlStatistic { get; set; }
    }
}
