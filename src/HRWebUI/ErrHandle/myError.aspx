<%@ Page Language="C#" Inherits="HRWebUI.ErrHandle.myError" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>错误</title></head>
<body>
    <p>系统出现错误，请与系统管理员联系。</p>
</body>
</html>
