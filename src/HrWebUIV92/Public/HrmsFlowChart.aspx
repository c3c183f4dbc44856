<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.HrmsFlowChart" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>系统流程图</title></head>
<body>
    <h3>系统流程图</h3>
    <table class="flowchart"><tr>
        <td class="step">组织规划</td>
        <td class="arrow">&rarr;</td>
        <td class="step">职员管理</td>
        <td class="arrow">&rarr;</td>
        <td class="step">招聘选拔</td>
        <td class="arrow">&rarr;</td>
        <td class="step">培训发展</td>
        <td class="arrow">&rarr;</td>
        <td class="step">绩效管理</td>
        <td class="arrow">&rarr;</td>
        <td class="step">薪酬核算</td>
    </tr></table>
</body>
</html>
