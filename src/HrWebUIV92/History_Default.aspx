<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.History_Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>人力资源系统 - 历史数据</title>
</head>
<frameset rows="60,*" frameborder="0">
    <frame name="banner" src="History_Banner.aspx" scrolling="no" />
    <frameset cols="200,*" frameborder="0">
        <frame name="menu" src="History_Menu.aspx?sysId=<%= m_sysId %>" />
        <frame name="main" src="Public/_Default.aspx" />
    </frameset>
    <noframes><asp:Literal ID="ltmessage" runat="server" /></noframes>
</frameset>
</html>
