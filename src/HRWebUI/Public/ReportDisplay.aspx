<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.ReportDisplay" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>报表</title></head>
<body style="margin:0">
    <form id="form1" runat="server">
        <iframe id="frmReport" name="frmReport" src="<%= Server.HtmlEncode(ReportUrl) %>" style="width:100%;height:100%;border:0"></iframe>
    </form>
</body>
</html>
