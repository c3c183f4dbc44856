<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter._Default" %>
<%@ Register TagPrefix="ie" Namespace="Microsoft.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>消息中心</title></head>
<body>
    <form id="form1" runat="server">
        <ie:TreeView ID="treeview" runat="server" />
        <iframe name="frmright" src="PersonFolder.aspx" width="100%" height="400"></iframe>
    </form>
</body>
</html>
