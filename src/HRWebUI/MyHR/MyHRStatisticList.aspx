<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyHRStatisticList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>HR统计指标</title>
<script type="text/javascript">
    // 统计指标的明细报表（组织单元或指标的统计期间）：本程序中没有该报表
    function f_OpenReport(targetId, unitId, vType, startTime, endTime, code) {
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <table id="tblStatistic" border="1" cellspacing="0"><%= _myInfoHTML %></table>
        <input type="hidden" id="hdFilter" runat="server" />
        <asp:LinkButton ID="lbQuery" runat="server" />
        <a href="MyHRISetting.aspx">设置</a>
        <kd:KDErpButton ID="imgBtn1" runat="server" /> <kd:KDErpButton ID="imgBtn2" runat="server" />
    </form>
</body>
</html>
