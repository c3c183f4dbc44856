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
-- （姓名字段：我的HR的职员查询MyHR/MyHRSearchList.aspx按它的ID查职员姓名）
INSERT INTO HRMS_Tables (ID, Name, sys_table_name, Category) VALUES
    ('F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F', '基本信息', 'HM_Employees', 'Human.Employee'),
    ('66BB2DD9-05EA-4E0D-9592-11FC78D99F77', '附加信息', 'HM_EmployeesAddInfo', 'Human.Employee'),
    ('95526CA7-4FDB-4584-9138-BC7715938274', '合同', 'HM_EM_Contracts', 'Human.Employee');

INSERT INTO HRMS_Fields (ID, TableID, Name, sys_field_name_, DataType, Category, Sequence_) VALUES
    (gen_random_uuid(), 'F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F', '员工', 'EM_ID', 'uniqueidentifier', '', 1),
    ('CB25FACB-5849-47AB-8142-CDD91F1FA3A3', 'F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F', '姓名', 'Name', 'nvarchar', '', 2),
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

-- 报表列表（Report/WebReport_Main.aspx）按报表类型检查的功能权限，及职员管理下的内置报表权限（IsReport 1）
INSERT INTO HRMS_Rights (ID, TreeLevel, Name) VALUES
    ('8E786925-EC61-46ED-A4E4-532394E9C558', 1, '职员管理'),
    ('3d183818-b506-4b70-b468-344b07e0a730', 1, '绩效管理'),
    ('ef919f24-ba62-4c8b-a0d6-1bc4c6c26216', 1, '招聘管理'),
    ('87caf59a-4cf7-4408-8bc4-18c593cb077a', 1, '培训发展'),
    ('be3f31b5-abbd-40a2-976a-cacc15c200db', 1, '考勤管理'),
    ('7ff5bcee-b973-4be0-972c-967953c2c11d', 1, '社保福利'),
    ('6353972C-486F-4500-A608-6B2AE94E271F', 1, '薪酬设计'),
    ('fd49716a-a249-4a41-b07e-dc99cb544fdd', 1, '薪资发放'),
    ('0ee0f30d-3e47-48a2-b299-0549108f3955', 1, '薪资计算'),
    ('f24fd5db-e5e2-43b3-b263-cfa5f802918a', 1, '素质模型'),
    ('9ce07db4-f2ef-4210-889b-38a1d58ead7a', 1, '后备人才');

INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name, IsReport) VALUES
    ('9CC68CEC-194B-4D4E-ABF7-85AF00AE1D7F', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '职员增补计划报表', 1),
    ('6C09601F-D3F9-4511-91C9-4B790F9BC9BE', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '人事统计', 1),
    ('308A3E97-3A19-477E-B5FA-5C0565AEB49C', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '每月增减明细统计', 1),
    ('40B0A7A9-15F4-44F2-9E1D-4C2B34FC9E91', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '当前各部门人员数列表', 1),
    ('E4808C18-CF8E-463A-B81D-8D546C8FA4ED', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '人员分布统计', 1),
    ('ED7ED9CA-C831-40DC-AA11-491EA14F91C4', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '职位设置汇总表（按部门）', 1),
    ('48A60F4A-0653-47FC-BBD3-E4CE9A978ED9', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '职位设置汇总表（按职位）', 1),
    ('9EEC379B-C320-438B-8F5F-DD7D979144CF', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '员工基本信息', 1),
    ('A221C8D0-C03F-441B-B206-F6CD2265AB70', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '新员工登记表', 1),
    ('48758685-011A-4E18-A813-46EDB5D75DFF', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '离职员工登记表', 1),
    ('C6227DBB-BDF4-4864-8236-E551DE40470C', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '人员状态调整表', 1),
    ('ECCAF6C2-4E45-4E7E-BF38-8FA565D04476', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '人员异动登记表', 1),
    ('E81160C4-CFF7-403B-A647-885A6116ABFC', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '人员异动月统计表', 1),
    ('49B8A403-6B54-4F7E-B64D-7387FD88C96E', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '职员明细表', 1),
    ('38101A2E-ECCB-45F9-80CC-8F746CE09CF7', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '自定义职员明细表', 1),
    ('27870A71-F575-43CE-A9A7-800723BC78F1', '8E786925-EC61-46ED-A4E4-532394E9C558', 2, '人员合同明细表', 1);
