<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        function el(id) { return document.getElementById(id); }
        // 职员合同报表的统计方式：按合同状态~执行中~已到期~已续签~已终止~已解除~签订日期从~到期日期到，写到条件查询页的hdStatMode
        function saveCondition() {
            var s = [el('ckbStatus').checked];
            for (var i = 1; i <= 5; i++) s.push(el('ckb' + i).checked);
            s.push(el('txtSignFrom').value); s.push(el('txtEndTo').value);
            toParent('hdStatMode', s.join('~'));
        }
        window.onload = function () { saveCondition(); document.forms[0].onclick = saveCondition; document.forms[0].onchange = saveCondition; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="checkbox" id="ckbStatus" />按合同状态：
        <input type="checkbox" id="ckb1" />执行中 <input type="checkbox" id="ckb2" />已到期 <input type="checkbox" id="ckb3" />已续签
        <input type="checkbox" id="ckb4" />已终止 <input type="checkbox" id="ckb5" />已解除<br />
        签订日期从<input type="text" id="txtSignFrom" /> 到期日期到<input type="text" id="txtEndTo" />
    </form>
</body>
</html>
