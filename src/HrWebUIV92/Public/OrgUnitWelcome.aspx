<%@ Page Language="C#" Inherits="HrWebUIV92.Public.OrgUnitWelcome" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>组织架构</title></head>
<body>
    <p>欢迎使用组织架构。请在左边选择要查看的项目。</p>
</body>
</html>
