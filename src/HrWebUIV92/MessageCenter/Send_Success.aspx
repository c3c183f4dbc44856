<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.Send_Success" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>发送成功</title></head>
<body>
    <form id="form1" runat="server">
        <p>消息已发送。</p>
        <a href="Send.aspx">再发一条</a> <a href="Inbox.aspx">收件箱</a>
    </form>
</body>
</html>
