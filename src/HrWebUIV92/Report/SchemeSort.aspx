<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemeSort" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>方案排序</title>
    <script type="text/javascript">
        var rtnValue = false, parentId = '<%= parentId %>';
        function f_rowOnClick(id) { document.getElementById('hdSelectedRowID').value = id; }
        function onTextChange(id) { }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <asp:Table ID="empTable" runat="server" />
        <input type="hidden" id="sortValue" runat="server" />
        <input type="hidden" id="hdSelectedRowID" runat="server" />
        <asp:LinkButton ID="lbsave" runat="server">保存</asp:LinkButton>
        <script type="text/javascript"><asp:Literal ID="ltScript" runat="server" /></script>
    </form>
</body>
</html>
