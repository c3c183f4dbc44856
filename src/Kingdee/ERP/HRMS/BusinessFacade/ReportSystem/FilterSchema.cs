using System;
using System.Collections;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表方案（表HR_RPT_Schema）：某报表（查询）类型的保存条件。Content为方案内容（Schema XML，
    /// 见SchemaFactory），ConditionsXML、SortsXML、ProjectsXML为条件编辑器的条件、排序、显示项目。
    /// 方案由维护者（OwnerID，用户）使用，也可分配给拥有者（职员、职位、组织单元，见SchemaOwnersManager）。
    /// </summary>
    [Serializable]
    public class FilterSchema : ISchema
    {
        private const string SelectSql = "SELECT s.ID, s.Name, s.ReportName, s.OwnerID, s.SchemeType, s.Content, s.ConditionsXML, s.SortsXML, s.ProjectsXML FROM HR_RPT_Schema s ";

        /// <summary>
        /// 职员（@emp）或其用户（@user）可用的方案：自己维护的，或分配给该职员、其任职的职位、
        /// 这些职位所在的组织单元及其上级单元的
        /// </summary>
        internal const string AvailableCondition = "(s.OwnerID = @user OR s.ID IN (SELECT o.SchemaID FROM HR_RPT_SchemaOwner o WHERE"
            + " (o.OwnerType = 0 AND o.OwnerID = @emp)"
            + " OR (o.OwnerType = 1 AND o.OwnerID IN (SELECT pe.PositionID FROM ORG_Position_Employee pe WHERE pe.EmID = @emp))"
            + " OR (o.OwnerType = 2 AND EXISTS (SELECT 1 FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
            + " JOIN ORG_Unit pu ON pu.ID = p.UnitID JOIN ORG_Unit u ON u.ID = o.OwnerID WHERE pe.EmID = @emp AND pu.Code LIKE u.Code || '%'))))";

        /// <summary>报表统一分类的根类别</summary>
        private static readonly Guid UniformCategoryRootID = new Guid("BDC25650-8BDE-1698-BA8C-169888169888");

        private string conditionsXML;
        private string sortsXML;
        private string projectsXML;
        private string content;

        private FilterSchema()
        {
        }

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
            SchemeType = (FilterSchemeType)DbUtils.GetIntValue(row["SchemeType"]);
            content = DbUtils.GetStringValue(row["Content"]);
            conditionsXML = DbUtils.GetStringValue(row["ConditionsXML"]);
            sortsXML = DbUtils.GetStringValue(row["SortsXML"]);
            projectsXML = DbUtils.GetStringValue(row["ProjectsXML"]);
        }

        #region 属性
        public Guid Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>报表（查询）类型</summary>
        public string ReportName { get; private set; }

        /// <summary>维护者（用户ID）</summary>
        public Guid OwnerID { get; private set; }

        public FilterSchemeType SchemeType { get; private set; }

        /// <summary>为true时，条件、排序、显示项目只留数据库中仍存在的表和字段</summary>
        public bool IsCheckSysDictionary { get; set; }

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

        /// <summary>高级条件（方案内容的Advance）</summary>
        public string HighLevels
        {
            get { return NodeText("//Schema/Advance"); }
        }

        /// <summary>统计方式（方案内容的StatMode）</summary>
        public string StatMode
        {
            get { return NodeText("//Schema/StatMode"); }
        }

        /// <summary>保存的条件（原样）</summary>
        public string Conditions
        {
            get { return conditionsXML; }
        }

        public string ConditionsXML
        {
            get { return CheckSysDictionary(conditionsXML); }
        }

        public string SortsXML
        {
            get { return CheckSysDictionary(sortsXML); }
        }

        public string ProjectsXML
        {
            get { return CheckSysDictionary(projectsXML); }
        }

        private string NodeText(string xpath)
        {
            XmlNode node = Content.SelectSingleNode(xpath);
            return node == null ? string.Empty : node.InnerText;
        }

        /// <summary>IsCheckSysDictionary时去掉其table.field在数据库中已不存在的项</summary>
        private string CheckSysDictionary(string xml)
        {
            if (!IsCheckSysDictionary || xml.Trim().Length == 0)
            {
                return xml;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<root>" + xml + "</root>");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlAttribute table = node.Attributes == null ? null : node.Attributes["table"];
                XmlAttribute field = node.Attributes == null ? null : node.Attributes["field"];
                if (table != null && field != null && Convert.ToInt32(DbUtils.RunScalarCommand(
                    "SELECT count(*) FROM information_schema.columns WHERE lower(table_name) = lower(@t) AND lower(column_name) = lower(@f)",
                    DbUtils.MakeNVarCharInParam("t", table.Value, 100), DbUtils.MakeNVarCharInParam("f", field.Value, 100))) == 0)
                {
                    continue;
                }
                sb.Append(node.OuterXml);
            }
            return sb.ToString();
        }
        #endregion

        #region 新建、修改、删除
        /// <summary>
        /// 新建方案。isDefault、isStraightShow、isSystem给出方案类型（都为false时为普通方案）；
        /// conditions、sorts、projects为条件编辑器的条件、排序、显示项目
        /// </summary>
        public static void CreateSchema(Guid id, Guid userId, string name, string reportName, bool isDefault, bool isStraightShow, bool isSystem,
            string content, string conditions, string sorts, string projects)
        {
            Insert(id, userId, name, reportName, isDefault, isStraightShow, isSystem, content, conditions, sorts, projects, string.Empty);
        }

        /// <summary>
        /// 新建报表的条件方案，parseSql为由条件解析出的SQL；方案归入报表统一分类的根类别（如SchemaOwnerAdd对没有类别的方案），
        /// 方案列表（MySchemeList、ManagerSchemeList）由此列出它
        /// </summary>
        public static void CreateSchema(Guid id, Guid userId, string name, string reportName, bool isDefault, bool isStraightShow, bool isSystem,
            string content, string conditions, string sorts, string projects, string parseSql)
        {
            Insert(id, userId, name, reportName, isDefault, isStraightShow, isSystem, content, conditions, sorts, projects, parseSql);
            CategorySchemes categorySchemes = new CategorySchemes();
            categorySchemes.ID = Guid.NewGuid();
            categorySchemes.SchemeID = id;
            categorySchemes.CategoryID = UniformCategoryRootID;
            categorySchemes.SortCode = CategorySchemes.GetMaxSortCode(UniformCategoryRootID);
            categorySchemes.Save();
        }

        private static void Insert(Guid id, Guid userId, string name, string reportName, bool isDefault, bool isStraightShow, bool isSystem,
            string content, string conditions, string sorts, string projects, string parseSql)
        {
            DbUtils.RunCommand("INSERT INTO HR_RPT_Schema (ID, Name, ReportName, OwnerID, SchemeType, Content, ConditionsXML, SortsXML, ProjectsXML, ParseSql)"
                + " VALUES (@id, @name, @report, @owner, @type, @content, @c, @s, @p, @sql)",
                DbUtils.MakeGuidInParam("id", id),
                DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 200),
                DbUtils.MakeNVarCharInParam("report", reportName ?? string.Empty, 100),
                DbUtils.MakeGuidInParam("owner", userId),
                DbUtils.MakeIntInParam("type", (int)TypeOf(isDefault, isStraightShow, isSystem)),
                DbUtils.MakeNVarCharInParam("content", content, 0),
                DbUtils.MakeNVarCharInParam("c", conditions, 0),
                DbUtils.MakeNVarCharInParam("s", sorts, 0),
                DbUtils.MakeNVarCharInParam("p", projects, 0),
                DbUtils.MakeNVarCharInParam("sql", parseSql, 0));
        }

        private static FilterSchemeType TypeOf(bool isDefault, bool isStraightShow, bool isSystem)
        {
            if (isSystem)
            {
                return FilterSchemeType.System;
            }
            if (isStraightShow)
            {
                return FilterSchemeType.StraightShow;
            }
            return isDefault ? FilterSchemeType.DefaultScheme : FilterSchemeType.Normal;
        }

        /// <summary>修改方案；标志都为false时方案类型不变</summary>
        public static void UpdateSchema(Guid id, string name, bool isDefault, bool isStraightShow, bool isSystem,
            string content, string conditions, string sorts, string projects)
        {
            UpdateSchema(id, name, isDefault, isStraightShow, isSystem, content, conditions, sorts, projects, null);
        }

        /// <summary>修改方案，parseSql为null时解析的SQL不变</summary>
        public static void UpdateSchema(Guid id, string name, bool isDefault, bool isStraightShow, bool isSystem,
            string content, string conditions, string sorts, string projects, string parseSql)
        {
            FilterSchemeType type = TypeOf(isDefault, isStraightShow, isSystem);
            DbUtils.RunCommand("UPDATE HR_RPT_Schema SET Name = @name, Content = @content, ConditionsXML = @c, SortsXML = @s, ProjectsXML = @p,"
                + " SchemeType = CASE WHEN @type = 0 THEN SchemeType ELSE @type END, ParseSql = coalesce(@sql, ParseSql) WHERE ID = @id",
                DbUtils.MakeGuidInParam("id", id),
                DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 200),
                DbUtils.MakeIntInParam("type", (int)type),
                DbUtils.MakeNVarCharInParam("content", content, 0),
                DbUtils.MakeNVarCharInParam("c", conditions, 0),
                DbUtils.MakeNVarCharInParam("s", sorts, 0),
                DbUtils.MakeNVarCharInParam("p", projects, 0),
                DbUtils.MakeNVarCharInParam("sql", parseSql, 0));
        }

        /// <summary>删除方案及其归类与拥有者</summary>
        public static void Drop(Guid id)
        {
            DbUtils.RunCommand("DELETE FROM HR_RPT_CategorySchemes WHERE SchemeID = @id; DELETE FROM HR_RPT_SchemaOwner WHERE SchemaID = @id;"
                + " DELETE FROM HR_RPT_Schema WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>用户能否删除方案：只有维护者能删除</summary>
        public static bool CanBeDelete(string schemaId, string userId)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_RPT_Schema WHERE ID = @id AND OwnerID = @user",
                DbUtils.MakeGuidInParam("id", new Guid(schemaId)), DbUtils.MakeGuidInParam("user", new Guid(userId)))) > 0;
        }

        /// <summary>把方案转给职员（其用户）维护；职员没有用户时抛出异常</summary>
        public static void Move(Guid id, Guid employeeId)
        {
            User user = User.GetUserByEmployee(employeeId);
            if (user == null)
            {
                throw new Exception("the employee " + employeeId + " has no user");
            }
            DbUtils.RunCommand("UPDATE HR_RPT_Schema SET OwnerID = @owner WHERE ID = @id",
                DbUtils.MakeGuidInParam("owner", user.ID), DbUtils.MakeGuidInParam("id", id));
        }
        #endregion

        #region 查询与方案类型
        /// <summary>用户可用的某报表类型的方案（自己维护的与分配给其职员的），按建立先后</summary>
        public static ArrayList ListByUser(Guid userId, string reportName)
        {
            User user = User.GetUser(userId);
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE lower(s.ReportName) = lower(@report) AND " + AvailableCondition + " ORDER BY s.CreateTime, s.Name",
                out dt, DbUtils.MakeNVarCharInParam("report", reportName ?? string.Empty, 100),
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeGuidInParam("emp", user == null ? Guid.Empty : user.EmployeeID));
            return ToList(dt);
        }

        internal static ArrayList ToList(DataTable dt)
        {
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                FilterSchema schema = new FilterSchema();
                schema.Fill(row);
                list.Add(schema);
            }
            return list;
        }

        internal static DataTable Select(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + where, out dt, parameters);
            return dt;
        }

        /// <summary>用户是否已有该报表类型的同名方案</summary>
        public static bool IsExistUserScheme(string name, Guid userId, string reportName)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_RPT_Schema WHERE Name = @name AND OwnerID = @user AND lower(ReportName) = lower(@report)",
                DbUtils.MakeNVarCharInParam("name", name ?? string.Empty, 200), DbUtils.MakeGuidInParam("user", userId),
                DbUtils.MakeNVarCharInParam("report", reportName ?? string.Empty, 100))) > 0;
        }

        /// <summary>设为用户该报表类型的缺省方案（原缺省方案改为普通方案）</summary>
        public static void SetAsPersonalDefault(string schemaId, string userId, string reportName)
        {
            SetPersonalSchemeType(new Guid(schemaId), new Guid(userId), reportName, FilterSchemeType.DefaultScheme);
        }

        /// <summary>
        /// 设置方案类型；缺省与直接进入清单的方案，用户的每个报表类型只有一个（原有的改为普通方案）
        /// </summary>
        public static void SetPersonalSchemeType(Guid schemaId, Guid userId, string reportName, FilterSchemeType schemeType)
        {
            if (schemeType != FilterSchemeType.Normal)
            {
                DbUtils.RunCommand("UPDATE HR_RPT_Schema SET SchemeType = 0 WHERE OwnerID = @user AND lower(ReportName) = lower(@report) AND SchemeType = @type",
                    DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeNVarCharInParam("report", reportName ?? string.Empty, 100),
                    DbUtils.MakeIntInParam("type", (int)schemeType));
            }
            DbUtils.RunCommand("UPDATE HR_RPT_Schema SET SchemeType = @type WHERE ID = @id",
                DbUtils.MakeIntInParam("type", (int)schemeType), DbUtils.MakeGuidInParam("id", schemaId));
        }
        #endregion
    }
}
