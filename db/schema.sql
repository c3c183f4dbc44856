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
    , Birthday date
    , Sex int NOT NULL DEFAULT 0
    , Health varchar(36) NOT NULL DEFAULT ''
    , MarriedStatus int NOT NULL DEFAULT 0
    , Nationality varchar(36) NOT NULL DEFAULT ''
    , PersonalIngredient varchar(36) NOT NULL DEFAULT ''
    , PoliticsStatus varchar(36) NOT NULL DEFAULT ''
    , FamilyOrigin varchar(36) NOT NULL DEFAULT ''
    , EverName varchar(100) NOT NULL DEFAULT ''
    , NativePlace varchar(200) NOT NULL DEFAULT ''
    , BirthPlace varchar(200) NOT NULL DEFAULT ''
    , Telphone varchar(50) NOT NULL DEFAULT ''
    , Mobile varchar(50) NOT NULL DEFAULT ''
    , Address varchar(400) NOT NULL DEFAULT ''
    , Postalcode varchar(20) NOT NULL DEFAULT ''
    , StartWorkTime date
    , ContinueWorkTime int NOT NULL DEFAULT 0
    , Height int NOT NULL DEFAULT 0
    , SocialSecurityNum varchar(50) NOT NULL DEFAULT ''
    , BankName varchar(200) NOT NULL DEFAULT ''
    , BankAccountNum varchar(50) NOT NULL DEFAULT ''
    , IDAddress varchar(400) NOT NULL DEFAULT ''
    , IDCardAddress varchar(400) NOT NULL DEFAULT ''
    , BloodType varchar(20) NOT NULL DEFAULT ''
    , NowWorkSpeciality varchar(200) NOT NULL DEFAULT ''
    , DisplayHelpWizard smallint NOT NULL DEFAULT 1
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
    , CategoryID int NOT NULL DEFAULT 4
    , StatusID int NOT NULL DEFAULT 1
    , OrderCode varchar(80) NOT NULL DEFAULT ''
    , K3UnitCode varchar(80)
    , CreateDate timestamp
    , PositionSystemKey uuid
    , FullName varchar(500) NOT NULL DEFAULT ''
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
    , IsPrincipal smallint NOT NULL DEFAULT 0
    , Type varchar(50)
    , Number_ int NOT NULL DEFAULT 0
    , SelfCode varchar(80)
    , Description varchar(4000)
    , Duty text
    , Requirement text
    , ValidFrom timestamp
    , ValidTo timestamp
    , GradeID uuid
);

