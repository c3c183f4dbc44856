<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.QuickTreeTest" %>
<%@ Register TagPrefix="ie" Namespace="Microsoft.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>快速树测试</title></head>
<body>
    <form id="form1" runat="server">
        <asp:DropDownList ID="drdFrameworkList" runat="server" />
        <ie:TreeView ID="treeview" runat="server" />
    </form>
</body>
</html>
