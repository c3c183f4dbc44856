<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.ServiceProcessStart" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>发起流程</title></head>
<body>
    <p>请填写申请单后提交。</p>
</body>
</html>
