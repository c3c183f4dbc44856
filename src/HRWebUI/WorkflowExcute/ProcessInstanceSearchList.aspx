<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.ProcessInstanceSearchList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>流程实例</title>
<script type="text/javascript">
function f_checked() {
    var ids = [];
    var boxes = document.getElementsByName('chkItem');
    for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) ids.push(boxes[i].value); }
    return ids;
}
function f_view() { var ids = f_checked(); if (ids.length > 0) window.open('ProcessInstanceViewer.aspx?ProcessInstanceId=' + ids[0]); }
function f_delete() { var ids = f_checked(); if (ids.length > 0) window.open('DeleteProcessInstance.aspx?DeleteItemsID=' + ids.join(',')); }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" value="查看" onclick="f_view()" />
        <input type="button" value="删除" onclick="f_delete()" />
        <kd:KDGrid ID="dgItemList" runat="server" AllowPaging="true" PageSize="20">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value='<%# Eval("ID") %>' /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="ProcessName" />
                <asp:BoundColumn DataField="InitiatorName" />
                <asp:BoundColumn DataField="State" />
                <asp:BoundColumn DataField="CreationTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
