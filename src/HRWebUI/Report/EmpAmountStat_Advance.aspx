<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.EmpAmountStat_Advance" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计项目</title>
    <script type="text/javascript">
        // 各项目（依次为ckbItem的第1到12项）的字段
        var fields = ['FRealCount', 'FStatCount', 'FPositionCount', 'FPartTimeCount', 'FPartTimeInCount', 'FPartTimeOutCount',
            'FBorrowOutCount', 'FBorrowOutInCount', 'FBorrowOutOutCount', 'FBorrowInCount', 'FBorrowInInCount', 'FBorrowInOutCount'];
        // 统计方式：各项是否选中（!分隔）~所选项目的列名~字段~列宽~对齐（|分隔），写到条件页的hdStatMode
        function save() {
            var flags = [], headers = [], names = [], widths = [], aligns = [];
            for (var i = 0; i < fields.length; i++) {
                var box = document.getElementById('ckbItem_' + i);
                flags.push(box.checked ? '1' : '0');
                if (box.checked) {
                    headers.push(document.querySelector('label[for=ckbItem_' + i + ']').innerHTML);
                    names.push(fields[i]);
                    widths.push('100');
                    aligns.push('R');
                }
            }
            var statMode = flags.join('!') + '~' + headers.join('|') + '~' + names.join('|') + '~' + widths.join('|') + '~' + aligns.join('|');
            if (parent && parent.document.getElementById('hdStatMode')) parent.document.getElementById('hdStatMode').value = encodeURIComponent(statMode);
        }
        window.onload = function () { save(); document.forms[0].onclick = save; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:CheckBoxList ID="ckbItem" runat="server" />
    </form>
</body>
</html>
