-- What a fresh installation needs to log in: the account-set list and the administrator
-- (account administrator, empty password).
INSERT INTO HR_Account (ID, Number, Name, DbName) VALUES (1, '001', '人力资源账套', current_database());

INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'DBVersion', '9.2'), ('HR', 'DBHasBeenUsed', '1');

INSERT INTO HRMS_Users (ID, Account, Name, Password, UserType, K3UserID)
VALUES ('00000000-0000-0000-0000-000000000001', 'administrator', '系统管理员', '9a6776fdf654172ad59fb0d275f0cc3c47b5145e3dfba7f01db7638e811a3646', 1, 16394);

-- 组织单元名称字段（我的HR的组织查询MyHR/MyHRSearchList.aspx按它的ID查组织单元名称）
INSERT INTO HRMS_Tables (ID, Name, sys_table_name) VALUES ('6b0f3d52-8a41-4c57-9e2d-1f7c0a9b4e63', '组织单元', 'ORG_Unit');
INSERT INTO HRMS_Fields (ID, TableID, Name, sys_field_name_, DataType)
VALUES ('cba47b2b-cac6-45d3-bd10-eb5bc7850b3c', '6b0f3d52-8a41-4c57-9e2d-1f7c0a9b4e63', '组织单元名称', 'Name', 'nvarchar');
