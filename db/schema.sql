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
    , Birthday date
    , Sex int NOT NULL DEFAULT 0
    , MarriedStatus int NOT NULL DEFAULT 0
    , StartWorkTime date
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
    , FOpenPwd varchar(100)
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
    , PositionSystemKey uuid
);

CREATE TABLE ORG_Position (
    ID uuid PRIMARY KEY
    , UnitID uuid REFERENCES ORG_Unit (ID)
    , Code varchar(80) NOT NULL DEFAULT ''
    , Name varchar(200) NOT NULL DEFAULT ''
    , IsDelete smallint NOT NULL DEFAULT 0
    , JobID uuid
    , IsPrincipal smallint NOT NULL DEFAULT 0
    , Type varchar(50)
);

CREATE TABLE ORG_Position_Employee (
    EmID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , PositionID uuid NOT NULL REFERENCES ORG_Position (ID)
    , IsPrimary smallint NOT NULL DEFAULT 1
    , IsBorrow smallint NOT NULL DEFAULT 0
    , IsOccupy smallint NOT NULL DEFAULT 0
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

-- 报表方案（查询方案）：ReportName为报表（查询）类型，OwnerID为维护者用户，
-- SchemeType见FilterSchemeType；Content为方案内容（Schema XML），三段XML为条件编辑器的条件、排序、显示项目
CREATE TABLE HR_RPT_Schema (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , ReportName varchar(100) NOT NULL DEFAULT ''
    , OwnerID uuid
    , SchemeType int NOT NULL DEFAULT 0
    , Content text
    , ConditionsXML text
    , SortsXML text
    , ProjectsXML text
    , ParseSql text
    , CreateTime timestamp NOT NULL DEFAULT now()
);

-- 方案类别（树，编码每级5位如0001.0001）：CategoryType 0报表统一分类 1个人收藏夹 2历史报表；OwnerID为个人类别所属的用户
CREATE TABLE HR_RPT_SchemeType (
    ID uuid PRIMARY KEY
    , Code varchar(200) NOT NULL
    , Name varchar(200) NOT NULL DEFAULT ''
    , CategoryType int NOT NULL DEFAULT 0
    , OwnerID uuid
);

-- 报表统一分类的根（程序以此ID为根类别）
INSERT INTO HR_RPT_SchemeType (ID, Code, Name, CategoryType) VALUES ('BDC25650-8BDE-1698-BA8C-169888169888', '0001', '报表统一分类', 0);

-- 方案的归类（方案在某类别中，SortCode为类别内的顺序）
CREATE TABLE HR_RPT_CategorySchemes (
    ID uuid PRIMARY KEY
    , CategoryID uuid NOT NULL
    , SchemeID uuid NOT NULL
    , SortCode int NOT NULL DEFAULT 0
);

-- 方案的拥有者（分配给谁）：OwnerType 0职员 1职位 2组织单元
CREATE TABLE HR_RPT_SchemaOwner (
    SchemaID uuid NOT NULL
    , OwnerID uuid NOT NULL
    , OwnerType int NOT NULL DEFAULT 0
    , PRIMARY KEY (SchemaID, OwnerID)
);

-- 职员是否每次进入都显示查询向导
CREATE TABLE HR_RPT_WizardSetting (
    EmployeeID uuid PRIMARY KEY
    , IsDisplay smallint NOT NULL DEFAULT 1
);

-- 方案可分配给他人的报表类型
CREATE TABLE HR_RPT_ReportType (
    ReportType varchar(100) PRIMARY KEY
    , IsAllowAssign smallint NOT NULL DEFAULT 0
);

-- 历史报表（PDF）
CREATE TABLE HR_RPT_History (
    FRptHistoryID uuid PRIMARY KEY
    , FHistoryCode varchar(50) NOT NULL DEFAULT ''
    , FHistoryName varchar(200) NOT NULL DEFAULT ''
    , RptCategory varchar(100) NOT NULL DEFAULT ''
    , FUserID uuid
    , FCreateDate timestamp NOT NULL DEFAULT now()
    , FDescript varchar(400) NOT NULL DEFAULT ''
    , FRptFile bytea
);

-- 固定统计分析报表：FContent为报表的HTML（各页以</Table>结束），FUserID为空时人人可见
CREATE TABLE t_HR_StatAnalysisRpt (
    FID int PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
    , FContent bytea
    , FUserID uuid
);

-- 统计分析报表的图片：FSheetID为所在的页（从1起）
CREATE TABLE t_HR_StatAnalysisRptPicture (
    FID int PRIMARY KEY
    , FRptID int NOT NULL REFERENCES t_HR_StatAnalysisRpt (FID)
    , FSheetID int
    , FReportPictureBlob bytea
);

-- 集团（控制中心）站点：授予用户账号的下属账套站点
CREATE TABLE t_HR_CCWebSite (
    FID int PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
    , FURL varchar(400) NOT NULL DEFAULT ''
    , FAccountCode varchar(50) NOT NULL DEFAULT ''
    , FRemark varchar(400) NOT NULL DEFAULT ''
    , FUserAccount varchar(80) NOT NULL
);

-- 职员数据权限：角色组对表的权限（RightType 0无 1部分字段 2全部）与部分权限时可见的字段
CREATE TABLE HRMS_RightGroupTables (
    GroupID uuid NOT NULL REFERENCES HRMS_RightGroups (ID)
    , TableName varchar(100) NOT NULL
    , RightType int NOT NULL DEFAULT 0
    , PRIMARY KEY (GroupID, TableName)
);

CREATE TABLE HRMS_RightGroupFields (
    GroupID uuid NOT NULL REFERENCES HRMS_RightGroups (ID)
    , TableName varchar(100) NOT NULL
    , FieldName varchar(100) NOT NULL
    , PRIMARY KEY (GroupID, TableName, FieldName)
);

-- 自定义报表：Contents为报表的格式XML
CREATE TABLE HR_RPT_WebReport (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , ReportType int NOT NULL DEFAULT 0
    , Contents text
);

-- 内置报表（issue 12）-----------------------------------------------------------------------
-- 职务体系（属于集团或公司；组织单元用ORG_Unit.PositionSystemKey，没有时用上级单元的）、职务类别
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

-- 职务（职位的JobID，属于一个职务类别）与职务的职级
CREATE TABLE ORG_Job (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , JobCategoryID uuid REFERENCES ORG_JobCategory (ID)
);

CREATE TABLE ORG_JobLevel (
    ID uuid PRIMARY KEY
    , JobID uuid NOT NULL REFERENCES ORG_Job (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
);

-- 职务体系的职等
CREATE TABLE ORG_JobGrade (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Index_ int NOT NULL DEFAULT 0
    , PositionSystemKey uuid REFERENCES JobSystem (JobSystemID)
);

-- 职员的代码表：性别、婚姻状况、学历
CREATE TABLE HM_EM_Sex_Code (
    ID int PRIMARY KEY
    , SexType varchar(20) NOT NULL
);

CREATE TABLE HM_EM_MarriedStatus_Code (
    ID int PRIMARY KEY
    , MarridStatus varchar(20) NOT NULL
);

CREATE TABLE HM_EM_Degree_Code (
    ID varchar(36) PRIMARY KEY
    , Degree varchar(50) NOT NULL
);

-- 专业类别
CREATE TABLE HM_EM_SpecialtyCategory_Code (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

-- 职员的学历（IsMain 1为最高学历；SpecialtyCategoryID为所学专业的类别）
CREATE TABLE HM_EM_Diploma (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , DegreeID varchar(36) NOT NULL REFERENCES HM_EM_Degree_Code (ID)
    , IsMain smallint NOT NULL DEFAULT 0
    , SpecialtyCategoryID uuid REFERENCES HM_EM_SpecialtyCategory_Code (ID)
);

-- 职称（类别、级别）与职员的职称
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

CREATE TABLE HM_EM_Speciality_Employee (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , SpecialityID uuid NOT NULL REFERENCES HM_EM_Speciality (ID)
    , AwardDate date
);

-- 职员类别（试用、正式、实习…）
CREATE TABLE HM_EM_EmployeeType (
    FieldValue varchar(20) PRIMARY KEY
    , Text_ varchar(100) NOT NULL
);

-- 入职类型（社会招聘、校园招聘…）
CREATE TABLE HM_EM_EnterType_Code (
    ID varchar(36) PRIMARY KEY
    , Name varchar(100) NOT NULL DEFAULT ''
);

-- 任职信息（Type_：职员类别；EnterDate入职（本公司）日期，GroupEnterDate进入集团日期；EnterType入职类型；
-- JobLevelID职级，JobGradeID职等）
CREATE TABLE HM_EM_WorkInfo (
    EM_ID uuid PRIMARY KEY REFERENCES HM_Employees (EM_ID)
    , Type_ int NOT NULL DEFAULT 1
    , ProbationTerm int NOT NULL DEFAULT 0
    , EnterDate date
    , InDueDate date
    , InPositionDate date
    , JobLevelID uuid REFERENCES ORG_JobLevel (ID)
    , GroupEnterDate date
    , EnterType varchar(36)
    , JobGradeID uuid REFERENCES ORG_JobGrade (ID)
);

-- 基础资料项目（FClassID为类别，如职位类型；FNumber以“.”分级）
CREATE TABLE HR_Base_Item (
    FItemID uuid PRIMARY KEY
    , FClassID uuid NOT NULL
    , FNumber varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
    , FParentID uuid
);

-- 台账的默认方案：每人每个台账页面一个（FXmlElse为方案的设置）
CREATE TABLE HR_LedgerSetup (
    FUserID uuid NOT NULL
    , FURL varchar(400) NOT NULL
    , FSchemaID int NOT NULL
    , FXmlElse text
    , PRIMARY KEY (FUserID, FURL)
);

-- 报表条件用的职员统计信息：性别、年龄（整岁）、最高学历、所在组织单元
CREATE VIEW v_report_statinfo AS
SELECT e.EM_ID, e.Code, e.Name, s.SexType AS SexName,
    date_part('year', age(current_date, e.Birthday))::int AS Age,
    (SELECT c.Degree FROM HM_EM_Diploma d JOIN HM_EM_Degree_Code c ON c.ID = d.DegreeID WHERE d.EM_ID = e.EM_ID AND d.IsMain = 1 LIMIT 1) AS DiplomaName,
    (SELECT u.Name FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID JOIN ORG_Unit u ON u.ID = p.UnitID
        WHERE pe.EmID = e.EM_ID AND pe.IsPrimary = 1 LIMIT 1) AS UnitName
FROM HM_Employees e LEFT JOIN HM_EM_Sex_Code s ON s.ID = e.Sex;

-- 离职原因（TypeID为原因所属的离职原因类别：基础资料HR_Base_Item中的项目）
CREATE TABLE HM_EM_Code_DimmissionReason (
    Code varchar(50) PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Index_ int NOT NULL DEFAULT 0
    , TypeID uuid
);

-- 职员的变动记录：ChangeType 1入职 2转正 3离职（SubType 0辞职 1辞退） 4离退休 5调动 8在职转不在职 9不在职转在职
-- 10借调 12借调调回 13职级变动（SubType 1晋升）；FromPositionID为变动前（离开）的职位，ToPositionID为变动后（进入）的职位；
-- ReasonCode为离职原因（HM_EM_Code_DimmissionReason）
CREATE TABLE HM_EM_ChangeRecord (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , ChangeType int NOT NULL
    , SubType int NOT NULL DEFAULT 0
    , ChangeDate date NOT NULL
    , FromPositionID uuid REFERENCES ORG_Position (ID)
    , ToPositionID uuid REFERENCES ORG_Position (ID)
    , ReasonCode varchar(50)
);
