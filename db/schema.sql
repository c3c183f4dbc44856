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
    , Number_ int NOT NULL DEFAULT 0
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
    , BizTable varchar(100)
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
    , FPublished smallint NOT NULL DEFAULT 0
    , FRecruitLevel int
);

-- 流程定义的审批活动（节点），按FSeq依次进行
CREATE TABLE T_WF_defactivity (
    FActivityID uuid PRIMARY KEY
    , FProcessID uuid NOT NULL REFERENCES T_WF_defprocess (FProcessID)
    , FName varchar(200) NOT NULL DEFAULT ''
    , FSeq int NOT NULL DEFAULT 1
    , FFinishMode int NOT NULL DEFAULT 1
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
    , FTransited smallint NOT NULL DEFAULT 0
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

CREATE TABLE Wf_biz_EmployeeIndueInfo (
    ID uuid PRIMARY KEY
    , ProcessInstanceID uuid NOT NULL
    , EmID uuid
    , EmName varchar(100)
    , DeptName varchar(200)
    , PositionName varchar(200)
    , TryBeginDate varchar(50)
    , RegularDate varchar(50)
    , SynPaDate varchar(50)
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

CREATE TABLE RC_RecruitPlan (
    ID uuid PRIMARY KEY
    , Name varchar(200) NOT NULL DEFAULT ''
    , Status int NOT NULL DEFAULT 0
    , BeginDate timestamp
    , EndDate timestamp
    , Budget numeric(18, 2)
    , ApproveDate timestamp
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

-- 应聘人（Status：1可以录用 2不录用 3转岗）、面试（一次面试流程；ConfirmStatus 6面试中；Result 1可录用 2不录用 3转岗）
-- 和各面试人的评分
CREATE TABLE RC_Applicant (
    ID uuid PRIMARY KEY
    , Name varchar(100) NOT NULL DEFAULT ''
    , Status int NOT NULL DEFAULT 0
);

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
