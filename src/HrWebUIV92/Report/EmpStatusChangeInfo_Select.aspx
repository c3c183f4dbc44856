<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpStatusChangeInfo_Select" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        // 高级条件：各类状态变动是否选中（!分隔）~开始日期~截止日期~组织单元编码~组织单元名称，写到条件页的hdAdvance
        function save() {
            el('hdDate').value = el('txtDate').value;
            el('hdDate1').value = el('txtDate1').value;
            var flags = [];
            for (var i = 0; el('rdEmployeeStatus_' + i); i++) flags.push(el('rdEmployeeStatus_' + i).checked ? '1' : '0');
            var advance = flags.join('!') + '~' + el('hdDate').value + '~' + el('hdDate1').value + '~' + el('hdunitcode').value + '~' + el('txtCompany').value;
            if (parent && parent.document.getElementById('hdAdvance')) parent.document.getElementById('hdAdvance').value = encodeURIComponent(advance);
        }
        window.onload = function () {
            el('txtDate').value = el('hdDate').value;
            el('txtDate1').value = el('hdDate1').value;
            save();
            document.forms[0].onchange = save;
            document.forms[0].onclick = save;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        组织单元：<asp:TextBox ID="txtCompany" runat="server" ReadOnly="true" /><input type="hidden" id="hdunitcode" runat="server" /><br />
        变动日期：<input type="text" id="txtDate" />至<input type="text" id="txtDate1" />
        <input type="hidden" id="hdDate" runat="server" /><input type="hidden" id="hdDate1" runat="server" /><br />
        <asp:CheckBoxList ID="rdEmployeeStatus" runat="server" />
    </form>
</body>
</html>
