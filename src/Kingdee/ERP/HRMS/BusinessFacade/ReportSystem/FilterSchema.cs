using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表的过滤方案（表HRMS_FilterSchema：方案属于一个用户OwnerID，用于一种报表ReportName）
    /// </summary>
    public class FilterSchema
    {
        /// <summary>方案能否由该用户删除：只有方案的所有者能删除</summary>
        public static bool CanBeDelete(string schemaId, string userId)
        {
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HRMS_FilterSchema WHERE ID = @id AND OwnerID = @owner",
                DbUtils.MakeGuidInParam("id", new Guid(schemaId)), DbUtils.MakeGuidInParam("owner", new Guid(userId)))) > 0;
        }

        /// <summary>设置用户在该报表上的方案的类别（是否在员工自助中直接出现）</summary>
        public static void SetPersonalSchemeType(Guid schemaId, Guid userId, string reportName, FilterSchemeType schemeType)
        {
            DbUtils.RunCommand("UPDATE HRMS_FilterSchema SET SchemeType = @type WHERE ID = @id AND OwnerID = @owner AND ReportName = @report",
                DbUtils.MakeIntInParam("type", (int)schemeType), DbUtils.MakeGuidInParam("id", schemaId),
                DbUtils.MakeGuidInParam("owner", userId), DbUtils.MakeVarCharInParam("report", reportName, 100));
        }

        private System.Xml.XmlDocument content;

        /// <summary>按ID取方案；方案不存在时抛出ArgumentException</summary>
        public FilterSchema(Guid id)
        {
            System.Data.DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name, ReportName, OwnerID, Content, Conditions, ConditionsXML FROM HRMS_FilterSchema WHERE ID = @id",
                out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException(Kingdee.ERP.HRMS.Common.HRResource.GetResource("方案不存在！", "") + id);
            }
            System.Data.DataRow row = dt.Rows[0];
            ID = id;
            Name = DbUtils.GetStringValue(row["Name"]);
            ReportName = DbUtils.GetStringValue(row["ReportName"]);
            OwnerID = DbUtils.GetGuidValue(row["OwnerID"]);
            ContentXml = DbUtils.GetStringValue(row["Content"]);
            Conditions = DbUtils.GetStringValue(row["Conditions"]);
            ConditionsXML = DbUtils.GetStringValue(row["ConditionsXML"]);
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>方案用于的报表（F7收藏夹为其分类键）</summary>
        public string ReportName { get; private set; }

        public Guid OwnerID { get; private set; }

        private string ContentXml { get; set; }

        /// <summary>方案内容（格式见SchemaFactory）</summary>
        public System.Xml.XmlDocument Content
        {
            get
            {
                if (content == null)
                {
                    content = new System.Xml.XmlDocument();
                    content.XmlResolver = null;
                    content.LoadXml(ContentXml);
                }
                return content;
            }
        }

        /// <summary>条件字段（以“~”分开的“序号,表,字段”）</summary>
        public string Conditions { get; private set; }

        /// <summary>条件字段的定义（Variable的XML片段）</summary>
        public string ConditionsXML { get; private set; }

        /// <summary>
        /// 保存新方案：所有者、名称、所用于的报表、内容与条件（条件字段、其定义、其文字）。
        /// 三个开关调用处都给false，不入库。
        /// </summary>
        public static void CreateSchema(Guid id, Guid ownerId, string name, string reportName, bool reserved1, bool reserved2, bool reserved3,
            string contentXml, string conditions, string conditionsXml, string conditionsText)
        {
            DbUtils.RunCommand("INSERT INTO HRMS_FilterSchema (ID, OwnerID, Name, ReportName, Content, Conditions, ConditionsXML, ConditionsText)"
                + " VALUES (@id, @owner, @name, @report, @content, @conditions, @xml, @text)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("owner", ownerId), DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 200),
                DbUtils.MakeVarCharInParam("report", reportName ?? string.Empty, 100), DbUtils.MakeNVarCharInParam("content", contentXml ?? string.Empty, int.MaxValue),
                DbUtils.MakeNVarCharInParam("conditions", conditions ?? string.Empty, int.MaxValue), DbUtils.MakeNVarCharInParam("xml", conditionsXml ?? string.Empty, int.MaxValue),
                DbUtils.MakeNVarCharInParam("text", conditionsText ?? string.Empty, int.MaxValue));
        }

        /// <summary>修改方案的名称、内容与条件（开关同CreateSchema，不入库）</summary>
        public static void UpdateSchema(Guid id, string name, bool reserved1, bool reserved2, bool reserved3,
            string contentXml, string conditions, string conditionsXml, string conditionsText)
        {
            DbUtils.RunCommand("UPDATE HRMS_FilterSchema SET Name = @name, Content = @content, Conditions = @conditions, ConditionsXML = @xml, ConditionsText = @text WHERE ID = @id",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 200),
                DbUtils.MakeNVarCharInParam("content", contentXml ?? string.Empty, int.MaxValue),
                DbUtils.MakeNVarCharInParam("conditions", conditions ?? string.Empty, int.MaxValue), DbUtils.MakeNVarCharInParam("xml", conditionsXml ?? string.Empty, int.MaxValue),
                DbUtils.MakeNVarCharInParam("text", conditionsText ?? string.Empty, int.MaxValue));
        }
    }
}
