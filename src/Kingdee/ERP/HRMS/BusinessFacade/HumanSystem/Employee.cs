using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员（表HM_Employees）
    /// </summary>
    [Serializable]
    public class Employee
    {
        public Guid ID { get; private set; }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public string EMail { get; private set; }

        public string IDCardID { get; private set; }

        public string Passport { get; private set; }

        /// <summary>唯一身份证件类别：1为身份证，其它为护照</summary>
        public int UniqueCertificateClass { get; private set; }

        /// <summary>职员对应的系统用户</summary>
        public User User
        {
            get { return User.GetUserByEmployee(ID); }
        }

        /// <summary>职员（其用户）的非报表权限</summary>
        public DataTable GetNoReportPermissions()
        {
            User user = User;
            return user == null ? new DataTable() : Right.GetNoReportPermissions(user.ID);
        }

        /// <summary>按ID取职员，没有时为null</summary>
        public static Employee GetEmployee(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT EM_ID, Code, Name, EMail, IDCardID, Passport, UniqueCertificateClass FROM HM_Employees WHERE EM_ID = @id",
                out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            Employee employee = new Employee();
            employee.ID = DbUtils.GetGuidValue(row["EM_ID"]);
            employee.Code = DbUtils.GetStringValue(row["Code"]);
            employee.Name = DbUtils.GetStringValue(row["Name"]);
            employee.EMail = DbUtils.GetStringValue(row["EMail"]);
            employee.IDCardID = DbUtils.GetStringValue(row["IDCardID"]);
            employee.Passport = DbUtils.GetStringValue(row["Passport"]);
            employee.UniqueCertificateClass = DbUtils.GetIntValue(row["UniqueCertificateClass"]);
            return employee;
        }

        /// <summary>职员是否存在</summary>
        public static bool IsExists(Guid id)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HM_Employees WHERE EM_ID = @id", DbUtils.MakeGuidInParam("id", id))) > 0;
        }

        /// <summary>兼任职位（ORG_Position_Employee中非主要的任职）</summary>
        public PositionCollection PartTimePositions
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT p.ID, p.Name FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                    + " WHERE pe.EmID = @emp AND pe.IsPrimary = 0 ORDER BY p.Name", out dt, DbUtils.MakeGuidInParam("emp", ID));
                PositionCollection positions = new PositionCollection();
                foreach (DataRow row in dt.Rows)
                {
                    positions.Add(Position.FromRow(row));
                }
                return positions;
            }
        }

        public Employee()
        {
        }

        /// <summary>按ID取职员；没有这个职员时抛出异常</summary>
        public Employee(Guid id)
        {
            Employee employee = GetEmployee(id);
            if (employee == null)
            {
                throw new ArgumentException("职员不存在：" + id);
            }
            ID = employee.ID;
            Code = employee.Code;
            Name = employee.Name;
            EMail = employee.EMail;
            IDCardID = employee.IDCardID;
            Passport = employee.Passport;
            UniqueCertificateClass = employee.UniqueCertificateClass;
        }

        /// <summary>主要职位，没有时为null</summary>
        public Position PrimaryPosition
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT p.ID, p.Name FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                    + " WHERE pe.EmID = @emp AND pe.IsPrimary = 1 ORDER BY p.Name LIMIT 1", out dt, DbUtils.MakeGuidInParam("emp", ID));
                return dt.Rows.Count == 0 ? null : Position.FromRow(dt.Rows[0]);
            }
        }

        /// <summary>主要职位所在的组织单元，没有主要职位时为null</summary>
        public OrganizationalUnit OrganizationalUnit
        {
            get
            {
                object unitId = DbUtils.RunScalarCommand("SELECT p.UnitID FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                    + " WHERE pe.EmID = @emp AND pe.IsPrimary = 1 ORDER BY p.Name LIMIT 1", DbUtils.MakeGuidInParam("emp", ID));
                return unitId == null || unitId == DBNull.Value ? null : OrganizationalUnit.GetOrganizationalUnit(DbUtils.GetGuidValue(unitId));
            }
        }
    }
}
