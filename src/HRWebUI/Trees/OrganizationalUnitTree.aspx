<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Trees.OrganizationalUnitTree" %>
<%@ Register TagPrefix="ie" Namespace="Microsoft.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>组织范围</title>
    <script type="text/javascript" src="TreePicker.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <ie:TreeView ID="TreeView" runat="server" />
        <kde:KDErpButton ID="imgBtn1" runat="server" OnClientClick="return treePick('TreeView');" />
        <kde:KDErpButton ID="imgBtn2" runat="server" OnClientClick="return treeCancel();" />
    </form>
</body>
</html>
