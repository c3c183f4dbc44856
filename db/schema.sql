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
