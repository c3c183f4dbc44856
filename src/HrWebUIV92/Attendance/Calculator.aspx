<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Attendance.Calculator" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html lang="<%= language %>">
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>计算范围</title>
    <script type="text/javascript">
        // 选择计算的范围（all全部，selected当前范围），“确定”把所选的值返回给打开本窗口的页面
        function choose() {
            var items = document.getElementsByName('rd_selected');
            for (var i = 0; i < items.length; i++) if (items[i].checked) window.returnValue = items[i].value;
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="ltCondition" runat="server" />
        <asp:RadioButtonList ID="rd_selected" runat="server" />
        <asp:Table ID="mytable" runat="server" />
        <input type="hidden" id="hdSelectField" runat="server" />
        <asp:LinkButton ID="lbSave" runat="server" /><asp:LinkButton ID="lbSelect" runat="server" />
        <kd:KDErpButton ID="btnOK" runat="server" OnClientClick="choose(); return false;" />
        <kd:KDErpButton ID="imgCancel" runat="server" OnClientClick="window.close(); return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
