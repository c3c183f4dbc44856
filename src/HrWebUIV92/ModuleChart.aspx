<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.ModuleChart" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>系统流程图</title>
    <script type="text/javascript">
        function ModuleChartAction(id, arg) { window.location.href = 'ModuleChart.aspx?ModuleID=' + id + '&type=MODULE'; }
        function SubChartAction(id, arg) { window.location.href = 'ModuleChart.aspx?ModuleID=' + id + '&type=SUBCHART'; }
        function MouseOver() { document.body.style.cursor = 'pointer'; }
        function MouseOut() { document.body.style.cursor = 'default'; }
        <asp:Literal ID="ltscript" runat="server" />
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="mbChartName" runat="server" />
        <% if (ImageUrl != "") { %><img id="chartImage" src="<%= ImageUrl %>" usemap="#chartMap" border="0" alt="" /><% } %>
        <asp:Literal ID="ltImageMap" runat="server" />
    </form>
</body>
</html>
