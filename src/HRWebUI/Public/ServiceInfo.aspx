<%@ Page Language="C#" AutoEventWireup="true" Inherits="HRWebUI.Public.ServiceInfo" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>服务信息</title></head>
<body>
    <form id="form1" runat="server">
        <img src="../images/<%= ImagePath %>serviceinfo.jpg" alt="" />
        <div id="serviceExpireDate"><%= ServiceExpireDate %></div>
    </form>
</body>
</html>
