<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.SVGDownloadPage" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>组件下载</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <a href="../Download/<%= DownloadPath %>/">SVG Viewer</a>
    </form>
</body>
</html>
