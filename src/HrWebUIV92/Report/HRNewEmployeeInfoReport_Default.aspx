<%@ Page Language="C#" AutoEventWireup="false" Inherits="Kingdee.HR.Base.KDBasePage" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%-- 新入职职员基本情况统计表：条件页（Public/ReportFilter.aspx?Type=EmpNewInfoRpt）提交后显示的报表页 --%>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>新入职职员基本情况统计表</title>
    <script type="text/javascript">function f_close() { window.close(); }</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" text="新入职职员基本情况统计表" />
        <% if (string.IsNullOrEmpty(Request["Type"]) && Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSessionFactory.Instance.GetSchemaSession("EmpNewInfoRpt") == null) { %>
        <script type="text/javascript">location.replace('../Public/ReportFilter.aspx?IsReport=true&Type=EmpNewInfoRpt&path=../Report/HRNewEmployeeInfoReport_Default.aspx');</script>
        <% } else { %>
        <iframe id="frmReport" name="frmReport" width="100%" height="600" frameborder="0"
            src="HRNewEmployeeInfoReport.aspx?Type=<%= Server.UrlEncode(Request["Type"] ?? "EmpNewInfoRpt") %>&UnitCode=<%= Server.UrlEncode(Request["UnitCode"] ?? "") %>&DateFrom=<%= Server.UrlEncode(Request["DateFrom"] ?? "") %>&DateTo=<%= Server.UrlEncode(Request["DateTo"] ?? "") %>"></iframe>
        <% } %>
    </form>
</body>
</html>
