<%@ Page Language="C#" Inherits="HRWebUI.ErrHandle.ErrorLog" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>错误日志</title></head>
<body>
    <p>错误已记入日志。</p>
</body>
</html>