CREATE TABLE ORG_Position_Employee (
    EmID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , PositionID uuid NOT NULL REFERENCES ORG_Position (ID)
    , IsPrimary smallint NOT NULL DEFAULT 1
    , IsBorrow smallint NOT NULL DEFAULT 0
    , IsOccupy smallint NOT NULL DEFAULT 0
    , IsIncludedInPositionSetting smallint NOT NULL DEFAULT 1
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
    , HelpUrl varchar(400)
    , RelationModule varchar(50)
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

-- 公司（集团登录KDLogin，LoginLib.VerifyCompany）：Password为SHA-256(公司编号 + ':' + 密码)的十六进制；
-- 公司的账套为HR_Account中CompanyNumber为其编号的账套
CREATE TABLE HR_Company (
    Number varchar(50) PRIMARY KEY
    , Password varchar(64) NOT NULL
);

-- 宿主平台的用户（UserInfo）：FPassword为SHA-256(用户名 + ':' + 密码)的十六进制
CREATE TABLE t_User (
    FUserID int PRIMARY KEY
    , FName varchar(80) NOT NULL UNIQUE
    , FPassword varchar(64) NOT NULL DEFAULT ''
);

-- 历史数据（账套数据库的备份）：BaseName为备份库名，Counter为正在使用该备份的用户数
CREATE TABLE ORG_HistoryData (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL
    , BackupDate timestamp NOT NULL
    , BackupPerson uuid
    , Description varchar(1000) NOT NULL DEFAULT ''
    , BaseName varchar(100) NOT NULL
    , Counter int NOT NULL DEFAULT 0
);

-- 切换到历史数据（备份库）的用户
CREATE TABLE Org_HistoryLogin (
    UserID uuid NOT NULL
    , BaseName varchar(100) NOT NULL
);

-- 附件：内容存在FContent中，FSourceID为所属对象（GUID文本，如消息的附件ID），FType为类别
CREATE TABLE HR_Pub_AttachmentFile (
    FID uuid PRIMARY KEY
    , FName varchar(255) NOT NULL DEFAULT ''
    , FFileName varchar(400) NOT NULL DEFAULT ''
    , FFileSize int
    , FContent bytea
    , FContentType varchar(200)
    , FUploadDate timestamp NOT NULL DEFAULT now()
    , FSourceID varchar(100) NOT NULL
    , FType varchar(50) NOT NULL DEFAULT ''
    , FEM_ID uuid
);

-- 模块流程图：MenuID为所属模块（菜单），子流程图没有；Content为流程图控件保存的文本；IsReleased 1已发布
CREATE TABLE HRMS_ModuleFlowChart (
    ID uuid PRIMARY KEY
    , MenuID uuid
    , Name varchar(200) NOT NULL DEFAULT ''
    , Content text
    , IsReleased smallint NOT NULL DEFAULT 0
);

-- 帮助：本版本新增（IsNew）与变更的功能，功能为二级功能权限
CREATE TABLE HRMS_FunctionDescription (
    ID uuid PRIMARY KEY
    , PermissionID uuid NOT NULL REFERENCES HRMS_Rights (ID)
    , FunctionName varchar(200) NOT NULL DEFAULT ''
    , Description varchar(2000) NOT NULL DEFAULT ''
    , IsNew boolean NOT NULL DEFAULT true
);

-- 用户参数（数据流参数等）：FUserID为K3用户
CREATE TABLE t_UserProfile (
    FUserID int NOT NULL
    , FKey varchar(100) NOT NULL
    , FValue varchar(1000)
    , PRIMARY KEY (FUserID, FKey)
);

-- 职员合同（ContractFile为合同附件的ID）与合同附件
CREATE TABLE HM_EM_Contracts (
    ID uuid PRIMARY KEY
    , ContractFile varchar(36) NOT NULL DEFAULT ''
    , EM_ID uuid REFERENCES HM_Employees (EM_ID)
    , SignatureDate date
    , EndDate date
    , ContractID uuid
    , ContractCategoryID uuid
    , ContractStatus uuid
    , A_DelegatePerson uuid
    , A_UnitID uuid
    , FWorkContractType uuid
    , FEndWorkContractReason uuid
    , EndReason varchar(400) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_ContractAccessory (
    ID uuid PRIMARY KEY
);

-- 人力指标邮件方案的接收人
CREATE TABLE HR_IndexMailRecipient (
    SchemeID uuid NOT NULL
    , ID uuid
    , RecipientID uuid REFERENCES HM_Employees (EM_ID)
    , Title varchar(100) NOT NULL DEFAULT ''
);

-- 工资类别所用的过滤方案
CREATE TABLE HR_PaTypeScheme (
    SchemeID uuid NOT NULL
);

-- 职员档案------------------------------------------------------------------
-- 部门所属公司（组织单元CategoryID 4部门）
CREATE TABLE ORG_Department (
    UnitID uuid PRIMARY KEY REFERENCES ORG_Unit (ID)
    , CompanyID uuid REFERENCES ORG_Unit (ID)
);

-- 职务体系（属于集团或公司；组织单元用ORG_Unit.PositionSystemKey）、职务类别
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

-- 职务（职位的JobID，属于一个职务类别）与职务的职等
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

-- 角色组对表的访问权限：信息表目录中的表按TableID（RightType 0无 1查看 2修改），
-- 职员数据权限按表名TableName（RightType 0无 1部分字段 2全部，部分权限时可见的字段见HRMS_RightGroupFields）
CREATE TABLE HRMS_RightGroupTables (
    GroupID uuid NOT NULL REFERENCES HRMS_RightGroups (ID)
    , TableID uuid
    , RightType int NOT NULL DEFAULT 0
    , TableName varchar(100)
);

-- 职员的代码表
CREATE TABLE HM_EM_Sex_Code (
    ID int PRIMARY KEY
    , SexType varchar(20) NOT NULL
);

CREATE TABLE HM_EM_MarriedStatus_Code (
    ID int PRIMARY KEY
    , MarridStatus varchar(20) NOT NULL
);

CREATE TABLE HM_EM_Health_Code (
    ID varchar(36) PRIMARY KEY
    , Health varchar(50) NOT NULL
);

CREATE TABLE HM_EM_Nation_Code (
    ID varchar(36) PRIMARY KEY
    , NationName varchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_PersonalIngredient_Code (
    ID varchar(36) PRIMARY KEY
    , PersonalIngredient varchar(50) NOT NULL
);

CREATE TABLE HM_EM_PoliticsStatus_Code (
    ID varchar(36) PRIMARY KEY
    , PoliticsStatus varchar(50) NOT NULL
);

CREATE TABLE HM_EM_FamilyOrigin_Code (
    ID varchar(36) PRIMARY KEY
    , FamilyOrigin varchar(50) NOT NULL
);

-- 血型：ID为GUID文本（血型树按GUID读它）
CREATE TABLE HM_EM_BloodType (
    ID varchar(36) PRIMARY KEY
    , Name varchar(100) NOT NULL DEFAULT ''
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

CREATE TABLE HM_EM_Speciality_Employee (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , SpecialityID uuid NOT NULL REFERENCES HM_EM_Speciality (ID)
    , AwardDate date
);

-- 职员照片
CREATE TABLE HM_EM_Photo (
    EM_ID uuid PRIMARY KEY REFERENCES HM_Employees (EM_ID)
    , Content bytea
);

-- 职员的技能
CREATE TABLE HM_EM_SkillInfo (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , Name varchar(200) NOT NULL DEFAULT ''
    , SkillLevel varchar(50) NOT NULL DEFAULT ''
    , Remark varchar(400) NOT NULL DEFAULT ''
    , IsDefaultSingletonValue smallint NOT NULL DEFAULT 0
);

-- 职员类别（试用、正式、实习…）
CREATE TABLE HM_EM_EmployeeType (
    FieldValue varchar(20) PRIMARY KEY
    , Text_ varchar(100) NOT NULL
);

-- 任职信息（Type_：职员类别，ProbationTerm：试用期月数；EnterDate入职（本公司）日期，GroupEnterDate进入集团日期；
-- EnterType入职类型；JobLevelID职级，GradeID职等）
CREATE TABLE HM_EM_WorkInfo (
    EM_ID uuid PRIMARY KEY REFERENCES HM_Employees (EM_ID)
    , Type_ int NOT NULL DEFAULT 1
    , ProbationTerm int NOT NULL DEFAULT 0
    , EnterDate date
    , InDueDate date
    , InPositionDate date
    , JobLevelID uuid REFERENCES ORG_JobLevel (ID)
    , GradeID uuid
    , FIsReserved smallint NOT NULL DEFAULT 0
    , GroupEnterDate date
    , EnterType varchar(36)
    , FIsReview smallint NOT NULL DEFAULT 0
);

-- 本公司任职历史
CREATE TABLE HM_EM_PositionHistory (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , PositionID uuid NOT NULL REFERENCES ORG_Position (ID)
    , StartDateTime timestamp
    , StopDateTime timestamp
);

-- 职员的附加信息（一人一行，各列由信息表目录给出）
CREATE TABLE HM_EmployeesAddInfo (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , FCostCenterID uuid
    , WorkAddress uuid
    , OtherUnit uuid
);

-- 职员合同
-- 培训：活动、培训计划中的活动、活动的受训人
CREATE TABLE TR_ActivityBase (
    ID uuid PRIMARY KEY
    , Subject varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE TR_TrainingPlanActivity (
    ID uuid PRIMARY KEY
    , ActivityBaseID uuid REFERENCES TR_ActivityBase (ID)
    , HasContract boolean NOT NULL DEFAULT false
    , StartTime timestamp
    , OrganizingDept varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE TR_Attendee (
    ID uuid PRIMARY KEY
    , EmpID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , TrainingPlanActivityID uuid REFERENCES TR_TrainingPlanActivity (ID)
    , Cost numeric(18, 2) NOT NULL DEFAULT 0
);

-- 应聘人（录用后EmployeeID为其职员；Status：1可以录用 2不录用 3转岗）
CREATE TABLE RC_Applicant (
    ID uuid PRIMARY KEY
    , EmployeeID uuid REFERENCES HM_Employees (EM_ID)
    , ApplicantType int NOT NULL DEFAULT 0
    , InterviewID uuid
    , PositionID uuid
    , Name varchar(100) NOT NULL DEFAULT ''
    , Status int NOT NULL DEFAULT 0
);

-- 台账页面设置方案（FUserID为所有人的职员ID，FURL为台账页面，FIsAll为公共方案）与各人各台账的默认方案
CREATE TABLE HR_PageSetSchema (
    FItemID serial PRIMARY KEY
    , FUserID uuid NOT NULL
    , FURL varchar(400) NOT NULL
    , FName varchar(200) NOT NULL
    , FXmlMain text
    , FXmlElse text
    , FIsAll boolean NOT NULL DEFAULT false
);

CREATE TABLE HR_LedgerSetup (
    FUserID uuid NOT NULL
    , FURL varchar(400) NOT NULL
    , FSchemaID int NOT NULL
    , FXmlElse text
    , PRIMARY KEY (FUserID, FURL)
);

-- 选择器与组织树-------------------------------------------------------------
-- 基础代码：证件类别、离职原因、离职类型、学历、退休类型（血型、民族见上）
CREATE TABLE HM_EM_CertificateClass (
    ID uuid PRIMARY KEY
    , FName varchar(100) NOT NULL DEFAULT ''
);

-- 离职原因（TypeID为原因所属的离职原因类别：基础资料HR_Base_Item中的项目）
CREATE TABLE HM_EM_Code_DimmissionReason (
    Code varchar(50) PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Index_ int NOT NULL DEFAULT 0
    , TypeID uuid
);

CREATE TABLE Wf_biz_DemissionType (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_Diploma_Code (
    ID uuid PRIMARY KEY
    , DiplomaType varchar(100) NOT NULL DEFAULT ''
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

-- 转正单（职员的任职信息见HM_EM_WorkInfo，Type_ 2试用）：EM_ID为转正的职员；流程提交的单据（ID、ProcessInstanceID，
-- EmID为流程对象）见下面的人事业务单据
CREATE TABLE Wf_biz_EmployeeIndueInfo (
    EM_ID uuid REFERENCES HM_Employees (EM_ID)
    , ID uuid PRIMARY KEY DEFAULT gen_random_uuid()
    , ProcessInstanceID uuid
    , EmID uuid
    , EmName varchar(100)
    , DeptName varchar(200)
    , PositionName varchar(200)
    , TryBeginDate varchar(50)
    , RegularDate varchar(50)
    , SynPaDate varchar(50)
);

-- 职务体系的职等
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

-- 基础资料项目（FClassID为类别，如合同类别；FNumber以“.”分级）、合同
CREATE TABLE HR_Base_Item (
    FItemID uuid PRIMARY KEY
    , FClassID uuid NOT NULL
    , FNumber varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
    , FParentID uuid
    , FName_CHT varchar(200) NOT NULL DEFAULT ''
    , FName_EN varchar(200) NOT NULL DEFAULT ''
    , FOwnerID uuid
    , FLevel int NOT NULL DEFAULT 1
    , FRemark varchar(400) NOT NULL DEFAULT ''
);

CREATE TABLE HM_EM_ContractInfo (
    ContractID uuid PRIMARY KEY
    , CategoryID uuid REFERENCES HR_Base_Item (FItemID)
    , Name varchar(200) NOT NULL DEFAULT ''
    , Expiration int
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

-- 工作流引擎（替身）的流程定义：活动（FType 1开始 2结束 0其它；FStartMode 0自动 1人工；审批活动按FSeq依次进行，
-- 其参与者见T_WF_defparticipant，FFinishMode 1自动完成 0手工流转）与活动间的转移。ID为文本（审批流程的活动以GUID文本为ID）
CREATE TABLE T_WF_DefActivity (
    FProcessID varchar(36) NOT NULL
    , FActivityID varchar(36) NOT NULL
    , FName varchar(200) NOT NULL DEFAULT ''
    , FStartMode int NOT NULL DEFAULT 1
    , FType int NOT NULL DEFAULT 0
    , FIndex int NOT NULL DEFAULT 0
    , PRIMARY KEY (FProcessID, FActivityID)
    , FSeq int NOT NULL DEFAULT 1
    , FFinishMode int NOT NULL DEFAULT 1
);

CREATE TABLE T_WF_DefTransition (
    FProcessID varchar(36) NOT NULL
    , FFromActivityID varchar(36) NOT NULL
    , FToActivityID varchar(36) NOT NULL
);

-- T-SQL的函数与运算：GETDATE()、DATEPART(部分, 日期)（DbUtils把部分名写成字符串）、字符串相加
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp AS $$ SELECT localtimestamp $$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION datepart(part text, value timestamp) RETURNS int AS $$
    SELECT CAST(date_part(CASE lower(part)
        WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year' WHEN 'qq' THEN 'quarter' WHEN 'q' THEN 'quarter'
        WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month' WHEN 'dy' THEN 'doy' WHEN 'y' THEN 'doy'
        WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'wk' THEN 'week' WHEN 'ww' THEN 'week'
        WHEN 'hh' THEN 'hour' WHEN 'mi' THEN 'minute' WHEN 'n' THEN 'minute' WHEN 'ss' THEN 'second' WHEN 's' THEN 'second'
        ELSE lower(part) END, value) AS int)
$$ LANGUAGE sql IMMUTABLE;

CREATE OR REPLACE FUNCTION tsql_concat(a text, b text) RETURNS text AS $$ SELECT a || b $$ LANGUAGE sql IMMUTABLE;
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);

-- T-SQL的LEN：不计尾部空格的长度
CREATE OR REPLACE FUNCTION len(text) RETURNS integer AS $$ SELECT length(rtrim($1)) $$ LANGUAGE sql IMMUTABLE;

-- 消息与任务------------------------------------------------------------------
-- 公共临时数据（个人偏好等：FSourceID为职员ID，FType为类别）
CREATE TABLE HR_Pub_TmpDataStore (
    FID uuid PRIMARY KEY
    , FSourceID varchar(100) NOT NULL
    , FType varchar(100) NOT NULL
    , FName varchar(100) NOT NULL DEFAULT ''
    , FValue varchar(4000)
);

-- 人事附件
CREATE TABLE HR_Accessory (
    ID uuid PRIMARY KEY
    , Filename varchar(400) NOT NULL DEFAULT ''
    , CreateDate timestamp NOT NULL DEFAULT now()
);

-- 业务（服务）：FTopClassID业务大类（40员工自助，60自定义业务，70考勤流程）；IsBuildIn 1系统预置 0自定义；
-- IsUseWorkflow 0不走流程 1走流程 2两者皆可
CREATE TABLE HRMS_Services (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , FTopClassID int NOT NULL DEFAULT 0
    , IsUseWorkflow int NOT NULL DEFAULT 1
    , IsBuildIn smallint NOT NULL DEFAULT 1
    , SortIndex int NOT NULL DEFAULT 0
    , BizTable varchar(100)
);

-- 工作流（宿主的工作流引擎的表）：流程定义（FServiceID所属业务；FUseStatus 1启用 0停用；分类与流程包见T_WF_defcategory、T_WF_defpackage；FPublished 1已发布到引擎；FRecruitLevel面试流程的面试轮数）、
-- 运行对象：FObjectType为WfProcess（流程实例，FKey即Wf_ProcessInstances.ID）或WfActivity（活动实例，FProcessInstID为其流程实例，
-- FActivityDefId为其活动定义，开始节点为空；FTransited 1为流程已离开的活动实例）；FInitiatorID发起用户；FState：open.not_running.not_started、open.running、
-- closed.completed、closed.terminated；活动的参与人（FResourceID职员ID，FStatus 0待处理 1已处理）
CREATE TABLE T_WF_defprocess (
    FProcessID uuid PRIMARY KEY
    , FServiceID uuid
    , FName varchar(200) NOT NULL DEFAULT ''
    , FUseStatus int NOT NULL DEFAULT 1
    , FCategoryID uuid
    , FPackageID uuid
    , FPublished smallint NOT NULL DEFAULT 0
    , FRecruitLevel int
);

CREATE TABLE T_WF_RunObject (
    FKey uuid PRIMARY KEY
    , FObjectType varchar(50) NOT NULL DEFAULT 'WfProcess'
    , FProcessInstName varchar(400) DEFAULT ''
    , FProcessDefId uuid
    , FInitiatorID uuid
    , FState varchar(100) NOT NULL DEFAULT 'open.running'
    , FCreationTime timestamp NOT NULL DEFAULT clock_timestamp()
    , FCompleteDateTime timestamp
    , FProcessInstID uuid
    , FActivityDefId uuid
    , FTransited smallint NOT NULL DEFAULT 0
);

CREATE TABLE T_WF_RunAssignment (
    FProcessInstID uuid NOT NULL
    , FResourceID uuid NOT NULL
    , FResourceName varchar(200)
    , FStatus int NOT NULL DEFAULT 0
    , FActivityInstID uuid REFERENCES T_WF_RunObject (FKey)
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

-- 报表方案------------------------------------------------------------------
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

-- 职员数据权限：部分权限（HRMS_RightGroupTables.RightType 1）时可见的字段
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

-- My HR------------------------------------------------------------------
-- 员工类别（任职信息的Type_；也是F7的基础资料代码表，如用工性质：FItemID、FNumber、FName…）
CREATE TABLE HM_EM_WorkType (
    ID int UNIQUE
    , Name varchar(100) NOT NULL DEFAULT ''
    , FItemID uuid PRIMARY KEY DEFAULT gen_random_uuid()
    , FNumber varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
    , FName_CHT varchar(200) NOT NULL DEFAULT ''
    , FName_EN varchar(200) NOT NULL DEFAULT ''
    , FLevel int NOT NULL DEFAULT 1
    , FParentID uuid
);

-- 字段的枚举值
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

-- T-SQL的year()、month()、day()（查询界面给出的日期列）
CREATE OR REPLACE FUNCTION year(timestamp) RETURNS int AS $$ SELECT extract(year FROM $1)::int $$ LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION month(timestamp) RETURNS int AS $$ SELECT extract(month FROM $1)::int $$ LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION day(timestamp) RETURNS int AS $$ SELECT extract(day FROM $1)::int $$ LANGUAGE sql IMMUTABLE;

-- 工作流---------------------------------------------------------------------
-- 流程定义的分类和流程包
CREATE TABLE T_WF_defcategory (
    FCategoryID uuid PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE T_WF_defpackage (
    FPackageID uuid PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
);

-- 活动的参与者：FParticipantType 1职员（FParticipantID为职员ID）2职位（任该职位的职员）3发起人
CREATE TABLE T_WF_defparticipant (
    FActivityID uuid NOT NULL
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

-- 请假单（流程Wf_ProcessInstances的业务数据）：IsCancel 1已销假
CREATE TABLE Wf_biz_VacationInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid NOT NULL
    , VacationType varchar(100) NOT NULL DEFAULT ''
    , BeginTime timestamp NOT NULL
    , EndTime timestamp NOT NULL
    , IsCancel smallint NOT NULL DEFAULT 0
    , EmName varchar(100)
    , DeptName varchar(200)
    , PositionName varchar(200)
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
    , EmName varchar(100)
    , Reason varchar(400)
    , SynPaDate varchar(50)
);

-- 流程变量（T_WF_defvariant）：FFieldName不为空的是表单项，其值存于业务表的列FFieldName（ID存于FIDFieldName）；
-- 其它的值存于流程实例的变量值T_WF_RunVariant（按名称），如面试流程中“@@第 n 面试人”的职员ID
CREATE TABLE T_WF_defvariant (
    FVariantID uuid PRIMARY KEY
    , FProcessID uuid NOT NULL REFERENCES T_WF_defprocess (FProcessID)
    , FName varchar(100) NOT NULL
    , FFieldName varchar(100)
    , FIDFieldName varchar(100)
);

CREATE TABLE T_WF_RunVariant (
    FProcessInstID uuid NOT NULL
    , FName varchar(100) NOT NULL
    , FValue varchar(4000)
    , PRIMARY KEY (FProcessInstID, FName)
);

-- 业务的业务数据项：项名Name存于业务表（HRMS_Services.BizTable）的列FieldName，所选对象的ID存于IDFieldName；
-- 发布流程时成为流程的表单项
CREATE TABLE HRMS_ServiceBizFields (
    ServiceID uuid NOT NULL REFERENCES HRMS_Services (ID)
    , Name varchar(100) NOT NULL
    , FieldName varchar(100) NOT NULL
    , IDFieldName varchar(100)
);

-- 业务和它的流程（筛选页的查询用）
CREATE VIEW HRMS_ServiceProcesses AS
    SELECT FServiceID AS ServiceId, FProcessID AS ProcessId FROM T_WF_defprocess;

-- 组织单元的职员（按主要职位）：code为组织单元编码
CREATE VIEW v_UnitEmployees AS
    SELECT pe.EmID AS emid, u.Code AS code FROM ORG_Position_Employee pe
    JOIN ORG_Position p ON p.ID = pe.PositionID JOIN ORG_Unit u ON u.ID = p.UnitID WHERE pe.IsPrimary = 1;

-- 服务数据：审批流程实例所审批的业务数据（DataID）、所属业务、提交人和当前节点；Status 1审批中 2已通过
CREATE TABLE Wf_ServiceData (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , ServiceID uuid NOT NULL
    , EmID uuid
    , BeginTime timestamp
    , ActivityName varchar(200)
    , Status int NOT NULL DEFAULT 1
    , DataID uuid
);

-- 审批工作单：用户在一个节点（活动定义）上的审批意见；Seq为处理时流程已有的节点数；NodeStatus 2已处理
CREATE TABLE Wf_ServiceDataDetail (
    ID uuid PRIMARY KEY
    , ServiceDataID uuid NOT NULL REFERENCES Wf_ServiceData (ID)
    , ActivityID uuid NOT NULL
    , UserID uuid NOT NULL
    , Seq int NOT NULL DEFAULT 0
    , Feedback varchar(4000)
    , NodeStatus int NOT NULL DEFAULT 0
    , Remark varchar(400)
    , DataID uuid
);

-- 流程结束时接收通知的人：Conditions 1通过 2未通过 0不论结果；EmID为空的是流程实例的发起人
CREATE TABLE Wf_ProcessOverReceivers (
    ProcessID uuid NOT NULL REFERENCES T_WF_defprocess (FProcessID)
    , Conditions int NOT NULL DEFAULT 0
    , EmID uuid
);

-- 人事业务的单据（流程实例的表单数据，各列由业务数据项HRMS_ServiceBizFields指到）：EmID为流程对象；
-- 日期等项存为提交的文字
-- 辞职、辞退、调动、职等变动的单据另有EM_ID与ISVALIDSTATUS（FISVALIDSTATUS）：撤回流程的单据，0、1为未生效
CREATE TABLE Wf_biz_ConfirmVacationInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , DeptName varchar(200)
    , PositionName varchar(200)
    , VacationType varchar(100)
    , BeginTime varchar(50)
    , EndTime varchar(50)
);

CREATE TABLE Wf_biz_FireInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , DeptID varchar(50)
    , DeptName varchar(200)
    , PositionID varchar(50)
    , PositionName varchar(200)
    , SpecialityID varchar(50)
    , Speciality varchar(200)
    , FireTypeID varchar(50)
    , FireType varchar(100)
    , FireDate varchar(50)
    , NoticeDate varchar(50)
    , ReasonID varchar(50)
    , Reason varchar(400)
    , AfterDeptID varchar(50)
    , AfterDeptName varchar(200)
    , Remark varchar(400)
    , SynPaDate varchar(50)
    , EM_ID uuid
    , ISVALIDSTATUS int NOT NULL DEFAULT 0
);

CREATE TABLE Wf_biz_DimissionInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , DeptID varchar(50)
    , DeptName varchar(200)
    , PositionID varchar(50)
    , PositionName varchar(200)
    , SpecialityID varchar(50)
    , Speciality varchar(200)
    , DimissionTypeID varchar(50)
    , DimissionType varchar(100)
    , DimissionDate varchar(50)
    , ReasonID varchar(50)
    , Reason varchar(400)
    , AfterDeptID varchar(50)
    , AfterDeptName varchar(200)
    , Remark varchar(400)
    , SynPaDate varchar(50)
    , EM_ID uuid
    , ISVALIDSTATUS int NOT NULL DEFAULT 0
);

CREATE TABLE Wf_biz_RetireInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , DeptName varchar(200)
    , PositionName varchar(200)
    , RetireType varchar(100)
    , RetireDate varchar(50)
    , Reason varchar(400)
    , SynPaDate varchar(50)
);

CREATE TABLE Wf_biz_RedployInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , RedeployTypeID varchar(50)
    , RedeployType varchar(100)
    , OldPositionID varchar(50)
    , OldPosition varchar(200)
    , NewPositionID varchar(50)
    , NewPosition varchar(200)
    , OldJobLevelID varchar(50)
    , OldJobLevel varchar(100)
    , NewJobLevelID varchar(50)
    , NewJobLevel varchar(100)
    , OldSpecialityID varchar(50)
    , OldSpeciality varchar(200)
    , NewSpecialityID varchar(50)
    , NewSpeciality varchar(200)
    , OldCompensation varchar(50)
    , NewCompensation varchar(50)
    , EffectDate varchar(50)
    , EnterCompanyDate varchar(50)
    , EnterDepartmentDate varchar(50)
    , InJobDate varchar(50)
    , InJobLevelDate varchar(50)
    , Reason varchar(400)
    , SynPaDate varchar(50)
    , EM_ID uuid
    , ISVALIDSTATUS int NOT NULL DEFAULT 0
);

CREATE TABLE HR_Wf_biz_RankChangeInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , UnitName varchar(200)
    , PositionName varchar(200)
    , ChangeType varchar(100)
    , Reason varchar(400)
    , EffectDate varchar(50)
    , ApplyDate varchar(50)
    , SynPaDate varchar(50)
    , EM_ID uuid
    , FISVALIDSTATUS int NOT NULL DEFAULT 0
);

CREATE TABLE Wf_biz_InUnActivatedServiceInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , DeptName varchar(200)
    , PositionName varchar(200)
    , InactiveType varchar(100)
    , BeginDate varchar(50)
    , Reason varchar(400)
    , SynPaDate varchar(50)
);

CREATE TABLE Wf_biz_InActiveServiceInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , PositionName varchar(200)
    , ActiveType varchar(100)
    , Reason varchar(400)
    , EffectDate varchar(50)
    , SynPaDate varchar(50)
);

CREATE TABLE Wf_biz_TransferInInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , PositionName varchar(200)
    , EffectDate varchar(50)
    , SynPaDate varchar(50)
);

CREATE TABLE Wf_biz_ReEngageInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , PositionName varchar(200)
    , ReEngageType varchar(100)
    , Reason varchar(400)
    , BeginDate varchar(50)
    , SynPaDate varchar(50)
);

