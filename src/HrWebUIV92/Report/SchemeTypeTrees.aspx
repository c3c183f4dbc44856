<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemeTypeTrees" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查询方案分配类别</title>
    <script type="text/javascript" src="../Trees/TreePicker.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <kdg:KDTreeView ID="kdTreeView" runat="server" />
        <kd:KDErpButton ID="imgBtn1" runat="server" OnClientClick="return treePick('kdTreeView');" />
        <kd:KDErpButton ID="imgBtn2" runat="server" OnClientClick="return treeCancel();" />
    </form>
</body>
</html>
