<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemeFrameset" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查看报表详细资料</title></head>
<frameset rows="*">
    <frame name="frmData" src="DataAreaPic.aspx?RptID=<%= Server.UrlEncode(Request.QueryString["RptID"]) %>" />
</frameset>
</html>
