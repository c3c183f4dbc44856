<%@ Page Language="C#" AutoEventWireup="true" Inherits="HRWebUI.Public.about" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>关于</title></head>
<body>
    <form id="form1" runat="server">
        <img id="aboutImage" src="../images/<%= ImagePath %><%= SystemTag %>_<%= K3VersionTag %>.jpg" alt="<%= LanguageTag %>" />
    </form>
</body>
</html>
