<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExcute.BizMainInfoList" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>人事业务审批记录</title>
<script type="text/javascript">
function f_show(page) { document.getElementById('frmList').src = page; }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <a href="javascript:f_show('VacationInfoList.aspx')">人事业务审批记录</a>
    </form>
    <iframe id="frmList" name="frmList" src="VacationInfoList.aspx" style="width:100%;height:560px" frameborder="0"></iframe>
    <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
</body>
</html>