CREATE TABLE Wf_biz_InDutyInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , UnitName varchar(200)
    , PositionName varchar(200)
    , PositionDate varchar(50)
);

CREATE TABLE HR_WF_Biz_RECEmploymentInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , ApplicantName varchar(100)
    , DeptName varchar(200)
    , PositionName varchar(200)
);

-- 招聘：人力规划（PlanType 0扩编 1缩编 2增岗 3缩编）及其职位、部门用工申请（ReqType 2为不在编的职位）、招聘计划
-- （Status为审批状态）；ApproveStatus 0未审批 2审批通过。送审时复制一份，审批的是副本
CREATE TABLE RC_ComRmApp (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , PlanType int NOT NULL DEFAULT 0
    , ApproveStatus int NOT NULL DEFAULT 0
    , ApproveDate timestamp
);

CREATE TABLE RC_ComRmAppPosition (
    ID uuid PRIMARY KEY
    , PlanID uuid NOT NULL
    , ApproveStatus int NOT NULL DEFAULT 0
);

CREATE TABLE RC_DeptRequirementApplication (
    ID uuid PRIMARY KEY
    , ReqType int NOT NULL DEFAULT 0
    , PositionID uuid
    , PositionName varchar(200) NOT NULL DEFAULT ''
    , UnitID uuid
    , EffectDate timestamp
    , ApproveStatus int NOT NULL DEFAULT 0
);

