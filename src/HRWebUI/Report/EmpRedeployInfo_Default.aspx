<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.EmpRedeployInfo_Default" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职员异动情况分析表</title>
    <script type="text/javascript">function f_close() { window.close(); }</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <%-- 条件页提交后（报表的方案在会话中）显示报表，否则先到条件页 --%>
        <% if (Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSessionFactory.Instance.GetSchemaSession("EmpRedeployInfo") == null) { %>
        <script type="text/javascript">location.replace('../Public/ReportFilter.aspx?IsReport=true&Type=EmpRedeployInfo&path=../Report/EmpRedeployInfo_Default.aspx');</script>
        <% } else { %>
        <iframe id="frmReport" name="frmReport" width="100%" height="600" frameborder="0" src="EmpRedeployInfoByProc.aspx?Type=EmpRedeployInfo"></iframe>
        <% } %>
    </form>
</body>
</html>
