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
