<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.RsglFlowChart" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>人事管理流程图</title></head>
<body>
    <h3>人事管理流程图</h3>
    <table class="flowchart"><tr>
        <td class="step">入职</td>
        <td class="arrow">&rarr;</td>
        <td class="step">转正</td>
        <td class="arrow">&rarr;</td>
        <td class="step">调动</td>
        <td class="arrow">&rarr;</td>
        <td class="step">离职</td>
    </tr></table>
</body>
</html>
