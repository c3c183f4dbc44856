<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.ReserveHumanBaseAdvance" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        // 高级条件：附加信息表~后备人才类别ID（逗号分隔）~类别名称~可接替职位ID~职位名称~可接替职务ID~职务名称~组织单元编码~组织单元名称，
        // 写到条件查询页的hdAdvance
        function saveCondition() {
            toParent('hdAdvance', el('ddlMultiTables').value + '~' + el('hdCategoryID').value + '~' + el('txtReserveHumanCategory').value
                + '~' + el('hdPositionID').value + '~' + el('txtRelayPosition').value + '~' + el('hdJobID').value + '~' + el('txtRelayJob').value
                + '~' + el('unitcode').value + '~' + el('txtUnit').value);
        }
        // 后备人才类别：列出该类基础资料项目的F7选择框（多选）
        function pickCategory() {
            var url = '../Public/F7Select.aspx?SelectType=hrbaseitem&AllowMultiSelect=true&InParam=3C0BDBBB-26A5-42BE-977A-170B37621646';
            var fill = function (picked) {
                if (!picked) return;
                var ids = [], names = [];
                for (var i = 0; i < picked.length; i++) { ids.push(picked[i].id); names.push(picked[i].text); }
                el('hdCategoryID').value = ids.join(','); el('txtReserveHumanCategory').value = names.join(',');
                saveCondition();
            };
            openPicker(url, fill);
        }
        window.onload = function () {
            saveCondition(); document.forms[0].onclick = saveCondition; document.forms[0].onchange = saveCondition;
            <asp:Literal ID="ltscript" runat="server" />
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="schemaID" runat="server" />
        附加信息表：<asp:DropDownList ID="ddlMultiTables" runat="server" AutoPostBack="true" /><br />
        后备人才类别：<asp:TextBox ID="txtReserveHumanCategory" runat="server" ReadOnly="true" /><input type="hidden" id="hdCategoryID" runat="server" />
        <a href="#" onclick="pickCategory(); return false;">选择</a><br />
        可接替职位：<asp:TextBox ID="txtRelayPosition" runat="server" ReadOnly="true" /><input type="hidden" id="hdPositionID" runat="server" />
        可接替职务：<asp:TextBox ID="txtRelayJob" runat="server" ReadOnly="true" /><input type="hidden" id="hdJobID" runat="server" /><br />
        组织单元：<asp:TextBox ID="txtUnit" runat="server" ReadOnly="true" /><input type="hidden" id="unitcode" runat="server" />
        <a href="#" onclick="pickUnit(rangesCode, 'unitcode', 'txtUnit'); return false;">选择</a>
    </form>
</body>
</html>
