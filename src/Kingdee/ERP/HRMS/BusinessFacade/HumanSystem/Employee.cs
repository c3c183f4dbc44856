/*
 * Loads employees from HM_Employees and exposes their data. GetEmployee fills the identity fields
 * from one query. The other profile properties read a full row that is fetched on first use and
 * cached in a non-serialized field. Department, company and unit all come from the first primary
 * position in ORG_Position_Employee. Static helpers list employees, import them from an Excel
 * sheet, read the new-function help tables and keep the help-wizard flag. User, PrimaryPosition
 * and Skills run a query on every read, so keep the value if you need it repeatedly.
 */
using System;
using System.Collections;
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
            // Looks the user up on every read. The callers below treat null as "no user".
            get { return User.GetUserByEmployee(ID); }
        }

        /// <summary>职员（其用户）的非报表权限</summary>
        public DataTable GetNoReportPermissions()
        {
            User user = User;
            // An employee without a user gets an empty table rather than null, so callers can
            // iterate it without a check.
            return user == null ? new DataTable() : Right.GetNoReportPermissions(user.ID);
        }

        /// <summary>按ID取职员，没有时为null</summary>
        public static Employee GetEmployee(Guid id)
        {
            DataTable dt;
            // Only the identity columns are selected here; the rest of the row is loaded later by
            // Details.
            DbUtils.RunSelectCommand("SELECT EM_ID, Code, Name, EMail, IDCardID, Passport, UniqueCertificateClass FROM HM_Employees WHERE EM_ID = @id",
                out dt, DbUtils.MakeGuidInParam("id", id));
            // A missing ID gives null instead of throwing; the Guid constructor turns that into an
            // exception.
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

        /// <summary>
        /// Cache of the full HM_Employees row. It is NonSerialized, so a deserialized employee
        /// starts with null here and reloads the row on its first profile read.
        /// </summary>
        [NonSerialized]
        private DataRow details;

        /// <summary>
        /// Leaves every property at its default; GetEmployee fills them itself.
        /// </summary>
        public Employee()
        {
        }

        /// <summary>按ID取职员；没有这个职员时抛出异常</summary>
        public Employee(Guid id)
        {
            // Reuses GetEmployee and copies its fields, because a constructor cannot return the
            // loaded instance. The details cache stays empty and fills on demand.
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

        /// <summary>职员的全部资料（HM_Employees的一行）</summary>
        private DataRow Details
        {
            get
            {
                // Loaded once per instance, so later reads show the values as they stood at the
                // first access. The row must exist: for an ID with no row, Rows[0] throws.
                if (details == null)
                {
                    DataTable dt;
                    DbUtils.RunSelectCommand("SELECT * FROM HM_Employees WHERE EM_ID = @id", out dt, DbUtils.MakeGuidInParam("id", ID));
                    details = dt.Rows[0];
                }
                return details;
            }
        }

        /// <summary>
        /// Shared reader for text columns; it goes through Details, so the first call triggers the
        /// full-row query.
        /// </summary>
        private string Text(string column)
        {
            return DbUtils.GetStringValue(Details[column]);
        }

        /// <summary>日期列为yyyy-MM-dd，空时为空串</summary>
        private string DateText(string column)
        {
            // DBNull gives an empty string. Any other value is converted and printed as
            // year-month-day with the time of day dropped.
            object value = Details[column];
            return value == DBNull.Value ? string.Empty : Convert.ToDateTime(value).ToString("yyyy-MM-dd");
        }

        /// <summary>照片文件名（HumanManage/Photos下）</summary>
        public string PhotoName { get { return Text("PhotoName"); } }

        /// <summary>
        /// Casts the stored integer straight to Status; a number with no named member still casts
        /// without error.
        /// </summary>
        public Status Status { get { return (Status)DbUtils.GetIntValue(Details["Status"]); } }

        /// <summary>性别（HM_EM_Sex_Code的ID）</summary>
        public int Sex { get { return DbUtils.GetIntValue(Details["Sex"]); } }

        /// <summary>婚姻状况（HM_EM_MarriedStatus_Code的ID）</summary>
        public int MarriedStatus { get { return DbUtils.GetIntValue(Details["MarriedStatus"]); } }

        /// <summary>健康状况（HM_EM_Health_Code的ID）</summary>
        public string Health { get { return Text("Health"); } }

        /// <summary>民族（HM_EM_Nation_Code的ID）</summary>
        public string Nationality { get { return Text("Nationality"); } }

        /// <summary>身份（HM_EM_PersonalIngredient_Code的ID）</summary>
        public string PersonalIngredient { get { return Text("PersonalIngredient"); } }

        /// <summary>政治面貌（HM_EM_PoliticsStatus_Code的ID）</summary>
        public string PoliticsStatus { get { return Text("PoliticsStatus"); } }

        /// <summary>家庭出身（HM_EM_FamilyOrigin_Code的ID）</summary>
        public string FamilyOrigin { get { return Text("FamilyOrigin"); } }

        /// <summary>曾用名</summary>
        public string EverName { get { return Text("EverName"); } }

        /// <summary>出生日期（yyyy-MM-dd）</summary>
        public string Birthday { get { return DateText("Birthday"); } }

        /// <summary>籍贯</summary>
        public string NativePlace { get { return Text("NativePlace"); } }

        public string BirthPlace { get { return Text("BirthPlace"); } }

        public string Telphone { get { return Text("Telphone"); } }

        public string Mobile { get { return Text("Mobile"); } }

        public string Address { get { return Text("Address"); } }

        public string Postalcode { get { return Text("Postalcode"); } }

        /// <summary>参加工作时间（yyyy-MM-dd）</summary>
        public string StartWordTime { get { return DateText("StartWorkTime"); } }

        /// <summary>连续工龄（年）</summary>
        public int ContinueWorkTime { get { return DbUtils.GetIntValue(Details["ContinueWorkTime"]); } }

        /// <summary>工龄：参加工作至今的整年数（没有参加工作时间时为0）</summary>
        public int WorkTerm
        {
            get
            {
                // Reads the same column as StartWordTime; an empty value means no start date, so
                // the term is 0.
                object start = Details["StartWorkTime"];
                if (start == DBNull.Value)
                {
                    return 0;
                }
                DateTime from = Convert.ToDateTime(start);
                DateTime today = DateTime.Today;
                // Counts calendar years, then subtracts one if this year's anniversary is still
                // ahead. Example: started in June, and today is in March fourteen calendar years
                // later. years is 14, but the anniversary falls after today, so 13 is returned.
                int years = today.Year - from.Year;
                // AddYears maps a 29 February start to 28 February in non-leap years, so such a
                // year counts as complete on the 28th.
                return today < from.AddYears(years) ? years - 1 : years;
            }
        }

        /// <summary>身高（厘米）</summary>
        public int Height { get { return DbUtils.GetIntValue(Details["Height"]); } }

        public string SocialSecurityNum { get { return Text("SocialSecurityNum"); } }

        public string BankName { get { return Text("BankName"); } }

        public string BankAccountNum { get { return Text("BankAccountNum"); } }

        public string IDAddress { get { return Text("IDAddress"); } }

        /// <summary>身份证地址</summary>
        public string IDCardAddress { get { return Text("IDCardAddress"); } }

        /// <summary>血型（名称）</summary>
        public string BloodType { get { return Text("BloodType"); } }

        /// <summary>现从事专业</summary>
        public string NowWorkSpeciality { get { return Text("NowWorkSpeciality"); } }

        /// <summary>主职位，没有时为null</summary>
        public Position PrimaryPosition
        {
            get
            {
                // Takes the first primary position in code, then name, order. If several rows are
                // marked primary, the lowest code wins; no primary gives null.
                PositionCollection positions = GetPositions(true);
                return positions.Count == 0 ? null : positions[0];
            }
        }

        /// <summary>兼职的职位</summary>
        public PositionCollection PartTimePositions
        {
            get { return GetPositions(false); }
        }

        private PositionCollection GetPositions(bool primary)
        {
            DataTable dt;
            // Positions flagged IsDelete are left out. IsPrimary is passed as 1 or 0 to split the
            // primary position from part-time ones.
            DbUtils.RunSelectCommand("SELECT pe.PositionID FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " WHERE pe.EmID = @id AND pe.IsPrimary = @primary AND p.IsDelete = 0 ORDER BY p.Code, p.Name",
                out dt, DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeIntInParam("primary", primary ? 1 : 0));
            PositionCollection positions = new PositionCollection();
            foreach (DataRow row in dt.Rows)
            {
                positions.Add(new Position(DbUtils.GetGuidValue(row["PositionID"])));
            }
            return positions;
        }

        /// <summary>主职位所在的部门（主职位在公司下时为null）</summary>
        public Department Department
        {
            get
            {
                // Department, Company and OrganizationalUnit all go through PrimaryPosition, so
                // each read runs the position query again.
                Position position = PrimaryPosition;
                return position == null ? null : position.OrganizationalUnit as Department;
            }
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

        /// <summary>职员的技能（ID、Name、SkillLevel、Remark）</summary>
        public ICollection Skills
        {
            get
            {
                DataTable dt;
                // Returns the table's DefaultView, so enumerating the collection yields
                // DataRowView items sorted by name.
                DbUtils.RunSelectCommand("SELECT ID, Name, SkillLevel, Remark FROM HM_EM_SkillInfo WHERE EM_ID = @id ORDER BY Name", out dt, DbUtils.MakeGuidInParam("id", ID));
                return dt.DefaultView;
            }
        }

        /// <summary>职员类别的列表（FieldValue、Text_）</summary>
        public static DataTable GetEmployeeTypeList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FieldValue, Text_ FROM HM_EM_EmployeeType ORDER BY FieldValue", out dt);
            return dt;
        }

        /// <summary>职员是否存在</summary>
        public static bool IsExists(Guid id)
        {
            // Convert.ToInt32 accepts the count whichever integer type the provider returns for
            // it.
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HM_Employees WHERE EM_ID = @id", DbUtils.MakeGuidInParam("id", id))) > 0;
        }

        /// <summary>设主职位：职位不存在（或已删除）、职员已有主职位时不设，返回false</summary>
        public bool AddPrimaryPosition(Guid positionId)
        {
            // The INSERT … SELECT only produces a row when the position exists, is not deleted,
            // and the employee has no primary row yet. The checks and the insert are therefore one
            // statement, and the affected-row count reports whether the row was added. Calling it
            // twice with the same position returns true, then false.
            return DbUtils.RunCommand("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) SELECT @emp, ID, 1 FROM ORG_Position"
                + " WHERE ID = @pos AND IsDelete = 0 AND NOT EXISTS (SELECT 1 FROM ORG_Position_Employee WHERE EmID = @emp AND IsPrimary = 1)",
                DbUtils.MakeGuidInParam("emp", ID), DbUtils.MakeGuidInParam("pos", positionId)) > 0;
        }

        /// <summary>没有编码的职员（如导入的职员），按姓名排列</summary>
        public static EmployeeCollection GetNotCodeEmployees()
        {
            DataTable dt;
            // Matches only an empty code, the form DataImport writes; a NULL code does not satisfy
            // = ''.
            DbUtils.RunSelectCommand("SELECT EM_ID FROM HM_Employees WHERE Code = '' ORDER BY Name", out dt);
            EmployeeCollection employees = new EmployeeCollection();
            foreach (DataRow row in dt.Rows)
            {
                // Each employee is reloaded through the Guid constructor, one extra query per row.
                // An employee removed in between makes that constructor throw.
                employees.Add(new Employee(DbUtils.GetGuidValue(row["EM_ID"])));
            }
            return employees;
        }

        /// <summary>
        /// 从Excel工作簿（xls或xlsx）的工作表sheetName导入职员：第一行为列名，“姓名”列必有，
        /// “身份证号码”“电子邮件”列可有；姓名为空的行不导入。导入的职员没有编码。
        /// </summary>
        public static void DataImport(string path, string sheetName)
        {
            // Rows are buffered and the file is closed before any insert, so a missing sheet or
            // name column fails before anything is written.
            System.Collections.Generic.List<string[]> rows = new System.Collections.Generic.List<string[]>();
            using (System.IO.FileStream stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (ExcelDataReader.IExcelDataReader reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
            {
                // Starts at the first sheet and steps with NextResult, comparing sheet names
                // case-insensitively; running out of sheets throws.
                while (!string.Equals(reader.Name, sheetName, StringComparison.OrdinalIgnoreCase))
                {
                    if (!reader.NextResult())
                    {
                        throw new Exception("工作簿中没有工作表“" + sheetName + "”。");
                    }
                }
                int nameColumn = -1, idCardColumn = -1, emailColumn = -1;
                // The first row is the header. An empty sheet leaves nameColumn at -1 and fails
                // the check below. If a header repeats, the rightmost column wins.
                if (reader.Read())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Convert.ToString turns an empty cell's null into an empty string, so
                        // blank cells do not throw here.
                        string header = Convert.ToString(reader.GetValue(i)).Trim();
                        if (header == "姓名") nameColumn = i;
                        else if (header == "身份证号码") idCardColumn = i;
                        else if (header == "电子邮件") emailColumn = i;
                    }
                }
                if (nameColumn < 0)
                {
                    throw new Exception("工作表“" + sheetName + "”的第一行没有“姓名”列。");
                }
                while (reader.Read())
                {
                    // Names are trimmed, and rows with a blank name are skipped. Optional columns
                    // that are absent become empty strings.
                    string name = Convert.ToString(reader.GetValue(nameColumn)).Trim();
                    if (name.Length > 0)
                    {
                        rows.Add(new string[] { name,
                            idCardColumn < 0 ? string.Empty : Convert.ToString(reader.GetValue(idCardColumn)).Trim(),
                            emailColumn < 0 ? string.Empty : Convert.ToString(reader.GetValue(emailColumn)).Trim() });
                    }
                }
            }
            foreach (string[] row in rows)
            {
                // Each row gets a new Guid and an empty code, and nothing checks for existing
                // names. Importing the same sheet twice therefore creates the employees twice.
                DbUtils.RunCommand("INSERT INTO HM_Employees (EM_ID, Code, Name, IDCardID, EMail) VALUES (@id, '', @name, @idcard, @email)",
                    DbUtils.MakeGuidInParam("id", Guid.NewGuid()), DbUtils.MakeNVarCharInParam("name", row[0], 100),
                    DbUtils.MakeVarCharInParam("idcard", row[1], 50), DbUtils.MakeVarCharInParam("email", row[2], 200));
            }
        }

        #region 帮助：新增与变更的功能（表HRMS_FunctionDescription，功能为二级功能权限，其上级为一级模块）
        /// <summary>
        /// Shared SELECT that joins each function description to its permission for the permission
        /// name; callers append WHERE and ORDER BY.
        /// </summary>
        private const string SelectFunction = "SELECT f.ID, f.FunctionName, f.Description, f.IsNew, r.Name AS PermissionName"
            + " FROM HRMS_FunctionDescription f JOIN HRMS_Rights r ON r.ID = f.PermissionID";

        /// <summary>本版本新增与变更的全部功能</summary>
        public static DataTable GetNewFunctionList()
        {
            DataTable dt;
            // Sorted by the permission's SortIndex, then by function name.
            DbUtils.RunSelectCommand(SelectFunction + " ORDER BY r.SortIndex, f.FunctionName", out dt);
            return dt;
        }

        /// <summary>某模块（level为1）或某功能权限（level为2）下新增与变更的功能</summary>
        public static DataTable GetTheFunctionList(Guid permissionId, int level)
        {
            // Level 1 matches functions whose permission's parent is the given module; any other
            // level matches the permission itself.
            string where = level == 1 ? " WHERE r.ParentID = @id" : " WHERE r.ID = @id";
            DataTable dt;
            DbUtils.RunSelectCommand(SelectFunction + where + " ORDER BY r.SortIndex, f.FunctionName", out dt,
                DbUtils.MakeGuidInParam("id", permissionId));
            return dt;
        }

        /// <summary>
        /// 有新增与变更功能的模块（level为1：ParentPermissionID、ParentPermissionName）
        /// 或功能权限（level为2：另有PermissionID、PermissionName）
        /// </summary>
        public static DataTable GetFunctionListID(int level)
        {
            // For level 1, the permission's parent is joined again as p and grouped, giving one
            // row per module; otherwise there is one row per permission, with its parent ID.
            // min(SortIndex) only satisfies GROUP BY, because each group has one SortIndex. ORDER
            // BY 3, 2 and ORDER BY 4, 3 sort by that index, then by name.
            string sql = level == 1
                ? "SELECT p.ID AS ParentPermissionID, p.Name AS ParentPermissionName, min(p.SortIndex) AS SortIndex"
                    + " FROM HRMS_FunctionDescription f JOIN HRMS_Rights r ON r.ID = f.PermissionID JOIN HRMS_Rights p ON p.ID = r.ParentID"
                    + " GROUP BY p.ID, p.Name ORDER BY 3, 2"
                : "SELECT r.ParentID AS ParentPermissionID, r.ID AS PermissionID, r.Name AS PermissionName, min(r.SortIndex) AS SortIndex"
                    + " FROM HRMS_FunctionDescription f JOIN HRMS_Rights r ON r.ID = f.PermissionID"
                    + " GROUP BY r.ParentID, r.ID, r.Name ORDER BY 4, 3";
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt);
            return dt;
        }

        /// <summary>职员是否要显示帮助向导</summary>
        public static bool IsDisplayHelpWizard(Guid employeeId)
        {
            // Reads the flag that SetDisplayHelpFlag writes as 1 or 0.
            return DbUtils.GetBoolValue(DbUtils.RunScalarCommand("SELECT DisplayHelpWizard FROM HM_Employees WHERE EM_ID = @id",
                DbUtils.MakeGuidInParam("id", employeeId)));
        }

        /// <summary>设置职员是否要显示帮助向导</summary>
        public static void SetDisplayHelpFlag(Guid employeeId, bool display)
        {
            // The affected-row count is not checked, so an unknown employee ID changes nothing and
            // reports nothing.
            DbUtils.RunCommand("UPDATE HM_Employees SET DisplayHelpWizard = @flag WHERE EM_ID = @id",
                DbUtils.MakeIntInParam("flag", display ? 1 : 0), DbUtils.MakeGuidInParam("id", employeeId));
        }
        #endregion

        /// <summary>职员对应的用户的ID，没有用户时为Guid.Empty</summary>
        public Guid userID
        {
            get
            {
                // Calls User once and keeps it, so the null check and the ID read use the same
                // lookup.
                User user = User;
                return user == null ? Guid.Empty : user.ID;
            }
        }

        /// <summary>在用的用户及其职员姓名：ID（用户ID）、Name</summary>
        public static DataTable UserList()
        {
            DataTable dt;
            // Because of the inner join, stopped users and users with no matching employee are
            // left out.
            DbUtils.RunSelectCommand("SELECT u.ID, e.Name FROM HRMS_Users u JOIN HM_Employees e ON e.EM_ID = u.FEmpID WHERE u.IsStop = 0 ORDER BY e.Name", out dt);
            return dt;
        }

        /// <summary>
        /// 在组织单元任职（主职或兼职）的职员，列同职员查询（SearchSelect.GetEmp）；
        /// strDic为附加的[选择列, 连接, 条件]
        /// </summary>
        public static DataTable GetEmpByUnitID(Guid unitId, string[] strDic)
        {
            // The condition correlates on A.EM_ID and checks only positions whose UnitID is this
            // unit. Employees placed in sub-units are not included.
            return SearchSelect.GetEmployees(strDic, "EXISTS (SELECT 1 FROM ORG_Position_Employee x JOIN ORG_Position y ON y.ID = x.PositionID"
                + " WHERE x.EmID = A.EM_ID AND y.UnitID = @id)", DbUtils.MakeGuidInParam("id", unitId));
        }

        /// <summary>任该职位（主职或兼职）的职员，列同职员查询；strDic为附加的[选择列, 连接, 条件]</summary>
        public static DataTable GetEmpByPositionID(Guid positionId, string[] strDic)
        {
            // Correlates on A.EM_ID as GetEmpByUnitID does, but matches the position ID directly
            // without joining ORG_Position.
            return SearchSelect.GetEmployees(strDic, "EXISTS (SELECT 1 FROM ORG_Position_Employee x WHERE x.EmID = A.EM_ID AND x.PositionID = @id)",
                DbUtils.MakeGuidInParam("id", positionId));
        }

        /// <summary>主职位所在的组织单元，没有主职位时为null</summary>
        public OrganizationalUnit OrganizationalUnit
        {
            get
            {
                // Works like Department without the type filter, so a primary position placed
                // under a company returns that company.
                Position position = PrimaryPosition;
                return position == null ? null : position.OrganizationalUnit;
            }
        }
    }
}
