<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.MessageCenter_My" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>任务消息中心</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <ul>
            <li><a href="MessageCenter.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">待处理任务(<span id="undealtask"><%= undealtask %></span>)</a></li>
            <li><a href="../MessageCenter_Msg/MessageCenter_Msg.aspx?task=<%= undealtask %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">未读消息(<span id="unreadmsg"><%= unreadmsg %></span>)</a></li>
            <li><a href="MessageCenter_Proxy.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proc=<%= runningprocess %>">代理任务(<span id="undealProxyTask"><%= undealProxyTask %></span>)</a></li>
            <li><a href="MessageCenter_Proc.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">我的流程(<span id="runningprocess"><%= runningprocess %></span>)</a></li>
        </ul>
    </form>
</body>
</html>
