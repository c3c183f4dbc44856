using System;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表方案（表HR_RPT_Schema）：某报表（查询）类型的保存条件。Content为方案内容（Schema XML，
    /// 见SchemaFactory），ConditionsXML、SortsXML、ProjectsXML为条件编辑器的条件、排序、显示项目。
    /// （与报表方案的issue 10同一个类：这里只有预警规则的条件所用的成员。）
    /// </summary>
    [Serializable]
    public class FilterSchema : ISchema
    {
        private const string SelectSql = "SELECT s.ID, s.Name, s.ReportName, s.OwnerID, s.Content, s.ConditionsXML, s.SortsXML, s.ProjectsXML FROM HR_RPT_Schema s ";

        private string conditionsXML;
        private string content;

        /// <summary>按ID取方案；没有该方案时抛出异常</summary>
        public FilterSchema(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE s.ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new Exception("the schema " + id + " does not exist");
            }
            Fill(dt.Rows[0]);
        }

        private void Fill(DataRow row)
        {
            Id = DbUtils.GetGuidValue(row["ID"]);
            Name = DbUtils.GetStringValue(row["Name"]);
            ReportName = DbUtils.GetStringValue(row["ReportName"]);
            OwnerID = DbUtils.GetGuidValue(row["OwnerID"]);
            content = DbUtils.GetStringValue(row["Content"]);
            conditionsXML = DbUtils.GetStringValue(row["ConditionsXML"]);
        }

        #region 属性
        public Guid Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>报表（查询）类型</summary>
        public string ReportName { get; private set; }

        /// <summary>维护者（用户ID）</summary>
        public Guid OwnerID { get; private set; }

        /// <summary>方案内容（Schema XML）</summary>
        public XmlDocument Content
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(content.Length == 0 ? "<Schema/>" : content);
                return doc;
            }
        }

        public string ConditionsXML
        {
            get { return conditionsXML; }
        }
        #endregion

        #region 新建、修改、删除
        /// <summary>
        /// 新建方案。isDefault、isStraightShow、isSystem给出方案类型（都为false时为普通方案，这里的调用都建普通方案）；
        /// conditions、sorts、projects为条件编辑器的条件、排序、显示项目
        /// </summary>
        public static void CreateSchema(Guid id, Guid userId, string name, string reportName, bool isDefault, bool isStraightShow, bool isSystem,
            string content, string conditions, string sorts, string projects)
        {
            DbUtils.RunCommand("INSERT INTO HR_RPT_Schema (ID, Name, ReportName, OwnerID, Content, ConditionsXML, SortsXML, ProjectsXML)"
                + " VALUES (@id, @name, @report, @owner, @content, @c, @s, @p)",
                DbUtils.MakeGuidInParam("id", id),
                DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 200),
                DbUtils.MakeNVarCharInParam("report", reportName ?? string.Empty, 100),
                DbUtils.MakeGuidInParam("owner", userId),
                DbUtils.MakeNVarCharInParam("content", content, 0),
                DbUtils.MakeNVarCharInParam("c", conditions, 0),
                DbUtils.MakeNVarCharInParam("s", sorts, 0),
                DbUtils.MakeNVarCharInParam("p", projects, 0));
        }

        /// <summary>修改方案（方案类型不变）</summary>
        public static void UpdateSchema(Guid id, string name, bool isDefault, bool isStraightShow, bool isSystem,
            string content, string conditions, string sorts, string projects)
        {
            DbUtils.RunCommand("UPDATE HR_RPT_Schema SET Name = @name, Content = @content, ConditionsXML = @c, SortsXML = @s, ProjectsXML = @p WHERE ID = @id",
                DbUtils.MakeGuidInParam("id", id),
                DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 200),
                DbUtils.MakeNVarCharInParam("content", content, 0),
                DbUtils.MakeNVarCharInParam("c", conditions, 0),
                DbUtils.MakeNVarCharInParam("s", sorts, 0),
                DbUtils.MakeNVarCharInParam("p", projects, 0));
        }

        /// <summary>删除方案</summary>
        public static void Drop(Guid id)
        {
            DbUtils.RunCommand("DELETE FROM HR_RPT_Schema WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }
        #endregion
    }
}
