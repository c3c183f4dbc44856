<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.BehaviorLibrary.Ledger.CommonQueryTitle" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查询标题</title></head>
<body>
    <form id="form1" runat="server">
        标题：<input type="text" id="txtTitle" />
        <kd:KDErpButton ID="btnOk" runat="server" OnClientClick="window.returnValue=document.getElementById('txtTitle').value;window.close();return false;" />
        <kd:KDErpButton ID="btnCancel" runat="server" OnClientClick="window.close();return false;" />
    </form>
</body>
</html>
