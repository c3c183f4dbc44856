<%@ Page Language="C#" Inherits="HrWebUIV92.Public.F7Welcom" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>选择</title></head>
<body>
    <p>欢迎使用选择。请在左边选择要查看的项目。</p>
</body>
</html>
