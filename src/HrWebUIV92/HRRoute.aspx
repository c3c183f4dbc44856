<%@ Page Language="C#" Inherits="HrWebUIV92.HRRoute" EnableEventValidation="false" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>人力资源系统</title>
    <script type="text/javascript">
        function RefleshTopWin() {
            top.location.reload();
        }
        // 门户取得通行证后交给本页登录：参数为"|~|通行证"
        function PostPassport(passport) {
            __doPostBack('lbPostBack', '|~|' + passport);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="ExceptionArea" style="display:none">
            <asp:Label ID="lblMessage" runat="server" />
        </div>
        <asp:LinkButton ID="lbPostBack" runat="server" OnClick="lbPostBack_Click" style="display:none" />
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
        </script>
    </form>
</body>
</html>
