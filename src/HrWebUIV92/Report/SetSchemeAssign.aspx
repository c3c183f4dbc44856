<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SetSchemeAssign" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>设为可分配方案</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">var schemeID = '<%= schemeID %>';</script>
</head>
<body>
    <form id="form1" runat="server">
        方案：<asp:TextBox ID="txtName" runat="server" ReadOnly="true" />
        类别：<asp:TextBox ID="txtCategoryID" runat="server" />
        <a href="#" onclick="pickItem('SchemeTypeTrees.aspx', 'hdCategoryID', 'txtCategoryID'); return false;">选择</a>
        <input type="hidden" id="hdCategoryID" runat="server" />
        <input type="hidden" id="hdRefresh" runat="server" />
        <asp:Label ID="lblStatus" runat="server" />
        <kd:KDErpButton ID="imgBtnOk" runat="server" />
        <kd:KDErpButton ID="imgBtn2" runat="server" OnClientClick="window.close();return false;" />
        <script type="text/javascript"><asp:Literal ID="ltScript" runat="server" /></script>
    </form>
</body>
</html>
