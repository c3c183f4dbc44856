<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.BehaviorLibrary.Ledger.VALRINORChart" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>图表</title></head>
<body>
    <form id="form1" runat="server">
        <div id="chart"></div>
    </form>
</body>
</html>
