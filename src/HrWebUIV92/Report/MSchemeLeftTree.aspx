<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.MSchemeLeftTree" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查询方案分配</title></head>
<body>
    <form id="form1" runat="server">
        <kdg:KDTreeView ID="kdtreeview" runat="server" ExpandLevel="2" />
    </form>
</body>
</html>
