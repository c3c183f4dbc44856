using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.SystemFrameworks;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 组织单元（表ORG_Unit）。CategoryID：1集团，2公司，4部门（OrganizationalUnitCategory）；StatusID：1在用。
    /// 集团取出为BusinessGroup，公司为Company，其它为Department。
    /// Code为层次编码：下级为上级编码加“.”和4位序号。
    /// </summary>
    [Serializable]
    public class OrganizationalUnit
    {
        private const string SelectSql = "SELECT ID, FrameworkID, ParentID, Code, Name, CategoryID FROM ORG_Unit ";

        public Guid ID { get; private set; }

        public Guid FrameworkID { get; private set; }

        public Guid ParentID { get; private set; }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public int CategoryID { get; private set; }

        /// <summary>按ID取组织单元，没有时为null</summary>
        public static OrganizationalUnit GetOrganizationalUnit(Guid id)
        {
            return Load("WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>按组织架构和编码取组织单元，没有时为null</summary>
        public static OrganizationalUnit GetOrganizationalUnit(Guid frameworkId, string code)
        {
            return Load("WHERE FrameworkID = @fw AND Code = @code",
                DbUtils.MakeGuidInParam("fw", frameworkId), DbUtils.MakeNVarCharInParam("code", code, 80));
        }

        private static OrganizationalUnit Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + where, out dt, parameters);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            int category = DbUtils.GetIntValue(row["CategoryID"]);
            OrganizationalUnit unit = category == (int)OrganizationalUnitCategory.BusinessGroup ? new BusinessGroup() : category == (int)OrganizationalUnitCategory.Company ? (OrganizationalUnit)new Company() : new Department();
            unit.ID = DbUtils.GetGuidValue(row["ID"]);
            unit.FrameworkID = DbUtils.GetGuidValue(row["FrameworkID"]);
            unit.ParentID = DbUtils.GetGuidValue(row["ParentID"]);
            unit.Code = DbUtils.GetStringValue(row["Code"]);
            unit.Name = DbUtils.GetStringValue(row["Name"]);
            unit.CategoryID = category;
            return unit;
        }

        /// <summary>组织单元是否存在</summary>
        public static bool Exists(Guid id)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM ORG_Unit WHERE ID = @id", DbUtils.MakeGuidInParam("id", id))) > 0;
        }

        /// <summary>类别</summary>
        public OrganizationalUnitCategory Category
        {
            get { return (OrganizationalUnitCategory)CategoryID; }
        }

        /// <summary>K3组织编码（与K3同步的编码，同为以“.”分级）</summary>
        public string K3UnitCode
        {
            get { return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT K3UnitCode FROM ORG_Unit WHERE ID = @id", DbUtils.MakeGuidInParam("id", ID))); }
        }

        /// <summary>
        /// 在用的全部下级组织单元（各层），列ID、Name、Code、CategoryId（byte），按排序码排列
        /// </summary>
        public DataTable SubUnitsDT
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT ID, Name, Code, CategoryID FROM ORG_Unit WHERE FrameworkID = @fw AND Code LIKE @code AND StatusID = 1 ORDER BY OrderCode, Code",
                    out dt, DbUtils.MakeGuidInParam("fw", FrameworkID), DbUtils.MakeNVarCharInParam("code", Code + ".%", 80));
                DataTable result = new DataTable();
                result.Columns.Add("ID", typeof(Guid));
                result.Columns.Add("Name", typeof(string));
                result.Columns.Add("Code", typeof(string));
                result.Columns.Add("CategoryId", typeof(byte));
                foreach (DataRow row in dt.Rows)
                {
                    result.Rows.Add(row["ID"], row["Name"], row["Code"], Convert.ToByte(row["CategoryID"]));
                }
                return result;
            }
        }

        /// <summary>直接下级组织单元（在用）</summary>
        public OrganizationalUnitCollection NextUnits
        {
            get
            {
                OrganizationalUnitCollection units = new OrganizationalUnitCollection();
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT ID FROM ORG_Unit WHERE ParentID = @id AND StatusID = 1 ORDER BY OrderCode, Code", out dt, DbUtils.MakeGuidInParam("id", ID));
                foreach (DataRow row in dt.Rows)
                {
                    units.Add(GetOrganizationalUnit(DbUtils.GetGuidValue(row["ID"])));
                }
                return units;
            }
        }

        /// <summary>本组织单元的全部岗位（未删除），按岗位编码排列</summary>
        public PositionCollection Positions
        {
            get { return Position.GetUnitPositions(ID, false); }
        }

        /// <summary>本组织单元的负责人岗位（直属组织单元的岗位）</summary>
        public PositionCollection PrincipalPositions
        {
            get { return Position.GetUnitPositions(ID, true); }
        }

        /// <summary>本组织单元的（第一个）负责人岗位，没有时为null</summary>
        public Position PrincipalPosition
        {
            get
            {
                PositionCollection positions = PrincipalPositions;
                return positions.Count == 0 ? null : positions[0];
            }
        }

        /// <summary>直接下级组织单元（在用）的名称，列Name</summary>
        public static DataTable GetOrgUnitNextUnit(Guid unitId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name FROM ORG_Unit WHERE ParentID = @id AND StatusID = 1", out dt, DbUtils.MakeGuidInParam("id", unitId));
            return dt;
        }

        /// <summary>K3组织编码为unitCode的直接下级中最大的K3组织编码，没有下级时为空串</summary>
        public static string GetMaxSubLevelUnitCodeByUnitCode(string unitCode)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand(
                "SELECT max(K3UnitCode) FROM ORG_Unit WHERE K3UnitCode LIKE @code AND position('.' in substr(K3UnitCode, length(@parent) + 2)) = 0",
                DbUtils.MakeNVarCharInParam("code", unitCode + ".%", 80), DbUtils.MakeNVarCharInParam("parent", unitCode, 80)));
        }

        /// <summary>保存组织单元的K3组织编码</summary>
        public static void CreateK3UnitCode(Guid unitId, string k3UnitCode)
        {
            DbUtils.RunCommand("UPDATE ORG_Unit SET K3UnitCode = @code WHERE ID = @id",
                DbUtils.MakeNVarCharInParam("code", k3UnitCode, 80), DbUtils.MakeGuidInParam("id", unitId));
        }

        /// <summary>
        /// 在上级组织单元下新建组织单元（编码为上级编码的下一个下级编码）及其负责人岗位（上级岗位为parentPositionId）；返回新组织单元的ID
        /// </summary>
        internal static Guid Create(Guid parentId, string name, OrganizationalUnitCategory category, DateTime createDate, Guid positionSystemKey,
            string principalName, DateTime beginDate, DateTime endDate, Guid parentPositionId, Guid principalJobId, string principalTypeId, int principalNumber)
        {
            OrganizationalUnit parent = GetOrganizationalUnit(parentId);
            string maxCode = DbUtils.GetStringValue(DbUtils.RunScalarCommand(
                "SELECT max(Code) FROM ORG_Unit WHERE FrameworkID = @fw AND Code LIKE @code AND length(Code) = @length",
                DbUtils.MakeGuidInParam("fw", parent.FrameworkID), DbUtils.MakeNVarCharInParam("code", parent.Code + ".%", 80),
                DbUtils.MakeIntInParam("length", parent.Code.Length + 5)));
            int number = maxCode.Length == 0 ? 1 : int.Parse(maxCode.Substring(parent.Code.Length + 1)) + 1;
            string code = parent.Code + "." + number.ToString("0000");
            Guid id = Guid.NewGuid();
            DbUtils.RunCommand("INSERT INTO ORG_Unit (ID, FrameworkID, ParentID, Code, OrderCode, Name, CategoryID, StatusID, CreateDate, PositionSystemKey)"
                + " VALUES (@id, @fw, @parent, @code, @code, @name, @category, 1, @date, NULLIF(@key, '00000000-0000-0000-0000-000000000000'::uuid))",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("fw", parent.FrameworkID), DbUtils.MakeGuidInParam("parent", parentId),
                DbUtils.MakeNVarCharInParam("code", code, 80), DbUtils.MakeNVarCharInParam("name", name, 200),
                DbUtils.MakeIntInParam("category", (int)category), DbUtils.MakeDateTimeInParam("date", createDate),
                DbUtils.MakeGuidInParam("key", positionSystemKey));
            Position.CreateWithDescription(principalName, id, principalJobId, principalNumber, parentPositionId, string.Empty,
                beginDate, endDate, 1, principalTypeId);
            return id;
        }

        /// <summary>直接下级中的公司（集团、公司）</summary>
        public CompanyCollection NextCompanies
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT ID FROM ORG_Unit WHERE ParentID = @id AND StatusID = 1 AND CategoryID IN (1, 2) ORDER BY Code",
                    out dt, DbUtils.MakeGuidInParam("id", ID));
                CompanyCollection companies = new CompanyCollection();
                foreach (DataRow row in dt.Rows)
                {
                    companies.Add((Company)GetOrganizationalUnit(DbUtils.GetGuidValue(row["ID"])));
                }
                return companies;
            }
        }

        /// <summary>状态（1在用）</summary>
        public string StatusID
        {
            get { return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT StatusID FROM ORG_Unit WHERE ID = @id", DbUtils.MakeGuidInParam("id", ID))); }
        }

        /// <summary>编码以code开头的在用组织单元（数据范围内），列同组织单元查询（SearchSelect.GetOrg）</summary>
        public static DataTable GetSearchResult(string code, string[] ranges)
        {
            return SearchSelect.GetOrganizationalUnits(null, "A.Code LIKE @code || '%'", ranges,
                DbUtils.MakeVarCharInParam("code", code ?? string.Empty, 80));
        }

        /// <summary>编码为rangeCodes（数据范围的组织单元编码，以逗号分开）之一的在用组织单元（列id、Code、Name）</summary>
        public static DataTable GetUnitByRangeCodes(string rangeCodes)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID AS id, Code, Name FROM ORG_Unit WHERE StatusID = 1 AND Code = ANY (string_to_array(@codes, ',')) ORDER BY Code",
                out dt, DbUtils.MakeNVarCharInParam("codes", rangeCodes, 4000));
            return dt;
        }

        /// <summary>下级（各层）在用的组织单元，次序同SubUnitsDT</summary>
        public OrganizationalUnitCollection SubUnits
        {
            get
            {
                OrganizationalUnitCollection units = new OrganizationalUnitCollection();
                foreach (DataRow row in SubUnitsDT.Rows)
                {
                    units.Add(GetOrganizationalUnit(DbUtils.GetGuidValue(row["ID"])));
                }
                return units;
            }
        }

        /// <summary>基本组织架构中在用的组织单元里级数（以“.”分级）最多的编码，没有组织单元时为空串</summary>
        public static string GetMaxLengthCode()
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Code FROM ORG_Unit WHERE StatusID = 1"
                + " AND FrameworkID = (SELECT ID FROM ORG_Framework WHERE IsBase = 1 LIMIT 1)"
                + " ORDER BY length(Code) - length(replace(Code, '.', '')) DESC, length(Code) DESC LIMIT 1"));
        }

        /// <summary>组织单元的编码，没有这个单元时为空串</summary>
        public static string GetCode(Guid id)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Code FROM ORG_Unit WHERE ID = @id", DbUtils.MakeGuidInParam("id", id)));
        }
    }
}
