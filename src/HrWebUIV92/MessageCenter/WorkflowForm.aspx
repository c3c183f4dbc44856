<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.WorkflowForm" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>工作流表单</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <input type="hidden" id="StatusCode" value="<%= StatusCode %>" />
        <input type="hidden" id="TaskStatus" value="<%= TaskStatus %>" />
        <input type="hidden" id="argString" value="<%= argString %>" />
        <div id="divMessage"></div>
        <iframe id="frmForm" name="frmForm" style="width:100%;height:600px" frameborder="0"></iframe>
    </form>
    <script type="text/javascript">
    function f_ShowErrorMessage(text) { document.getElementById('divMessage').innerHTML = text; }
    (function () {
        var status = document.getElementById('StatusCode').value;
        var args = document.getElementById('argString').value;
        var starting = status == 'Create' || status == 'Restart' || status == 'Restart_Create';
        if (status != '') {
            document.getElementById('frmForm').src = (starting ? '../WorkflowExcute/ServiceProcessStart.aspx?' : '../WorkflowExcute/ProcessInstanceViewer.aspx?') + args + '&StatusCode=' + status;
        }
    })();
    <%= message %>
    </script>
</body>
</html>
