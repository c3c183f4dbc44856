<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.TestLedger4" %>
<%@ Register TagPrefix="hr" Namespace="Kingdee.ERP.HRMS.VALRINORWebControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>台账测试</title></head>
<body>
    <form id="form1" runat="server">
        <hr:HRPrint ID="myLedger" runat="server" />
    </form>
</body>
</html>
