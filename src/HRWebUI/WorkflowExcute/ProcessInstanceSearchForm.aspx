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
// 职员F7（数据范围为RangesCode的组织单元）：把选定职员的ID与姓名填到idId、nameId
function f_pickEmployee(idId, nameId) {
    var url = '../Public/F7Select.aspx?SelectType=employee&AllowMultiSelect=false&CustomRootItemData='
        + encodeURIComponent(document.getElementById('RangesCode').value);
    var fill = function (picked) {
        if (picked && picked.length > 0) {
            document.getElementById(idId).value = picked[0].id;
            document.getElementById(nameId).value = picked[0].text;
        }
    };
    if (window.showModalDialog) { fill(window.showModalDialog(url)); } else { window.f7Picked = fill; window.open(url, "f7"); }
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="RangesCode" value="<%= RangesCode %>" />
        流程 <input type="text" id="ProcessId" />
        发起人 <input type="text" id="StartActorName" readonly="readonly" /><input type="hidden" id="StartActorId" />
        <a href="#" onclick="f_pickEmployee('StartActorId', 'StartActorName'); return false;">选择</a>
        审批人 <input type="text" id="CheckActorName" readonly="readonly" /><input type="hidden" id="CheckActorId" />
        <a href="#" onclick="f_pickEmployee('CheckActorId', 'CheckActorName'); return false;">选择</a>
        <input type="button" value="查询" onclick="f_search()" />
    </form>
    <iframe id="frmList" name="frmList" style="width:100%;height:520px" frameborder="0"></iframe>
</body>
</html>
