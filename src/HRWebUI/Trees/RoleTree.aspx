<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Trees.RoleTree" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>角色</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
