<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.WebReportXmlUpgrade" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>生成数据字典</title>
    <script type="text/javascript">var upgradeStatus = '<%= Status %>';</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbShowText" runat="server">按表目录和字段目录生成自定义报表的数据字典。</asp:Label>
        <asp:Label ID="lbMsg" runat="server" />
        <kd:KDErpButton ID="imgBtnSure" runat="server" OnClientClick="__doPostBack('lbSure', ''); return false;" />
        <kd:KDErpButton ID="imgBtnCancel" runat="server" OnClientClick="window.close(); return false;" />
        <asp:LinkButton ID="lbSure" runat="server" />
    </form>
</body>
</html>
