-- Database of the HR web application (PostgreSQL 15), tables with just the columns the code uses.
-- Columns are written one a line with a leading comma, so that a new column is one added line.

-- 账套列表（系统库）：DbName为该账套的数据库
CREATE TABLE HR_Account (
    ID int PRIMARY KEY
    , Number varchar(50) NOT NULL
    , Name varchar(200) NOT NULL
    , DbName varchar(100) NOT NULL
    , CompanyNumber varchar(50) NOT NULL DEFAULT ''
    , AcctType varchar(20) NOT NULL DEFAULT ''
    , IsHistory smallint NOT NULL DEFAULT 0
);

-- 工作站登录登记（LoginLib.Login/Logout）
CREATE TABLE HR_WorkstationLogin (
    Workstation varchar(200) NOT NULL
    , SystemKey varchar(20) NOT NULL
    , AcctID varchar(20)
    , UserName varchar(80)
    , LoginTime timestamp NOT NULL DEFAULT now()
    , PRIMARY KEY (Workstation, SystemKey)
);

-- 系统参数
CREATE TABLE t_SystemProfile (
    FCategory varchar(50) NOT NULL
    , FKey varchar(100) NOT NULL
    , FValue varchar(4000)
    , PRIMARY KEY (FCategory, FKey)
);

-- 职员
CREATE TABLE HM_Employees (
    EM_ID uuid PRIMARY KEY
    , Code varchar(50) NOT NULL DEFAULT ''
    , Name varchar(100) NOT NULL DEFAULT ''
    , EMail varchar(200) NOT NULL DEFAULT ''
    , IDCardID varchar(50) NOT NULL DEFAULT ''
    , Passport varchar(50) NOT NULL DEFAULT ''
    , UniqueCertificateClass int NOT NULL DEFAULT 1
    , Mobile varchar(50) NOT NULL DEFAULT ''
    , Birthday date
    , Sex int NOT NULL DEFAULT 0
    , EnglishName varchar(100) NOT NULL DEFAULT ''
);

-- 用户：Password为SHA-256(用户ID + ':' + 密码)的十六进制
CREATE TABLE HRMS_Users (
    ID uuid PRIMARY KEY
    , Account varchar(80) NOT NULL UNIQUE
    , Name varchar(100) NOT NULL DEFAULT ''
    , Password varchar(64) NOT NULL DEFAULT ''
    , UserType int NOT NULL DEFAULT 0
    , FEmpID uuid REFERENCES HM_Employees (EM_ID)
    , K3UserID int NOT NULL DEFAULT 0
    , IsStop smallint NOT NULL DEFAULT 0
    , LoginMustEditPWD smallint NOT NULL DEFAULT 0
    , PWDDeadStatus smallint NOT NULL DEFAULT 0
    , PWDExpiredDays int NOT NULL DEFAULT 0
    , UnitCode varchar(80)
);

-- 事件日志
CREATE TABLE HR_EventLog (
    ID uuid PRIMARY KEY
    , Name varchar(100) NOT NULL UNIQUE
);

CREATE TABLE HR_EventLogEntry (
    ID uuid PRIMARY KEY
    , LogID uuid NOT NULL REFERENCES HR_EventLog (ID)
    , Message text
    , Source varchar(400)
    , EntryType int NOT NULL
    , UserAccount varchar(80)
    , CreateTime timestamp NOT NULL DEFAULT now()
);

-- 组织架构、组织单元（CategoryID 1集团 2公司 3部门；StatusID 1在用）、职位、任职
CREATE TABLE ORG_Framework (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , IsBase smallint NOT NULL DEFAULT 0
);

CREATE TABLE ORG_Unit (
    ID uuid PRIMARY KEY
    , FrameworkID uuid
    , ParentID uuid
    , Code varchar(80) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
    , CategoryID int NOT NULL DEFAULT 3
    , StatusID int NOT NULL DEFAULT 1
    , FullName varchar(500) NOT NULL DEFAULT ''
);

CREATE TABLE ORG_Position (
    ID uuid PRIMARY KEY
    , UnitID uuid REFERENCES ORG_Unit (ID)
    , Code varchar(80) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
    , IsDelete smallint NOT NULL DEFAULT 0
    , JobID uuid
);

CREATE TABLE ORG_Position_Employee (
    EmID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , PositionID uuid NOT NULL REFERENCES ORG_Position (ID)
    , IsPrimary smallint NOT NULL DEFAULT 1
);

