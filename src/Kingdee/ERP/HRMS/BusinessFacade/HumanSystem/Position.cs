using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职位（表ORG_Position）：属于一个组织单元，ParentID为上级职位，JobID为职务；任职见ORG_Position_Employee
    /// </summary>
    [Serializable]
    public class Position
    {
        private Guid unitId;
        private Guid parentId;
        private Guid jobId;

        /// <summary>按ID取职位；没有这个职位时抛出异常</summary>
        public Position(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, UnitID, Name, ParentID, JobID FROM ORG_Position WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("职位不存在：" + id);
            }
            DataRow row = dt.Rows[0];
            ID = DbUtils.GetGuidValue(row["ID"]);
            Name = DbUtils.GetStringValue(row["Name"]);
            unitId = DbUtils.GetGuidValue(row["UnitID"]);
            parentId = DbUtils.GetGuidValue(row["ParentID"]);
            jobId = DbUtils.GetGuidValue(row["JobID"]);
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>职位所在的组织单元</summary>
        public OrganizationalUnit OrganizationalUnit
        {
            get { return unitId == Guid.Empty ? null : OrganizationalUnit.GetOrganizationalUnit(unitId); }
        }

        /// <summary>职位所属的公司：所在单元为公司时即该单元，为部门时为部门所属的公司</summary>
        public Company Company
        {
            get
            {
                OrganizationalUnit unit = OrganizationalUnit;
                Department department = unit as Department;
                return department != null ? department.Company : unit as Company;
            }
        }

        /// <summary>上级职位，没有时为null</summary>
        public Position HigherUp
        {
            get { return parentId == Guid.Empty ? null : new Position(parentId); }
        }

        /// <summary>职务，没有时为null</summary>
        public Job Job
        {
            get { return jobId == Guid.Empty ? null : Job.GetJob(jobId); }
        }

        /// <summary>任该职位的职员</summary>
        public EmployeeCollection Owners
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT e.EM_ID FROM ORG_Position_Employee pe JOIN HM_Employees e ON e.EM_ID = pe.EmID WHERE pe.PositionID = @id ORDER BY pe.IsPrimary DESC, e.Code",
                    out dt, DbUtils.MakeGuidInParam("id", ID));
                EmployeeCollection owners = new EmployeeCollection();
                foreach (DataRow row in dt.Rows)
                {
                    owners.Add(Employee.GetEmployee(DbUtils.GetGuidValue(row["EM_ID"])));
                }
                return owners;
            }
        }

        /// <summary>职员的主职位，没有时为null</summary>
        internal static Position GetPrimaryPosition(Guid employeeId)
        {
            object id = DbUtils.RunScalarCommand("SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @emp AND IsPrimary = 1 LIMIT 1",
                DbUtils.MakeGuidInParam("emp", employeeId));
            return id == null ? null : new Position(DbUtils.GetGuidValue(id));
        }
    }
}
