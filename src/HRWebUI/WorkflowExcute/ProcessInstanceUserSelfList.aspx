<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.ProcessInstanceUserSelfList" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的流程实例</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="CurrentUserId" runat="server" />
        <iframe id="frmInstances" name="frmInstances" style="width:100%;height:560px" frameborder="0"></iframe>
    </form>
    <script type="text/javascript">
    (function () {
        var id = document.getElementById('CurrentUserId').value;
        var m = /[?&](StartActorId|CheckActorId)=/i.exec(window.location.search);
        document.getElementById('frmInstances').src = 'ProcessInstanceSearchList.aspx?' + (m ? m[1] : 'StartActorId') + '=' + id;
    })();
    </script>
</body>
</html>
