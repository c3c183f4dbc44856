<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.DataImport.CreateBackup_step4" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>备份历史数据（完成）</title></head>
<body>
    <form id="form1" runat="server">
        <div>历史数据备份完成。</div>
        <kd:KDErpButton ID="btn_sure_1" runat="server" OnClientClick="if (window.opener) { window.opener.location.reload(); } window.close();return false;" />
    </form>
</body>
</html>
