<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.ReportFilter" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>条件查询</title>
    <script type="text/javascript">
        var isReport = <%= isReport ? "true" : "false" %>, isPopWindow = <%= IsPopWindow ? "true" : "false" %>, isAllowAssign = <%= isallowassign ? "true" : "false" %>;
        var displayType = '<%= DisplayType %>', rangeCode = '<%= RangeCode %>', reportUrl = '<%= ReportUrl %>', onlyDefault = '<%= OnlyDefault %>';
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div id="schemes"><asp:Literal ID="ltScheme" runat="server" /></div>
        <asp:LinkButton ID="lbSchemeSelected" runat="server">选择方案</asp:LinkButton>
        <asp:LinkButton ID="lbSchemeNew" runat="server">新建</asp:LinkButton>
        <asp:LinkButton ID="lbSaveScheme" runat="server">保存</asp:LinkButton>
        <asp:LinkButton ID="lbSaveAs" runat="server">另存为</asp:LinkButton>
        <asp:LinkButton ID="lbChangeName" runat="server">改名</asp:LinkButton>
        <asp:LinkButton ID="lbSchemeDeleted" runat="server">删除</asp:LinkButton>
        <asp:LinkButton ID="lbSetDefault" runat="server">设为缺省</asp:LinkButton>
        <asp:LinkButton ID="lbselectTable" runat="server" />
        <asp:LinkButton ID="lbtoexcel" runat="server" />
        <asp:CheckBox ID="chkStraight" runat="server" />
        <div id="tabCondition"><asp:Literal ID="ltBuildCon" runat="server" /><asp:Literal ID="ltCondition" runat="server" /></div>
        <div id="tabSort"><asp:Literal ID="ltSort" runat="server" /></div>
        <div id="tabProject"><asp:Literal ID="ltProject" runat="server" /></div>
        <iframe id="frmHighLevel" name="frmHighLevel" src="<%= HighPath %>"></iframe>
        <iframe id="frmStatistic" name="frmStatistic" src="<%= StatisticPath %>"></iframe>
        <input type="hidden" id="hdSchemeID" runat="server" />
        <input type="hidden" id="hdQueryName" runat="server" />
        <input type="hidden" id="schemename" runat="server" />
        <input type="hidden" id="constr" runat="server" />
        <input type="hidden" id="sqlstr" runat="server" />
        <input type="hidden" id="hdSelect" runat="server" />
        <input type="hidden" id="hdWhere" runat="server" />
        <input type="hidden" id="hdSort" runat="server" />
        <input type="hidden" id="hdAdvance" runat="server" />
        <input type="hidden" id="hdStatMode" runat="server" />
        <input type="hidden" id="tabIndex" runat="server" />
        <asp:LinkButton ID="lbsubmit" runat="server" />
        <kd:KDErpButton ID="btnPrev" runat="server" OnClientClick="history.back();return false;" />
        <kd:KDErpButton ID="btnSure" runat="server" OnClientClick="__doPostBack('lbsubmit', '');return false;" />
        <kd:KDErpButton ID="btn_reinstall_1" runat="server" OnClientClick="document.forms[0].reset();return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
