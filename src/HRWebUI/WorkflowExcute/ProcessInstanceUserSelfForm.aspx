<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.ProcessInstanceUserSelfForm" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的流程</title>
<script type="text/javascript">
function f_search() {
    var id = document.getElementById('CurrentUserId').value;
    var actor = document.getElementById('rdCheck').checked ? 'CheckActorId=' : 'StartActorId=';
    parent.frames['frmList'].location.href = 'ProcessInstanceUserSelfList.aspx?' + actor + id;
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="CurrentUserId" runat="server" />
        <label><input type="radio" name="actor" id="rdStart" checked="checked" />我发起的</label>
        <label><input type="radio" name="actor" id="rdCheck" />我审批的</label>
        <input type="button" value="查询" onclick="f_search()" />
    </form>
</body>
</html>
