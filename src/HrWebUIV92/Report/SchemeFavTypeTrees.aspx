<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemeFavTypeTrees" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>个人收藏夹类别</title>
    <script type="text/javascript" src="../Trees/TreePicker.js"></script>
    <script type="text/javascript">var ownerId = '<%= ownerId %>', userId = '<%= userid %>';</script>
</head>
<body>
    <form id="form1" runat="server">
        <kdg:KDTreeView ID="kdTreeView" runat="server" />
        <kd:KDErpButton ID="imgBtn1" runat="server" OnClientClick="return treePick('kdTreeView');" />
        <kd:KDErpButton ID="imgBtn2" runat="server" OnClientClick="return treeCancel();" />
    </form>
</body>
</html>
