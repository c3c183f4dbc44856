<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.EmpCountByWeightRpt_Default" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>加权人数统计表</title>
    <script type="text/javascript">function f_close() { window.close(); }</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <%-- 条件页提交后（报表的方案在会话中）显示报表，否则先到条件页 --%>
        <% if (Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSessionFactory.Instance.GetSchemaSession(Request["Type"] ?? "EmpCountByWeight") == null) { %>
        <script type="text/javascript">location.replace('../Public/ReportFilter.aspx?IsReport=true&Type=EmpCountByWeight&path=../Report/EmpCountByWeightRpt_Default.aspx&advance=weight');</script>
        <% } else { %>
        <iframe id="frmReport" name="frmReport" width="100%" height="600" frameborder="0"
            src="EmpCountByWeightRpt.aspx?Type=<%= Server.UrlEncode(Request["Type"] ?? "EmpCountByWeight") %>&SchemaId=<%= Server.UrlEncode(Request["SchemaId"] ?? "") %>"></iframe>
        <% } %>
    </form>
</body>
</html>
