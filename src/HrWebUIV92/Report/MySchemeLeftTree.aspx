<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.MySchemeLeftTree" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的报表</title>
    <script type="text/javascript">
        var currentUserId = '<%= currentuserid %>', emid = '<%= emid %>', selectedId = '<%= pramSelectedID %>', paClsTypeID = '<%= paClsTypeID %>';
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <kdg:KDTreeView ID="favoriteTreeView" runat="server" ExpandLevel="2" />
        <kdg:KDTreeView ID="treeview" runat="server" ExpandLevel="2" />
    </form>
</body>
</html>
