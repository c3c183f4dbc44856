/*
 * Loads a system user from HRMS_Users and manages the user's password. Every lookup goes through
 * Load, which runs one fixed column list with a WHERE clause from the caller and fills a new User
 * from the first row, or returns null. Passwords are stored and compared as lower-case hex SHA-256
 * of the user ID, a colon and the password, so ID must be loaded before CheckPassword or
 * SetPassword can work. The setters write straight to the database, and the static DataTable
 * methods query another account set's database through its connection string.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 系统用户（表HRMS_Users）。密码以用户ID加盐的SHA-256保存。
    /// </summary>
    [Serializable]
    public class User
    {
        public enum LoginMustEditPWDType
        {
            False = 0,
            True = 1
        }

        /// <summary>
        /// The trailing space lets Load append a WHERE clause directly; every property that Load
        /// fills must be listed here.
        /// </summary>
        private const string SelectSql = "SELECT ID, Account, Name, Password, UserType, FEmpID, K3UserID, IsStop, LoginMustEditPWD, PWDDeadStatus, PWDExpiredDays FROM HRMS_Users ";

        /// <summary>
        /// Holds the stored hash, never the plain password; CheckPassword compares against it and
        /// SetPassword replaces it.
        /// </summary>
        private string passwordHash;

        public Guid ID { get; private set; }

        public string Account { get; private set; }

        public string Name { get; private set; }

        public UserTypeEnum UserType { get; private set; }

        public int K3UserID { get; private set; }

        public int IsStop { get; private set; }

        public LoginMustEditPWDType LoginMustEditPWD { get; private set; }

        public PWDDeadEnum PWDDeadStatus { get; private set; }

        /// <summary>密码还有几天过期（0为不过期）</summary>
        public int PWDExpiredDays { get; private set; }

        /// <summary>个人消息夹</summary>
        public PersonalFolder PersonalFolder
        {
            // A new PersonalFolder is built on every read.
            get { return new PersonalFolder(ID); }
        }

        /// <summary>对应的职员ID</summary>
        public Guid EmployeeID { get; private set; }

        /// <summary>对应的职员</summary>
        public Employee Owner
        {
            // The employee is fetched on every read; Guid.Empty in FEmpID means no employee, and
            // then the result is null.
            get { return EmployeeID == Guid.Empty ? null : Employee.GetEmployee(EmployeeID); }
        }

        /// <summary>按账号取用户（不区分大小写），没有时为null</summary>
        public static User GetUser(string account)
        {
            // A null account is sent as the empty string.
            return Load("WHERE lower(Account) = lower(@account)", DbUtils.MakeNVarCharInParam("account", account ?? string.Empty, 80));
        }

        public static User GetUser(Guid id)
        {
            return Load("WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>职员对应的用户</summary>
        public static User GetUserByEmployee(Guid employeeId)
        {
            // If several users share an employee, only the first row returned is used, in no set
            // order.
            return Load("WHERE FEmpID = @emp", DbUtils.MakeGuidInParam("emp", employeeId));
        }

        private static User Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + where, out dt, parameters);
            // No row gives null, which LoginInfo.Login and SysManager.GetAdminType both check for.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            User user = new User();
            user.ID = DbUtils.GetGuidValue(row["ID"]);
            user.Account = DbUtils.GetStringValue(row["Account"]);
            user.Name = DbUtils.GetStringValue(row["Name"]);
            user.passwordHash = DbUtils.GetStringValue(row["Password"]);
            user.UserType = (UserTypeEnum)DbUtils.GetIntValue(row["UserType"]);
            user.EmployeeID = DbUtils.GetGuidValue(row["FEmpID"]);
            user.K3UserID = DbUtils.GetIntValue(row["K3UserID"]);
            user.IsStop = DbUtils.GetInt32Value(row["IsStop"]);
            user.LoginMustEditPWD = (LoginMustEditPWDType)DbUtils.GetIntValue(row["LoginMustEditPWD"]);
            user.PWDDeadStatus = (PWDDeadEnum)DbUtils.GetIntValue(row["PWDDeadStatus"]);
            user.PWDExpiredDays = DbUtils.GetIntValue(row["PWDExpiredDays"]);
            return user;
        }

        /// <summary>密码的保存形式</summary>
        public static string HashPassword(Guid userId, string password)
        {
            // The salt is the default string form of the user ID, lower-case and hyphenated, so
            // the same password hashes differently for each user.
            return HashPassword(userId.ToString(), password);
        }

        /// <summary>密码的保存形式：SHA-256(salt + ':' + 密码)的十六进制（小写）</summary>
        public static string HashPassword(string salt, string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // A null password is hashed as the empty string. Example: salt "abc" and password
                // "pw" hash the UTF-8 bytes of "abc:pw".
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(salt + ":" + (password ?? string.Empty)));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // Each byte becomes two lower-case hex digits, so SHA-256's 32 bytes give 64
                    // characters, matching the size 64 of the Password parameter in SetPassword.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        public bool CheckPassword(string password)
        {
            // Comparison ignores case, so a stored hash written in upper-case hex still matches.
            return string.Equals(passwordHash, HashPassword(ID, password), StringComparison.OrdinalIgnoreCase);
        }

        public void SetPassword(string password)
        {
            // The field changes before the database write, so if the UPDATE throws, this object
            // and the table disagree.
            passwordHash = HashPassword(ID, password);
            DbUtils.RunCommand("UPDATE HRMS_Users SET Password = @pwd WHERE ID = @id",
                DbUtils.MakeVarCharInParam("pwd", passwordHash, 64), DbUtils.MakeGuidInParam("id", ID));
        }

        /// <summary>设置下次登录时是否必须修改密码</summary>
        public void setLoginMustEditPWD(bool mustEdit)
        {
            // As in SetPassword, the property is changed before the UPDATE runs.
            LoginMustEditPWD = mustEdit ? LoginMustEditPWDType.True : LoginMustEditPWDType.False;
            DbUtils.RunCommand("UPDATE HRMS_Users SET LoginMustEditPWD = @must WHERE ID = @id",
                DbUtils.MakeIntInParam("must", (int)LoginMustEditPWD), DbUtils.MakeGuidInParam("id", ID));
        }

        /// <summary>生成指定长度的随机密码（字母和数字）</summary>
        public static string GenerateRandomPassword(int length)
        {
            // The 56 characters leave out I, O, l, o, 0 and 1.
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
            StringBuilder sb = new StringBuilder();
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                // A length of zero or less gives the empty string.
                for (int i = 0; i < length; i++)
                {
                    random.GetBytes(buffer);
                    // Each character takes four random bytes read as an unsigned number, modulo
                    // 56. Example: 100 gives index 44, which is 'w'.
                    sb.Append(chars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)chars.Length)]);
                }
            }
            return sb.ToString();
        }

        /// <summary>门户（通行证）用户名对应的系统用户账号，没有时为空串</summary>
        public static string GetK3UserNameByPortal(string portalUserName)
        {
            // The portal name is looked up directly as an account, ignoring case, so the result
            // differs from the input only in letter case, or is empty.
            User user = GetUser(portalUserName);
            return user == null ? string.Empty : user.Account;
        }

        /// <summary>账套（连接串）的用户与其主职位：Account、Name、PositionName</summary>
        public static DataTable GetCCUser(string connectString)
        {
            DataTable dt;
            // The left joins keep users with no employee or no primary position, and PositionName
            // is then empty. A user with several primary positions appears once per position.
            DbUtils.RunSelectCommand("SELECT u.Account AS \"Account\", u.Name AS \"Name\", coalesce(p.Name, '') AS \"PositionName\" FROM HRMS_Users u"
                + " LEFT JOIN ORG_Position_Employee pe ON pe.EmID = u.FEmpID AND pe.IsPrimary = 1 LEFT JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " ORDER BY u.Account", connectString, out dt);
            return dt;
        }

        /// <summary>账套（连接串）的集成用户（控制中心用户）：Account、FOpenPwd</summary>
        public static DataTable GetIntegrationUserInfo(string connectString)
        {
            DataTable dt;
            // Only users whose UserType is CCUser are listed; a null FOpenPwd becomes the empty
            // string.
            DbUtils.RunSelectCommand("SELECT Account AS \"Account\", coalesce(FOpenPwd, '') AS \"FOpenPwd\" FROM HRMS_Users WHERE UserType = @type ORDER BY Account",
                connectString, out dt, DbUtils.MakeIntInParam("type", (int)UserTypeEnum.CCUser));
            return dt;
        }

        /// <summary>对应职员的姓名，没有职员时为用户名</summary>
        public string EmployeeName
        {
            get
            {
                // Owner queries the employee on every read, so it is read once into a local.
                Employee owner = Owner;
                return owner == null ? Name : owner.Name;
            }
        }

        /// <summary>用户名（登录账号）</summary>
        public string UserName
        {
            get { return Account; }
        }
    }
}
