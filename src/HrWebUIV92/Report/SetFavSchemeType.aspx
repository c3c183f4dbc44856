<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SetFavSchemeType" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>设定个人收藏夹类别</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">var pageReturnValue = false, schemeID = '<%= schemeID %>', ownerId = '<%= ownerId %>';</script>
</head>
<body>
    <form id="form1" runat="server">
        方案：<asp:TextBox ID="txtName" runat="server" ReadOnly="true" />
        类别：<asp:TextBox ID="txtCategoryID" runat="server" />
        <a href="#" onclick="pickItem('SchemeFavTypeTrees.aspx?action=set&ownerid=' + encodeURIComponent(ownerId), 'hdCategoryID', 'txtCategoryID'); return false;">选择</a>
        <input type="hidden" id="hdCategoryID" runat="server" />
        <input type="hidden" id="hdRefresh" runat="server" />
        <asp:Label ID="lblStatus" runat="server" />
        <kd:KDErpButton ID="imgBtnOk" runat="server" />
        <kd:KDErpButton ID="imgBtn2" runat="server" OnClientClick="window.close();return false;" />
        <script type="text/javascript"><asp:Literal ID="ltScript" runat="server" /> window.returnValue = pageReturnValue; if (pageReturnValue && window.opener && window.opener.f7Picked) window.opener.f7Picked(pageReturnValue);</script>
    </form>
</body>
</html>
