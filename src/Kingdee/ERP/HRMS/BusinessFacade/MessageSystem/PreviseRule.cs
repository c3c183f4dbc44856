using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common.Schedule;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 预警规则（表HR_MS_PreviseRule）。规则属于一个预警项目，检查职员范围（Units，没有时为机构范围OwnertUnitCodes，
    /// 都没有时为全部职员）中满足条件方案（SchemaID）的职员，把到期的发消息给接收人（Recipients），
    /// IsSendParty时另给当事人发消息（PartySbject、PartyBody，附件AttachmentID）。
    /// 日期的预警：预警日期在[今天-Range, 今天+AheadOfNum]（单位见AheadPreviseUnit、RangePreviseUnit：0日 1周 2月 3季度 4年）中的到期。
    /// 规则从StartDateTime起每StatisticFrequency（单位FreqPreviseUnit）执行一次，由计划服务中的任务（JobID，PreviseRuleJob）执行。
    /// 机构范围（OwnertUnitCodes）为规则所属的组织单元编码：有数据范围（预警规则的功能权限）包含其一的用户看得到规则。
    /// </summary>
    [Serializable]
    public class PreviseRule
    {
        private const string SelectSql = "SELECT ID, ProjectID, Name, Comment, IsSendParty, AheadOfNum, AheadPreviseUnit, StatisticFrequency, FreqPreviseUnit,"
            + " RangeNum, RangePreviseUnit, StartDateTime, AttachmentID, PartySbject, PartyBody, SchemaID, SenderID, IsWorkFlow, RetirePreviseAge, AgeRelation,"
            + " IsShowEngOrNickName, JobID, LastRunTime FROM HR_MS_PreviseRule ";

        private static readonly Guid[] BirthdayProjects =
        {
            PreviseProject.BirthdayProjectID, new Guid("0501D831-D105-44E2-A129-17C2693C2481"),
            new Guid("AF6453FD-5FD4-43B7-8047-DD39D2E23DC3"), new Guid("95E33B6B-8117-4067-B728-EC9546C84B56")
        };

        #region 属性
        public Guid ID { get; private set; }

        public Guid ProjectID { get; private set; }

        public string Name { get; private set; }

        public string Comment { get; private set; }

        /// <summary>是否发消息给当事人</summary>
        public bool IsSendParty { get; private set; }

        /// <summary>提前量（日期预警为提前的时间，数值预警为提前的数值）</summary>
        public decimal AheadOfNum { get; private set; }

        public int AheadPreviseUnit { get; private set; }

        /// <summary>预警频度：每几个FreqPreviseUnit执行一次</summary>
        public int StatisticFrequency { get; private set; }

        public int FreqPreviseUnit { get; private set; }

        /// <summary>时间段（日期预警为已过预警日期仍预警的时间，数值预警为超过预警值仍预警的数值，0为不限）</summary>
        public decimal Range { get; private set; }

        public int RangePreviseUnit { get; private set; }

        /// <summary>开始日期：规则从这天起执行</summary>
        public DateTime StartDateTime { get; private set; }

        /// <summary>给当事人的消息的附件（人事附件）</summary>
        public Guid AttachmentID { get; private set; }

        /// <summary>给当事人的消息的主题</summary>
        public string PartySbject { get; private set; }

        /// <summary>给当事人的消息的内容</summary>
        public string PartyBody { get; private set; }

        /// <summary>条件方案（HR_RPT_Schema，报表类型PreviseAdvSearch），没有时为Guid.Empty</summary>
        public Guid SchemaID { get; set; }

        /// <summary>发送人（职员），没有时为Guid.Empty（系统发出）</summary>
        public Guid SenderID { get; private set; }

        /// <summary>离退休预警：true为按离退休日期（消息可转入离退休办理），false为按年龄（RetirePreviseAge、AgeRelation）</summary>
        public bool IsWorkFlow { get; private set; }

        /// <summary>离退休年龄预警的年龄</summary>
        public int RetirePreviseAge { get; private set; }

        /// <summary>离退休年龄预警的比较：0为=，1为&gt;=，2为&gt;</summary>
        public int AgeRelation { get; private set; }

        /// <summary>生日祝福中称呼英文名（有时）</summary>
        public bool IsShowEngOrNickName { get; private set; }

        /// <summary>计划服务中执行规则的任务</summary>
        public Guid JobID { get; private set; }

        /// <summary>最近一次执行的时间，没有执行过时为null</summary>
        public DateTime? LastRunTime { get; private set; }

        /// <summary>发送人的姓名，没有发送人时为null</summary>
        public string Sender
        {
            get
            {
                Employee sender = SenderID == Guid.Empty ? null : Employee.GetEmployee(SenderID);
                return sender == null ? null : sender.Name;
            }
        }

        /// <summary>职员范围</summary>
        public OrganizationalUnitCollection Units
        {
            get
            {
                OrganizationalUnitCollection units = new OrganizationalUnitCollection();
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT u.ID FROM HR_MS_PreviseRuleUnit r JOIN ORG_Unit u ON u.ID = r.UnitID WHERE r.RuleID = @id ORDER BY u.Code",
                    out dt, DbUtils.MakeGuidInParam("id", ID));
                foreach (DataRow row in dt.Rows)
                {
                    units.Add(OrganizationalUnit.GetOrganizationalUnit(DbUtils.GetGuidValue(row["ID"])));
                }
                return units;
            }
        }

        /// <summary>接收人（接收人职员的用户）</summary>
        public UserCollection Recipients
        {
            get
            {
                UserCollection users = new UserCollection();
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT u.ID FROM HR_MS_PreviseRuleRecipient r JOIN HRMS_Users u ON u.FEmpID = r.EmployeeID"
                    + " JOIN HM_Employees e ON e.EM_ID = r.EmployeeID WHERE r.RuleID = @id ORDER BY e.Name", out dt, DbUtils.MakeGuidInParam("id", ID));
                foreach (DataRow row in dt.Rows)
                {
                    users.Add(User.GetUser(DbUtils.GetGuidValue(row["ID"])));
                }
                return users;
            }
        }

        /// <summary>证件到期预警的证件类别：每项First为名称，Second为ID</summary>
        public ArrayList CertificateClass
        {
            get
            {
                ArrayList list = new ArrayList();
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT c.ID, c.FName FROM HR_MS_PreviseRuleCertificate r JOIN HM_EM_CertificateClass c ON c.ID = r.CertificateClassID"
                    + " WHERE r.RuleID = @id ORDER BY c.FName", out dt, DbUtils.MakeGuidInParam("id", ID));
                foreach (DataRow row in dt.Rows)
                {
                    list.Add(new Pair(DbUtils.GetStringValue(row["FName"]), DbUtils.GetGuidValue(row["ID"])));
                }
                return list;
            }
        }

        /// <summary>机构范围：UCode（组织单元编码）、UName（名称）</summary>
        public DataTable OwnertUnitCodes
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT r.UnitCode AS UCode, coalesce(u.Name, r.UnitCode) AS UName FROM HR_MS_PreviseRuleOwnerUnit r"
                    + " LEFT JOIN ORG_Unit u ON u.Code = r.UnitCode WHERE r.RuleID = @id ORDER BY r.UnitCode", out dt, DbUtils.MakeGuidInParam("id", ID));
                return dt;
            }
        }
        #endregion

        #region 取规则
        /// <summary>按ID取规则；没有该规则时抛出异常</summary>
        public static PreviseRule GetPreviseRule(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new Exception("预警规则不存在：" + id);
            }
            return FromRow(dt.Rows[0]);
        }

        private static PreviseRule FromRow(DataRow row)
        {
            PreviseRule rule = new PreviseRule();
            rule.ID = DbUtils.GetGuidValue(row["ID"]);
            rule.ProjectID = DbUtils.GetGuidValue(row["ProjectID"]);
            rule.Name = DbUtils.GetStringValue(row["Name"]);
            rule.Comment = DbUtils.GetStringValue(row["Comment"]);
            rule.IsSendParty = DbUtils.GetBoolValue(row["IsSendParty"]);
            rule.AheadOfNum = Convert.ToDecimal(row["AheadOfNum"]);
            rule.AheadPreviseUnit = DbUtils.GetIntValue(row["AheadPreviseUnit"]);
            rule.StatisticFrequency = DbUtils.GetIntValue(row["StatisticFrequency"]);
            rule.FreqPreviseUnit = DbUtils.GetIntValue(row["FreqPreviseUnit"]);
            rule.Range = Convert.ToDecimal(row["RangeNum"]);
            rule.RangePreviseUnit = DbUtils.GetIntValue(row["RangePreviseUnit"]);
            rule.StartDateTime = (DateTime)row["StartDateTime"];
            rule.AttachmentID = DbUtils.GetGuidValue(row["AttachmentID"]);
            rule.PartySbject = DbUtils.GetStringValue(row["PartySbject"]);
            rule.PartyBody = DbUtils.GetStringValue(row["PartyBody"]);
            rule.SchemaID = DbUtils.GetGuidValue(row["SchemaID"]);
            rule.SenderID = DbUtils.GetGuidValue(row["SenderID"]);
            rule.IsWorkFlow = DbUtils.GetBoolValue(row["IsWorkFlow"]);
            rule.RetirePreviseAge = DbUtils.GetIntValue(row["RetirePreviseAge"]);
            rule.AgeRelation = DbUtils.GetIntValue(row["AgeRelation"]);
            rule.IsShowEngOrNickName = DbUtils.GetBoolValue(row["IsShowEngOrNickName"]);
            rule.JobID = DbUtils.GetGuidValue(row["JobID"]);
            rule.LastRunTime = row["LastRunTime"] == DBNull.Value ? (DateTime?)null : (DateTime)row["LastRunTime"];
            return rule;
        }

        /// <summary>
        /// 用户看得到的规则的条件：没有机构范围，或机构范围中有以数据范围rangesCode（以逗号分隔的编码）中的编码开头的
        /// </summary>
        private const string RangeCondition = "(NOT EXISTS (SELECT 1 FROM HR_MS_PreviseRuleOwnerUnit o WHERE o.RuleID = r.ID)"
            + " OR EXISTS (SELECT 1 FROM HR_MS_PreviseRuleOwnerUnit o JOIN unnest(string_to_array(@codes, ',')) c(code) ON c.code <> ''"
            + " AND o.UnitCode LIKE c.code || '%' WHERE o.RuleID = r.ID))";

        /// <summary>预警项目中用户（数据范围rangesCode）看得到的规则（PreviseRule），按名称</summary>
        public static ArrayList GetPreviseRuleListByProject(Guid projectId, string rangesCode)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql.Replace("FROM HR_MS_PreviseRule ", "FROM HR_MS_PreviseRule r ") + "WHERE r.ProjectID = @project AND "
                + RangeCondition + " ORDER BY r.Name", out dt, DbUtils.MakeGuidInParam("project", projectId),
                DbUtils.MakeNVarCharInParam("codes", rangesCode ?? string.Empty, 0));
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(FromRow(row));
            }
            return list;
        }

        /// <summary>规则的机构范围：ucode</summary>
        public static DataTable GetEmpUnitCodes(Guid ruleId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT UnitCode AS ucode FROM HR_MS_PreviseRuleOwnerUnit WHERE RuleID = @id ORDER BY UnitCode", out dt,
                DbUtils.MakeGuidInParam("id", ruleId));
            return dt;
        }

        private const string CustomListSql = "SELECT r.ID, r.JobID AS job_id, r.SchemaID, c.DataType, c.RelationType, r.Name, r.IsSendParty, r.AheadOfNum,"
            + " r.AheadPreviseUnit, r.StatisticFrequency, r.FreqPreviseUnit, r.StartDateTime, c.linkType, c.FieldValue, coalesce(t.Name, '') AS TableName,"
            + " coalesce(f.Name, '') AS FieldName, coalesce(i.FName, '') AS TypeName, c.ItemNumber"
            + " FROM HR_MS_PreviseRule r JOIN HR_MS_PreviseRuleCustom c ON c.RuleID = r.ID LEFT JOIN HRMS_Tables t ON t.ID = c.TableID"
            + " LEFT JOIN HRMS_Fields f ON f.ID = c.FieldID LEFT JOIN HR_Base_Item i ON i.FClassID = @class AND i.FNumber = c.ItemNumber"
            + " WHERE c.DataType = @type ";

        /// <summary>
        /// 自定义预警类别（代码itemNumber，含其下级类别）中的规则，dataType为dateTime（日期预警）或int（数值预警）：
        /// ID、job_id、SchemaID、DataType、RelationType、Name、IsSendParty、AheadOfNum、AheadPreviseUnit、StatisticFrequency、FreqPreviseUnit、
        /// StartDateTime、linkType、FieldValue、TableName（业务表）、FieldName（预警值字段）、TypeName（类别名称）、ItemNumber
        /// </summary>
        public static DataTable GetCustomPreviseRuleListByItemNumber(string itemNumber, string dataType)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(CustomListSql + "AND (c.ItemNumber = @number OR c.ItemNumber LIKE @number || '.%') ORDER BY c.ItemNumber, r.Name", out dt,
                DbUtils.MakeGuidInParam("class", PresiveCustomRuleType.CustomTypeClassID), DbUtils.MakeIntInParam("type", DataTypeOf(dataType)),
                DbUtils.MakeNVarCharInParam("number", itemNumber ?? string.Empty, 80));
            return dt;
        }

        /// <summary>职员（为其拥有者之一的自定义预警类别中）的规则，列同GetCustomPreviseRuleListByItemNumber；没有职员（Guid.Empty）时为全部规则</summary>
        public static DataTable GetCustomPreviseRuleListByEmpID(Guid employeeId, string dataType)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(CustomListSql + "AND (@emp = '00000000-0000-0000-0000-000000000000'::uuid OR EXISTS (SELECT 1 FROM HR_MS_PresiveCustomTypeOwner o"
                + " WHERE o.ItemID = i.FItemID AND (" + string.Format(PresiveCustomOwner.MemberCondition, "@emp") + "))) ORDER BY c.ItemNumber, r.Name", out dt,
                DbUtils.MakeGuidInParam("class", PresiveCustomRuleType.CustomTypeClassID), DbUtils.MakeIntInParam("type", DataTypeOf(dataType)),
                DbUtils.MakeGuidInParam("emp", employeeId));
            return dt;
        }

        private static int DataTypeOf(string dataType)
        {
            return string.Equals(dataType, "int", StringComparison.OrdinalIgnoreCase) ? 0 : 1;
        }

        /// <summary>复制规则时新规则的名称：“原名称(n)”，n为使名称不重复的最小的数（从2起）</summary>
        public static string GetCopyRuleName(string name)
        {
            for (int n = 2; ; n++)
            {
                string copyName = name + "(" + n + ")";
                if (Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_MS_PreviseRule WHERE Name = @name",
                    DbUtils.MakeNVarCharInParam("name", copyName, 200))) == 0)
                {
                    return copyName;
                }
            }
        }
        #endregion

        #region 新建、修改、删除
        /// <summary>新建证件到期预警规则</summary>
        public static Guid Create(Guid projectId, string name, string comment, string unitIds, string recipientIds, string certificateIds,
            bool isSendParty, int aheadOfNum, int statisticFrequency, DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody,
            Guid schemaId, Guid senderId, int aheadPreviseUnit, int freqPreviseUnit, int range, int rangePreviseUnit, string ownerUnitCodes)
        {
            PreviseRule rule = New(projectId, schemaId);
            rule.Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
            rule.Save(unitIds, recipientIds, ownerUnitCodes, certificateIds);
            return rule.ID;
        }

        /// <summary>新建离退休年龄预警规则（isWorkFlow为false）</summary>
        public static Guid Create(Guid projectId, string name, string comment, string unitIds, string recipientIds, bool isSendParty, int aheadOfNum,
            int statisticFrequency, DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody, Guid schemaId, bool isWorkFlow,
            int retirePreviseAge, Guid senderId, int aheadPreviseUnit, int freqPreviseUnit, int ageRelation, int range, int rangePreviseUnit, string ownerUnitCodes)
        {
            PreviseRule rule = New(projectId, schemaId);
            rule.Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
            rule.IsWorkFlow = isWorkFlow;
            rule.RetirePreviseAge = retirePreviseAge;
            rule.AgeRelation = ageRelation;
            rule.Save(unitIds, recipientIds, ownerUnitCodes, null);
            return rule.ID;
        }

        /// <summary>新建生日祝福规则</summary>
        public static Guid Create(Guid projectId, string name, string comment, string unitIds, string recipientIds, bool isSendParty, int aheadOfNum,
            int statisticFrequency, DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody, Guid schemaId, Guid senderId,
            int aheadPreviseUnit, int freqPreviseUnit, int range, int rangePreviseUnit, string ownerUnitCodes, bool isShowEngOrNickName)
        {
            PreviseRule rule = New(projectId, schemaId);
            rule.Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
            rule.IsShowEngOrNickName = isShowEngOrNickName;
            rule.Save(unitIds, recipientIds, ownerUnitCodes, null);
            return rule.ID;
        }

        /// <summary>新建预警规则</summary>
        public static Guid Create(Guid projectId, string name, string comment, string unitIds, string recipientIds, bool isSendParty, int aheadOfNum,
            int statisticFrequency, DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody, Guid schemaId, Guid senderId,
            int aheadPreviseUnit, int freqPreviseUnit, int range, int rangePreviseUnit, string ownerUnitCodes)
        {
            PreviseRule rule = New(projectId, schemaId);
            rule.Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
            rule.Save(unitIds, recipientIds, ownerUnitCodes, null);
            return rule.ID;
        }

        /// <summary>修改证件到期预警规则</summary>
        public void Update(string name, string comment, string unitIds, string recipientIds, string certificateIds, bool isSendParty, int aheadOfNum,
            int statisticFrequency, DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody, Guid senderId,
            int aheadPreviseUnit, int freqPreviseUnit, int range, int rangePreviseUnit, string ownerUnitCodes)
        {
            Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
            Save(unitIds, recipientIds, ownerUnitCodes, certificateIds);
        }

        /// <summary>修改离退休年龄预警规则</summary>
        public void Update(string name, string comment, string unitIds, string recipientIds, bool isSendParty, int aheadOfNum, int statisticFrequency,
            DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody, bool isWorkFlow, int retirePreviseAge, Guid senderId,
            int aheadPreviseUnit, int freqPreviseUnit, int ageRelation, int range, int rangePreviseUnit, string ownerUnitCodes)
        {
            Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
            IsWorkFlow = isWorkFlow;
            RetirePreviseAge = retirePreviseAge;
            AgeRelation = ageRelation;
            Save(unitIds, recipientIds, ownerUnitCodes, null);
        }

        /// <summary>修改生日祝福规则</summary>
        public void Update(string name, string comment, string unitIds, string recipientIds, bool isSendParty, int aheadOfNum, int statisticFrequency,
            DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody, Guid senderId, int aheadPreviseUnit, int freqPreviseUnit,
            int range, int rangePreviseUnit, string ownerUnitCodes, bool isShowEngOrNickName)
        {
            Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
            IsShowEngOrNickName = isShowEngOrNickName;
            Save(unitIds, recipientIds, ownerUnitCodes, null);
        }

        /// <summary>修改预警规则</summary>
        public void Update(string name, string comment, string unitIds, string recipientIds, bool isSendParty, int aheadOfNum, int statisticFrequency,
            DateTime startDateTime, Guid attachmentId, string partySubject, string partyBody, Guid senderId, int aheadPreviseUnit, int freqPreviseUnit,
            int range, int rangePreviseUnit, string ownerUnitCodes)
        {
            Set(name, comment, isSendParty, aheadOfNum, statisticFrequency, startDateTime, attachmentId, partySubject, partyBody, senderId,
                aheadPreviseUnit, freqPreviseUnit, range, rangePreviseUnit);
            Save(unitIds, recipientIds, ownerUnitCodes, null);
        }

        internal static PreviseRule New(Guid projectId, Guid schemaId)
        {
            PreviseRule rule = new PreviseRule();
            rule.ID = Guid.NewGuid();
            rule.ProjectID = projectId;
            rule.SchemaID = schemaId;
            rule.IsWorkFlow = true;
            return rule;
        }

        internal void Set(string name, string comment, bool isSendParty, decimal aheadOfNum, int statisticFrequency, DateTime startDateTime,
            Guid attachmentId, string partySubject, string partyBody, Guid senderId, int aheadPreviseUnit, int freqPreviseUnit, decimal range, int rangePreviseUnit)
        {
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                throw new Exception("预警规则的名称不能为空。");
            }
            Name = name.Trim();
            Comment = comment ?? string.Empty;
            IsSendParty = isSendParty;
            AheadOfNum = aheadOfNum;
            StatisticFrequency = statisticFrequency;
            StartDateTime = startDateTime.Date;
            AttachmentID = attachmentId;
            PartySbject = partySubject ?? string.Empty;
            PartyBody = partyBody ?? string.Empty;
            SenderID = senderId;
            AheadPreviseUnit = aheadPreviseUnit;
            FreqPreviseUnit = freqPreviseUnit;
            Range = range;
            RangePreviseUnit = rangePreviseUnit;
        }

        /// <summary>
        /// 保存规则及其职员范围、接收人（职员ID，以~分隔）、机构范围（编码，以逗号分隔）、证件类别（ID，以~分隔；null为不变），
        /// 并把规则的任务（重新）排入计划服务：修改后从开始日期（执行过的从上次执行）重新计算下一次执行
        /// </summary>
        internal void Save(string unitIds, string recipientIds, string ownerUnitCodes, string certificateIds)
        {
            DbUtils.RunCommand("INSERT INTO HR_MS_PreviseRule (ID, ProjectID, Name, Comment, IsSendParty, AheadOfNum, AheadPreviseUnit, StatisticFrequency,"
                + " FreqPreviseUnit, RangeNum, RangePreviseUnit, StartDateTime, AttachmentID, PartySbject, PartyBody, SchemaID, SenderID, IsWorkFlow,"
                + " RetirePreviseAge, AgeRelation, IsShowEngOrNickName) VALUES (@id, @project, @name, @comment, @party, @ahead, @aheadUnit, @freq, @freqUnit,"
                + " @range, @rangeUnit, @start, NULLIF(@attach, @empty), @subject, @body, NULLIF(@schema, @empty), NULLIF(@sender, @empty), @workflow,"
                + " @age, @relation, @eng) ON CONFLICT (ID) DO UPDATE SET Name = @name, Comment = @comment, IsSendParty = @party, AheadOfNum = @ahead,"
                + " AheadPreviseUnit = @aheadUnit, StatisticFrequency = @freq, FreqPreviseUnit = @freqUnit, RangeNum = @range, RangePreviseUnit = @rangeUnit,"
                + " StartDateTime = @start, AttachmentID = NULLIF(@attach, @empty), PartySbject = @subject, PartyBody = @body, SchemaID = NULLIF(@schema, @empty),"
                + " SenderID = NULLIF(@sender, @empty), IsWorkFlow = @workflow, RetirePreviseAge = @age, AgeRelation = @relation, IsShowEngOrNickName = @eng",
                DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeGuidInParam("project", ProjectID), DbUtils.MakeNVarCharInParam("name", Name, 200),
                DbUtils.MakeNVarCharInParam("comment", Comment, 1000), DbUtils.MakeIntInParam("party", IsSendParty ? 1 : 0),
                DbUtils.MakeDecimalInParam("ahead", AheadOfNum), DbUtils.MakeIntInParam("aheadUnit", AheadPreviseUnit),
                DbUtils.MakeIntInParam("freq", StatisticFrequency), DbUtils.MakeIntInParam("freqUnit", FreqPreviseUnit),
                DbUtils.MakeDecimalInParam("range", Range), DbUtils.MakeIntInParam("rangeUnit", RangePreviseUnit),
                DbUtils.MakeDateTimeInParam("start", StartDateTime), DbUtils.MakeGuidInParam("attach", AttachmentID),
                DbUtils.MakeNVarCharInParam("subject", PartySbject, 400), DbUtils.MakeNVarCharInParam("body", PartyBody, 0),
                DbUtils.MakeGuidInParam("schema", SchemaID), DbUtils.MakeGuidInParam("sender", SenderID), DbUtils.MakeIntInParam("workflow", IsWorkFlow ? 1 : 0),
                DbUtils.MakeIntInParam("age", RetirePreviseAge), DbUtils.MakeIntInParam("relation", AgeRelation),
                DbUtils.MakeIntInParam("eng", IsShowEngOrNickName ? 1 : 0), DbUtils.MakeGuidInParam("empty", Guid.Empty));
            SaveList("HR_MS_PreviseRuleUnit", "UnitID", unitIds, '~');
            SaveList("HR_MS_PreviseRuleRecipient", "EmployeeID", recipientIds, '~');
            DbUtils.RunCommand("DELETE FROM HR_MS_PreviseRuleOwnerUnit WHERE RuleID = @id", DbUtils.MakeGuidInParam("id", ID));
            foreach (string code in (ownerUnitCodes ?? string.Empty).Split(','))
            {
                if (code.Trim().Length > 0)
                {
                    DbUtils.RunCommand("INSERT INTO HR_MS_PreviseRuleOwnerUnit (RuleID, UnitCode) VALUES (@id, @code) ON CONFLICT DO NOTHING",
                        DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeNVarCharInParam("code", code.Trim(), 80));
                }
            }
            if (certificateIds != null)
            {
                SaveList("HR_MS_PreviseRuleCertificate", "CertificateClassID", certificateIds, '~');
            }
            Schedule();
        }

        private void SaveList(string table, string column, string ids, char separator)
        {
            DbUtils.RunCommand("DELETE FROM " + table + " WHERE RuleID = @id", DbUtils.MakeGuidInParam("id", ID));
            foreach (string id in (ids ?? string.Empty).Split(separator))
            {
                if (id.Trim().Length > 0)
                {
                    DbUtils.RunCommand("INSERT INTO " + table + " (RuleID, " + column + ") VALUES (@id, @item) ON CONFLICT DO NOTHING",
                        DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeGuidInParam("item", new Guid(id.Trim())));
                }
            }
        }

        /// <summary>删除规则（及其条件方案），从计划服务中去掉其任务</summary>
        public void Delete()
        {
            Unschedule();
            DbUtils.RunCommand("DELETE FROM HR_MS_PresiveCustomOwner WHERE CustomRuleID IN (SELECT ID FROM HR_MS_PreviseRuleCustom WHERE RuleID = @id);"
                + " DELETE FROM HR_MS_PreviseRule WHERE ID = @id", DbUtils.MakeGuidInParam("id", ID));
            if (SchemaID != Guid.Empty)
            {
                FilterSchema.Drop(SchemaID);
            }
        }

        /// <summary>条件方案被删除：用它的规则不再有条件方案</summary>
        public static void DeleteSchemaID(Guid schemaId)
        {
            DbUtils.RunCommand("UPDATE HR_MS_PreviseRule SET SchemaID = NULL WHERE SchemaID = @id", DbUtils.MakeGuidInParam("id", schemaId));
        }
        #endregion

        #region 计划任务
        /// <summary>从某日起加上n个单位（0日 1周 2月 3季度 4年）</summary>
        internal static DateTime Shift(DateTime date, decimal n, int unit)
        {
            switch (unit)
            {
                case 1:
                    return date.AddDays((double)n * 7);
                case 2:
                    return date.AddMonths((int)n);
                case 3:
                    return date.AddMonths((int)n * 3);
                case 4:
                    return date.AddYears((int)n);
                default:
                    return date.AddDays((double)n);
            }
        }

        /// <summary>下一次执行的时间：没有执行过时为开始日期，否则为上次执行加预警频度（不足1的按1）</summary>
        internal DateTime NextRunTime()
        {
            if (LastRunTime == null)
            {
                return StartDateTime;
            }
            return Shift(LastRunTime.Value, Math.Max(1, StatisticFrequency), FreqPreviseUnit);
        }

        /// <summary>把规则的任务（重新）排入计划服务（开始生效的时间为开始日期），记下任务</summary>
        internal void Schedule()
        {
            Unschedule();
            JobEntry job = new JobEntry(NextRunTime(), typeof(PreviseRuleJob), typeof(PreviseRuleJob).FullName);
            job.StartAtTime = StartDateTime;
            SimpleSchedulerService.Instance.AddJob(job);
            JobID = job.JobID;
            DbUtils.RunCommand("UPDATE HR_MS_PreviseRule SET JobID = @job WHERE ID = @id", DbUtils.MakeGuidInParam("job", JobID), DbUtils.MakeGuidInParam("id", ID));
        }

        private void Unschedule()
        {
            JobEntry job = SimpleSchedulerService.Instance.GetJob(JobID);
            if (job != null)
            {
                SimpleSchedulerService.Instance.RemoveJob(job);
            }
        }

        /// <summary>任务为job的规则，没有时为null</summary>
        internal static PreviseRule GetByJob(Guid jobId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE JobID = @job", out dt, DbUtils.MakeGuidInParam("job", jobId));
            return dt.Rows.Count == 0 ? null : FromRow(dt.Rows[0]);
        }

        /// <summary>执行过了：记下执行时间，把下一次执行排入计划服务</summary>
        internal void Ran(DateTime time)
        {
            LastRunTime = time;
            DbUtils.RunCommand("UPDATE HR_MS_PreviseRule SET LastRunTime = @time WHERE ID = @id",
                DbUtils.MakeDateTimeInParam("time", time), DbUtils.MakeGuidInParam("id", ID));
            Schedule();
        }

        /// <summary>程序启动时把全部规则的任务排入计划服务</summary>
        public static void ScheduleAll()
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql, out dt);
            foreach (DataRow row in dt.Rows)
            {
                FromRow(row).Schedule();
            }
        }
        #endregion

        #region 执行
        /// <summary>
        /// 执行内置预警规则：查出到期的职员，发消息给接收人（及当事人）；返回到期的职员数
        /// </summary>
        internal int Run(DateTime now)
        {
            DateTime today = now.Date;
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            parameters.Add(DbUtils.MakeDateTimeInParam("today", today));
            parameters.Add(DbUtils.MakeDateTimeInParam("from", Shift(today, -Range, RangePreviseUnit)));
            parameters.Add(DbUtils.MakeDateTimeInParam("to", Shift(today, AheadOfNum, AheadPreviseUnit)));
            string sql;
            bool retire = false;
            if (Array.IndexOf(BirthdayProjects, ProjectID) >= 0)
            {
                sql = "SELECT v_report_relation.*, d.PreviseDate FROM v_report_relation JOIN HM_Employees e ON e.EM_ID = v_report_relation.EM_ID"
                    + " CROSS JOIN LATERAL (SELECT (e.Birthday + make_interval(years => y - extract(year from e.Birthday)::int))::date AS PreviseDate"
                    + " FROM generate_series(extract(year from @today::date)::int - 1, extract(year from @today::date)::int + 1) y) d"
                    + " WHERE e.Birthday IS NOT NULL AND d.PreviseDate BETWEEN @from AND @to";
            }
            else if (ProjectID == PreviseProject.ContractProjectID)
            {
                sql = "SELECT v_report_relation.*, c.EndDate AS PreviseDate FROM v_report_relation JOIN HM_EM_Contracts c ON c.EM_ID = v_report_relation.EM_ID"
                    + " WHERE c.EndDate BETWEEN @from AND @to";
            }
            else if (ProjectID == PreviseProject.CertificateProjectID)
            {
                sql = "SELECT v_report_relation.*, c.EndDate AS PreviseDate FROM v_report_relation JOIN HM_EM_Certificates c ON c.EM_ID = v_report_relation.EM_ID"
                    + " WHERE c.EndDate BETWEEN @from AND @to AND (NOT EXISTS (SELECT 1 FROM HR_MS_PreviseRuleCertificate rc WHERE rc.RuleID = @rule)"
                    + " OR c.CertificateClassID IN (SELECT rc.CertificateClassID FROM HR_MS_PreviseRuleCertificate rc WHERE rc.RuleID = @rule))";
                parameters.Add(DbUtils.MakeGuidInParam("rule", ID));
            }
            else if (ProjectID == PreviseProject.RetireProjectID)
            {
                retire = true;
                if (IsWorkFlow)
                {
                    // 离退休日期：男（性别代码1）60岁，女55岁
                    sql = "SELECT v_report_relation.*, d.PreviseDate FROM v_report_relation JOIN HM_Employees e ON e.EM_ID = v_report_relation.EM_ID"
                        + " CROSS JOIN LATERAL (SELECT (e.Birthday + make_interval(years => CASE WHEN e.Sex = 1 THEN 60 ELSE 55 END))::date AS PreviseDate) d"
                        + " WHERE e.Birthday IS NOT NULL AND d.PreviseDate BETWEEN @from AND @to";
                }
                else
                {
                    string[] relations = { "=", ">=", ">" };
                    sql = "SELECT v_report_relation.*, (e.Birthday + make_interval(years => @age))::date AS PreviseDate FROM v_report_relation"
                        + " JOIN HM_Employees e ON e.EM_ID = v_report_relation.EM_ID WHERE e.Birthday IS NOT NULL"
                        + " AND extract(year from age(@today::date, e.Birthday))::int " + relations[Math.Max(0, Math.Min(2, AgeRelation))] + " @age";
                    parameters.Add(DbUtils.MakeIntInParam("age", RetirePreviseAge));
                }
            }
            else
            {
                throw new Exception("预警项目没有内置的预警：" + ProjectID);
            }
            sql += EmployeeScope(parameters) + " ORDER BY PreviseDate, v_report_relation.empcode";
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, parameters.ToArray());
            if (dt.Rows.Count == 0)
            {
                return 0;
            }
            string[] headers = { "职员代码", "姓名", "组织单元", "职位", "预警日期" };
            StringBuilder body = new StringBuilder();
            body.Append(HttpUtility.HtmlEncode(Comment));
            body.Append("<table class='solidborder reportTable'><tr class='TableTitle'>");
            foreach (string header in headers)
            {
                body.Append("<td>").Append(header).Append("</td>");
            }
            body.Append("</tr>");
            foreach (DataRow row in dt.Rows)
            {
                body.Append("<tr class='").Append(ProjectID == PreviseProject.ContractProjectID ? "DataList" : "DataRow").Append("' emid='")
                    .Append(row["EM_ID"]).Append("'").Append(retire ? " onclick='f_retire_tableClick()'" : "").Append(">");
                foreach (string column in new[] { "empcode", "employeename", "unitname", "positionname" })
                {
                    body.Append("<td>").Append(HttpUtility.HtmlEncode(DbUtils.GetStringValue(row[column]))).Append("</td>");
                }
                body.Append("<td>").Append(((DateTime)row["PreviseDate"]).ToString("yyyy-MM-dd")).Append("</td></tr>");
            }
            body.Append("</table>");
            SendToRecipients(Recipients, body.ToString());
            if (IsSendParty)
            {
                SendToParties(dt);
            }
            return dt.Rows.Count;
        }

        /// <summary>
        /// 职员范围（职员范围的组织单元，没有时为机构范围）与条件方案的条件，以" AND ..."接在查询v_report_relation的条件后
        /// </summary>
        internal string EmployeeScope(List<IDbDataParameter> parameters)
        {
            StringBuilder codes = new StringBuilder();
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT u.Code FROM HR_MS_PreviseRuleUnit r JOIN ORG_Unit u ON u.ID = r.UnitID WHERE r.RuleID = @id", out dt,
                DbUtils.MakeGuidInParam("id", ID));
            if (dt.Rows.Count == 0)
            {
                dt = GetEmpUnitCodes(ID);
            }
            foreach (DataRow row in dt.Rows)
            {
                codes.Append(codes.Length == 0 ? "" : ",").Append(DbUtils.GetStringValue(row[0]));
            }
            StringBuilder scope = new StringBuilder();
            if (codes.Length > 0)
            {
                scope.Append(" AND EXISTS (SELECT 1 FROM unnest(string_to_array(@scopeCodes, ',')) sc(code) WHERE v_report_relation.unitcode LIKE sc.code || '%')");
                parameters.Add(DbUtils.MakeNVarCharInParam("scopeCodes", codes.ToString(), 0));
            }
            if (SchemaID != Guid.Empty && Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_RPT_Schema WHERE ID = @id",
                DbUtils.MakeGuidInParam("id", SchemaID))) > 0)
            {
                string where = new SchemaContentParser(new FilterSchema(SchemaID).Content, true).SqlWhere;
                if (where.Length > 0)
                {
                    scope.Append(" AND (").Append(where).Append(")");
                }
            }
            return scope.ToString();
        }

        /// <summary>发件人的用户（没有时为Guid.Empty，系统发出）</summary>
        private Guid SenderUserID
        {
            get
            {
                User user = SenderID == Guid.Empty ? null : User.GetUserByEmployee(SenderID);
                return user == null ? Guid.Empty : user.ID;
            }
        }

        /// <summary>把规则的消息（主题为规则名称）发给各接收人（同一用户只发一次）</summary>
        internal void SendToRecipients(UserCollection recipients, string body)
        {
            List<Guid> sent = new List<Guid>();
            foreach (User user in recipients)
            {
                if (!sent.Contains(user.ID))
                {
                    sent.Add(user.ID);
                    Message.SendMessageForSingle(user.ID, SenderUserID, Name, body);
                }
            }
        }

        /// <summary>给到期的各职员（当事人，有用户的）发消息：以其姓名（IsShowEngOrNickName且有英文名时为英文名）称呼，附件为规则的附件</summary>
        internal void SendToParties(DataTable rows)
        {
            List<Guid> sent = new List<Guid>();
            foreach (DataRow row in rows.Rows)
            {
                Guid employeeId = DbUtils.GetGuidValue(row["EM_ID"]);
                User user = sent.Contains(employeeId) ? null : User.GetUserByEmployee(employeeId);
                sent.Add(employeeId);
                if (user == null)
                {
                    continue;
                }
                string name = DbUtils.GetStringValue(row["employeename"]);
                string englishName = DbUtils.GetStringValue(row["englishname"]);
                if (IsShowEngOrNickName && englishName.Length > 0)
                {
                    name = englishName;
                }
                Guid messageId = Message.SendMessageForSingle(user.ID, SenderUserID, PartySbject.Length > 0 ? PartySbject : Name,
                    HttpUtility.HtmlEncode(name) + "：<br/>" + PartyBody);
                if (AttachmentID != Guid.Empty)
                {
                    DbUtils.RunCommand("UPDATE MS_Message SET Attach = 'HR_Accessory', AttachmentID = @attach WHERE ID = @id",
                        DbUtils.MakeGuidInParam("attach", AttachmentID), DbUtils.MakeGuidInParam("id", messageId));
                }
            }
        }
        #endregion
    }
}
