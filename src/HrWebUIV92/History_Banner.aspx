<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.History_Banner" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>banner</title></head>
<body>
    <form id="form1" runat="server">
        <div class="banner">
            <span class="company"><asp:Literal ID="ltcompanyname" runat="server" /></span>
            历史数据：<span class="backupname"><asp:Literal ID="ltbackupname" runat="server" /></span>
            备份日期：<span class="backupdate"><asp:Literal ID="ltbackupdate" runat="server" /></span>
            <a href="DataImport/SwitchToNewDB.aspx?from=historymenu" target="main">返回当前数据</a>
            <a href="Logoff.aspx" target="_top">注销</a>
        </div>
        <input type="hidden" id="hasNewMessage" runat="server" />
    </form>
</body>
</html>
