using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MyHR
{
    /// <summary>
    /// 我的团队：用户挑选的团队成员（表HR_MyTeam：是否在首页显示照片isShowPic、显示顺序Sequence），
    /// 职员的下属（任职职位的上级职位为其所任职位的在职职员）、主职与兼职、工作计划（表HR_WorkPlan）。
    /// 参数为"名称=值"或按位置的多行文本（以\n分隔），ID列表以逗号分隔。
    /// </summary>
    public class MyTeam
    {
        /// <summary>团队成员（每人一行：主职优先，否则兼职），按显示顺序；{0}为条件</summary>
        private const string TeamSql = "SELECT * FROM (SELECT DISTINCT ON (t.EM_ID) t.EM_ID::text AS EM_ID, e.Name AS EmpName, e.Status AS Status,"
            + " p.Name AS PosName, u.Name AS UnitName, p.ID::text AS PositionID, u.ID::text AS UnitID, (pe.IsPrimary = 1) AS isPrimary,"
            + " t.isShowPic AS isShowPic, t.Sequence AS Sequence"
            + " FROM HR_MyTeam t JOIN HM_Employees e ON e.EM_ID = t.EM_ID"
            + " JOIN ORG_Position_Employee pe ON pe.EmID = t.EM_ID JOIN ORG_Position p ON p.ID = pe.PositionID JOIN ORG_Unit u ON u.ID = p.UnitID"
            + " WHERE t.UserID = @user AND {0} ORDER BY t.EM_ID, pe.IsPrimary DESC, p.Code) m ORDER BY Sequence, EmpName";

        /// <summary>职员@emp的下属：任职职位的上级职位为@emp所任职位的在职职员</summary>
        private const string JuniorSql = "SELECT DISTINCT e.EM_ID, e.Code FROM HM_Employees e JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID"
            + " JOIN ORG_Position p ON p.ID = pe.PositionID"
            + " WHERE p.ParentID IN (SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @emp) AND e.EM_ID <> @emp AND e.Status = 1";

        /// <summary>职员的任职：{0}为主职（1）或兼职（0），{1}为职员的条件</summary>
        private const string PositionSql = "SELECT e.EM_ID::text AS EM_ID, e.Name AS EmpName, p.ID::text AS PosID, p.Name AS PosName,"
            + " u.ID::text AS UnitID, u.Name AS UnitName"
            + " FROM HM_Employees e JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = {0}"
            + " JOIN ORG_Position p ON p.ID = pe.PositionID JOIN ORG_Unit u ON u.ID = p.UnitID WHERE {1} ORDER BY e.Code, p.Code";

        #region 用户与职员
        /// <summary>用户对应的职员ID，没有时为空串</summary>
        public string GetEMIDByUserID(Guid userId)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT FEmpID::text FROM HRMS_Users WHERE ID = @id", DbUtils.MakeGuidInParam("id", userId)));
        }
        #endregion

        #region 团队成员
        /// <summary>用户是否已有团队成员："1"有，"0"没有</summary>
        public string ExistTeamMember(Guid userId)
        {
            object count = DbUtils.RunScalarCommand("SELECT count(*) FROM HR_MyTeam WHERE UserID = @user", DbUtils.MakeGuidInParam("user", userId));
            return Convert.ToInt32(count) > 0 ? "1" : "0";
        }

        /// <summary>数据范围内的团队成员（首页照片用）</summary>
        public DataTable GetPhotoList(string userId, string[] ranges)
        {
            return GetTeam(new Guid(userId), ranges);
        }

        /// <summary>数据范围内的团队成员（设置用）</summary>
        public DataTable GetList(string userId, string[] ranges)
        {
            return GetTeam(new Guid(userId), ranges);
        }

        private static DataTable GetTeam(Guid userId, string[] ranges)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeGuidInParam("user", userId));
            DataTable dt;
            DbUtils.RunSelectCommand(string.Format(TeamSql, DbUtils.MakeCodeRangeCondition("u.Code", ranges, parameters)), out dt, parameters.ToArray());
            return dt;
        }

        /// <summary>自动显示下属：把职员的下属加入用户的团队（已有的不变），返回这些下属（团队成员的列）</summary>
        public DataTable AutoAddDefMember(string userId, string emid)
        {
            Guid user = new Guid(userId);
            Guid employee = new Guid(emid);
            AddJuniors(user, employee);
            DataTable dt;
            DbUtils.RunSelectCommand(string.Format(TeamSql, "t.EM_ID IN (SELECT EM_ID FROM (" + JuniorSql + ") j)"), out dt,
                DbUtils.MakeGuidInParam("user", user), DbUtils.MakeGuidInParam("emp", employee));
            return dt;
        }

        /// <summary>把职员的下属加入用户的团队：参数EMID、UserName、UserID</summary>
        public string AddDefMember(string arg)
        {
            Dictionary<string, string> args = ParseArgs(arg);
            AddJuniors(new Guid(args["UserID"]), new Guid(args["EMID"]));
            return "true";
        }

        private static void AddJuniors(Guid user, Guid employee)
        {
            DbUtils.RunCommand("INSERT INTO HR_MyTeam (UserID, EM_ID, isShowPic, Sequence)"
                + " SELECT @user, j.EM_ID, 1, COALESCE((SELECT max(Sequence) FROM HR_MyTeam WHERE UserID = @user), 0) + row_number() OVER (ORDER BY j.Code)"
                + " FROM (" + JuniorSql + ") j WHERE NOT EXISTS (SELECT 1 FROM HR_MyTeam WHERE UserID = @user AND EM_ID = j.EM_ID)",
                DbUtils.MakeGuidInParam("user", user), DbUtils.MakeGuidInParam("emp", employee));
        }

        /// <summary>把职员加入团队（已有的不变，新的显示照片、排在最后）：参数为 IDS、姓名、用户名、用户ID 各一行</summary>
        public string AddMyTeamMember(string arg)
        {
            string[] lines = arg.Split('\n');
            Guid user = new Guid(lines[3]);
            foreach (Guid id in ParseIds(lines[0]))
            {
                DbUtils.RunCommand("INSERT INTO HR_MyTeam (UserID, EM_ID, isShowPic, Sequence)"
                    + " SELECT @user, @emp, 1, COALESCE((SELECT max(Sequence) FROM HR_MyTeam WHERE UserID = @user), 0) + 1"
                    + " WHERE NOT EXISTS (SELECT 1 FROM HR_MyTeam WHERE UserID = @user AND EM_ID = @emp)",
                    DbUtils.MakeGuidInParam("user", user), DbUtils.MakeGuidInParam("emp", id));
            }
            return "true";
        }

        /// <summary>把职员移出团队：参数为 IDS、姓名、用户名、用户ID 各一行</summary>
        public string DelMyTeamMember(string arg)
        {
            string[] lines = arg.Split('\n');
            Guid user = new Guid(lines[3]);
            foreach (Guid id in ParseIds(lines[0]))
            {
                DbUtils.RunCommand("DELETE FROM HR_MyTeam WHERE UserID = @user AND EM_ID = @emp",
                    DbUtils.MakeGuidInParam("user", user), DbUtils.MakeGuidInParam("emp", id));
            }
            return "true";
        }

        /// <summary>
        /// 更改团队成员的显示：参数为 IDS、姓名、用户名、用户ID、是否显示照片（1/0）、显示顺序 各一行，
        /// 后两行与IDS逐个对应；参数有误时什么也不改
        /// </summary>
        public string UpdateMyTeam(string arg)
        {
            string[] lines = arg.Split('\n');
            Guid user = new Guid(lines[3]);
            List<Guid> ids = ParseIds(lines[0]);
            string[] show = lines[4].Split(',');
            string[] sequence = lines[5].Split(',');
            if (show.Length != ids.Count || sequence.Length != ids.Count)
            {
                throw new ArgumentException("是否显示照片、显示顺序须与职员逐个对应");
            }
            List<IDbDataParameter[]> updates = new List<IDbDataParameter[]>();
            for (int i = 0; i < ids.Count; i++)
            {
                updates.Add(new IDbDataParameter[] { DbUtils.MakeIntInParam("show", int.Parse(show[i].Trim())),
                    DbUtils.MakeIntInParam("seq", int.Parse(sequence[i].Trim())), DbUtils.MakeGuidInParam("user", user), DbUtils.MakeGuidInParam("emp", ids[i]) });
            }
            foreach (IDbDataParameter[] parameters in updates)
            {
                DbUtils.RunCommand("UPDATE HR_MyTeam SET isShowPic = @show, Sequence = @seq WHERE UserID = @user AND EM_ID = @emp", parameters);
            }
            return "true";
        }
        #endregion

        #region 模糊查找的个数
        /// <summary>姓名或代码含arg、状态为statusCodes（以|分隔）之一、主职在数据范围内的职员个数</summary>
        public string GetEmpCountByDark(string arg, string[] ranges, string statusCodes)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeNVarCharInParam("arg", arg, 100));
            List<string> statuses = new List<string>();
            foreach (string status in statusCodes.Split('|'))
            {
                string name = "status" + statuses.Count;
                statuses.Add("@" + name);
                parameters.Add(DbUtils.MakeIntInParam(name, int.Parse(status)));
            }
            string sql = "SELECT count(DISTINCT e.EM_ID) FROM HM_Employees e JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1"
                + " JOIN ORG_Position p ON p.ID = pe.PositionID JOIN ORG_Unit u ON u.ID = p.UnitID"
                + " WHERE (e.Name LIKE '%' || @arg || '%' OR e.Code LIKE '%' || @arg || '%') AND e.Status IN (" + string.Join(", ", statuses) + ")"
                + " AND " + DbUtils.MakeCodeRangeCondition("u.Code", ranges, parameters);
            return Convert.ToString(DbUtils.RunScalarCommand(sql, parameters.ToArray()));
        }

        /// <summary>名称或编码含arg、在数据范围内的在用组织单元个数</summary>
        public string GetOrgUnitCountByDark(string arg, string[] ranges)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeNVarCharInParam("arg", arg, 100));
            string sql = "SELECT count(*) FROM ORG_Unit u WHERE u.StatusID = 1 AND (u.Name LIKE '%' || @arg || '%' OR u.Code LIKE '%' || @arg || '%')"
                + " AND " + DbUtils.MakeCodeRangeCondition("u.Code", ranges, parameters);
            return Convert.ToString(DbUtils.RunScalarCommand(sql, parameters.ToArray()));
        }
        #endregion

        #region 组织单元
        /// <summary>
        /// 组织单元的信息：参数UnitID（及UserName、UserID）；返回&lt;Unit ID Code Name FullName EmpCount/&gt;，
        /// EmpCount为主职在该组织单元及其下级的在职职员数
        /// </summary>
        public string GetUnitInfo(string arg)
        {
            Dictionary<string, string> args = ParseArgs(arg);
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT u.ID::text AS ID, u.Code, u.Name, u.FullName, (SELECT count(DISTINCT e.EM_ID) FROM HM_Employees e"
                + " JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1 JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " JOIN ORG_Unit c ON c.ID = p.UnitID WHERE c.Code LIKE u.Code || '%' AND e.Status = 1) AS EmpCount"
                + " FROM ORG_Unit u WHERE u.ID = @id", out dt, DbUtils.MakeGuidInParam("id", new Guid(args["UnitID"])));
            if (dt.Rows.Count == 0)
            {
                return "";
            }
            DataRow row = dt.Rows[0];
            XmlElement unit = new XmlDocument().CreateElement("Unit");
            foreach (string name in new string[] { "ID", "Code", "Name", "FullName", "EmpCount" })
            {
                unit.SetAttribute(name, DbUtils.GetStringValue(row[name]));
            }
            return unit.OuterXml;
        }
        #endregion

        #region 主职、兼职、下属
        /// <summary>职员（参数EM_ID）的主职；没有主职时职位、组织单元为空</summary>
        public DataTable GetMyInfoPrimary(string arg)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT e.EM_ID::text AS EM_ID, e.Name AS EmpName, p.ID::text AS PosID, p.Name AS PosName,"
                + " u.ID::text AS UnitID, u.Name AS UnitName FROM HM_Employees e"
                + " LEFT JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1"
                + " LEFT JOIN ORG_Position p ON p.ID = pe.PositionID LEFT JOIN ORG_Unit u ON u.ID = p.UnitID WHERE e.EM_ID = @emp",
                out dt, EmployeeParam(arg));
            return dt;
        }

        /// <summary>职员（参数EM_ID）的兼职</summary>
        public DataTable GetMyInfoPartTimePos(string arg)
        {
            return Select(string.Format(PositionSql, 0, "e.EM_ID = @emp"), EmployeeParam(arg));
        }

        /// <summary>职员（参数EM_ID）在数据范围内的兼职</summary>
        public DataTable GetMyInfoPartTimePosInRange(string arg, string[] ranges)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(EmployeeParam(arg));
            string range = DbUtils.MakeCodeRangeCondition("u.Code", ranges, parameters);
            return Select(string.Format(PositionSql, 0, "e.EM_ID = @emp AND " + range), parameters.ToArray());
        }

        /// <summary>职员（参数EM_ID）的下属及其主职</summary>
        public DataTable GetMyJuniorPrimary(string arg)
        {
            return Select(string.Format(PositionSql, 1, "e.EM_ID IN (SELECT EM_ID FROM (" + JuniorSql + ") j)"), EmployeeParam(arg));
        }

        /// <summary>职员（参数EM_ID）的下属的兼职</summary>
        public DataTable GetMyJuniorPartTimePos(string arg)
        {
            return Select(string.Format(PositionSql, 0, "e.EM_ID IN (SELECT EM_ID FROM (" + JuniorSql + ") j)"), EmployeeParam(arg));
        }

        /// <summary>职员（参数EMID）的上级：任其主职上级职位的职员的姓名，以逗号连接</summary>
        public string GetMyLeavers(string arg)
        {
            Dictionary<string, string> args = ParseArgs(arg);
            DataTable dt = Select("SELECT DISTINCT l.Name, l.Code FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " JOIN ORG_Position_Employee lpe ON lpe.PositionID = p.ParentID JOIN HM_Employees l ON l.EM_ID = lpe.EmID"
                + " WHERE pe.EmID = @emp AND pe.IsPrimary = 1 ORDER BY l.Code", DbUtils.MakeGuidInParam("emp", new Guid(args["EMID"])));
            List<string> names = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                names.Add(DbUtils.GetStringValue(row["Name"]));
            }
            return string.Join(",", names.ToArray());
        }
        #endregion

        #region 工作计划
        /// <summary>
        /// 职员（参数EMID）最近的Top个已开始的工作计划，新的在前；isCur为1表示今天在计划期间内（本期），否则为0
        /// </summary>
        public DataTable GetMyCurPlan(string arg)
        {
            Dictionary<string, string> args = ParseArgs(arg);
            return Select("SELECT Name, StartTime, StopTime, TaskContent, SelfPlanContent, Report, Remark, Mark,"
                + " CASE WHEN current_date BETWEEN StartTime::date AND StopTime::date THEN 1 ELSE 0 END AS isCur"
                + " FROM HR_WorkPlan WHERE EM_ID = @emp AND StartTime::date <= current_date ORDER BY StartTime DESC LIMIT @top",
                DbUtils.MakeGuidInParam("emp", new Guid(args["EMID"])), DbUtils.MakeIntInParam("top", int.Parse(args["Top"])));
        }
        #endregion

        private static DataTable Select(string sql, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, parameters);
            return dt;
        }

        private static IDbDataParameter EmployeeParam(string arg)
        {
            return DbUtils.MakeGuidInParam("emp", new Guid(ParseArgs(arg)["EM_ID"]));
        }

        /// <summary>"名称=值"的多行参数</summary>
        internal static Dictionary<string, string> ParseArgs(string arg)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            foreach (string line in arg.Split('\n'))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                {
                    args[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
            return args;
        }

        private static List<Guid> ParseIds(string ids)
        {
            List<Guid> list = new List<Guid>();
            foreach (string id in ids.Split(','))
            {
                if (id.Trim().Length > 0)
                {
                    list.Add(new Guid(id.Trim()));
                }
            }
            return list;
        }
    }
}
