<%@ Page Language="C#" Inherits="HRWebUI.ErrHandle.QueryError" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查询错误</title></head>
<body>
    <p>查询条件有误，无法查询，请修改查询条件后重试。</p>
</body>
</html>
