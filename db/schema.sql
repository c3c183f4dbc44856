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
    , Status int NOT NULL DEFAULT 1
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

-- 组织架构、组织单元（CategoryID 1集团 2公司 4部门；StatusID 1在用）、职位、任职
CREATE TABLE ORG_Framework (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , IsBase smallint NOT NULL DEFAULT 0
    , IsDelete smallint NOT NULL DEFAULT 0
    , Built_In smallint NOT NULL DEFAULT 0
);

CREATE TABLE ORG_Unit (
    ID uuid PRIMARY KEY
    , FrameworkID uuid
    , ParentID uuid
    , Code varchar(80) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
    , CategoryID int NOT NULL DEFAULT 3
    , StatusID int NOT NULL DEFAULT 1
    , OrderCode varchar(80) NOT NULL DEFAULT ''
    , K3UnitCode varchar(80)
    , CreateDate timestamp
    , PositionSystemKey uuid
);

CREATE TABLE ORG_Position (
    ID uuid PRIMARY KEY
    , UnitID uuid REFERENCES ORG_Unit (ID)
    , Code varchar(80) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
    , IsDelete smallint NOT NULL DEFAULT 0
    , IsPrincipal smallint NOT NULL DEFAULT 0
    , ParentID uuid
    , JobID uuid
    , Type varchar(50)
    , Number_ int NOT NULL DEFAULT 0
    , SelfCode varchar(80)
    , Description varchar(4000)
    , Duty text
    , Requirement text
    , BeginDate timestamp
    , EndDate timestamp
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

-- 基础代码：血型、证件类别、离职原因、离职类型、学历、民族、退休类型
CREATE TABLE HM_EM_BloodType (
    ID uuid PRIMARY KEY
    , Name varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_CertificateClass (
    ID uuid PRIMARY KEY
    , FName varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Code_DimmissionReason (
    Code varchar(50) PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Index_ int NOT NULL DEFAULT 0
);

CREATE TABLE Wf_biz_DemissionType (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Diploma_Code (
    ID uuid PRIMARY KEY
    , DiplomaType varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Nation_Code (
    ID uuid PRIMARY KEY
    , NationName varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE Wf_biz_RetireType (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

-- 培训代码：成绩等级、课程性质、培训类别；培训课程类别（树形）
CREATE TABLE HR_TR_code_ScoreGrade (
    Code varchar(50) PRIMARY KEY
    , Description varchar(200) NOT NULL DEFAULT ''
    , Index_ int NOT NULL DEFAULT 0
);

CREATE TABLE HR_TR_Code_ClassType (
    Code varchar(50) PRIMARY KEY
    , Description varchar(200) NOT NULL DEFAULT ''
    , _index int NOT NULL DEFAULT 0
);

CREATE TABLE HR_TR_Code_TrainType (
    Code varchar(50) PRIMARY KEY
    , Description varchar(200) NOT NULL DEFAULT ''
    , _index int NOT NULL DEFAULT 0
);

CREATE TABLE HR_TR_TrainClassType (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , ParentID uuid
);

-- 招聘渠道类型、招聘渠道
CREATE TABLE REC_ChannelType (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE REC_Channel (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , TypeID uuid NOT NULL REFERENCES REC_ChannelType (ID)
);

-- 素质指标符合程度、素质指标级别
CREATE TABLE CP_CompetencyMatch (
    FIndex int PRIMARY KEY
    , Code varchar(50) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE CP_CompetencyLevel (
    FIndex int PRIMARY KEY
    , Code varchar(50) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
);

-- 职员的任职信息（Type_ 2试用）、转正单
CREATE TABLE HM_EM_WorkInfo (
    EM_ID uuid PRIMARY KEY REFERENCES HM_Employees (EM_ID)
    , Type_ int NOT NULL DEFAULT 1
);

CREATE TABLE Wf_biz_EmployeeIndueInfo (
    EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
);

-- 职务体系（属于集团或公司；组织单元用ORG_Unit.PositionSystemKey）、职务类别、职务、职等
CREATE TABLE JobSystem (
    JobSystemID uuid PRIMARY KEY
    , JobSystemName varchar(200) NOT NULL DEFAULT ''
    , UnitID uuid REFERENCES ORG_Unit (ID)
);

CREATE TABLE ORG_JobCategory (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , JobSystemID uuid NOT NULL REFERENCES JobSystem (JobSystemID)
);

CREATE TABLE ORG_Job (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , JobCategoryID uuid NOT NULL REFERENCES ORG_JobCategory (ID)
);

CREATE TABLE ORG_JobGrade (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Index_ int NOT NULL DEFAULT 0
    , PositionSystemKey uuid REFERENCES JobSystem (JobSystemID)
);

-- 组织单元级别（Code分级）
CREATE TABLE ORG_UnitLevel (
    ID uuid PRIMARY KEY
    , Code varchar(80) NOT NULL
    , Name varchar(200) NOT NULL DEFAULT ''
);

-- 职称类别、职称级别、职称
CREATE TABLE HM_EM_Speciality_Category (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Speciality_Level (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Speciality (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , CategoryID uuid NOT NULL REFERENCES HM_EM_Speciality_Category (ID)
    , LevelID uuid REFERENCES HM_EM_Speciality_Level (ID)
);

-- 基础资料项目（FClassID为类别，如合同类别；FNumber以“.”分级）、合同
CREATE TABLE HR_Base_Item (
    FItemID uuid PRIMARY KEY
    , FClassID uuid NOT NULL
    , FNumber varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
    , FParentID uuid
);

CREATE TABLE HM_EM_ContractInfo (
    ContractID uuid PRIMARY KEY
    , CategoryID uuid REFERENCES HR_Base_Item (FItemID)
    , Name varchar(200) NOT NULL DEFAULT ''
);

-- 组织单元与岗位的历史记录
CREATE TABLE ORG_UnitHistory (
    UnitID uuid NOT NULL
    , ChangeType int NOT NULL
    , OperatorID uuid
    , ChangeTime timestamp NOT NULL DEFAULT now()
);

CREATE TABLE ORG_UnitRecord (
    UnitID uuid NOT NULL
    , Code varchar(80) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
    , ParentID uuid
    , CategoryID int NOT NULL
    , OperatorID uuid
    , RecordTime timestamp NOT NULL DEFAULT now()
);

CREATE TABLE ORG_PositionRecord (
    PositionID uuid NOT NULL
    , UnitID uuid
    , Name varchar(200) NOT NULL DEFAULT ''
    , ChangeType int NOT NULL
    , OperatorID uuid
    , RecordDate timestamp
);

-- 工作流引擎（替身）的流程定义：活动（FType 1开始 2结束 0其它；FStartMode 0自动 1人工）与活动间的转移
CREATE TABLE T_WF_DefActivity (
    FProcessID varchar(36) NOT NULL
    , FActivityID varchar(36) NOT NULL
    , FName varchar(200) NOT NULL DEFAULT ''
    , FStartMode int NOT NULL DEFAULT 1
    , FType int NOT NULL DEFAULT 0
    , FIndex int NOT NULL DEFAULT 0
    , PRIMARY KEY (FProcessID, FActivityID)
);

CREATE TABLE T_WF_DefTransition (
    FProcessID varchar(36) NOT NULL
    , FFromActivityID varchar(36) NOT NULL
    , FToActivityID varchar(36) NOT NULL
);

-- T-SQL的LEN：不计尾部空格的长度
CREATE OR REPLACE FUNCTION len(text) RETURNS integer AS $$ SELECT length(rtrim($1)) $$ LANGUAGE sql IMMUTABLE;
