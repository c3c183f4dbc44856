<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.HRDimissionEmployeeInfoReport" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>离职职员基本情况统计表</title>
    <style type="text/css">table.ledger { border-collapse: collapse; } table.ledger td { border: 1px solid #999; padding: 2px 6px; white-space: pre; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <div><asp:Literal ID="ltTitle" runat="server" /> <input type="button" id="btnExport" value="引出" onclick="iLdgExportData()" /></div>
        <table id="ledger" class="ledger"></table>
        <script type="text/javascript">
            <asp:Literal ID="ltblob" runat="server" />
            document.dict = { rowdata: [], rowid: [] };
<%= m_javascript %>
            var reportTitle = '<%= m_title %>', cols = <%= m_cols %>;
            // 表头：组织单元及人数|各单元的离职总人数；其后各行为document.dict.rowdata（<%= m_rows %>行）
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
                addRow(reportTitle.split('|').slice(0, cols), true);
                for (var r = 0; r < document.dict.rowdata.length; r++) addRow(document.dict.rowdata[r].split('|').slice(0, cols), r == 0);
            })();
            // 引出：表头为列名，各行为表格的数据，存为“离职职员基本情况统计表.csv”
            function iLdgExportData() {
                if (document.dict.rowdata.length == 0) { alert('没有需要引出的数据！'); return; }
                var lines = [reportTitle.split('|').slice(0, cols)];
                for (var r = 0; r < document.dict.rowdata.length; r++) lines.push(document.dict.rowdata[r].split('|').slice(0, cols));
                var text = '\ufeff' + lines.map(function (cells) {
                    return cells.map(function (c) { return '"' + c.replace(/^\s+/, '').replace(/"/g, '""') + '"'; }).join(',');
                }).join('\r\n');
                var link = document.createElement('a');
                link.href = URL.createObjectURL(new Blob([text], { type: 'text/csv' }));
                link.download = '离职职员基本情况统计表.csv';
                document.body.appendChild(link);
                link.click();
                document.body.removeChild(link);
            }
        </script>
    </form>
</body>
</html>
