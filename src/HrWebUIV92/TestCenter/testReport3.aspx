<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.testReport3" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职员导入测试</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbReportFormat" runat="server" Text="从D:\2.xls的工作表2导入职员" />
        <asp:Button ID="btnAddNewPosition" runat="server" Text="导入" />
    </form>
</body>
</html>
