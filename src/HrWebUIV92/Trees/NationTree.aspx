<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Trees.NationTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>国家/民族</title>
    <script type="text/javascript" src="TreePicker.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="kdtreeview" runat="server" />
        <kde:KDErpButton ID="btnOK" runat="server" OnClientClick="return treePick('kdtreeview');" />
        <kde:KDErpButton ID="btnCancel" runat="server" OnClientClick="return treeCancel();" />
    </form>
</body>
</html>
