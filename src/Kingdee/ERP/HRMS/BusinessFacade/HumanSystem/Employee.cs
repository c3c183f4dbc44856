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

        public Employee()
        {
        }

        /// <summary>按ID取职员</summary>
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

        /// <summary>照片文件名（HumanManage/Photos下）</summary>
        public string PhotoName
        {
            get { return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT PhotoName FROM HM_Employees WHERE EM_ID = @id", DbUtils.MakeGuidInParam("id", ID))); }
        }

        /// <summary>职员状态</summary>
        public Status Status
        {
            get { return (Status)DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT Status FROM HM_Employees WHERE EM_ID = @id", DbUtils.MakeGuidInParam("id", ID))); }
        }

        /// <summary>主职职位，没有时为null</summary>
        public Position PrimaryPosition
        {
            get
            {
                object positionId = DbUtils.RunScalarCommand("SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @id AND IsPrimary = 1 LIMIT 1",
                    DbUtils.MakeGuidInParam("id", ID));
                return positionId == null ? null : Position.GetPosition((Guid)positionId);
            }
        }

        /// <summary>主职所在的部门，主职不在部门（或没有主职）时为null</summary>
        public Department Department
        {
            get
            {
                Position position = PrimaryPosition;
                return position == null ? null : position.OrganizationalUnit as Department;
            }
        }

        /// <summary>主职所在的公司（主职在部门时为部门所属的公司），没有主职时为null</summary>
        public Company Company
        {
            get
            {
                Position position = PrimaryPosition;
                if (position == null)
                {
                    return null;
                }
                OrganizationalUnit unit = position.OrganizationalUnit;
                return unit is Department ? ((Department)unit).Company : unit as Company;
            }
        }

        /// <summary>
        /// 在组织单元任职（主职或兼职）的职员，列同职员查询（SearchSelect.GetEmp）；
        /// strDic为附加的[选择列, 连接, 条件]
        /// </summary>
        public static DataTable GetEmpByUnitID(Guid unitId, string[] strDic)
        {
            return SearchSelect.GetEmployees(strDic, "EXISTS (SELECT 1 FROM ORG_Position_Employee x JOIN ORG_Position y ON y.ID = x.PositionID"
                + " WHERE x.EmID = A.EM_ID AND y.UnitID = @id)", DbUtils.MakeGuidInParam("id", unitId));
        }

        /// <summary>任该职位（主职或兼职）的职员，列同职员查询；strDic为附加的[选择列, 连接, 条件]</summary>
        public static DataTable GetEmpByPositionID(Guid positionId, string[] strDic)
        {
            return SearchSelect.GetEmployees(strDic, "EXISTS (SELECT 1 FROM ORG_Position_Employee x WHERE x.EmID = A.EM_ID AND x.PositionID = @id)",
                DbUtils.MakeGuidInParam("id", positionId));
        }
    }
}
