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
);

-- 数据范围：角色组对某功能权限可见的组织单元编码（含下级）
CREATE TABLE HRMS_RightGroupRanges (
    GroupID uuid NOT NULL REFERENCES HRMS_RightGroups (ID)
    , PermissionID uuid NOT NULL
    , UnitCode varchar(80) NOT NULL
    , PRIMARY KEY (GroupID, PermissionID, UnitCode)
);

-- 公司（集团登录KDLogin，LoginLib.VerifyCompany）：Password为SHA-256(公司编号 + ':' + 密码)的十六进制；
-- 公司的账套为HR_Account中CompanyNumber为其编号的账套
CREATE TABLE HR_Company (
    Number varchar(50) PRIMARY KEY
    , Password varchar(64) NOT NULL
);

-- 宿主平台（K/3）的用户（UserInfo）：FPassword为SHA-256(用户名 + ':' + 密码)的十六进制
CREATE TABLE t_User (
    FUserID int PRIMARY KEY
    , FName varchar(80) NOT NULL UNIQUE
    , FPassword varchar(64) NOT NULL DEFAULT ''
);

-- 职务
CREATE TABLE ORG_Job (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

-- 业务（服务）：FTopClassID业务大类（40员工自助，60自定义业务，70考勤流程）；IsBuildIn 1系统预置 0自定义；
-- IsUseWorkflow 0不走流程 1走流程 2可选
CREATE TABLE HRMS_Services (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , FTopClassID int NOT NULL DEFAULT 0
    , IsBuildIn smallint NOT NULL DEFAULT 1
    , IsUseWorkflow int NOT NULL DEFAULT 1
    , SortIndex int NOT NULL DEFAULT 0
);

-- 流程定义的分类和流程包
CREATE TABLE T_WF_defcategory (
    FCategoryID uuid PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE T_WF_defpackage (
    FPackageID uuid PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
);

-- 流程定义：FServiceID所属业务；FUseStatus 1启用 0停用
CREATE TABLE T_WF_defprocess (
    FProcessID uuid PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
    , FServiceID uuid
    , FUseStatus int NOT NULL DEFAULT 1
    , FCategoryID uuid REFERENCES T_WF_defcategory (FCategoryID)
    , FPackageID uuid REFERENCES T_WF_defpackage (FPackageID)
);

-- 流程定义的审批活动（节点），按FSeq依次进行
CREATE TABLE T_WF_defactivity (
    FActivityID uuid PRIMARY KEY
    , FProcessID uuid NOT NULL REFERENCES T_WF_defprocess (FProcessID)
    , FName varchar(200) NOT NULL DEFAULT ''
    , FSeq int NOT NULL DEFAULT 1
);

-- 活动的参与者：FParticipantType 1职员（FParticipantID为职员ID）2职位（任该职位的职员）3发起人
CREATE TABLE T_WF_defparticipant (
    FActivityID uuid NOT NULL REFERENCES T_WF_defactivity (FActivityID)
    , FParticipantType int NOT NULL
    , FParticipantID uuid
);

-- 流程的使用者（可发起该流程的人）：OwnerType 1职员 2职位 3职务 4组织单元（含下级）
CREATE TABLE HRMS_ProcessOwners (
    ProcessID uuid NOT NULL REFERENCES T_WF_defprocess (FProcessID)
    , OwnerType int NOT NULL
    , OwnerID uuid NOT NULL
);

-- 流程实例（单据）：State 0未提交 1审批中 4不同意 5同意；InitiatorEmID发起人，FProcessEmpID流程对象（职员）
CREATE TABLE Wf_ProcessInstances (
    ID uuid PRIMARY KEY
    , DefinitionID uuid NOT NULL
    , InitiatorEmID uuid
    , FProcessEmpID uuid
    , State int NOT NULL DEFAULT 0
    , CreationTime timestamp NOT NULL DEFAULT now()
);

-- 工作流引擎的运行对象：FObjectType为WfProcess（流程实例，FKey即Wf_ProcessInstances.ID）或WfActivity（活动实例，
-- FProcessInstID为其流程实例，FActivityDefId为其活动定义，开始节点为空）；FInitiatorID发起用户；
-- FState：open.not_running.not_started、open.running、closed.completed、closed.terminated
CREATE TABLE T_WF_RunObject (
    FKey uuid PRIMARY KEY
    , FObjectType varchar(20) NOT NULL
    , FProcessDefId uuid
    , FProcessInstID uuid
    , FActivityDefId uuid
    , FProcessInstName varchar(400)
    , FState varchar(100) NOT NULL
    , FInitiatorID uuid
    , FCreationTime timestamp NOT NULL DEFAULT clock_timestamp()
    , FCompleteDateTime timestamp
);

-- 活动实例分派给的参与者：FResourceID职员ID；FStatus 0待处理 1已处理
CREATE TABLE T_WF_RunAssignment (
    FActivityInstID uuid NOT NULL REFERENCES T_WF_RunObject (FKey)
    , FProcessInstID uuid NOT NULL
    , FResourceID uuid NOT NULL
    , FResourceName varchar(100)
    , FStatus int NOT NULL DEFAULT 0
);

-- 请假单（流程Wf_ProcessInstances的业务数据）：IsCancel 1已销假
CREATE TABLE Wf_biz_VacationInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid NOT NULL
    , VacationType varchar(100) NOT NULL DEFAULT ''
    , BeginTime timestamp NOT NULL
    , EndTime timestamp NOT NULL
    , IsCancel smallint NOT NULL DEFAULT 0
);

-- 借调调出单：IsTransferIn 1已调回
CREATE TABLE Wf_biz_TransferOutInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid NOT NULL
    , TransferType varchar(100) NOT NULL DEFAULT ''
    , TargetCompany varchar(200) NOT NULL DEFAULT ''
    , TargetPosition varchar(200) NOT NULL DEFAULT ''
    , BeginTime timestamp NOT NULL
    , EndTime timestamp
    , IsTransferIn smallint NOT NULL DEFAULT 0
);
