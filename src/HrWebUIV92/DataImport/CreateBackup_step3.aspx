<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.DataImport.CreateBackup_step3" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>备份历史数据（第三步）</title></head>
<body>
    <form id="form1" runat="server">
        <div><asp:Literal ID="Literal1" runat="server" Text="点击“开始备份”备份当前账套的数据，备份需要一些时间。" /></div>
        <asp:LinkButton ID="lbBackup" runat="server" Text="开始备份" />
        <script type="text/javascript">
            if (!self.navigate) { self.navigate = function (url) { location.href = url; }; }
            <asp:Literal ID="ltscript" runat="server" />
        </script>
    </form>
</body>
</html>
