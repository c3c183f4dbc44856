<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.MySchemeFrameset" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><%= Server.HtmlEncode(PageTitle) %></title></head>
<frameset cols="220,*" frameborder="1">
    <frame name="frmleft" src="MySchemeLeftTree.aspx?emid=<%= Server.UrlEncode(emid) %>&PaClsTypeID=<%= Server.UrlEncode(paClsTypeID) %>" />
    <frame name="frmright" src="OftenReportList.aspx?emid=<%= Server.UrlEncode(emid) %>&PaClsTypeID=<%= Server.UrlEncode(paClsTypeID) %>" />
</frameset>
</html>
