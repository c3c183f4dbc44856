<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemeSort" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>方案排序</title>
    <script type="text/javascript">
        var rtnValue = false, parentId = '<%= parentId %>';
        // 方案行（表头之后），各行的ID为方案ID
        function schemeRows() { return Array.prototype.slice.call(document.getElementById('empTable').rows, 1); }
        function f_rowOnClick(id) {
            document.getElementById('hdSelectedRowID').value = id;
            schemeRows().forEach(function (row) { row.style.outline = row.id == id ? '2px solid #39f' : ''; });
        }
        // 按行的现有顺序重写顺序号，并写到sortValue（方案ID以“!”连接）
        function onTextChange(id) {
            var ids = [];
            schemeRows().forEach(function (row, i) { ids.push(row.id); document.getElementById(row.id + '_textBox').value = i + 1; });
            document.getElementById('sortValue').value = ids.join('!');
        }
        // 选中的方案上移（step为-1）或下移（1）一位
        function moveRow(step) {
            var rows = schemeRows(), row = document.getElementById(document.getElementById('hdSelectedRowID').value);
            var i = rows.indexOf(row), j = i + step;
            if (i < 0) { alert('请选择方案'); return; }
            if (j < 0 || j >= rows.length) return;
            row.parentNode.insertBefore(step < 0 ? row : rows[j], step < 0 ? rows[j] : row);
            onTextChange(row.id);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <asp:Table ID="empTable" runat="server" />
        <input type="hidden" id="sortValue" runat="server" />
        <input type="hidden" id="hdSelectedRowID" runat="server" />
        <a href="#" onclick="moveRow(-1); return false;">上移</a> <a href="#" onclick="moveRow(1); return false;">下移</a>
        <asp:LinkButton ID="lbsave" runat="server">保存</asp:LinkButton>
        <script type="text/javascript">onTextChange(''); <asp:Literal ID="ltScript" runat="server" /> window.returnValue = rtnValue; if (rtnValue && window.opener && window.opener.f7Picked) window.opener.f7Picked(rtnValue);</script>
    </form>
</body>
</html>
