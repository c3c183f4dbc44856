<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Trees.PublicBaseItemTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>预警项目</title></head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="kdtreeview" runat="server" />
    </form>
</body>
</html>
