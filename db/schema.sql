-- Database of the HR web application (PostgreSQL 15), tables with just the columns the code uses.

-- 账套列表（系统库）：DbName为该账套的数据库
CREATE TABLE HR_Account (
    ID int PRIMARY KEY,
    Number varchar(50) NOT NULL,
    Name varchar(200) NOT NULL,
    DbName varchar(100) NOT NULL,
    CompanyNumber varchar(50) NOT NULL DEFAULT '',
    AcctType varchar(20) NOT NULL DEFAULT '',
    IsHistory smallint NOT NULL DEFAULT 0
);

-- 工作站登录登记（LoginLib.Login/Logout）
CREATE TABLE HR_WorkstationLogin (
    Workstation varchar(200) NOT NULL,
    SystemKey varchar(20) NOT NULL,
    AcctID varchar(20),
    UserName varchar(80),
    LoginTime timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (Workstation, SystemKey)
);

-- 系统参数
CREATE TABLE t_SystemProfile (
    FCategory varchar(50) NOT NULL,
    FKey varchar(100) NOT NULL,
    FValue varchar(4000),
    PRIMARY KEY (FCategory, FKey)
);

-- 职员
CREATE TABLE HM_Employees (
    EM_ID uuid PRIMARY KEY,
    Code varchar(50) NOT NULL DEFAULT '',
    Name varchar(100) NOT NULL DEFAULT '',
    EMail varchar(200) NOT NULL DEFAULT '',
    IDCardID varchar(50) NOT NULL DEFAULT '',
    Passport varchar(50) NOT NULL DEFAULT '',
    UniqueCertificateClass int NOT NULL DEFAULT 1
);

-- 用户：Password为SHA-256(用户ID + ':' + 密码)的十六进制
CREATE TABLE HRMS_Users (
    ID uuid PRIMARY KEY,
    Account varchar(80) NOT NULL UNIQUE,
    Name varchar(100) NOT NULL DEFAULT '',
    Password varchar(64) NOT NULL DEFAULT '',
    UserType int NOT NULL DEFAULT 0,
    FEmpID uuid REFERENCES HM_Employees (EM_ID),
    K3UserID int NOT NULL DEFAULT 0,
    IsStop smallint NOT NULL DEFAULT 0,
    LoginMustEditPWD smallint NOT NULL DEFAULT 0,
    PWDDeadStatus smallint NOT NULL DEFAULT 0
);

-- 事件日志
CREATE TABLE HR_EventLog (
    ID uuid PRIMARY KEY,
    Name varchar(100) NOT NULL UNIQUE
);

CREATE TABLE HR_EventLogEntry (
    ID uuid PRIMARY KEY,
    LogID uuid NOT NULL REFERENCES HR_EventLog (ID),
    Message text,
    Source varchar(400),
    EntryType int NOT NULL,
    UserAccount varchar(80),
    CreateTime timestamp NOT NULL DEFAULT now()
);
