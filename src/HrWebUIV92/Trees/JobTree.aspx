<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Trees.JobTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>职务</title>
    <script type="text/javascript" src="TreePicker.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="kdtreeview" runat="server" />
        <kde:KDErpButton ID="imgBtn1" runat="server" OnClientClick="return treePick('kdtreeview');" />
        <kde:KDErpButton ID="imgBtn2" runat="server" OnClientClick="return treeCancel();" />
    </form>
</body>
</html>
