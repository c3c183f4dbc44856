<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.DataImport.CreateBackup_step2" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>备份历史数据（第二步）</title>
    <script type="text/javascript">
        function next() {
            location.href = "CreateBackup_step3.aspx?name=" + encodeURIComponent(document.getElementById("txtName").value)
                + "&description=" + encodeURIComponent(document.getElementById("txtDescription").value);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>备份名称</td><td><asp:TextBox ID="txtName" runat="server" MaxLength="200" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidatorName" runat="server" ControlToValidate="txtName" EnableClientScript="false" /></td></tr>
            <tr><td>描述</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></td></tr>
            <tr><td>备份人</td><td><asp:TextBox ID="txtBackupPerson" runat="server" /></td></tr>
        </table>
        <kd:KDErpButton ID="btn_last_1" runat="server" OnClientClick="location.href='CreateBackup_step1.aspx';return false;" />
        <kd:KDErpButton ID="btn_next_1" runat="server" OnClientClick="next();return false;" />
        <kd:KDErpButton ID="btn_cancel_1" runat="server" OnClientClick="window.close();return false;" />
    </form>
</body>
</html>