-- 功能权限（树）、角色组（GroupClass 0一般 1经理人 2CEO）、组的权限、用户所在的组
CREATE TABLE HRMS_Rights (
    ID uuid PRIMARY KEY
    , ParentID uuid
    , TreeLevel int NOT NULL DEFAULT 1
    , Name varchar(200) NOT NULL DEFAULT ''
    , Name_CHT varchar(200) NOT NULL DEFAULT ''
    , Name_EN varchar(200) NOT NULL DEFAULT ''
    , IsReport smallint NOT NULL DEFAULT 0
    , SortIndex int NOT NULL DEFAULT 0
);

CREATE TABLE HRMS_RightGroups (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , GroupClass int NOT NULL DEFAULT 0
);

CREATE TABLE HRMS_RightGroupRights (
    GroupID uuid NOT NULL REFERENCES HRMS_RightGroups (ID)
    , RightID uuid NOT NULL REFERENCES HRMS_Rights (ID)
    , PRIMARY KEY (GroupID, RightID)
);

CREATE TABLE HRMS_UserRightGroups (
    UserID uuid NOT NULL REFERENCES HRMS_Users (ID)
    , GroupID uuid NOT NULL REFERENCES HRMS_RightGroups (ID)
    , PRIMARY KEY (UserID, GroupID)
);

-- 消息与任务（MsgType 0消息 1任务）
CREATE TABLE MS_Message (
    ID uuid PRIMARY KEY
    , SenderName varchar(100) NOT NULL DEFAULT ''
    , RecieverID uuid NOT NULL
    , Subject varchar(400) NOT NULL DEFAULT ''
    , Body text
    , MsgType int NOT NULL DEFAULT 0
    , UrlPath varchar(1000)
    , IsRead smallint NOT NULL DEFAULT 0
    , IsDeal smallint NOT NULL DEFAULT 0
    , RecDate timestamp NOT NULL DEFAULT now()
    , SenderID uuid
    , Important int NOT NULL DEFAULT 0
    , Attach varchar(100)
    , AttachmentID uuid
    , ProcessInstID uuid
);

-- 数据范围：角色组对某功能权限可见的组织单元编码（含下级）
CREATE TABLE HRMS_RightGroupRanges (
    GroupID uuid NOT NULL REFERENCES HRMS_RightGroups (ID)
    , PermissionID uuid NOT NULL
    , UnitCode varchar(80) NOT NULL
    , PRIMARY KEY (GroupID, PermissionID, UnitCode)
);

-- 公共临时数据（个人偏好等：FSourceID为职员ID，FType为类别）
CREATE TABLE HR_Pub_TmpDataStore (
    FID uuid PRIMARY KEY
    , FSourceID varchar(100) NOT NULL
    , FType varchar(100) NOT NULL
    , FName varchar(100) NOT NULL DEFAULT ''
    , FValue varchar(4000)
);

-- 公共附件（FSourceID为所属单据，如消息的附件ID）
CREATE TABLE HR_Pub_AttachmentFile (
    FID uuid PRIMARY KEY
    , FSourceID varchar(100) NOT NULL
    , FType varchar(50) NOT NULL DEFAULT ''
    , FFileName varchar(400) NOT NULL DEFAULT ''
    , FFileSize int
    , FUploadDate timestamp NOT NULL DEFAULT now()
);

-- 人事附件
CREATE TABLE HR_Accessory (
    ID uuid PRIMARY KEY
    , Filename varchar(400) NOT NULL DEFAULT ''
    , CreateDate timestamp NOT NULL DEFAULT now()
);

-- 业务（FTopClassID 40为人事业务；IsUseWorkflow 0不走流程 1走流程 2两者皆可）
CREATE TABLE HRMS_Services (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , FTopClassID int NOT NULL DEFAULT 0
    , IsUseWorkflow int NOT NULL DEFAULT 0
);

-- 工作流（宿主的工作流引擎的表）：流程定义、流程实例（FObjectType为WfProcess）、活动的参与人（FStatus 0为待处理）
CREATE TABLE T_WF_defprocess (
    FProcessID uuid PRIMARY KEY
    , FServiceID uuid
);

CREATE TABLE T_WF_RunObject (
    FKey uuid PRIMARY KEY
    , FObjectType varchar(50) NOT NULL DEFAULT 'WfProcess'
    , FProcessInstName varchar(200) NOT NULL DEFAULT ''
    , FProcessDefId uuid
    , FInitiatorID uuid
    , FState varchar(100) NOT NULL DEFAULT 'open.running'
    , FCreationTime timestamp NOT NULL DEFAULT now()
    , FCompleteDateTime timestamp
);

CREATE TABLE T_WF_RunAssignment (
    FProcessInstID uuid NOT NULL
    , FResourceID uuid NOT NULL
    , FResourceName varchar(200)
    , FStatus int NOT NULL DEFAULT 0
);

