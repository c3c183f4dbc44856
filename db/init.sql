-- What a fresh installation needs: the account-set list and the administrator (account administrator,
-- empty password) to log in, and the catalogue rows the program names by ID.
INSERT INTO HR_Account (ID, Number, Name, DbName) VALUES (1, '001', '人力资源账套', current_database());

INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'DBVersion', '9.2'), ('HR', 'DBHasBeenUsed', '1');

INSERT INTO HRMS_Users (ID, Account, Name, Password, UserType, K3UserID)
VALUES ('00000000-0000-0000-0000-000000000001', 'administrator', '系统管理员', '9a6776fdf654172ad59fb0d275f0cc3c47b5145e3dfba7f01db7638e811a3646', 1, 16394);

-- 组织单元名称字段（我的HR的组织查询MyHR/MyHRSearchList.aspx按它的ID查组织单元名称）
INSERT INTO HRMS_Tables (ID, Name, sys_table_name) VALUES ('6b0f3d52-8a41-4c57-9e2d-1f7c0a9b4e63', '组织单元', 'ORG_Unit');
INSERT INTO HRMS_Fields (ID, TableID, Name, sys_field_name_, DataType)
VALUES ('cba47b2b-cac6-45d3-bd10-eb5bc7850b3c', '6b0f3d52-8a41-4c57-9e2d-1f7c0a9b4e63', '组织单元名称', 'Name', 'nvarchar');

-- 职员档案按ID引用的信息表（基本信息、附加信息、合同：Report/EmployeeBaseInfo.aspx、Report/HRpactTermRemind.aspx）及其字段
INSERT INTO HRMS_Tables (ID, Name, sys_table_name, Category) VALUES
    ('F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F', '基本信息', 'HM_Employees', 'Human.Employee'),
    ('66BB2DD9-05EA-4E0D-9592-11FC78D99F77', '附加信息', 'HM_EmployeesAddInfo', 'Human.Employee'),
    ('95526CA7-4FDB-4584-9138-BC7715938274', '合同', 'HM_EM_Contracts', 'Human.Employee');

INSERT INTO HRMS_Fields (ID, TableID, Name, sys_field_name_, DataType, Category, Sequence_) VALUES
    (gen_random_uuid(), 'F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F', '员工', 'EM_ID', 'uniqueidentifier', '', 1),
    (gen_random_uuid(), 'F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F', '姓名', 'Name', 'nvarchar', '', 2),
    (gen_random_uuid(), 'F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F', '性别', 'Sex', 'int', '', 3),
    (gen_random_uuid(), 'F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F', '出生日期', 'Birthday', 'datetime', '', 4),
    (gen_random_uuid(), '66BB2DD9-05EA-4E0D-9592-11FC78D99F77', '员工', 'EM_ID', 'uniqueidentifier', '', 1),
    (gen_random_uuid(), '95526CA7-4FDB-4584-9138-BC7715938274', '员工', 'EM_ID', 'uniqueidentifier', '', 1),
    (gen_random_uuid(), '95526CA7-4FDB-4584-9138-BC7715938274', '签订日期', 'SignatureDate', 'datetime', '个人信息查看字段', 2),
    (gen_random_uuid(), '95526CA7-4FDB-4584-9138-BC7715938274', '到期日期', 'EndDate', 'datetime', '个人信息查看字段', 3);

-- 程序按ID检查的功能权限：我的工作台（NavMenuSubSys、Default），各审批记录页（WorkflowExcute下的BizMainInfoList、
-- RecruitMainInfo、TrainMainInfoList、CustomBizInfoList）
INSERT INTO HRMS_Rights (ID, TreeLevel, Name) VALUES
    ('2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38', 1, '我的工作台'),
    ('60036620-0F1B-4090-8112-47940DF3052D', 1, '人事业务审批记录'),
    ('03cdd5bc-cc98-4eef-a5c6-6ebff567fb39', 1, '招聘审批记录'),
    ('2DA8B8B1-B8C4-40C6-83FB-051441C5992D', 1, '培训审批记录'),
    ('02149009-7546-4DC5-873B-CFA9E2AADF5B', 1, '自定义业务审批记录');
