<%@ Page Language="C#" Inherits="HrWebUIV92.ErrHandle.TimeOutError" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>操作超时</title></head>
<body>
    <p>操作超时，请<a href="../Login.aspx?timeout=true" target="_top">重新登录</a>。</p>
</body>
</html>
