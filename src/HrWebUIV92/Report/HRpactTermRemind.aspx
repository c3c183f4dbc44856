<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpPactInfo" %>
<%@ Register TagPrefix="hr" Namespace="Kingdee.ERP.HRMS.WebControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>合同到期提示</title></head>
<body>
    <form id="form1" runat="server">
        <p>员工：<%= HttpUtility.HtmlEncode(m_empName) %>　职位：<%= HttpUtility.HtmlEncode(m_empPosition) %></p>
        <hr:EmployeeSingletonInfoViewerControl ID="singletonview" runat="server" TableID="95526CA7-4FDB-4584-9138-BC7715938274" />
    </form>
</body>
</html>
