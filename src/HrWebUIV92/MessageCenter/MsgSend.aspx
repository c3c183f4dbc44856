<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.MsgSend" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>发送消息</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>收件人</td><td><asp:TextBox ID="txtInnerUser" runat="server" ReadOnly="true" Columns="60" />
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