-- 工作流审批代理：被代理人（职员）的任务由代理人（职员）代为处理
CREATE TABLE HR_WF_ApproveProxy (
    PrincipalEmID uuid NOT NULL
    , ProxyEmID uuid NOT NULL
    , PRIMARY KEY (PrincipalEmID, ProxyEmID)
);

-- 收件人列表（FCategory 0为联系人），FOwnerID为列表的所有者
CREATE TABLE HR_MS_RecipientList (
    FID uuid PRIMARY KEY
    , FCategory int NOT NULL DEFAULT 0
    , FOwnerID uuid NOT NULL
    , FEmID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
);

-- SQL Server把uniqueidentifier与字符串直接比较（给出的SQL中临时表的varchar(36)列与uuid列相连）：
-- 在uuid与text之间定义=和<>（varchar按text比较；未定类型的字面量仍按uuid与uuid比较）
CREATE OR REPLACE FUNCTION uuid_eq_text(uuid, text) RETURNS boolean AS 'SELECT $1 = $2::uuid' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION text_eq_uuid(text, uuid) RETURNS boolean AS 'SELECT $1::uuid = $2' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION uuid_ne_text(uuid, text) RETURNS boolean AS 'SELECT $1 <> $2::uuid' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION text_ne_uuid(text, uuid) RETURNS boolean AS 'SELECT $1::uuid <> $2' LANGUAGE sql IMMUTABLE;
CREATE OPERATOR = (LEFTARG = uuid, RIGHTARG = text, FUNCTION = uuid_eq_text, COMMUTATOR = =, NEGATOR = <>);
CREATE OPERATOR = (LEFTARG = text, RIGHTARG = uuid, FUNCTION = text_eq_uuid, COMMUTATOR = =, NEGATOR = <>);
CREATE OPERATOR <> (LEFTARG = uuid, RIGHTARG = text, FUNCTION = uuid_ne_text, COMMUTATOR = <>, NEGATOR = =);
CREATE OPERATOR <> (LEFTARG = text, RIGHTARG = uuid, FUNCTION = text_ne_uuid, COMMUTATOR = <>, NEGATOR = =);

