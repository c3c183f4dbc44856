<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.MsgSend" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>发送消息</title>
<script type="text/javascript">
    // 选择收件人：职员F7返回选定的职员（id为职员ID，text为姓名），收件人写为“职员ID#`姓名;”
    function f_pickUser() {
        var url = "../Public/F7Select.aspx?SelectType=employee&AllowMultiSelect=true&CustomRootItemData=" + encodeURIComponent("<%= HttpUtility.JavaScriptStringEncode(_rangCodes) %>");
        var fill = function (picked) {
            if (!picked) { return; }
            var users = "", names = [];
            for (var i = 0; i < picked.length; i++) { users += picked[i].id + "#`" + picked[i].text + ";"; names.push(picked[i].text); }
            document.getElementById("hdInnerUserString").value = users;
            document.getElementById("txtInnerUser").value = names.join(";");
        };
        if (window.showModalDialog) { fill(window.showModalDialog(url)); } else { window.f7Picked = fill; window.open(url, "f7"); }
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>收件人</td><td><asp:TextBox ID="txtInnerUser" runat="server" ReadOnly="true" Columns="60" />
                <input type="button" value="选择" onclick="f_pickUser()" />
                <input type="hidden" id="hdInnerUserString" runat="server" /></td></tr>
            <tr><td>主题</td><td><asp:TextBox ID="txtTitle" runat="server" Columns="60" /></td></tr>
            <tr><td>内容</td><td><asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /></td></tr>
        </table>
        <kd:KDErpButton ID="btn_sure_1" runat="server" />
        <kd:KDErpButton ID="btn_cancel_1" runat="server" OnClientClick="window.close(); return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
