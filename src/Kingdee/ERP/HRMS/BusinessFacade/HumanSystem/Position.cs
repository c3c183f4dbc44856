using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职位（表ORG_Position）
    /// </summary>
    [Serializable]
    public class Position
    {
        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>按ID取职位，没有时为null</summary>
        internal static Position Load(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM ORG_Position WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            return dt.Rows.Count == 0 ? null : FromRow(dt.Rows[0]);
        }

        internal static Position FromRow(DataRow row)
        {
            Position position = new Position();
            position.ID = DbUtils.GetGuidValue(row["ID"]);
            position.Name = DbUtils.GetStringValue(row["Name"]);
            return position;
        }

        private Position()
        {
        }

        /// <summary>按ID取职位；没有这个职位时抛出异常</summary>
        public Position(Guid id)
        {
            Position position = Load(id);
            if (position == null)
            {
                throw new ArgumentException("职位不存在：" + id);
            }
            ID = position.ID;
            Name = position.Name;
        }

        /// <summary>任该职位的职员（主要和兼任的）</summary>
        public EmployeeCollection Owners
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT EmID FROM ORG_Position_Employee WHERE PositionID = @pos ORDER BY IsPrimary DESC", out dt, DbUtils.MakeGuidInParam("pos", ID));
                EmployeeCollection employees = new EmployeeCollection();
                foreach (DataRow row in dt.Rows)
                {
                    Employee employee = Employee.GetEmployee(DbUtils.GetGuidValue(row["EmID"]));
                    if (employee != null)
                    {
                        employees.Add(employee);
                    }
                }
                return employees;
            }
        }

        /// <summary>
        /// 职员能否再任该职位：职位有编制（Number_大于0）且任职的其他职员已满编制时为说明文字，否则为空串。
        /// 后两个参数调用处给空串，不作条件
        /// </summary>
        public static string IsEnableToAddEmp(Guid positionId, string employeeId, string reserved1, string reserved2)
        {
            Guid emp;
            Guid.TryParse(employeeId, out emp);
            object full = DbUtils.RunScalarCommand("SELECT p.Number_ > 0 AND (SELECT count(*) FROM ORG_Position_Employee pe WHERE pe.PositionID = p.ID AND pe.EmID <> @emp) >= p.Number_"
                + " FROM ORG_Position p WHERE p.ID = @pos", DbUtils.MakeGuidInParam("emp", emp), DbUtils.MakeGuidInParam("pos", positionId));
            return DbUtils.GetBoolValue(full) ? "职位的编制已满" : string.Empty;
        }
    }
}
