<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Trees.BloodTypeTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>血型</title>
    <script type="text/javascript" src="TreePicker.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="KDTreeView1" runat="server" />
        <kde:KDErpButton ID="imgsure" runat="server" OnClientClick="return treePick('KDTreeView1');" />
    </form>
</body>
</html>
