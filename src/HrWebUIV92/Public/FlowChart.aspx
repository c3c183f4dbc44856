<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.FlowChart" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>流程图</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="framebase1" runat="server" />
        <iframe name="chartFrame" src="<%= Url %>" style="width:100%;height:560px;border:0"></iframe>
    </form>
</body>
</html>
