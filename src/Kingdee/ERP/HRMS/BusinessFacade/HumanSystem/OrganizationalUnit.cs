using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 组织单元（表ORG_Unit）。CategoryID：1集团，2公司，3部门；StatusID：1在用。
    /// 集团和公司取出为Company，其它为Department。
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
            OrganizationalUnit unit = category == 1 || category == 2 ? (OrganizationalUnit)new Company() : new Department();
            unit.ID = DbUtils.GetGuidValue(row["ID"]);
            unit.FrameworkID = DbUtils.GetGuidValue(row["FrameworkID"]);
            unit.ParentID = DbUtils.GetGuidValue(row["ParentID"]);
            unit.Code = DbUtils.GetStringValue(row["Code"]);
            unit.Name = DbUtils.GetStringValue(row["Name"]);
            unit.CategoryID = category;
            return unit;
        }

        /// <summary>组织单元的类别</summary>
        public Kingdee.ERP.HRMS.SystemFrameworks.OrganizationalUnitCategory Category
        {
            get { return (Kingdee.ERP.HRMS.SystemFrameworks.OrganizationalUnitCategory)CategoryID; }
        }

        /// <summary>下级（各层）在用的组织单元：ID、Name、Code、Categoryid（byte），按编码排</summary>
        public DataTable SubUnitsDT
        {
            get
            {
                DataTable source;
                DbUtils.RunSelectCommand("SELECT ID, Name, Code, CategoryID FROM ORG_Unit WHERE FrameworkID = @fw AND StatusID = 1 AND Code LIKE @code || '_%' ORDER BY Code",
                    out source, DbUtils.MakeGuidInParam("fw", FrameworkID), DbUtils.MakeNVarCharInParam("code", Code, 80));
                DataTable dt = new DataTable();
                dt.Columns.Add("ID", typeof(Guid));
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("Code", typeof(string));
                dt.Columns.Add("Categoryid", typeof(byte));
                foreach (DataRow row in source.Rows)
                {
                    dt.Rows.Add(row["ID"], row["Name"], row["Code"], Convert.ToByte(row["CategoryID"]));
                }
                return dt;
            }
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

        /// <summary>本组织单元的负责人岗位（未删除）</summary>
        public PositionCollection PrincipalPositions
        {
            get { return Position.GetUnitPositions(ID, true); }
        }

        /// <summary>基本组织架构中在用的组织单元里级数（以“.”分级）最多的编码，没有组织单元时为空串</summary>
        public static string GetMaxLengthCode()
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Code FROM ORG_Unit WHERE StatusID = 1"
                + " AND FrameworkID = (SELECT ID FROM ORG_Framework WHERE IsBase = 1 LIMIT 1)"
                + " ORDER BY length(Code) - length(replace(Code, '.', '')) DESC, length(Code) DESC LIMIT 1"));
        }
    }
}