-- 预警规则与人力指标邮件（issue 7）------------------------------------------------------
-- 职务、性别代码
CREATE TABLE ORG_Job (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Sex_Code (
    ID int PRIMARY KEY
    , SexType varchar(20) NOT NULL
);

-- 职员合同、证件类别与职员的证件、任职信息（Type_ 2试用，ProbationTerm为试用期月数，InDueDate为转正日期）
CREATE TABLE HM_EM_Contracts (
    ID uuid PRIMARY KEY
    , EM_ID uuid REFERENCES HM_Employees (EM_ID)
    , EndDate date
);

CREATE TABLE HM_EM_CertificateClass (
    ID uuid PRIMARY KEY
    , FName varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Certificates (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , CertificateClassID uuid REFERENCES HM_EM_CertificateClass (ID)
    , EndDate date
);

CREATE TABLE HM_EM_WorkInfo (
    EM_ID uuid PRIMARY KEY REFERENCES HM_Employees (EM_ID)
    , Type_ int NOT NULL DEFAULT 1
    , ProbationTerm int NOT NULL DEFAULT 0
    , EnterDate date
    , InDueDate date
);

-- 信息表目录（Category：Human.Employee为职员信息表）与字段目录（DataType为SQL Server类型名）
CREATE TABLE HRMS_Tables (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , sys_table_name varchar(100) NOT NULL
    , Category varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE HRMS_Fields (
    ID uuid PRIMARY KEY
    , TableID uuid NOT NULL REFERENCES HRMS_Tables (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
    , sys_field_name_ varchar(100) NOT NULL
    , DataType varchar(30) NOT NULL DEFAULT 'nvarchar'
    , RefFieldID uuid
    , Sequence_ int NOT NULL DEFAULT 0
);

-- 基础资料项目（FClassID为类别，如自定义预警类别；FNumber以“.”分级，FLevel为级次）
CREATE TABLE HR_Base_Item (
    FItemID uuid PRIMARY KEY
    , FClassID uuid NOT NULL
    , FNumber varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
    , FParentID uuid
    , FLevel int NOT NULL DEFAULT 1
    , FRemark varchar(400) NOT NULL DEFAULT ''
);

-- 报表方案（查询方案）：ReportName为报表（查询）类型（预警规则的条件为PreviseAdvSearch），OwnerID为维护者用户，
-- Content为方案内容（Schema XML），三段XML为条件编辑器的条件、排序、显示项目
CREATE TABLE HR_RPT_Schema (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , ReportName varchar(100) NOT NULL DEFAULT ''
    , OwnerID uuid
    , Content text
    , ConditionsXML text
    , SortsXML text
    , ProjectsXML text
);

-- 职员与其主要职位、组织单元（预警规则的查询、显示字段与条件用）
CREATE VIEW v_report_relation AS
SELECT e.EM_ID, e.Code AS empcode, e.Name AS employeename, e.EnglishName AS englishname, coalesce(u.Name, '') AS unitname,
    coalesce(p.Name, '') AS positionname, coalesce(u.FullName, '') AS unitfullname, coalesce(u.Code, '') AS unitcode,
    u.ID AS UnitID, p.ID AS PositionID
FROM HM_Employees e
LEFT JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1
LEFT JOIN ORG_Position p ON p.ID = pe.PositionID
LEFT JOIN ORG_Unit u ON u.ID = p.UnitID;

-- 预警项目（IsSystem 1为内置预警）；内置预警的规则由程序按项目查找到期的职员
CREATE TABLE HR_MS_PreviseProject (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , IsSystem smallint NOT NULL DEFAULT 1
    , SortIndex int NOT NULL DEFAULT 0
);

INSERT INTO HR_MS_PreviseProject (ID, Name, IsSystem, SortIndex) VALUES
    ('0F026F0D-704C-434E-B76C-1083362EA8F9', '生日祝福', 1, 1),
    ('6B2E0C9A-3D57-4F1B-8A64-2C9E71D0B5F3', '合同到期预警', 1, 2),
    ('C5E30888-D1F0-4372-9688-7435598B7B11', '证件到期预警', 1, 3),
    ('49147766-3FAA-4574-BFD7-43379E692E98', '离退休预警', 1, 4),
    ('A8D4F2C6-915E-4B7A-B3C0-6E2F58D1A947', '试用期满预警', 1, 5),
    ('D2F74236-22CD-4BEE-9F57-EB8EB7C1BC5C', '自定义预警', 0, 6);

-- 预警规则（单位：0日 1周 2月 3季度 4年）；JobID为计划服务中执行规则的任务
CREATE TABLE HR_MS_PreviseRule (
    ID uuid PRIMARY KEY
    , ProjectID uuid NOT NULL REFERENCES HR_MS_PreviseProject (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
    , Comment varchar(1000) NOT NULL DEFAULT ''
    , IsSendParty smallint NOT NULL DEFAULT 0
    , AheadOfNum numeric(18, 2) NOT NULL DEFAULT 0
    , AheadPreviseUnit int NOT NULL DEFAULT 0
    , StatisticFrequency int NOT NULL DEFAULT 1
    , FreqPreviseUnit int NOT NULL DEFAULT 0
    , RangeNum numeric(18, 2) NOT NULL DEFAULT 0
    , RangePreviseUnit int NOT NULL DEFAULT 0
    , StartDateTime timestamp NOT NULL
    , AttachmentID uuid
    , PartySbject varchar(400) NOT NULL DEFAULT ''
    , PartyBody text
    , SchemaID uuid
    , SenderID uuid
    , IsWorkFlow smallint NOT NULL DEFAULT 1
    , RetirePreviseAge int NOT NULL DEFAULT 0
    , AgeRelation int NOT NULL DEFAULT 0
    , IsShowEngOrNickName smallint NOT NULL DEFAULT 0
    , JobID uuid
    , LastRunTime timestamp
);

-- 规则的职员范围（组织单元）、接收人（职员）、证件类别、机构范围（组织单元编码）
CREATE TABLE HR_MS_PreviseRuleUnit (
    RuleID uuid NOT NULL REFERENCES HR_MS_PreviseRule (ID) ON DELETE CASCADE
    , UnitID uuid NOT NULL
    , PRIMARY KEY (RuleID, UnitID)
);

CREATE TABLE HR_MS_PreviseRuleRecipient (
    RuleID uuid NOT NULL REFERENCES HR_MS_PreviseRule (ID) ON DELETE CASCADE
    , EmployeeID uuid NOT NULL
    , PRIMARY KEY (RuleID, EmployeeID)
);

CREATE TABLE HR_MS_PreviseRuleCertificate (
    RuleID uuid NOT NULL REFERENCES HR_MS_PreviseRule (ID) ON DELETE CASCADE
    , CertificateClassID uuid NOT NULL
    , PRIMARY KEY (RuleID, CertificateClassID)
);

CREATE TABLE HR_MS_PreviseRuleOwnerUnit (
    RuleID uuid NOT NULL REFERENCES HR_MS_PreviseRule (ID) ON DELETE CASCADE
    , UnitCode varchar(80) NOT NULL
    , PRIMARY KEY (RuleID, UnitCode)
);

-- 自定义预警规则（DataType 0数值 1日期；RelationType 0无关联 1职员ID 2职位ID 3组织单元ID；ItemNumber为自定义预警类别的代码）
CREATE TABLE HR_MS_PreviseRuleCustom (
    ID uuid PRIMARY KEY
    , RuleID uuid NOT NULL UNIQUE REFERENCES HR_MS_PreviseRule (ID) ON DELETE CASCADE
    , ItemNumber varchar(80) NOT NULL DEFAULT ''
    , DataType int NOT NULL DEFAULT 1
    , RelationType int NOT NULL DEFAULT 0
    , TableID uuid
    , FieldID uuid
    , RelationFieldID uuid
    , linkType varchar(10) NOT NULL DEFAULT ''
    , FieldValue varchar(100) NOT NULL DEFAULT ''
    , ProjectXml text
    , Mode varchar(20) NOT NULL DEFAULT ''
);

-- 自定义预警规则的收件对象、自定义预警类别的拥有者（OwnerType：employee、position、job、orgunit）
CREATE TABLE HR_MS_PresiveCustomOwner (
    ID uuid PRIMARY KEY
    , CustomRuleID uuid NOT NULL
    , OwnerID uuid NOT NULL
    , OwnerType varchar(20) NOT NULL DEFAULT 'employee'
);

CREATE TABLE HR_MS_PresiveCustomTypeOwner (
    ID uuid PRIMARY KEY
    , ItemID uuid NOT NULL REFERENCES HR_Base_Item (FItemID)
    , OwnerID uuid NOT NULL
    , OwnerType varchar(20) NOT NULL DEFAULT 'employee'
);

-- 人力指标邮件方案（SendType 0立即 1每月 2每周 3按具体日期；Status 1已启动），接收人（职员，Title为称呼），发送日期
CREATE TABLE HR_IndexMailSetting (
    ID uuid PRIMARY KEY
    , SchemeName varchar(200) NOT NULL DEFAULT ''
    , MailTitle varchar(200) NOT NULL DEFAULT ''
    , Sender varchar(100) NOT NULL DEFAULT ''
    , SenderType int NOT NULL DEFAULT 0
    , SenderContact varchar(200) NOT NULL DEFAULT ''
    , SendTime int NOT NULL DEFAULT 0
    , SendType int NOT NULL DEFAULT 0
    , MailRemark text
    , CreateDate timestamp NOT NULL
    , Status int NOT NULL DEFAULT 0
    , ServiceJobID uuid
    , LastSendDate date
);

CREATE TABLE HR_IndexMailRecipient (
    ID uuid PRIMARY KEY
    , SchemeID uuid NOT NULL REFERENCES HR_IndexMailSetting (ID)
    , RecipientID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , Title varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE HR_IndexMailSendDate (
    ID uuid PRIMARY KEY
    , SchemeID uuid NOT NULL REFERENCES HR_IndexMailSetting (ID)
    , SendDate date NOT NULL
);

-- HR统计指标（统计期间StaticStartTime～StaticEndTime）、授予职员的组织单元与指标、各组织单元各指标的统计结果
CREATE TABLE HR_ST_Target (
    ID uuid PRIMARY KEY
    , Code varchar(50) NOT NULL DEFAULT ''
    , Name varchar(100) NOT NULL DEFAULT ''
    , StaticStartTime timestamp NOT NULL
    , StaticEndTime timestamp NOT NULL
);

CREATE TABLE HR_ST_EmpUnit (
    EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , UnitID uuid NOT NULL REFERENCES ORG_Unit (ID)
    , Selected int NOT NULL DEFAULT 1
    , PRIMARY KEY (EM_ID, UnitID)
);

CREATE TABLE HR_ST_EmpTarget (
    EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , TargetID uuid NOT NULL REFERENCES HR_ST_Target (ID)
    , Selected int NOT NULL DEFAULT 1
    , Serial int NOT NULL DEFAULT 0
    , PRIMARY KEY (EM_ID, TargetID)
);

CREATE TABLE HR_ST_TargetValue (
    TargetID uuid NOT NULL REFERENCES HR_ST_Target (ID)
    , UnitID uuid NOT NULL REFERENCES ORG_Unit (ID)
    , Value varchar(100) NOT NULL DEFAULT ''
    , PRIMARY KEY (TargetID, UnitID)
);
