<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.ProcessInstanceViewer" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查看流程实例</title></head>
<body>
    <iframe id="frmForm" style="width:100%;height:600px" frameborder="0"></iframe>
    <script type="text/javascript">
    (function () {
        var m = /[?&]ProcessInstanceId=([^&]*)/i.exec(window.location.search);
        if (m && !/[?&]StatusCode=/i.test(window.location.search)) {
            document.getElementById('frmForm').src = '../MessageCenter/WorkflowForm.aspx?ProcessInstanceId=' + m[1] + '&Mode=read';
        }
    })();
    </script>
</body>
</html>
