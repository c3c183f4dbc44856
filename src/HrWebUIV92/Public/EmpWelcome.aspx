<%@ Page Language="C#" Inherits="HrWebUIV92.Public.EmpWelcome" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职员管理</title></head>
<body>
    <p>欢迎使用职员管理。请在左边选择要查看的项目。</p>
</body>
</html>
