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
    , Category int NOT NULL DEFAULT 0
    , OwnerID uuid
    , IsDefault int NOT NULL DEFAULT 0
    , IsIssued int NOT NULL DEFAULT 0
    , IssueDirectoryID uuid
    , LanguageType int NOT NULL DEFAULT 1
    , CreateTime timestamp NOT NULL DEFAULT now()
);

-- 自定义报表的发布目录（报表权限树的根）：发布的报表登记为其下的报表权限（ID同报表）
INSERT INTO HRMS_Rights (ID, TreeLevel, Name, Name_CHT, Name_EN, IsReport) VALUES
    ('CA19C5A9-7FF8-43A4-9D4E-26B3BDDD13BC', 1, '自定义报表', '自定義報表', 'Custom reports', 1),
    ('9550955C-6E7D-47B7-8FBF-EA62570D5A3E', 1, '自定义打印', '自定義打印', 'Custom prints', 1);

-- 信息表目录（Category：Human.Employee为职员信息表）与字段目录（DataType为SQL Server类型名，InputType为录入控件类型名，Category为字段分类名）。
-- 自定义报表的数据字典由它们生成：表的HrdbXmlChanged为1时数据字典中的该表要刷新，HrdbXmlPosition、HrdbXmlUpdateTime为其异动位置和更新时间；
-- 字段的RefFieldID、RefShowFieldID为引用的字段和显示的字段，FbusinessTypeID为公共代码的业务类型
CREATE TABLE HRMS_Tables (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , sys_table_name varchar(100) NOT NULL
    , Category varchar(100) NOT NULL DEFAULT ''
    , Name_Cht varchar(200) NOT NULL DEFAULT ''
    , Name_En varchar(200) NOT NULL DEFAULT ''
    , HrdbXmlChanged int NOT NULL DEFAULT 0
    , HrdbXmlPosition varchar(200) NOT NULL DEFAULT ''
    , HrdbXmlUpdateTime timestamp
);

CREATE TABLE HRMS_Fields (
    ID uuid PRIMARY KEY
    , TableID uuid NOT NULL REFERENCES HRMS_Tables (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
    , sys_field_name_ varchar(100) NOT NULL
    , DataType varchar(30) NOT NULL DEFAULT 'nvarchar'
    , RefFieldID uuid
    , RefShowFieldID uuid
    , InputType varchar(50) NOT NULL DEFAULT ''
    , Category varchar(100) NOT NULL DEFAULT ''
    , Sequence_ int NOT NULL DEFAULT 0
    , Name_EN varchar(200) NOT NULL DEFAULT ''
    , Name_CHT varchar(200) NOT NULL DEFAULT ''
    , DataLength int NOT NULL DEFAULT 0
    , FbusinessTypeID varchar(50)
    , AllowNull smallint NOT NULL DEFAULT 1
    , DefaultExpress varchar(200) NOT NULL DEFAULT ''
    , Remark varchar(400) NOT NULL DEFAULT ''
    , Status varchar(50) NOT NULL DEFAULT ''
    , Built_in int NOT NULL DEFAULT 0
    , Alias varchar(100) NOT NULL DEFAULT ''
    , FWeiSu varchar(50) NOT NULL DEFAULT ''
    , ImpPaDisPlay int NOT NULL DEFAULT 0
    , Islocked int NOT NULL DEFAULT 0
);

-- 工资项目：FEmpField为补员增表（t_paNewdata）中的字段，FDataType为ADO类型码，Fweisu为小数位数
CREATE TABLE t_PAItem (
    FItemID int PRIMARY KEY
    , FItemName varchar(100) NOT NULL DEFAULT ''
    , FEmpField varchar(255) NOT NULL DEFAULT ''
    , FDataType int NOT NULL DEFAULT 200
    , FFieldSize int
    , Fweisu int NOT NULL DEFAULT 0
);

-- 自定义报表的数据字典（各语言的hrdb XML），Culture为zh-chs、zh-cht、en
CREATE TABLE HR_RPT_HrdbXml (
    Culture varchar(10) PRIMARY KEY
    , Content text NOT NULL
);

CREATE OR REPLACE FUNCTION newid() RETURNS uuid LANGUAGE sql AS 'SELECT gen_random_uuid()';
