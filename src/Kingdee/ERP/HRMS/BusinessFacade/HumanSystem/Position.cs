using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职位（表ORG_Position）：所属组织单元UnitID，上级职位ParentID，职务JobID，编制Number_
    /// </summary>
    [Serializable]
    public class Position
    {
        /// <summary>职位列表的查询（查询界面的列）：A职位 M组织单元 P上级职位</summary>
        private const string ListSql = "SELECT A.ID::text AS ID, A.Name AS NAME, M.Name AS UNITNAME, P.Name AS PARENTNAME, A.Number_ AS NUMBER"
            + " FROM ORG_Position A JOIN ORG_Unit M ON M.ID = A.UnitID LEFT JOIN ORG_Position P ON P.ID = A.ParentID"
            + " WHERE A.IsDelete = 0 AND ";

        private Guid unitId;
        private Guid parentId;
        private Guid jobId;

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>所属的组织单元</summary>
        public OrganizationalUnit OrganizationalUnit
        {
            get { return OrganizationalUnit.GetOrganizationalUnit(unitId); }
        }

        /// <summary>职务，没有时为null</summary>
        public Job Job
        {
            get { return jobId == Guid.Empty ? null : Job.GetJob(jobId); }
        }

        /// <summary>上级职位，没有时为null</summary>
        public Position HigherUp
        {
            get { return parentId == Guid.Empty ? null : GetPosition(parentId); }
        }

        /// <summary>任此职位的职员（主职在前）</summary>
        public EmployeeCollection Owners
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT EmID FROM ORG_Position_Employee pe JOIN HM_Employees e ON e.EM_ID = pe.EmID"
                    + " WHERE pe.PositionID = @id ORDER BY pe.IsPrimary DESC, e.Code", out dt, DbUtils.MakeGuidInParam("id", ID));
                EmployeeCollection owners = new EmployeeCollection();
                foreach (DataRow row in dt.Rows)
                {
                    owners.Add(Employee.GetEmployee(DbUtils.GetGuidValue(row["EmID"])));
                }
                return owners;
            }
        }

        /// <summary>按ID取职位，没有时为null</summary>
        internal static Position GetPosition(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name, UnitID, ParentID, JobID FROM ORG_Position WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            Position position = new Position();
            position.ID = DbUtils.GetGuidValue(row["ID"]);
            position.Name = DbUtils.GetStringValue(row["Name"]);
            position.unitId = DbUtils.GetGuidValue(row["UnitID"]);
            position.parentId = DbUtils.GetGuidValue(row["ParentID"]);
            position.jobId = DbUtils.GetGuidValue(row["JobID"]);
            return position;
        }

        /// <summary>组织单元的职位（数据范围内）</summary>
        public static DataTable GetSubPosByOrg(Guid orgId, string[] ranges)
        {
            return GetList("A.UnitID = @id", orgId, ranges);
        }

        /// <summary>职位的直接下级职位（数据范围内）</summary>
        public static DataTable GetSubPosByPos(Guid positionId, string[] ranges)
        {
            return GetList("A.ParentID = @id", positionId, ranges);
        }

        private static DataTable GetList(string condition, Guid id, string[] ranges)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeGuidInParam("id", id));
            string sql = ListSql + condition + " AND " + DbUtils.MakeCodeRangeCondition("M.Code", ranges, parameters) + " ORDER BY A.Code, A.Name";
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, parameters.ToArray());
            return dt;
        }
    }
}
