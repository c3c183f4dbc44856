<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.JxglFlowChart" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>绩效管理流程图</title></head>
<body>
    <h3>绩效管理流程图</h3>
    <table class="flowchart"><tr>
        <td class="step">制定考核方案</td>
        <td class="arrow">&rarr;</td>
        <td class="step">设定考核指标</td>
        <td class="arrow">&rarr;</td>
        <td class="step">考核评分</td>
        <td class="arrow">&rarr;</td>
        <td class="step">审核考核结果</td>
        <td class="arrow">&rarr;</td>
        <td class="step">结果应用</td>
    </tr></table>
</body>
</html>
