<%@ Page Language="C#" Inherits="HRWebUI.ErrHandle.DropUserErr" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>错误</title></head>
<body>
    <p>不能删除该用户。</p>
</body>
</html>
