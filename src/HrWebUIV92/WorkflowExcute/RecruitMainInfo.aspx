<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExcute.RecruitMainInfoList" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>招聘审批记录</title>
<script type="text/javascript">
function f_show(page) { document.getElementById('frmList').src = page; }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <a href="javascript:f_show('RecruitHumanPlanInfoList.aspx')">人力规划审批</a>
        <a href="javascript:f_show('RecruitPlanInfoList.aspx')">招聘计划审批</a>
        <a href="javascript:f_show('RecruitTemporaryInfoList.aspx')">临时用工申请审批</a>
        <a href="javascript:f_show('RecruitEmploymentInfoList.aspx')">招聘录用审批</a>
    </form>
    <iframe id="frmList" name="frmList" src="RecruitHumanPlanInfoList.aspx" style="width:100%;height:560px" frameborder="0"></iframe>
</body>
</html>
