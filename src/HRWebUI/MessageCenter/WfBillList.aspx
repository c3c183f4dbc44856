<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.WfBillList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>未提交流程</title>
<script type="text/javascript">
function f_delete() {
    var ids = [];
    var boxes = document.getElementsByName('chkItem');
    for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) ids.push("'" + boxes[i].value + "'"); }
    if (ids.length == 0 || !confirm('删除选中的未提交流程？')) return;
    var xhr = new XMLHttpRequest();
    xhr.open('POST', window.location.pathname + window.location.search + '&method=delete', false);
    xhr.send('<root>' + ids.join(',') + '</root>');
    if (xhr.responseText == 'true') window.location.reload(); else alert('删除失败');
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" value="删除" onclick="f_delete()" />
        <kd:KDGrid ID="dgItemList" runat="server" AllowPaging="true">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value='<%# Eval("ID") %>' /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="InitiatorEmpName" />
                <asp:BoundColumn DataField="CreationTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:BoundColumn DataField="ProcessEmpName" />
                <asp:BoundColumn DataField="ServiceName" />
                <asp:BoundColumn DataField="ProcessName" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
