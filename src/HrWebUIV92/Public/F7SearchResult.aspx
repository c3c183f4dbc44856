<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.F7SearchResult" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>F7</title>
    <script type="text/javascript" src="F7.js"></script>
</head>
<body onload="f7InitGrid('dgItemList')">
    <form id="form1" runat="server">
        <kd:KDGrid ID="dgItemList" runat="server" />
        <asp:Literal ID="ltgotopage" runat="server" />
        <input type="hidden" id="hdSchemeID" runat="server" />
        <input type="hidden" id="hdSelectedIDs" runat="server" />
        <kde:KDErpButton ID="imgsure" runat="server" OnClientClick="return f7PickSelected('dgItemList');" />
        <kde:KDErpButton ID="cancel" runat="server" OnClientClick="return f7CancelPick();" />
    </form>
</body>
</html>
