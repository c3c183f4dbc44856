/*
 * Reads, creates and updates positions in ORG_Position and answers staffing questions about them.
 * Rows are mapped by the private Fill, which is used both by the public constructor (it throws for
 * an unknown ID) and by Load (behind GetPosition, GetUnitPositions and NextPositions). The unit,
 * company, job, superior and holders are fetched on each property read from the IDs kept in
 * fields. CreateWithDescription derives a hierarchical code from the superior or the unit before
 * inserting. Update writes to the database first and then copies the new values onto the object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 岗位（表ORG_Position）。IsPrincipal为1的是组织单元的负责人岗位（直属组织单元）；
    /// 其它岗位的编码为上级岗位的编码加“.”和4位序号，负责人岗位的编码为组织单元内的4位序号。
    /// ParentID为上级岗位（汇报对象），负责人岗位的上级岗位可在上级组织单元中；JobID为职务；
    /// Type为职位类型（基础资料HR_Base_Item中类别为PositionTypeClassID的项目，FNumber以“.”分级）；任职见ORG_Position_Employee。
    /// </summary>
    [Serializable]
    public class Position
    {
        /// <summary>职位类型在基础资料中的类别</summary>
        internal static readonly Guid PositionTypeClassID = new Guid("A6BAAF4E-156F-46E0-B0C9-72EE8FB76112");

        /// <summary>
        /// Fill reads each column listed here by name, so this list and Fill must change together.
        /// </summary>
        private const string SelectSql = "SELECT ID, UnitID, Code, Name, IsPrincipal, ParentID, JobID, Type, Number_, SelfCode FROM ORG_Position ";

        /// <summary>岗位列表的查询（查询界面的列）：A岗位 M组织单元 P上级岗位</summary>
        private const string ListSql = "SELECT A.ID::text AS ID, A.Name AS NAME, M.Name AS UNITNAME, P.Name AS PARENTNAME, A.Number_ AS NUMBER"
            + " FROM ORG_Position A JOIN ORG_Unit M ON M.ID = A.UnitID LEFT JOIN ORG_Position P ON P.ID = A.ParentID"
            + " WHERE A.IsDelete = 0 AND ";

        /// <summary>
        /// code, parentId and jobId hold row values that have no public setter.
        /// CreateWithDescription reads code from the superior's instance to build child codes.
        /// </summary>
        private string code;
        private Guid parentId;
        private Guid jobId;

        /// <summary>按ID取岗位；没有这个岗位时抛出异常</summary>
        public Position(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                // Unlike GetPosition, which returns null, this constructor rejects an unknown ID
                // with an ArgumentException.
                throw new ArgumentException("职位不存在：" + id);
            }
            Fill(dt.Rows[0]);
        }

        private Position(DataRow row)
        {
            Fill(row);
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>编制人数</summary>
        public int Number { get; private set; }

        /// <summary>所属组织单元的ID</summary>
        public Guid OrgUnitID { get; private set; }

        /// <summary>是否组织单元的负责人岗位</summary>
        public bool IsOrgUnitPrincipal { get; private set; }

        /// <summary>岗位类型（文本形式的ID，可为空）</summary>
        public string PositionTypeID { get; private set; }

        /// <summary>岗位自编码</summary>
        public string PositionSelfCode { get; private set; }

        /// <summary>所属组织单元</summary>
        public OrganizationalUnit OrganizationalUnit
        {
            // Guid.Empty means no unit is recorded, and in that case no query is made.
            get { return OrgUnitID == Guid.Empty ? null : OrganizationalUnit.GetOrganizationalUnit(OrgUnitID); }
        }

        /// <summary>岗位所属的公司：所在单元为公司时即该单元，为部门时为部门所属的公司</summary>
        public Company Company
        {
            get
            {
                OrganizationalUnit unit = OrganizationalUnit;
                Department department = unit as Department;
                // A Department resolves to its owning company through Department.Company.
                // Otherwise the unit is returned when it is a Company, and null for any other unit
                // or a missing one.
                return department != null ? department.Company : unit as Company;
            }
        }

        /// <summary>岗位对应的职务，没有时为null</summary>
        public Job Job
        {
            get { return jobId == Guid.Empty ? null : Job.GetJob(jobId); }
        }

        /// <summary>上级岗位，没有时为null</summary>
        public Position HigherUp
        {
            get { return parentId == Guid.Empty ? null : GetPosition(parentId); }
        }

        /// <summary>任该岗位的职员（主岗位的在前）</summary>
        public EmployeeCollection Owners
        {
            get
            {
                DataTable dt;
                // Primary holders come first because IsPrimary sorts descending, then by employee
                // code. Each row leads to a separate Employee.GetEmployee load.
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

        /// <summary>直接下级岗位（未删除）</summary>
        public PositionCollection NextPositions
        {
            get { return Load("WHERE ParentID = @id AND IsDelete = 0 ORDER BY Code", DbUtils.MakeGuidInParam("id", ID)); }
        }

        private void Fill(DataRow row)
        {
            ID = DbUtils.GetGuidValue(row["ID"]);
            OrgUnitID = DbUtils.GetGuidValue(row["UnitID"]);
            code = DbUtils.GetStringValue(row["Code"]);
            Name = DbUtils.GetStringValue(row["Name"]);
            // Only the value 1 marks a principal position, and any other number gives false.
            IsOrgUnitPrincipal = DbUtils.GetIntValue(row["IsPrincipal"]) == 1;
            parentId = DbUtils.GetGuidValue(row["ParentID"]);
            jobId = DbUtils.GetGuidValue(row["JobID"]);
            PositionTypeID = DbUtils.GetStringValue(row["Type"]);
            Number = DbUtils.GetIntValue(row["Number_"]);
            PositionSelfCode = DbUtils.GetStringValue(row["SelfCode"]);
        }

        private static PositionCollection Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + where, out dt, parameters);
            PositionCollection positions = new PositionCollection();
            foreach (DataRow row in dt.Rows)
            {
                // Uses the private row constructor, so no second query runs per row.
                positions.Add(new Position(row));
            }
            return positions;
        }

        /// <summary>按ID取岗位（含已删除的），没有时为null</summary>
        public static Position GetPosition(Guid id)
        {
            PositionCollection positions = Load("WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            return positions.Count == 0 ? null : positions[0];
        }

        /// <summary>组织单元的岗位（未删除），principalOnly为true时只取负责人岗位；按编码排列</summary>
        internal static PositionCollection GetUnitPositions(Guid unitId, bool principalOnly)
        {
            // The principal filter is fixed text chosen by the flag, never taken from input, and
            // is inserted before ORDER BY.
            return Load("WHERE UnitID = @unit AND IsDelete = 0" + (principalOnly ? " AND IsPrincipal = 1" : string.Empty) + " ORDER BY Code",
                DbUtils.MakeGuidInParam("unit", unitId));
        }

        /// <summary>
        /// 岗位列表：idList为逗号分隔、单引号括起的岗位ID（'id1','id2'）；
        /// 列ID、UnitID、ParentID、Name、Code、IsPrincipal、JobID、Type、Number_，按组织单元编码和岗位编码排列（上级岗位在前）
        /// </summary>
        public static DataTable getPostionList(string idList)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            List<string> names = new List<string>();
            foreach (string item in idList.Split(','))
            {
                // Each item is trimmed of whitespace and then of single quotes, so "'a', 'b'"
                // yields two bare GUIDs. Empty items are skipped, and a malformed one makes new
                // Guid throw a FormatException.
                string id = item.Trim().Trim('\'');
                if (id.Length > 0)
                {
                    // Names are numbered by the parameter count before each add, giving @id0, @id1
                    // and so on, so names and parameters stay aligned.
                    names.Add("@id" + parameters.Count);
                    parameters.Add(DbUtils.MakeGuidInParam("id" + parameters.Count, new Guid(id)));
                }
            }
            DataTable dt;
            // With no IDs the list becomes IN (NULL), which matches nothing, so an empty table is
            // returned. Joining the unit lets rows sort by unit code, then position code.
            DbUtils.RunSelectCommand("SELECT p.ID, p.UnitID, p.ParentID, p.Name, p.Code, p.IsPrincipal, p.JobID, p.Type, p.Number_"
                + " FROM ORG_Position p JOIN ORG_Unit u ON u.ID = p.UnitID"
                + " WHERE p.IsDelete = 0 AND p.ID IN (" + (names.Count == 0 ? "NULL" : string.Join(", ", names)) + ") ORDER BY u.Code, p.Code",
                out dt, parameters.ToArray());
            return dt;
        }

        /// <summary>
        /// 新建岗位；principalType为1时是组织单元的负责人岗位；返回岗位的ID。
        /// 编码：负责人岗位为组织单元内下一个序号，其它岗位为上级岗位（同一组织单元中）的下一个下级编码。
        /// endDate为DateTime.MinValue时没有截止日期。
        /// </summary>
        public static Guid CreateWithDescription(string name, Guid unitId, Guid jobId, int number, Guid upperPositionId, string description,
            DateTime beginDate, DateTime endDate, int principalType, string positionTypeId)
        {
            Position upper = upperPositionId == Guid.Empty ? null : GetPosition(upperPositionId);
            // A child code is built under the superior only when the new position is not principal
            // and the superior is in the same unit. Otherwise parentCode is null and a top-level
            // four-digit code within the unit is used.
            string parentCode = principalType != 1 && upper != null && upper.OrgUnitID == unitId ? upper.code : null;
            // Siblings are found by code length: four characters at the top level, or the parent's
            // length plus five (a dot and four digits) for children.
            string maxCode = DbUtils.GetStringValue(DbUtils.RunScalarCommand(
                "SELECT max(Code) FROM ORG_Position WHERE UnitID = @unit AND Code LIKE @code AND length(Code) = @length",
                DbUtils.MakeGuidInParam("unit", unitId), DbUtils.MakeNVarCharInParam("code", parentCode == null ? "%" : parentCode + ".%", 80),
                DbUtils.MakeIntInParam("length", parentCode == null ? 4 : parentCode.Length + 5)));
            // The last four characters of the highest sibling code give the sequence. Example:
            // parent 0002 whose highest child is 0002.0011 gives 12 and the new code 0002.0012.
            // With no siblings the first code is 0001, or 0002.0001 under that parent.
            int next = maxCode.Length == 0 ? 1 : int.Parse(maxCode.Substring(maxCode.Length - 4)) + 1;
            string newCode = (parentCode == null ? string.Empty : parentCode + ".") + next.ToString("0000");
            Guid id = Guid.NewGuid();
            // A DateTime.MinValue endDate arrives as 0001-01-01 and NULLIF stores NULL, meaning no
            // end date. A Guid.Empty parent or job is stored as NULL through NullableGuid.
            DbUtils.RunCommand("INSERT INTO ORG_Position (ID, UnitID, Code, Name, IsPrincipal, ParentID, JobID, Type, Number_, Description, ValidFrom, ValidTo)"
                + " VALUES (@id, @unit, @code, @name, @principal, @parent, @job, @type, @number, @description, @begin, NULLIF(@end, '0001-01-01'::timestamp))",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("unit", unitId), DbUtils.MakeNVarCharInParam("code", newCode, 80),
                DbUtils.MakeNVarCharInParam("name", name, 200), DbUtils.MakeIntInParam("principal", principalType),
                NullableGuid("parent", upperPositionId), NullableGuid("job", jobId), DbUtils.MakeNVarCharInParam("type", positionTypeId, 50),
                DbUtils.MakeIntInParam("number", number), DbUtils.MakeNVarCharInParam("description", description, 4000),
                DbUtils.MakeDateTimeInParam("begin", beginDate), DbUtils.MakeDateTimeInParam("end", endDate));
            return id;
        }

        /// <summary>把岗位source的说明、岗位职责和任职要求复制到岗位targetId</summary>
        public static void CopyPositionDescription(Position source, Guid targetId)
        {
            // One statement joins the target row to the source row; if either ID is missing, no
            // row changes. Only source.ID is taken from the source object.
            DbUtils.RunCommand("UPDATE ORG_Position t SET Description = s.Description, Duty = s.Duty, Requirement = s.Requirement"
                + " FROM ORG_Position s WHERE s.ID = @source AND t.ID = @target",
                DbUtils.MakeGuidInParam("source", source.ID), DbUtils.MakeGuidInParam("target", targetId));
        }

        /// <summary>修改岗位的名称、编制人数、职务、自编码和岗位类型</summary>
        public void Update(string name, int number, Guid jobId, string selfCode, string positionTypeId)
        {
            // The database is written before the fields, so if the command throws, the object
            // keeps its old values. An empty jobId sets JobID to NULL.
            DbUtils.RunCommand("UPDATE ORG_Position SET Name = @name, Number_ = @number, JobID = @job, SelfCode = @self, Type = @type WHERE ID = @id",
                DbUtils.MakeNVarCharInParam("name", name, 200), DbUtils.MakeIntInParam("number", number), NullableGuid("job", jobId),
                DbUtils.MakeNVarCharInParam("self", selfCode, 80), DbUtils.MakeNVarCharInParam("type", positionTypeId, 50),
                DbUtils.MakeGuidInParam("id", ID));
            Name = name;
            Number = number;
            this.jobId = jobId;
            PositionSelfCode = selfCode;
            PositionTypeID = positionTypeId;
        }

        private static IDbDataParameter NullableGuid(string name, Guid value)
        {
            IDbDataParameter p = DbUtils.MakeGuidInParam(name, value);
            // The parameter is still made as a Guid parameter so its type is set, and only its
            // value is replaced by DBNull.
            if (value == Guid.Empty)
            {
                p.Value = DBNull.Value;
            }
            return p;
        }

        /// <summary>组织单元的岗位（数据范围内）</summary>
        public static DataTable GetSubPosByOrg(Guid orgId, string[] ranges)
        {
            return GetList("A.UnitID = @id", orgId, ranges);
        }

        /// <summary>岗位的直接下级岗位（数据范围内）</summary>
        public static DataTable GetSubPosByPos(Guid positionId, string[] ranges)
        {
            return GetList("A.ParentID = @id", positionId, ranges);
        }

        private static DataTable GetList(string condition, Guid id, string[] ranges)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeGuidInParam("id", id));
            // ranges become an extra condition on the unit code through MakeCodeRangeCondition.
            // That call receives the same parameter list before it is turned into an array, so any
            // parameters it adds are sent with the query.
            string sql = ListSql + condition + " AND " + DbUtils.MakeCodeRangeCondition("M.Code", ranges, parameters) + " ORDER BY A.Code, A.Name";
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, parameters.ToArray());
            return dt;
        }

        /// <summary>
        /// 职员能否再任该职位：职位有编制（Number_大于0）且任职的其他职员已满编制时为说明文字，否则为空串。
        /// 后两个参数调用处给空串，不作条件
        /// </summary>
        public static string IsEnableToAddEmp(Guid positionId, string employeeId, string reserved1, string reserved2)
        {
            Guid emp;
            // An employeeId that does not parse leaves emp as Guid.Empty, so no holder is left out
            // of the count.
            Guid.TryParse(employeeId, out emp);
            // The result is true only when a quota is set and holders other than this employee
            // already reach it. Example: Number_ 3 with three other holders is full, while Number_
            // 0 means no limit.
            object full = DbUtils.RunScalarCommand("SELECT p.Number_ > 0 AND (SELECT count(*) FROM ORG_Position_Employee pe WHERE pe.PositionID = p.ID AND pe.EmID <> @emp) >= p.Number_"
                + " FROM ORG_Position p WHERE p.ID = @pos", DbUtils.MakeGuidInParam("emp", emp), DbUtils.MakeGuidInParam("pos", positionId));
            return DbUtils.GetBoolValue(full) ? "职位的编制已满" : string.Empty;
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
            // FLevel is the number of dots plus one, so 01 is level 1 and 01.02 is level 2. IDs
            // are cast to text for the tree control.
            DbUtils.RunSelectCommand("SELECT FItemID::text AS FItemID, FParentID::text AS FParentID, length(FNumber) - length(replace(FNumber, '.', '')) + 1 AS FLevel,"
                + " FName, FNumber FROM HR_Base_Item WHERE FClassID = @class ORDER BY FNumber", out dt, DbUtils.MakeGuidInParam("class", PositionTypeClassID));
            return dt;
        }

        /// <summary>有职位类型的岗位（未删除），列FID、FName、CateID（职位类型），按编码排列</summary>
        public static DataTable GetPositionPropertyDetail()
        {
            DataTable dt;
            // Type is lower-cased into CateID, and positions whose Type is null or empty are left
            // out.
            DbUtils.RunSelectCommand("SELECT ID::text AS FID, Name AS FName, lower(Type) AS CateID FROM ORG_Position WHERE IsDelete = 0 AND Type IS NOT NULL AND Type <> ''"
                + " ORDER BY Code, Name", out dt);
            return dt;
        }
    }
}
