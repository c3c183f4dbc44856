<%@ Control Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.UserControls.TreeSelectPrompt" %>
<%@ Register TagPrefix="ie" Namespace="Microsoft.Web.UI.WebControls" Assembly="Stubs" %>
<ie:TreeView ID="treeview" runat="server" />