-- 培训：培训规划、培训活动（计划，RunStatus 0未审批 2审批通过，SummaryStatus为其总结的审批状态）及其班级和计划参加人、
-- 职员的培训记录、培训需求、个人外出培训申请；Status 2审批通过 3审批未通过
CREATE TABLE TR_Program (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Status int NOT NULL DEFAULT 0
);

CREATE TABLE TR_Plan (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , BeginDate timestamp
    , EndDate timestamp
    , Budget numeric(18, 2)
    , RunStatus int NOT NULL DEFAULT 0
    , ApproveDate timestamp
    , SummaryStatus int NOT NULL DEFAULT 0
);

CREATE TABLE TR_PlanClass (
    ID uuid PRIMARY KEY
    , PlanID uuid NOT NULL REFERENCES TR_Plan (ID)
    , ClassID uuid NOT NULL
    , PlanStartDate timestamp
    , PlanEndDate timestamp
    , ClassCharacter varchar(100)
    , TrainCharacter varchar(100)
);

CREATE TABLE TR_ClassParticipator (
    ActivityClassID uuid NOT NULL REFERENCES TR_PlanClass (ID)
    , EmployeeID uuid NOT NULL
);

CREATE TABLE TR_EmpTrainNote (
    ID uuid PRIMARY KEY
    , EmployeeID uuid NOT NULL
    , ActivityID uuid NOT NULL
    , ClassID uuid NOT NULL
    , CreateDate timestamp NOT NULL
    , HasAttended int NOT NULL DEFAULT 0
    , StartDate timestamp
    , EndDate timestamp
    , NoteStatus int NOT NULL DEFAULT 0
    , ClassType varchar(100)
    , TrainType varchar(100)
);

