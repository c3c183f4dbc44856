<%@ Page Language="C#" AutoEventWireup="true" Inherits="HrWebUIV92.Report.PDFRptView" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><%= reportTitle %></title></head>
<body style="margin:0">
    <iframe id="pdfView" src="<%= historyRptName %>" style="width:100%;height:100%;border:0"></iframe>
</body>
</html>
