<%@ Page Language="C#" AutoEventWireup="true" Inherits="HRWebUI.Public.VerifyPassport" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>VerifyPassport</title></head>
<body>
    <form id="FormVerifyPassport" runat="server">
    </form>
</body>
</html>
