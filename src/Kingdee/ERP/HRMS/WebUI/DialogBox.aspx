<%@ Page Language="C#" AutoEventWireup="false" Inherits="Kingdee.ERP.HRMS.WebUI.DialogBox" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>对话框</title></head>
<body style="margin:0">
    <iframe name="dialogFrame" src="<%= HttpUtility.HtmlAttributeEncode(Request["DialogURL"] ?? "") %>" style="width:100%;height:100%;border:0"></iframe>
</body>
</html>
