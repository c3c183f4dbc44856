<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExcute.TrainMainInfoList" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>培训审批记录</title>
<script type="text/javascript">
function f_show(page) { document.getElementById('frmList').src = page; }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <a href="javascript:f_show('TrainLayoutInfoList.aspx')">培训规划审批</a>
        <a href="javascript:f_show('TrainPlanInfoList.aspx')">培训活动审批</a>
        <a href="javascript:f_show('TrainOuterInfoList.aspx')">个人外出培训审批</a>
    </form>
    <iframe id="frmList" name="frmList" src="TrainLayoutInfoList.aspx" style="width:100%;height:560px" frameborder="0"></iframe>
</body>
</html>
