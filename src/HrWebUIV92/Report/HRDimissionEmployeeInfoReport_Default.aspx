<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.HRDimissionEmployeeInfoReport_Default" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>离职职员基本情况统计表</title>
    <script type="text/javascript">function f_close() { window.close(); }</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <%-- 条件页提交后（报表的方案在会话中）或由其它页面直接打开（Type不为EmpDimissionInfoRpt）时显示报表，否则先到条件页 --%>
        <% if (string.IsNullOrEmpty(Request["Type"]) && Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSessionFactory.Instance.GetSchemaSession("EmpDimissionInfoRpt") == null) { %>
        <script type="text/javascript">location.replace('../Public/ReportFilter.aspx?IsReport=true&Type=EmpDimissionInfoRpt&path=../Report/HRDimissionEmployeeInfoReport_Default.aspx');</script>
        <% } else { %>
        <iframe id="frmReport" name="frmReport" width="100%" height="600" frameborder="0"
            src="HRDimissionEmployeeInfoReport.aspx?Type=<%= Server.UrlEncode(Request["Type"] ?? "EmpDimissionInfoRpt") %>&UnitCode=<%= Server.UrlEncode(Request["UnitCode"] ?? "") %>&DateFrom=<%= Server.UrlEncode(Request["DateFrom"] ?? "") %>&DateTo=<%= Server.UrlEncode(Request["DateTo"] ?? "") %>"></iframe>
        <% } %>
    </form>
</body>
</html>
