<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.DataImport.CreateBackup_step1" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>备份历史数据（第一步）</title></head>
<body>
    <form id="form1" runat="server">
        <h3>备份历史数据</h3>
        <div>把当前账套的数据备份为一份历史数据。最后一次备份时间：<span id="lastBackupDate"><%= m_lastBackupDate %></span></div>
        <kd:KDErpButton ID="btn_next_1" runat="server" OnClientClick="location.href='CreateBackup_step2.aspx';return false;" />
        <kd:KDErpButton ID="btn_cancel_1" runat="server" OnClientClick="window.close();return false;" />
    </form>
</body>
</html>
