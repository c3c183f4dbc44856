<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.HRBaseInfoReport" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职员基本情况统计表</title>
    <style type="text/css">table.ledger { border-collapse: collapse; } table.ledger td { border: 1px solid #999; padding: 2px 6px; white-space: pre; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <div><asp:Literal ID="ltTitle" runat="server" /></div>
        <table id="ledger" class="ledger"></table>
        <script type="text/javascript">
            <asp:Literal ID="ltblob" runat="server" />
            document.dict = { rowdata: [], rowid: [] };
<%= m_javascript %>
            // 表头：组织单元及人数|各单元的总人数；其后各行为document.dict.rowdata（<%= m_rows %>行、<%= m_cols %>列）
            (function () {
                var table = document.getElementById('ledger');
                function addRow(cells, header) {
                    var tr = table.insertRow(-1);
                    for (var i = 0; i < cells.length; i++) {
                        var td = tr.insertCell(-1);
                        td.appendChild(document.createTextNode(cells[i]));
                        if (header) td.style.fontWeight = 'bold';
                        if (i > 0) td.style.textAlign = 'right';
                    }
                }
                var cols = <%= m_cols %>;
                addRow('<%= m_title %>'.split('|').slice(0, cols), true);
                for (var r = 0; r < document.dict.rowdata.length; r++) {
                    addRow(document.dict.rowdata[r].split('|').slice(0, cols), r == 0);
                }
            })();
        </script>
    </form>
</body>
</html>
