<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExecute.RecruitProcessForm_Finish" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>面试流程处理</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server">面试结果已保存，已转下一面试人处理。</asp:Label>
    </form>
</body>
</html>
