using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 岗位（表ORG_Position）。IsPrincipal为1的是组织单元的负责人岗位；JobID为职务；
    /// Type为职位类型（基础资料HR_Base_Item中类别为PositionTypeClassID的项目，FNumber以“.”分级）；任职见ORG_Position_Employee。
    /// </summary>
    [Serializable]
    public class Position
    {
        /// <summary>职位类型在基础资料中的类别</summary>
        internal static readonly Guid PositionTypeClassID = new Guid("A6BAAF4E-156F-46E0-B0C9-72EE8FB76112");

        private const string SelectSql = "SELECT ID, UnitID, Name FROM ORG_Position ";

        /// <summary>按ID取岗位；没有这个岗位时抛出异常</summary>
        public Position(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("the position " + id + " does not exist");
            }
            Fill(dt.Rows[0]);
        }

        private Position(DataRow row)
        {
            Fill(row);
        }

        private void Fill(DataRow row)
        {
            ID = DbUtils.GetGuidValue(row["ID"]);
            OrgUnitID = DbUtils.GetGuidValue(row["UnitID"]);
            Name = DbUtils.GetStringValue(row["Name"]);
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>所属组织单元的ID</summary>
        public Guid OrgUnitID { get; private set; }

        /// <summary>所属组织单元</summary>
        public OrganizationalUnit OrganizationalUnit
        {
            get { return OrgUnitID == Guid.Empty ? null : OrganizationalUnit.GetOrganizationalUnit(OrgUnitID); }
        }

        /// <summary>岗位所属的公司：所在单元为公司时即该单元，为部门时为部门所属的公司</summary>
        public Company Company
        {
            get
            {
                OrganizationalUnit unit = OrganizationalUnit;
                Department department = unit as Department;
                return department != null ? department.Company : unit as Company;
            }
        }

        /// <summary>组织单元的岗位（未删除；principal为true时只取负责人岗位），按编码排列</summary>
        internal static PositionCollection GetUnitPositions(Guid unitId, bool principal)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE UnitID = @unit AND IsDelete = 0 AND (IsPrincipal = 1 OR @principal = 0) ORDER BY Code, Name",
                out dt, DbUtils.MakeGuidInParam("unit", unitId), DbUtils.MakeIntInParam("principal", principal ? 1 : 0));
            PositionCollection positions = new PositionCollection();
            foreach (DataRow row in dt.Rows)
            {
                positions.Add(new Position(row));
            }
            return positions;
        }

        /// <summary>任该岗位的职员，列EM_ID、Name（主岗位的在前）</summary>
        public static DataTable GetEmpByPositionId(Guid positionId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT e.EM_ID, e.Name FROM ORG_Position_Employee pe JOIN HM_Employees e ON e.EM_ID = pe.EmID"
                + " WHERE pe.PositionID = @id ORDER BY pe.IsPrimary DESC, e.Code", out dt, DbUtils.MakeGuidInParam("id", positionId));
            return dt;
        }

        /// <summary>
        /// 职位类型（树形），列FItemID、FParentID（顶层为空）、FLevel（编码的级数，顶层为1）、FName、FNumber，按编码排列
        /// </summary>
        public static DataTable GetPositionProperyCtg()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FItemID::text AS FItemID, FParentID::text AS FParentID, length(FNumber) - length(replace(FNumber, '.', '')) + 1 AS FLevel,"
                + " FName, FNumber FROM HR_Base_Item WHERE FClassID = @class ORDER BY FNumber", out dt, DbUtils.MakeGuidInParam("class", PositionTypeClassID));
            return dt;
        }

        /// <summary>有职位类型的岗位（未删除），列FID、FName、CateID（职位类型），按编码排列</summary>
        public static DataTable GetPositionPropertyDetail()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID::text AS FID, Name AS FName, lower(Type) AS CateID FROM ORG_Position WHERE IsDelete = 0 AND Type IS NOT NULL AND Type <> ''"
                + " ORDER BY Code, Name", out dt);
            return dt;
        }
    }
}
