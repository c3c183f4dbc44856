<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.ProcessInstanceSearchForm" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查询流程实例</title>
<script type="text/javascript">
function f_search() {
    var query = [];
    var names = ['ProcessId', 'StartActorId', 'CheckActorId'];
    for (var i = 0; i < names.length; i++) {
        var value = document.getElementById(names[i]).value.replace(/^\s+|\s+$/g, '');
        if (value != '') query.push(names[i] + '=' + encodeURIComponent(value));
    }
    document.getElementById('frmList').src = 'ProcessInstanceSearchList.aspx?' + query.join('&');
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="RangesCode" value="<%= RangesCode %>" />
        流程 <input type="text" id="ProcessId" />
        发起人 <input type="text" id="StartActorId" />
        审批人 <input type="text" id="CheckActorId" />
        <input type="button" value="查询" onclick="f_search()" />
    </form>
    <iframe id="frmList" name="frmList" style="width:100%;height:520px" frameborder="0"></iframe>
</body>
</html>
