<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.MOtherSchemeType" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>维护其它用户的个人收藏夹类别</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">var rangesCode = '<%= RangesCode %>';</script>
</head>
<body>
    <form id="form1" runat="server">
        用户：<asp:TextBox ID="txtUserName" runat="server" />
        <a href="#" onclick="pickItem('../Public/F7Select.aspx?SelectType=employee&CustomRootItemData=' + encodeURIComponent(rangesCode), 'hdUserID', 'txtUserName'); return false;">选择</a>
        <input type="hidden" id="hdUserID" runat="server" />
        <asp:LinkButton ID="lbSure" runat="server" />
        <kd:KDErpButton ID="btnSure" runat="server" OnClientClick="__doPostBack('lbSure', '');return false;" />
        <kd:KDErpButton ID="btnCancel" runat="server" OnClientClick="window.close();return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
