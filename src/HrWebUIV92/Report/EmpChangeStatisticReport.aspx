<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpChangeStatisticReport" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职员变动分类统计表</title>
    <style type="text/css">table.ledger { border-collapse: collapse; } table.ledger td, table.ledger th { border: 1px solid #999; padding: 2px 6px; white-space: pre; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <a href="../Public/ReportFilter.aspx?IsReport=true&Type=EmpChangeStatisticInfo&xmlpath=../XML/EmpChangeStatistic.xml&path=../Report/EmpChangeStatisticReport.aspx">返回条件</a>
        <input type="button" value="打印" onclick="window.print()" />
        <div><%= titlenames %></div>
        <table id="ledger" class="ledger"></table>
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
            document.dict = { rowdata: [], rowid: [] };
<%= m_javascript %>
            // 两行表头：前六列跨两行，其后各组（雇佣、晋升、离职、调动、期末人数、内部升迁）的名称跨其各列；其后各行为document.dict.rowdata[1]起的数据
            (function () {
                var cols = <%= m_cols %> - 1, merge = '<%= m_MergeTitle %>'.split('|').slice(0, cols), title = '<%= m_title %>'.split('|').slice(0, cols);
                if (document.dict.rowdata.length == 0) return;
                var table = document.getElementById('ledger'), first = table.insertRow(-1), second = table.insertRow(-1);
                for (var i = 0; i < merge.length; i++) {
                    if (i < 6) {
                        var th = document.createElement('th');
                        th.rowSpan = 2;
                        th.appendChild(document.createTextNode(merge[i]));
                        first.appendChild(th);
                    } else if (merge[i] != '') {
                        var group = document.createElement('th'), span = 1;
                        while (i + span < merge.length && merge[i + span] == '') span++;
                        group.colSpan = span;
                        group.appendChild(document.createTextNode(merge[i]));
                        first.appendChild(group);
                    }
                }
                for (var j = 6; j < title.length; j++) {
                    var cell = document.createElement('th');
                    cell.appendChild(document.createTextNode(title[j]));
                    second.appendChild(cell);
                }
                for (var r = 1; r < document.dict.rowdata.length; r++) {
                    var tr = table.insertRow(-1), cells = document.dict.rowdata[r].split('|').slice(0, cols);
                    for (var c = 0; c < cells.length; c++) {
                        var td = tr.insertCell(-1);
                        td.appendChild(document.createTextNode(cells[c]));
                        td.style.textAlign = c == 3 || c == 4 ? 'left' : 'center';
                    }
                }
            })();
        </script>
    </form>
</body>
</html>
