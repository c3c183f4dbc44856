<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.WebReport_FilterAdv" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>条件过滤</title>
    <script type="text/javascript">
        // 报表的权限机构（编码，逗号分隔；不含部门的一组），报表中公司代码和部门代码字段的名称
        var rangesCode = '<%= HttpUtility.JavaScriptStringEncode(RangesCode) %>', rangesCodeNoDept = '<%= HttpUtility.JavaScriptStringEncode(RangesCodeNoDept) %>';
        var conCompanyCode = '<%= HttpUtility.JavaScriptStringEncode(ConCompanyCode) %>', conDepartmentCode = '<%= HttpUtility.JavaScriptStringEncode(ConDepartmentCode) %>';
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <input type="hidden" id="selectTables" runat="server" />
        <input type="hidden" id="selectFields" runat="server" />
        <input type="hidden" id="hdselectFieldTypes" runat="server" />
        <input type="hidden" id="hdIsCustomSql" runat="server" />
        <input type="hidden" id="reportName" runat="server" />
        <input type="hidden" id="reportID" runat="server" />
        <input type="hidden" id="hdCompanyCode" runat="server" />
        <input type="hidden" id="hdDeptCode" runat="server" />
        <asp:LinkButton ID="lbnInit" runat="server" />
        <div id="divCondition"><asp:Literal ID="ltBuildCon" runat="server" /></div>
        <div id="divSort"><asp:Literal ID="ltBuildSort" runat="server" /></div>
        <input type="radio" id="ckbselectdept" name="rdSelectDept" runat="server" />公司
        <asp:TextBox ID="txtCompany" runat="server" />
        <input type="radio" id="ckbselectdept2" name="rdSelectDept" runat="server" />部门
        <asp:TextBox ID="txtDept" runat="server" />
        <kd:KDErpButton ID="btnSure" runat="server" OnClientClick="window.returnValue = true; window.close(); return false;" />
        <kd:KDErpButton ID="btnReset" runat="server" OnClientClick="document.forms[0].reset(); return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
