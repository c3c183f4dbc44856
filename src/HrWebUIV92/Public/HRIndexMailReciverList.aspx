<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.HRIndexMailReciverList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>选择接收人</title>
<script type="text/javascript">
    // 选定的职员（行上的属性）交给打开本页的邮件方案页
    function f_ok() {
        var boxes = document.getElementsByName("sel"), list = [];
        for (var i = 0; i < boxes.length; i++) {
            if (boxes[i].checked) {
                var tr = boxes[i].parentNode.parentNode;
                list.push({ employeeid: tr.getAttribute("employeeid"), employeename: tr.getAttribute("employeename"), unitname: tr.getAttribute("unitname"),
                    positionname: tr.getAttribute("positionname"), sex: tr.getAttribute("sex"), sexname: tr.cells[4].textContent });
            }
        }
        if (window.opener && opener.f_recipientsPicked) { opener.f_recipientsPicked(list); }
        window.close();
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="emid" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="sel" value="<%# Eval("employeeid") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="employeename" />
                <asp:BoundColumn DataField="positionname" />
                <asp:BoundColumn DataField="unitname" />
                <asp:TemplateColumn><ItemTemplate><%# GetSexName(Eval("sex")) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kd:KDGrid>
        <kde:KDErpButton ID="btnOK" runat="server" OnClientClick="f_ok(); return false;" />
        <kde:KDErpButton ID="imgCancel" runat="server" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
