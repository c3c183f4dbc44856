<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.ZpxbFlowChart" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>招聘选拔流程图</title></head>
<body>
    <h3>招聘选拔流程图</h3>
    <table class="flowchart"><tr>
        <td class="step">招聘需求</td>
        <td class="arrow">&rarr;</td>
        <td class="step">招聘计划</td>
        <td class="arrow">&rarr;</td>
        <td class="step">发布职位</td>
        <td class="arrow">&rarr;</td>
        <td class="step">甄选面试</td>
        <td class="arrow">&rarr;</td>
        <td class="step">录用</td>
    </tr></table>
</body>
</html>
