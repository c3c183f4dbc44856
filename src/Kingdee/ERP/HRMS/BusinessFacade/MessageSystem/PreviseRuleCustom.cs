using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 自定义预警规则（表HR_MS_PreviseRuleCustom，属于预警规则RuleID）：信息表（TableID）的预警值字段（FieldID）为日期
    /// （DataType 1：日期在预警的时间段中）或数值（DataType 0：与预警值FieldValue按linkType比较，提前量为规则的AheadOfNum，
    /// 超过预警值规则的Range以上的不再预警，Range为0时不限）。关联字段（RelationFieldID，RelationType 1职员ID 2职位ID 3组织单元ID，
    /// 0无关联）把行与职员相连，按职员范围与条件方案筛选。消息中列出显示字段（ProjectXml：root/item的tableid与fieldid，
    /// tableid为v_report_relation的是职员的代码、姓名、组织单元、职位、组织单元全称，其它为信息表的字段ID）。
    /// 消息发给规则的接收人和收件对象（PresiveCustomOwner）。ItemNumber为所属的自定义预警类别的代码。
    /// </summary>
    public class PreviseRuleCustom
    {
        private static readonly Regex Identifier = new Regex(@"^\w+$");

        private const string SelectSql = "SELECT ID, RuleID, ItemNumber, DataType, RelationType, TableID, FieldID, RelationFieldID, linkType, FieldValue, ProjectXml"
            + " FROM HR_MS_PreviseRuleCustom ";

        public PreviseRuleCustom()
        {
            linkType = string.Empty;
            FieldValue = string.Empty;
            ProjectXml = string.Empty;
            ItemNumber = string.Empty;
        }

        /// <summary>按预警规则的ID取自定义预警规则；没有时抛出异常</summary>
        public PreviseRuleCustom(Guid ruleId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE RuleID = @rule", out dt, DbUtils.MakeGuidInParam("rule", ruleId));
            if (dt.Rows.Count == 0)
            {
                throw new Exception("自定义预警规则不存在：" + ruleId);
            }
            DataRow row = dt.Rows[0];
            ID = DbUtils.GetGuidValue(row["ID"]);
            RuleID = DbUtils.GetGuidValue(row["RuleID"]);
            ItemNumber = DbUtils.GetStringValue(row["ItemNumber"]);
            DataType = DbUtils.GetIntValue(row["DataType"]);
            RelationType = DbUtils.GetIntValue(row["RelationType"]);
            TableID = DbUtils.GetGuidValue(row["TableID"]);
            FieldID = DbUtils.GetGuidValue(row["FieldID"]);
            RelationFieldID = DbUtils.GetGuidValue(row["RelationFieldID"]);
            linkType = DbUtils.GetStringValue(row["linkType"]);
            FieldValue = DbUtils.GetStringValue(row["FieldValue"]);
            ProjectXml = DbUtils.GetStringValue(row["ProjectXml"]);
        }

        #region 属性
        public Guid ID { get; set; }

        /// <summary>所属的预警规则</summary>
        public Guid RuleID { get; private set; }

        /// <summary>所属的自定义预警类别的代码</summary>
        public string ItemNumber { get; private set; }

        /// <summary>0数值预警，1日期预警</summary>
        public int DataType { get; set; }

        /// <summary>关联：0无，1职员ID，2职位ID，3组织单元ID</summary>
        public int RelationType { get; set; }

        public Guid TableID { get; set; }

        /// <summary>预警值字段</summary>
        public Guid FieldID { get; set; }

        /// <summary>关联字段</summary>
        public Guid RelationFieldID { get; set; }

        /// <summary>数值预警的比较：&lt;=、&gt;=、&lt;、&gt;</summary>
        public string linkType { get; set; }

        /// <summary>数值预警的预警值</summary>
        public string FieldValue { get; set; }

        /// <summary>显示字段</summary>
        public string ProjectXml { get; set; }
        #endregion

        /// <summary>预警规则的自定义预警规则；没有时抛出异常</summary>
        public static PreviseRuleCustom GetRuleCustomByRuleID(Guid ruleId)
        {
            return new PreviseRuleCustom(ruleId);
        }

        /// <summary>
        /// 信息表的字段（供选择预警值、关联和显示字段）：Root/Item，子元素依次为字段ID、名称、数据类型、是否有引用（1有 0无）；
        /// 字段EM_ID的Item有属性type="1"（以职员ID作关联）。categoryId为选择信息表时所在的分类，字段不按它筛选
        /// </summary>
        public string InitFields(Guid tableId, Guid categoryId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name, sys_field_name_, DataType, RefFieldID FROM HRMS_Fields WHERE TableID = @table ORDER BY Sequence_, Name",
                out dt, DbUtils.MakeGuidInParam("table", tableId));
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Root");
            doc.AppendChild(root);
            foreach (DataRow row in dt.Rows)
            {
                XmlElement item = doc.CreateElement("Item");
                if (string.Equals(DbUtils.GetStringValue(row["sys_field_name_"]), "EM_ID", StringComparison.OrdinalIgnoreCase))
                {
                    item.SetAttribute("type", "1");
                }
                AddChild(item, "ID", DbUtils.GetGuidValue(row["ID"]).ToString());
                AddChild(item, "Name", DbUtils.GetStringValue(row["Name"]));
                AddChild(item, "DataType", DbUtils.GetStringValue(row["DataType"]));
                AddChild(item, "IsRef", row["RefFieldID"] == DBNull.Value ? "0" : "1");
                root.AppendChild(item);
            }
            return doc.OuterXml;
        }

        private static void AddChild(XmlElement item, string name, string text)
        {
            XmlElement child = item.OwnerDocument.CreateElement(name);
            child.InnerText = text;
            item.AppendChild(child);
        }

        /// <summary>流程功能项所指的关联是否还在：信息表中有该字段（relationType为字段的种类时，1预警值字段 2关联字段 其它任一字段）</summary>
        public bool CheckRelation(Guid tableId, Guid fieldId, int relationType)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HRMS_Fields WHERE TableID = @table AND ID = @field",
                DbUtils.MakeGuidInParam("table", tableId), DbUtils.MakeGuidInParam("field", fieldId))) > 0;
        }

        /// <summary>
        /// 在一个事务中保存预警规则（新建时为自定义预警项目中的新规则）与本自定义预警规则；mode为规则的来源（KD01为网页）
        /// </summary>
        public void SaveWithTrans(Guid projectId, string name, string comment, string unitIds, string recipientIds, bool isSendParty, decimal aheadOfNum,
            int statisticFrequency, DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody, Guid schemaId, Guid senderId,
            int aheadPreviseUnit, int freqPreviseUnit, decimal range, int rangePreviseUnit, string mode, string itemNumber)
        {
            if (DataType == 0)
            {
                decimal value;
                if (!decimal.TryParse(FieldValue, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
                {
                    throw new Exception("预警值不是数值：" + FieldValue);
                }
            }
            new RunInTransaction().Run(delegate()
            {
                PreviseRule rule;
                if (RuleID == Guid.Empty)
                {
                    rule = PreviseRule.New(projectId, schemaId);
                    RuleID = rule.ID;
                }
                else
                {
                    rule = PreviseRule.GetPreviseRule(RuleID);
                    rule.SchemaID = schemaId;
                }
                rule.Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                    aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
                rule.Save(unitIds, recipientIds, string.Empty, null);
                ItemNumber = itemNumber ?? string.Empty;
                DbUtils.RunCommand("INSERT INTO HR_MS_PreviseRuleCustom (ID, RuleID, ItemNumber, DataType, RelationType, TableID, FieldID, RelationFieldID, linkType,"
                    + " FieldValue, ProjectXml, Mode) VALUES (@id, @rule, @number, @type, @relation, NULLIF(@table, @empty), NULLIF(@field, @empty), NULLIF(@relField, @empty),"
                    + " @link, @value, @project, @mode) ON CONFLICT (ID) DO UPDATE SET ItemNumber = @number, DataType = @type, RelationType = @relation,"
                    + " TableID = NULLIF(@table, @empty), FieldID = NULLIF(@field, @empty), RelationFieldID = NULLIF(@relField, @empty), linkType = @link,"
                    + " FieldValue = @value, ProjectXml = @project, Mode = @mode",
                    DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeGuidInParam("rule", RuleID), DbUtils.MakeNVarCharInParam("number", ItemNumber, 80),
                    DbUtils.MakeIntInParam("type", DataType), DbUtils.MakeIntInParam("relation", RelationType), DbUtils.MakeGuidInParam("table", TableID),
                    DbUtils.MakeGuidInParam("field", FieldID), DbUtils.MakeGuidInParam("relField", RelationFieldID),
                    DbUtils.MakeVarCharInParam("link", linkType ?? string.Empty, 10), DbUtils.MakeNVarCharInParam("value", FieldValue ?? string.Empty, 100),
                    DbUtils.MakeNVarCharInParam("project", ProjectXml ?? string.Empty, 0), DbUtils.MakeVarCharInParam("mode", mode ?? string.Empty, 20),
                    DbUtils.MakeGuidInParam("empty", Guid.Empty));
            });
        }

        /// <summary>删除本自定义预警规则及其预警规则、收件对象</summary>
        public void Delete()
        {
            PreviseRule.GetPreviseRule(RuleID).Delete();
        }

        #region 执行
        private static string SysName(string table, string nameColumn, Guid id)
        {
            string name = DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT " + nameColumn + " FROM " + table + " WHERE ID = @id", DbUtils.MakeGuidInParam("id", id)));
            if (!Identifier.IsMatch(name))
            {
                throw new Exception("信息表或字段不存在：" + id);
            }
            return name;
        }

        /// <summary>执行：查出到期的行，发消息给接收人、收件对象（及当事人）；返回到期的行数</summary>
        internal int Run(PreviseRule rule, DateTime now)
        {
            DateTime today = now.Date;
            string table = SysName("HRMS_Tables", "sys_table_name", TableID);
            string field = "t." + SysName("HRMS_Fields", "sys_field_name_", FieldID);
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            StringBuilder where = new StringBuilder(" WHERE ");
            if (DataType == 1)
            {
                where.Append(field).Append(" BETWEEN @from AND @to");
                parameters.Add(DbUtils.MakeDateTimeInParam("from", PreviseRule.Shift(today, -rule.Range, rule.RangePreviseUnit)));
                parameters.Add(DbUtils.MakeDateTimeInParam("to", PreviseRule.Shift(today, rule.AheadOfNum, rule.AheadPreviseUnit)));
            }
            else
            {
                decimal value = decimal.Parse(FieldValue, NumberStyles.Number, CultureInfo.InvariantCulture);
                bool below = linkType.StartsWith("<");
                string compare = linkType == "<=" || linkType == ">=" || linkType == "<" || linkType == ">" ? linkType : "<=";
                where.Append(field).Append(" ").Append(compare).Append(" @limit");
                parameters.Add(DbUtils.MakeDecimalInParam("limit", below ? value + rule.AheadOfNum : value - rule.AheadOfNum));
                if (rule.Range > 0)
                {
                    where.Append(" AND ").Append(field).Append(below ? " >= @bound" : " <= @bound");
                    parameters.Add(DbUtils.MakeDecimalInParam("bound", below ? value - rule.Range : value + rule.Range));
                }
            }
            string join = string.Empty;
            if (RelationType >= 1 && RelationType <= 3)
            {
                string[] keys = { "EM_ID", "PositionID", "UnitID" };
                join = " JOIN v_report_relation ON v_report_relation." + keys[RelationType - 1] + " = t." + SysName("HRMS_Fields", "sys_field_name_", RelationFieldID);
                where.Append(rule.EmployeeScope(parameters));
            }

            // 显示字段
            List<string> columns = new List<string>();
            List<string> headers = new List<string>();
            XmlDocument project = new XmlDocument();
            project.XmlResolver = null;
            project.LoadXml(ProjectXml.Trim().Length == 0 ? "<root/>" : ProjectXml);
            string[] fixedFields = { "empcode", "employeename", "unitname", "positionname", "unitfullname" };
            string[] fixedHeaders = { "职员代码", "姓名", "组织单元", "职位", "组织单元全称" };
            foreach (XmlNode item in project.SelectNodes("//root/item"))
            {
                string tableId = item.SelectSingleNode("tableid") == null ? "" : item.SelectSingleNode("tableid").InnerText;
                string fieldId = item.SelectSingleNode("fieldid") == null ? "" : item.SelectSingleNode("fieldid").InnerText;
                int fixedIndex = Array.IndexOf(fixedFields, fieldId);
                if (tableId == "v_report_relation")
                {
                    if (fixedIndex >= 0 && join.Length > 0)
                    {
                        columns.Add("v_report_relation." + fieldId);
                        headers.Add(fixedHeaders[fixedIndex]);
                    }
                    continue;
                }
                Guid id;
                try
                {
                    id = new Guid(fieldId);
                }
                catch (FormatException)
                {
                    continue;
                }
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT Name, sys_field_name_ FROM HRMS_Fields WHERE ID = @id AND TableID = @table", out dt,
                    DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("table", TableID));
                if (dt.Rows.Count > 0 && Identifier.IsMatch(DbUtils.GetStringValue(dt.Rows[0]["sys_field_name_"])))
                {
                    columns.Add("t." + dt.Rows[0]["sys_field_name_"]);
                    headers.Add(DbUtils.GetStringValue(dt.Rows[0]["Name"]));
                }
            }
            columns.Add(field);
            headers.Add(DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Name FROM HRMS_Fields WHERE ID = @id", DbUtils.MakeGuidInParam("id", FieldID))));

            StringBuilder sql = new StringBuilder("SELECT ");
            for (int i = 0; i < columns.Count; i++)
            {
                sql.Append(columns[i]).Append(" AS c").Append(i).Append(", ");
            }
            sql.Append(join.Length > 0 ? "v_report_relation.EM_ID, v_report_relation.employeename, v_report_relation.englishname" : "NULL::uuid AS EM_ID");
            sql.Append(" FROM ").Append(table).Append(" t").Append(join).Append(where).Append(" ORDER BY ").Append(field);
            DataTable rows;
            DbUtils.RunSelectCommand(sql.ToString(), out rows, parameters.ToArray());
            if (rows.Rows.Count == 0)
            {
                return 0;
            }

            StringBuilder body = new StringBuilder();
            body.Append(HttpUtility.HtmlEncode(rule.Comment));
            body.Append("<table class='solidborder reportTable'><tr class='TableTitle'>");
            foreach (string header in headers)
            {
                body.Append("<td>").Append(HttpUtility.HtmlEncode(header)).Append("</td>");
            }
            body.Append("</tr>");
            foreach (DataRow row in rows.Rows)
            {
                body.Append("<tr class='DataRow'>");
                for (int i = 0; i < columns.Count; i++)
                {
                    object value = row["c" + i];
                    body.Append("<td>").Append(HttpUtility.HtmlEncode(value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd") : DbUtils.GetStringValue(value)))
                        .Append("</td>");
                }
                body.Append("</tr>");
            }
            body.Append("</table>");

            UserCollection recipients = rule.Recipients;
            DataTable owners;
            DbUtils.RunSelectCommand("SELECT u.ID FROM HRMS_Users u WHERE u.FEmpID IS NOT NULL AND EXISTS (SELECT 1 FROM HR_MS_PresiveCustomOwner o"
                + " WHERE o.CustomRuleID = @rule AND (" + string.Format(PresiveCustomOwner.MemberCondition, "u.FEmpID") + "))", out owners,
                DbUtils.MakeGuidInParam("rule", ID));
            foreach (DataRow row in owners.Rows)
            {
                recipients.Add(User.GetUser(DbUtils.GetGuidValue(row["ID"])));
            }
            rule.SendToRecipients(recipients, body.ToString());
            if (rule.IsSendParty && join.Length > 0)
            {
                rule.SendToParties(rows);
            }
            return rows.Rows.Count;
        }
        #endregion
    }
}
