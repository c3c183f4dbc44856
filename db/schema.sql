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
    , PhotoName varchar(200) NOT NULL DEFAULT 'none.gif'
    , Status int NOT NULL DEFAULT 1
    , Sex int NOT NULL DEFAULT 0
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
    , K3UnitCode varchar(80)
    , FullName varchar(400) NOT NULL DEFAULT ''
    , SelfCode varchar(80) NOT NULL DEFAULT ''
);

CREATE TABLE ORG_Position (
    ID uuid PRIMARY KEY
    , UnitID uuid REFERENCES ORG_Unit (ID)
    , Code varchar(80) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
    , IsDelete smallint NOT NULL DEFAULT 0
    , ParentID uuid
    , JobID uuid
    , Number_ int NOT NULL DEFAULT 0
    , GradeID uuid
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

-- 职员照片
CREATE TABLE HM_EM_Photo (
    EM_ID uuid PRIMARY KEY REFERENCES HM_Employees (EM_ID)
    , Content bytea
);

-- 职员的代码表
CREATE TABLE HM_EM_Sex_Code (
    ID int PRIMARY KEY
    , SexType varchar(20) NOT NULL
);

-- 职务体系（职务类别与职等属于职务体系）、职务类别、职务、职务的职级；职等（顺序Index_）
CREATE TABLE JobSystem (
    JobSystemID uuid PRIMARY KEY
    , JobSystemName varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE ORG_JobCategory (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , JobSystemID uuid NOT NULL REFERENCES JobSystem (JobSystemID)
);

CREATE TABLE ORG_Job (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , JobCategoryID uuid REFERENCES ORG_JobCategory (ID)
    , Description varchar(400) NOT NULL DEFAULT ''
);

CREATE TABLE ORG_JobLevel (
    ID uuid PRIMARY KEY
    , JobID uuid NOT NULL REFERENCES ORG_Job (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE ORG_JobGrade (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Index_ int NOT NULL DEFAULT 0
    , PositionSystemKey uuid REFERENCES JobSystem (JobSystemID)
);

-- 员工类别（任职信息的Type_）与任职信息（入职日期、转正日期、职级、职等）
CREATE TABLE HM_EM_WorkType (
    ID int PRIMARY KEY
    , Name varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_WorkInfo (
    EM_ID uuid PRIMARY KEY REFERENCES HM_Employees (EM_ID)
    , Type_ int NOT NULL DEFAULT 1
    , EnterDate date
    , InDueDate date
    , JobLevelID uuid REFERENCES ORG_JobLevel (ID)
    , GradeID uuid REFERENCES ORG_JobGrade (ID)
);

-- 职称（类别、级别）
CREATE TABLE HM_EM_Speciality_Category (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Description varchar(400) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Speciality_Level (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Description varchar(400) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Speciality (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , CategoryID uuid NOT NULL REFERENCES HM_EM_Speciality_Category (ID)
    , LevelID uuid REFERENCES HM_EM_Speciality_Level (ID)
    , Description varchar(400) NOT NULL DEFAULT ''
);

-- 信息表目录与字段目录（DataType为SQL Server类型名；引用字段RefFieldID与其显示字段RefShowFieldID）、字段的枚举值
CREATE TABLE HRMS_Tables (
    ID uuid PRIMARY KEY
    , sys_table_name varchar(100) NOT NULL
);

CREATE TABLE HRMS_Fields (
    ID uuid PRIMARY KEY
    , TableID uuid NOT NULL REFERENCES HRMS_Tables (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
    , sys_field_name_ varchar(100) NOT NULL
    , DataType varchar(30) NOT NULL DEFAULT 'nvarchar'
    , RefFieldID uuid
    , RefShowFieldID uuid
);

CREATE TABLE HRMS_FieldEnums (
    FieldID uuid NOT NULL REFERENCES HRMS_Fields (ID)
    , FieldValue varchar(50) NOT NULL
    , Text_ varchar(100) NOT NULL DEFAULT ''
    , PRIMARY KEY (FieldID, FieldValue)
);

-- 我的团队：用户挑选的团队成员，是否在首页显示照片、显示顺序
CREATE TABLE HR_MyTeam (
    UserID uuid NOT NULL REFERENCES HRMS_Users (ID)
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , isShowPic int NOT NULL DEFAULT 1
    , Sequence int NOT NULL DEFAULT 0
    , PRIMARY KEY (UserID, EM_ID)
);

-- 工作计划（每期一条：上级下达、本人计划、完成情况、上级意见、上级评分Mark，-1为未评分）
CREATE TABLE HR_WorkPlan (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , Name varchar(100) NOT NULL DEFAULT ''
    , StartTime timestamp NOT NULL
    , StopTime timestamp NOT NULL
    , TaskContent text NOT NULL DEFAULT ''
    , SelfPlanContent text NOT NULL DEFAULT ''
    , Report text NOT NULL DEFAULT ''
    , Remark text NOT NULL DEFAULT ''
    , Mark int NOT NULL DEFAULT -1
);

-- HR统计指标（统计期间）、授予职员的组织单元与指标（Selected是否显示、Serial顺序号）、统计结果
CREATE TABLE HR_ST_Target (
    ID uuid PRIMARY KEY
    , Code varchar(50) NOT NULL DEFAULT ''
    , Name varchar(100) NOT NULL DEFAULT ''
    , Name_cht varchar(100) NOT NULL DEFAULT ''
    , Name_en varchar(100) NOT NULL DEFAULT ''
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

-- 系统功能（树：FParentID为0的是子系统；带URL的是可用的功能，FMenuID为其功能权限）与用户的快捷方式（第FRow行第FCol列）
CREATE TABLE HR_K3SysFunction (
    FFunctionID int PRIMARY KEY
    , FParentID int NOT NULL DEFAULT 0
    , FSubSystem varchar(100) NOT NULL DEFAULT ''
    , FName varchar(100) NOT NULL DEFAULT ''
    , FCode varchar(50) NOT NULL DEFAULT ''
    , FUrl varchar(500) NOT NULL DEFAULT ''
    , FIcon varchar(100) NOT NULL DEFAULT ''
    , FMenuID uuid
);

CREATE TABLE HR_MyK3Function (
    FItemID uuid PRIMARY KEY
    , FUserID uuid NOT NULL REFERENCES HRMS_Users (ID)
    , FFunctionID int NOT NULL DEFAULT 0
    , FSubSystem varchar(100) NOT NULL DEFAULT ''
    , FRow int NOT NULL
    , FCol int NOT NULL
    , FName varchar(100) NOT NULL DEFAULT ''
    , FCode varchar(50) NOT NULL DEFAULT ''
    , FUrl varchar(500) NOT NULL DEFAULT ''
    , FIcon varchar(100) NOT NULL DEFAULT ''
    , FUserDefined int NOT NULL DEFAULT 0
);

-- T-SQL的year()、month()、day()与字符串相加（查询界面给出的日期列）
CREATE OR REPLACE FUNCTION year(timestamp) RETURNS int AS $$ SELECT extract(year FROM $1)::int $$ LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION month(timestamp) RETURNS int AS $$ SELECT extract(month FROM $1)::int $$ LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION day(timestamp) RETURNS int AS $$ SELECT extract(day FROM $1)::int $$ LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION tsql_concat(a text, b text) RETURNS text AS $$ SELECT a || b $$ LANGUAGE sql IMMUTABLE;
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);
