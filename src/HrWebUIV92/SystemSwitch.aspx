<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.SystemSwitch" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>系统流程图</title>
    <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <% if (ImagePath != "") { %><img src="<%= ImagePath %>" alt="" /><% } %>
    </form>
</body>
</html>
