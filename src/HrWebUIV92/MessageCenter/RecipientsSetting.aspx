<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.RecipientsSetting" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>收件人设置</title>
<script type="text/javascript">
    // 把选中的行交给删除确认页
    function f_remove() {
        var ids = [], boxes = document.getElementsByName("chkItem");
        for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) { ids.push(boxes[i].value); } }
        if (ids.length == 0) { alert("请选择要删除的收件人！"); return; }
        var f = document.getElementById("frmRemove");
        f.hdParam.value = ids.join(",");
        f.submit();
    }
    // 添加收件人：职员F7返回选定的职员，其ID（逗号分隔）写到hdEmIDs后回发
    function f_add() {
        var url = "../Public/F7Select.aspx?SelectType=employee&AllowMultiSelect=true&CustomRootItemData=" + encodeURIComponent("<%= HttpUtility.JavaScriptStringEncode(RangesCode) %>");
        var add = function (picked) {
            if (!picked || picked.length == 0) { return; }
            var ids = [];
            for (var i = 0; i < picked.length; i++) { ids.push(picked[i].id); }
            document.getElementById("hdEmIDs").value = ids.join(",");
            __doPostBack("lbnInsertRecipients", "");
        };
        if (window.showModalDialog) { add(window.showModalDialog(url)); } else { window.f7Picked = add; window.open(url, "f7"); }
        return false;
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdSolutionID" runat="server" />
        <input type="hidden" id="hdEmIDs" runat="server" />
        <asp:LinkButton ID="lbnInsertRecipients" runat="server" OnClientClick="return f_add();">添加收件人</asp:LinkButton>
        <a href="javascript:f_remove()">删除收件人</a>
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value="<%# Eval("FID") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="RecipientName" />
                <asp:BoundColumn DataField="PositionName" />
                <asp:BoundColumn DataField="EMail" />
            </Columns>
        </kd:KDGrid>
    </form>
    <form id="frmRemove" method="post" action="RecipientsRemove.aspx" target="_blank">
        <input type="hidden" name="hdParam" />
    </form>
</body>
</html>
