<%@ Page Language="C#" Inherits="HrWebUIV92.ErrHandle.HumanSystemError" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>错误</title></head>
<body>
    <form id="form1" runat="server">
        <% string[] errMsg = (Request["ErrMsg"] ?? "").Split('~');
           if (normalMsg.Text == "") { normalMsg.Text = Server.HtmlEncode(errMsg[0]); }
           if (advanceMsg.Text == "" && errMsg.Length > 1) { advanceMsg.Text = Server.HtmlEncode(errMsg[1]); } %>
        <asp:Label ID="normalMsg" runat="server" />
        <% if (isLink) { %><a href="#"><%= GetMessage("1010001") %></a><% } %>
        <div><%= GetMessage("457638") %>：<asp:Label ID="advanceMsg" runat="server" /></div>
        <kd:KDErpButton ID="imgSure" runat="server" OnClientClick="window.close();return false;" />
        <kd:KDErpButton ID="imgHightLevel" runat="server" OnClientClick="return false;" />
    </form>
</body>
</html>
