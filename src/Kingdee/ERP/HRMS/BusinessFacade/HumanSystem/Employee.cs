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

        private Employee()
        {
        }

        /// <summary>按ID取职员；没有该职员时抛出异常</summary>
        public Employee(Guid id)
        {
            Employee employee = GetEmployee(id);
            if (employee == null)
            {
                throw new ArgumentException("the employee " + id + " does not exist");
            }
            ID = employee.ID;
            Code = employee.Code;
            Name = employee.Name;
            EMail = employee.EMail;
            IDCardID = employee.IDCardID;
            Passport = employee.Passport;
            UniqueCertificateClass = employee.UniqueCertificateClass;
        }

        /// <summary>职员对应的用户ID，没有用户时为Guid.Empty</summary>
        public Guid userID
        {
            get
            {
                User user = User;
                return user == null ? Guid.Empty : user.ID;
            }
        }

        /// <summary>主职位（未删除），没有时为null</summary>
        private Position PrimaryPosition
        {
            get
            {
                object id = DbUtils.RunScalarCommand("SELECT pe.PositionID FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                    + " WHERE pe.EmID = @id AND pe.IsPrimary = 1 AND p.IsDelete = 0 ORDER BY p.Code, p.Name LIMIT 1", DbUtils.MakeGuidInParam("id", ID));
                return id == null || id == DBNull.Value ? null : new Position(DbUtils.GetGuidValue(id));
            }
        }

        /// <summary>主职位所在的组织单元，没有主职位时为null</summary>
        public OrganizationalUnit OrganizationalUnit
        {
            get
            {
                Position position = PrimaryPosition;
                return position == null ? null : position.OrganizationalUnit;
            }
        }

        /// <summary>主职位所在的部门（主职位在公司下时为null）</summary>
        public Department Department
        {
            get { return OrganizationalUnit as Department; }
        }

        /// <summary>主职位所属的公司，没有主职位时为null</summary>
        public Company Company
        {
            get
            {
                Position position = PrimaryPosition;
                return position == null ? null : position.Company;
            }
        }

        /// <summary>职员类别的列表（FieldValue、Text_）</summary>
        public static DataTable GetEmployeeTypeList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FieldValue, Text_ FROM HM_EM_EmployeeType ORDER BY FieldValue", out dt);
            return dt;
        }
    }
}