CREATE TABLE TR_Requirement (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE TR_Personal (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Status int NOT NULL DEFAULT 0
);

-- 考评与考评期间（其考评按ProcessID的流程审批）
CREATE TABLE EV_EvaluationPeriod (
    ID uuid PRIMARY KEY
    , ProcessID uuid
);

CREATE TABLE EV_Evaluation (
    ID uuid PRIMARY KEY
    , PeriodID uuid NOT NULL REFERENCES EV_EvaluationPeriod (ID)
);

-- 面试（一次面试流程；ConfirmStatus 6面试中；Result 1可录用 2不录用 3转岗）和各面试人的评分；应聘人见RC_Applicant

CREATE TABLE RC_Interview (
    ID uuid PRIMARY KEY
    , ApplicantID uuid NOT NULL REFERENCES RC_Applicant (ID)
    , InitiatorID uuid
    , ProcessInstanceID uuid
    , ConfirmStatus int NOT NULL DEFAULT 0
    , ExamGrade varchar(100)
    , Result int NOT NULL DEFAULT 0
    , CreateTime timestamp NOT NULL DEFAULT clock_timestamp()
);

CREATE TABLE RC_InterviewScore (
    ID uuid PRIMARY KEY
    , InterviewID uuid NOT NULL REFERENCES RC_Interview (ID)
    , ActivityID uuid NOT NULL
    , UserID uuid NOT NULL
    , Comment varchar(4000)
    , ResultValue int NOT NULL
    , Seq int NOT NULL
);

-- F7选择框与收藏夹------------------------------------------------------------
-- 基础资料的类别（HR_Base_Item.FClassID）
CREATE TABLE HR_Base_ItemClass (
    FClassID uuid PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
);

-- 分类项目（F7收藏夹、群组的文件夹：FItemClassKey如employee_F7_Schema，FNumber以“.”分级）与其引用的对象（文件夹中的方案）
CREATE TABLE HR_Item (
    FItemID uuid PRIMARY KEY
    , FItemClassKey varchar(100) NOT NULL
    , FOwnerID uuid NOT NULL
    , FNumber varchar(200) NOT NULL
    , FName varchar(200) NOT NULL
    , FRemark varchar(400) NOT NULL DEFAULT ''
    , FParentID uuid REFERENCES HR_Item (FItemID)
    , FLevel int NOT NULL DEFAULT 1
);

CREATE TABLE HR_ItemRef (
    FItemID uuid NOT NULL REFERENCES HR_Item (FItemID)
    , FRefID uuid NOT NULL
);

-- 信息表目录的类别（人事、绩效、招聘选拔、培训发展信息表），Category对应HRMS_Tables.Category
CREATE TABLE HRMS_TableCategories (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Category varchar(100) NOT NULL
);

-- 绩效：考核周期、考核方案、目标（执行者PerformerID为组织单元或职员，FLevel 1为上级目标，2为其分解）、目标类别、目标的关键性分组
CREATE TABLE AP_GatherPeriods (
    FID uuid PRIMARY KEY
    , FCode varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
    , FStartDate date
    , FEndDate date
);

CREATE TABLE AP_Solution (
    FID uuid PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
    , FGatherPeriodID uuid NOT NULL REFERENCES AP_GatherPeriods (FID)
);

CREATE TABLE AP_ObjectiveCategory (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE AP_Objective (
    ID uuid PRIMARY KEY
    , PerformerID uuid NOT NULL
    , Content varchar(1000) NOT NULL DEFAULT ''
    , Comment varchar(1000) NOT NULL DEFAULT ''
    , ObjectiveWeight numeric(9, 2) NOT NULL DEFAULT 0
    , ObjectiveCategoryID uuid REFERENCES AP_ObjectiveCategory (ID)
    , FParentID uuid
    , FLevel int NOT NULL DEFAULT 1
);

CREATE TABLE AP_ObjectiveEssentiality (
    ObjectiveID uuid NOT NULL REFERENCES AP_Objective (ID)
    , EssentialityGroupId uuid NOT NULL
);

-- 我的培训计划的期间
CREATE TABLE hm_em_manageintervalcode (
    FID uuid PRIMARY KEY
    , FName varchar(200) NOT NULL DEFAULT ''
    , FName_CHT varchar(200) NOT NULL DEFAULT ''
    , FName_EN varchar(200) NOT NULL DEFAULT ''
    , FSequence int NOT NULL DEFAULT 0
);

-- 培训活动（属于组织单元）与其课程、外部联系人（属于用户）
CREATE TABLE HR_TR_TrainActivity (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , UnitID uuid NOT NULL REFERENCES ORG_Unit (ID)
    , CreateDate timestamp NOT NULL DEFAULT now()
);

CREATE TABLE HR_TR_TrainActivityClass (
    ID uuid PRIMARY KEY
    , ActivityID uuid NOT NULL REFERENCES HR_TR_TrainActivity (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE HR_TR_OuterLinkman (
    ID uuid PRIMARY KEY
    , UserID uuid NOT NULL
    , Name varchar(100) NOT NULL DEFAULT ''
    , Company varchar(200) NOT NULL DEFAULT ''
    , Telephone varchar(50) NOT NULL DEFAULT ''
    , EMail varchar(200) NOT NULL DEFAULT ''
);

-- 薪酬：项目类别（FCode以“.”分级）与薪酬项目、薪点项目与其数据
CREATE TABLE HR_PL_PayItemCategory (
    FID uuid PRIMARY KEY
    , FCode varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
    , FLevel int NOT NULL DEFAULT 1
);

CREATE TABLE HR_PL_PayItem (
    FID uuid PRIMARY KEY
    , FCode varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
    , FCategoryID uuid REFERENCES HR_PL_PayItemCategory (FID)
);

CREATE TABLE HR_PL_SalaryPointItem (
    FID uuid PRIMARY KEY
    , FCode varchar(80) NOT NULL DEFAULT ''
    , FName varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE HR_PL_SPointItemData (
    FID uuid PRIMARY KEY
    , FSPItemID uuid NOT NULL REFERENCES HR_PL_SalaryPointItem (FID)
    , FName varchar(200) NOT NULL DEFAULT ''
    , FValue numeric(18, 2) NOT NULL DEFAULT 0
);

-- 招聘计划（Status 2已审批通过）与其招聘活动（应聘职位）
CREATE TABLE RC_RecruitPlan (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Status int NOT NULL DEFAULT 0
    , BeginDate timestamp
    , EndDate timestamp
    , Budget numeric(18, 2)
    , ApproveDate timestamp
);

CREATE TABLE RC_RecruitActivity (
    ID uuid PRIMARY KEY
    , RecruitPlanID uuid NOT NULL REFERENCES RC_RecruitPlan (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
    , PositionID uuid
);

-- T-SQL的一元+（如LIKE + 列 + '%'）：字符串不变
CREATE OR REPLACE FUNCTION tsql_uplus(text) RETURNS text AS $$ SELECT $1 $$ LANGUAGE sql IMMUTABLE;
CREATE OPERATOR + (RIGHTARG = text, FUNCTION = tsql_uplus);

-- 自定义报表的发布目录（报表权限树的根）：发布的报表登记为其下的报表权限（ID同报表）
INSERT INTO HRMS_Rights (ID, TreeLevel, Name, Name_CHT, Name_EN, IsReport) VALUES
    ('CA19C5A9-7FF8-43A4-9D4E-26B3BDDD13BC', 1, '自定义报表', '自定義報表', 'Custom reports', 1),
    ('9550955C-6E7D-47B7-8FBF-EA62570D5A3E', 1, '自定义打印', '自定義打印', 'Custom prints', 1);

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

-- 预警规则与人力指标邮件------------------------------------------------------
-- 职员的证件（证件类别见HM_EM_CertificateClass）
CREATE TABLE HM_EM_Certificates (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , CertificateClassID uuid REFERENCES HM_EM_CertificateClass (ID)
    , EndDate date
);

-- 职员与其主要职位、组织单元（预警规则的查询、显示字段与条件用）；报表的职员关系：每个职员一行（报表从它连接其它职员信息）
CREATE VIEW v_report_relation AS
SELECT e.EM_ID, e.Code AS empcode, e.Name AS employeename, e.EnglishName AS englishname, coalesce(u.Name, '') AS unitname,
    coalesce(p.Name, '') AS positionname, coalesce(u.FullName, '') AS unitfullname, coalesce(u.Code, '') AS unitcode,
    u.ID AS UnitID, p.ID AS PositionID, e.Code, e.Name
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
    ('D2F74236-22CD-4BEE-9F57-EB8EB7C1BC5C', '自定义预警', 0, 5);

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

CREATE TABLE HR_IndexMailSendDate (
    ID uuid PRIMARY KEY
    , SchemeID uuid NOT NULL REFERENCES HR_IndexMailSetting (ID)
    , SendDate date NOT NULL
);

-- 内置报表-----------------------------------------------------------------------
-- 入职类型（社会招聘、校园招聘…）
CREATE TABLE HM_EM_EnterType_Code (
    ID varchar(36) PRIMARY KEY
    , Name varchar(100) NOT NULL DEFAULT ''
);

-- 报表条件用的职员统计信息：性别、年龄（整岁）、最高学历、所在组织单元；姓名、入职日期、职务（主职位的）、职称（最近获得的）
CREATE VIEW v_report_statinfo AS
SELECT e.EM_ID, e.Code, e.Name, s.SexType AS SexName,
    date_part('year', age(current_date, e.Birthday))::int AS Age,
    (SELECT c.Degree FROM HM_EM_Diploma d JOIN HM_EM_Degree_Code c ON c.ID = d.DegreeID WHERE d.EM_ID = e.EM_ID AND d.IsMain = 1 LIMIT 1) AS DiplomaName,
    (SELECT u.Name FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID JOIN ORG_Unit u ON u.ID = p.UnitID
        WHERE pe.EmID = e.EM_ID AND pe.IsPrimary = 1 LIMIT 1) AS UnitName,
    e.Name AS EmployeeName, (SELECT w.EnterDate FROM HM_EM_WorkInfo w WHERE w.EM_ID = e.EM_ID) AS EnterDate,
    (SELECT j.Name FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID JOIN ORG_Job j ON j.ID = p.JobID
        WHERE pe.EmID = e.EM_ID AND pe.IsPrimary = 1 LIMIT 1) AS JobName,
    (SELECT sp.Name FROM HM_EM_Speciality_Employee se JOIN HM_EM_Speciality sp ON sp.ID = se.SpecialityID
        WHERE se.EM_ID = e.EM_ID ORDER BY se.AwardDate DESC NULLS LAST LIMIT 1) AS Speciality
FROM HM_Employees e LEFT JOIN HM_EM_Sex_Code s ON s.ID = e.Sex;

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

-- 内置报表第二部分-----------------------------------------------------------------
-- 年度人力资源规划：职位在某年某月的规划编制数（PlanMonth 0为年初，1～12为各月）
CREATE TABLE HR_PositionPlan (
    PositionID uuid NOT NULL REFERENCES ORG_Position (ID)
    , PlanYear int NOT NULL
    , PlanMonth int NOT NULL
    , PlanNumber int NOT NULL DEFAULT 0
    , PRIMARY KEY (PositionID, PlanYear, PlanMonth)
);

-- 集团人力资源统计的结果：各组织单元（Unit_ID）各统计指标（Target_ID）在各期间（StaticStartTime至StaticEndTime）的值，
-- Inpositiontype为人数类型（0全部 1主职 2兼职）；总人数指标（B67A0FE8-5DBA-4141-B011-6BF0427AD4E8）的时点数在
-- HR_TS_TotalPersonsStaticData（StaticStartTime为时点：月末，当月为统计当天）
CREATE TABLE HR_TS_StaticData (
    Unit_ID uuid NOT NULL REFERENCES ORG_Unit (ID)
    , Target_ID uuid NOT NULL
    , StaticStartTime timestamp NOT NULL
    , StaticEndTime timestamp NOT NULL
    , Inpositiontype int NOT NULL DEFAULT 0
    , Result float
);

CREATE TABLE HR_TS_TotalPersonsStaticData (
    Unit_ID uuid NOT NULL REFERENCES ORG_Unit (ID)
    , Target_ID uuid NOT NULL
    , StaticStartTime timestamp NOT NULL
    , StaticEndTime timestamp NOT NULL
    , Inpositiontype int NOT NULL DEFAULT 0
    , Result float
);

-- T-SQL的space(n)
CREATE OR REPLACE FUNCTION space(integer) RETURNS text AS $$ SELECT repeat(' ', $1) $$ LANGUAGE sql IMMUTABLE;

-- 职员明细表：每个任职一行。公司为任职所在组织单元本身或最近的上级公司（集团）；部门为任职所在的组织单元
-- （它是公司或集团时为空）；EmpStatus为职员状态（1在职 2离职 3离退休 4不在职）；EmpReInPosType为返聘类型（不记录，为空）；
-- TempTransferType：1借调调入（借调来的任职），0借调调出（另有借调任职的职员的主职），其余为空；IsPrimary为主职，
-- IsInCountOfUnit、IsIncludedInUnitCount为占组织单元人数，IsIncludedInPositionSetting为占编制（这几列为布尔值，同T-SQL的bit与0、1比较）；
-- StatusID为组织单元的状态；
-- GroupServicePeriod为集团服务年限（按整月计，一位小数）
CREATE VIEW HR_v_Report_EmployeeAllDetailInfo AS
SELECT e.EM_ID::text AS EM_ID, e.Code, e.Name, e.Birthday, e.Status AS EmpStatus, NULL::int AS EmpReInPosType,
    c.Code AS CompanyCode, c.Name AS CompanyName, c.OrderCode AS CompanyOrderCode,
    CASE WHEN u.CategoryID IN (1, 2) THEN NULL ELSE u.Code END AS DepartmentCode,
    CASE WHEN u.CategoryID IN (1, 2) THEN NULL ELSE u.Name END AS DepartmentName,
    CASE WHEN u.CategoryID IN (1, 2) THEN NULL ELSE u.OrderCode END AS DepartmentOrderCode,
    u.Code AS EmUnitCode, u.StatusID, p.Code AS PositionCode, p.Name AS PositionName, j.Name AS JobName,
    pe.IsPrimary = 1 AS IsPrimary, CASE WHEN pe.IsPrimary = 0 AND pe.IsBorrow = 0 THEN '1' ELSE '0' END AS IsPartTime,
    pe.IsOccupy = 1 AS IsInCountOfUnit, pe.IsOccupy = 1 AS IsIncludedInUnitCount, pe.IsIncludedInPositionSetting = 1 AS IsIncludedInPositionSetting,
    CASE WHEN pe.IsBorrow = 1 THEN 1
        WHEN pe.IsPrimary = 1 AND EXISTS (SELECT 1 FROM ORG_Position_Employee b WHERE b.EmID = pe.EmID AND b.IsBorrow = 1) THEN 0 END AS TempTransferType,
    w.EnterDate,
    round((date_part('year', age(current_date, w.GroupEnterDate)) + date_part('month', age(current_date, w.GroupEnterDate)) / 12.0)::numeric, 1) AS GroupServicePeriod
FROM ORG_Position_Employee pe
JOIN HM_Employees e ON e.EM_ID = pe.EmID
JOIN ORG_Position p ON p.ID = pe.PositionID
JOIN ORG_Unit u ON u.ID = p.UnitID AND u.FrameworkID = (SELECT ID FROM ORG_Framework WHERE IsBase = 1 LIMIT 1)
LEFT JOIN HM_EM_WorkInfo w ON w.EM_ID = e.EM_ID
LEFT JOIN ORG_Job j ON j.ID = p.JobID
LEFT JOIN LATERAL (SELECT a.Code, a.Name, a.OrderCode FROM ORG_Unit a WHERE a.FrameworkID = u.FrameworkID AND a.CategoryID IN (1, 2)
    AND (u.Code = a.Code OR u.Code LIKE a.Code || '.%') ORDER BY length(a.Code) DESC LIMIT 1) c ON true;

-- T-SQL的bit列与整数的比较（IsPrimary <> 1等）
CREATE OR REPLACE FUNCTION bool_eq_int(boolean, integer) RETURNS boolean AS 'SELECT $1 = ($2 <> 0)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION bool_ne_int(boolean, integer) RETURNS boolean AS 'SELECT $1 <> ($2 <> 0)' LANGUAGE sql IMMUTABLE;
CREATE OPERATOR = (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = bool_eq_int, NEGATOR = <>);
CREATE OPERATOR <> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = bool_ne_int, NEGATOR = =);

-- 入职单：LastServiceYears为以前在集团服务的年数（系统参数ServiceYearsLife为1时计入集团服务年限）
CREATE TABLE Wf_biz_InPositionInfo (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , LastServiceYears numeric(6, 1)
);

-- 职员数据综合报表：每个任职一行（同HR_v_Report_EmployeeAllDetailInfo：公司、部门、是否主职），UnitCode为任职所在的组织单元的编码
-- （小写：报表页面把整句SQL转成小写，原来在不区分大小写的SQL Server上比较），
-- Status为职员状态，ReInPosType为返聘类型（不记录，为空），StatusID为组织单元的状态
CREATE VIEW v_HR_ReportOrgPostionEmployee AS
SELECT EM_ID, CompanyCode, CompanyName, CompanyOrderCode, DepartmentCode, DepartmentName, DepartmentOrderCode,
    PositionCode, PositionName, IsPrimary, lower(EmUnitCode) AS UnitCode, EmpStatus AS Status, EmpReInPosType AS ReInPosType, StatusID
FROM HR_v_Report_EmployeeAllDetailInfo;

-- 职位类型任职年限：职员主职位的职位类型（基础资料HR_Base_Item）及担任本职位的年数（按整月计，一位小数）
CREATE VIEW v_HR_PositionPropertyLongevity AS
SELECT pe.EmID::text AS EM_ID, t.FName AS PositionPropertyName,
    round((date_part('year', age(current_date, w.InPositionDate)) + date_part('month', age(current_date, w.InPositionDate)) / 12.0)::numeric, 1) AS Longevity
FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID
LEFT JOIN HR_Base_Item t ON t.FItemID::text = lower(p.Type)
LEFT JOIN HM_EM_WorkInfo w ON w.EM_ID = pe.EmID
WHERE pe.IsPrimary = 1;

-- 报表可附加的职员多记录信息表（职员数据综合报表等的“附加信息表”）
CREATE TABLE HR_RPT_MultiTable (
    ReportName varchar(100) NOT NULL
    , TableID uuid NOT NULL REFERENCES HRMS_Tables (ID)
    , Sequence_ int NOT NULL DEFAULT 0
    , PRIMARY KEY (ReportName, TableID)
);

-- 后备人才：职员（EM_ID）可接替的职位（PositionID），FTypeID为后备人才类别（基础资料HR_Base_Item中类别为
-- 3C0BDBBB-26A5-42BE-977A-170B37621646的项目），FCredenceDate为认定日期
CREATE TABLE HR_ReserveHuman (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , PositionID uuid NOT NULL REFERENCES ORG_Position (ID)
    , FTypeID uuid
    , FCredenceDate date
);

-- 后备人才综合报表：每条后备人才记录一行，公司、部门、职位、职务、UnitCode为可接替职位的；IsDefaultSingletonValue为1的是
-- 每个职员最早认定的一条（不附加后备人才信息表时每人只列这一条），IsPrimary同它（按人统计）
CREATE VIEW v_HR_ReserveHuman AS
SELECT r.EM_ID::text AS EM_ID, r.FTypeID::text AS FTypeID, t.FName AS FTypeName, r.FCredenceDate,
    r.PositionID::text AS PositionID, p.Code AS PositionCode, p.Name AS PositionName, p.JobID::text AS JobID, j.Name AS JobName,
    u.Code AS UnitCode, c.Code AS CompanyCode, c.Name AS CompanyName, c.OrderCode AS CompanyOrderCode,
    CASE WHEN u.CategoryID IN (1, 2) THEN NULL ELSE u.Code END AS DepartmentCode,
    CASE WHEN u.CategoryID IN (1, 2) THEN NULL ELSE u.Name END AS DepartmentName,
    CASE WHEN u.CategoryID IN (1, 2) THEN NULL ELSE u.OrderCode END AS DepartmentOrderCode,
    (row_number() OVER (PARTITION BY r.EM_ID ORDER BY r.FCredenceDate, r.ID) = 1) AS IsPrimary,
    (row_number() OVER (PARTITION BY r.EM_ID ORDER BY r.FCredenceDate, r.ID) = 1)::int AS IsDefaultSingletonValue
FROM HR_ReserveHuman r
JOIN ORG_Position p ON p.ID = r.PositionID
JOIN ORG_Unit u ON u.ID = p.UnitID
LEFT JOIN ORG_Job j ON j.ID = p.JobID
LEFT JOIN HR_Base_Item t ON t.FItemID = r.FTypeID
LEFT JOIN LATERAL (SELECT a.Code, a.Name, a.OrderCode FROM ORG_Unit a WHERE a.FrameworkID = u.FrameworkID AND a.CategoryID IN (1, 2)
    AND (u.Code = a.Code OR u.Code LIKE a.Code || '.%') ORDER BY length(a.Code) DESC LIMIT 1) c ON true;

-- 职员合同报表用到的：任职附加信息、职级（职务的级别）、公共代码（FCategoryTypeID为代码类别，FEnum为枚举值：
-- 如是否类别36923DC7-D782-4A8E-AB5E-BB97F80D069B；合同状态等以FID引用）
CREATE TABLE HM_EM_WorkAddInfo (
    EM_ID uuid PRIMARY KEY REFERENCES HM_Employees (EM_ID)
);

CREATE TABLE ORG_JobClass (
    ID uuid PRIMARY KEY
    , JobID uuid REFERENCES ORG_Job (ID)
    , Name varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE HR_Base_PublicCode (
    FID uuid PRIMARY KEY
    , FCategoryTypeID uuid
    , FEnum int
    , FName varchar(200) NOT NULL DEFAULT ''
);

-- 工资：工资项目（FSequence为顺序）与发放结果（职员在FYear年第FPeriod期第FPutNo次发放的各项目金额）
CREATE TABLE HR_PA_Item (
    FItemID uuid PRIMARY KEY
    , FName varchar(100) NOT NULL
    , FSequence int NOT NULL DEFAULT 0
);

CREATE TABLE HR_PA_Data (
    EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , FYear int NOT NULL
    , FPeriod int NOT NULL
    , FPutNo int NOT NULL DEFAULT 1
    , FItemID uuid NOT NULL REFERENCES HR_PA_Item (FItemID)
    , FValue numeric(18, 2) NOT NULL DEFAULT 0
    , PRIMARY KEY (EM_ID, FYear, FPeriod, FPutNo, FItemID)
);

-- 考勤记录：职员在BeginDate至EndDate的一条考勤（AttendanceType考勤类别，Days天数、Hours小时数），
-- AuditStatus 1已审核 0未审核，AuditOperator审核人，IsReference是否已引用
CREATE TABLE HM_EM_Attendance_Records (
    ID uuid PRIMARY KEY
    , EM_ID uuid NOT NULL REFERENCES HM_Employees (EM_ID)
    , AttendanceType varchar(50) NOT NULL DEFAULT ''
    , BeginDate timestamp NOT NULL
    , EndDate timestamp NOT NULL
    , Days numeric(6, 2) NOT NULL DEFAULT 0
    , Hours float NOT NULL DEFAULT 0
    , AuditStatus smallint NOT NULL DEFAULT 0
    , AuditOperator uuid
    , IsReference smallint NOT NULL DEFAULT 0
);

-- 请假审批的业务信息（请假审批报表列出的请假）：请假的流程实例（ProcessInsID）、请假类别、起止时间
CREATE TABLE Wf_bizInfo (
    ID uuid PRIMARY KEY
    , ProcessInsID uuid NOT NULL REFERENCES Wf_ProcessInstances (ID)
    , VacationType varchar(100) NOT NULL DEFAULT ''
    , BeginTime timestamp NOT NULL
    , EndTime timestamp NOT NULL
);
