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

        /// <summary>编码在rangesCodes（以逗号分隔的编码）中的组织单元：ID、Code、Name，按编码排列</summary>
        public static DataTable GetUnitByRangeCodes(string rangesCodes)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Code, Name FROM ORG_Unit WHERE Code = ANY (string_to_array(@codes, ',')) ORDER BY Code",
                out dt, DbUtils.MakeNVarCharInParam("codes", rangesCodes ?? string.Empty, 0));
            return dt;
        }
    }
}
