<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExecute.RecruitProcessStart" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>发起面试</title></head>
<body>
    <form id="form1" runat="server">面试流程已发起。</form>
    <script type="text/javascript">var rtnValue; <asp:Literal ID="ltscript" runat="server" /></script>
</body>
</html>
