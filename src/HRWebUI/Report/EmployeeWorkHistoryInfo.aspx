<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.EmployeeWorkHistoryInfo" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>员工工作经历信息</title></head>
<body>
    <form id="form1" runat="server">
        <iframe id="frmWorkHistory" src="EmpPositionHistoryInfo.aspx?EmployeeID=<%= Server.UrlEncode(Employee) %>" width="100%" height="400" frameborder="0"></iframe>
    </form>
</body>
</html>
