<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.CustomEmpDetailAdvance" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        // 高级条件：在职|离职|离退休|不在职~~组织单元名称~~入职日期从~到~职务~false~组织单元编码~组织单元编码~附加信息表~显示删除的组织单元，
        // 写到条件查询页的hdAdvance
        function saveCondition() {
            toParent('hdAdvance', el('ckb1').checked + '|' + el('ckb2').checked + '|' + el('ckb3').checked + '|' + el('ckbOutOfPost').checked
                + '~~' + el('txtCompany').value + '~~' + el('hdDate').value + '~' + el('hdDate1').value + '~' + el('txtjob').value + '~false~'
                + el('unitcode').value + '~' + el('unitcode').value + '~' + el('ddlMultiTables').value + '~' + el('ckbShowDeletedUnit').checked);
        }
        window.onload = function () {
            el('txtDate').value = el('hdDate').value; el('txtDate1').value = el('hdDate1').value;
            saveCondition(); document.forms[0].onclick = saveCondition; document.forms[0].onchange = saveCondition;
            <asp:Literal ID="ltscript" runat="server" />
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="schemeid" runat="server" />
        <asp:CheckBox ID="ckb1" runat="server" /> <asp:CheckBox ID="ckb2" runat="server" /> <asp:CheckBox ID="ckb3" runat="server" />
        <asp:CheckBox ID="ckbOutOfPost" runat="server" /><br />
        组织单元：<asp:TextBox ID="txtCompany" runat="server" ReadOnly="true" /><input type="hidden" id="unitcode" runat="server" />
        <a href="#" onclick="pickUnit(rangesCode, 'unitcode', 'txtCompany'); return false;">选择</a><br />
        入职日期：<input type="hidden" id="hdDate" runat="server" /><input type="hidden" id="hdDate1" runat="server" />
        <input type="text" id="txtDate" onchange="el('hdDate').value = this.value;" />—<input type="text" id="txtDate1" onchange="el('hdDate1').value = this.value;" />
        职务：<asp:TextBox ID="txtjob" runat="server" /><br />
        附加信息表：<asp:DropDownList ID="ddlMultiTables" runat="server" AutoPostBack="true" />
        <asp:CheckBox ID="ckbShowDeletedUnit" runat="server" />
    </form>
</body>
</html>
