<%@ Page Language="C#" Inherits="HrWebUIV92.Public.FrameToolbar" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>toolbar</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyFrame1" runat="server" />
        <input type="hidden" id="treeviewname" value="<%= TreeviewName %>" />
    </form>
</body>
</html>
