<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.TreeView" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>树测试</title></head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="TreeView1" runat="server" />
        <asp:TextBox ID="txtSelectedNode" runat="server" />
        <asp:TextBox ID="txtMultiSelectedNodes" runat="server" />
        <input type="text" id="bb" runat="server" />
    </form>
</body>
</html>
