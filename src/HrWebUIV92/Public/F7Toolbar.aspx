<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.F7Toolbar" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>F7</title>
    <script type="text/javascript" src="F7.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyFrame1" runat="server" />
        <asp:Panel ID="pnlFilter" runat="server">
            <input type="button" value="高级查询" onclick="f7Host().f7Advance()" />
            <input type="button" value="添加到收藏夹" onclick="f7Host().f7AddFavourite()" />
            <input type="button" value="整理收藏夹" onclick="f7Host().f7ManageFavourites()" />
            <input type="button" value="取消" onclick="f7Host().f7Cancel()" />
        </asp:Panel>
        <input type="hidden" id="hdXmlString" runat="server" />
        <input type="hidden" id="hdFieldName" runat="server" />
        <input type="hidden" id="hdFieldValue" runat="server" />
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
        </script>
    </form>
</body>
</html>
