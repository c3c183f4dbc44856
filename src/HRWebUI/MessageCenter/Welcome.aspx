<%@ Page Language="C#" Inherits="HRWebUI.Welcome" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>欢迎</title></head>
<body>
    <p>欢迎使用人力资源系统。</p>
</body>
</html>
