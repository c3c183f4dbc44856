<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Trees.ContractCategoryTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>合同类别</title>
    <script type="text/javascript" src="TreePicker.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="KDTreeView1" runat="server" />
        <kde:KDErpButton ID="btnOK" runat="server" OnClientClick="return treePick('KDTreeView1');" />
        <kde:KDErpButton ID="btnCancel" runat="server" OnClientClick="return treeCancel();" />
    </form>
</body>
</html>
