<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.PersonFolder" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>个人文件夹</title></head>
<body>
    <form id="form1" runat="server">
        <h3>个人文件夹</h3>
        <asp:LinkButton ID="create" runat="server">新建文件夹</asp:LinkButton>
        <asp:LinkButton ID="delete" runat="server">删除文件夹</asp:LinkButton>
        <asp:LinkButton ID="help" runat="server">帮助</asp:LinkButton>
        <ul>
            <li><a href="Send.aspx">发消息</a></li>
            <li><a href="Inbox.aspx">收件箱</a></li>
            <li><a href="TaskList.aspx">任务</a></li>
        </ul>
    </form>
</body>
</html>
