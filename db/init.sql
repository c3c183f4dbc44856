-- What a fresh installation needs to log in: the account-set list and the administrator
-- (account administrator, empty password).
INSERT INTO HR_Account (ID, Number, Name, DbName) VALUES (1, '001', '人力资源账套', current_database());

INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'DBVersion', '9.2'), ('HR', 'DBHasBeenUsed', '1');

INSERT INTO HRMS_Users (ID, Account, Name, Password, UserType, K3UserID)
VALUES ('00000000-0000-0000-0000-000000000001', 'administrator', '系统管理员', '9a6776fdf654172ad59fb0d275f0cc3c47b5145e3dfba7f01db7638e811a3646', 1, 16394);
