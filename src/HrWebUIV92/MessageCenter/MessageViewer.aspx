<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.MessageViewer" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查看消息</title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Literal ID="lttitle" runat="server" /></h3>
        <table>
            <tr><td>发件人</td><td><asp:Literal ID="ltsender" runat="server" /></td></tr>
            <tr><td>发送时间</td><td><asp:Literal ID="ltSentOn" runat="server" /></td></tr>
            <tr><td>收件人</td><td><asp:Literal ID="ltrecipient" runat="server" /></td></tr>
            <tr><td>主题</td><td><asp:Literal ID="ltSubject" runat="server" /></td></tr>
        </table>
        <div class="messagebody"><asp:Literal ID="ltBody" runat="server" /></div>
    </form>
</body>
</html>
