<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.PxfzFlowChart" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>培训发展流程图</title></head>
<body>
    <h3>培训发展流程图</h3>
    <table class="flowchart"><tr>
        <td class="step">培训需求</td>
        <td class="arrow">&rarr;</td>
        <td class="step">培训计划</td>
        <td class="arrow">&rarr;</td>
        <td class="step">培训实施</td>
        <td class="arrow">&rarr;</td>
        <td class="step">培训评估</td>
    </tr></table>
</body>
</html>
