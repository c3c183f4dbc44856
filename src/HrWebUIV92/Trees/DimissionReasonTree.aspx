<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Trees.DimissionReasonTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>离职原因</title>
    <script type="text/javascript" src="TreePicker.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="kdtreeview" runat="server" />
        <input type="button" value="确定" onclick="return treePick('kdtreeview');" />
        <input type="button" value="取消" onclick="return treeCancel();" />
    </form>
</body>
</html>
