<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.testReport1" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>报表测试</title></head>
<body>
    <form id="form1" runat="server">
        <object id="ildg"></object>
    </form>
    <%= m_script %>
</body>
</html>
