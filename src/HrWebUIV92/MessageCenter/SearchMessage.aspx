<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.SearchMessage" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查找消息</title></head>
<body>
    <form id="form1" runat="server">
        <h3>查找消息</h3>
    </form>
</body>
</html>
