<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.Send" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>发消息</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>收件人</td><td><asp:Repeater ID="rptRecipientsList" runat="server" />
                <a href="RecipientsList.aspx?MessageID=<%= GetMessageID() %>">选择收件人</a></td></tr>
            <tr><td>主题</td><td><asp:TextBox ID="txtSubject" runat="server" Columns="60" /></td></tr>
            <tr><td>内容</td><td><asp:TextBox ID="txtBody" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /></td></tr>
        </table>
        <asp:LinkButton ID="lbSend" runat="server">发送</asp:LinkButton>
        <asp:LinkButton ID="lbSave" runat="server">保存</asp:LinkButton>
        <asp:LinkButton ID="lbRefresh" runat="server">刷新</asp:LinkButton>
    </form>
</body>
</html>
