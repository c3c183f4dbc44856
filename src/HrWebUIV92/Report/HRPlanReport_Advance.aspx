<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        // 组织单元选择器的根：本报表（年度人力资源规划表）的数据范围
        var rangesCode = '<%= Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCodeString(new System.Guid("9CC68CEC-194B-4D4E-ABF7-85AF00AE1D7F")) %>';
        function el(id) { return document.getElementById(id); }
        // 年度人力资源规划表的高级条件：统计类型（Unit按组织单元，Position按职位）|组织单元编码|名称|统计级次，写到条件查询页的hdAdvance
        function saveCondition() {
            toParent('hdAdvance', (el('rbPosition').checked ? 'Position' : 'Unit') + '|' + el('unitcode').value + '|' + el('txtOrgUnit').value + '|' + el('ddlLevel').value);
        }
        window.onload = function () { saveCondition(); document.forms[0].onclick = saveCondition; document.forms[0].onchange = saveCondition; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="radio" id="rbUnit" name="statType" checked="checked" />按组织单元 <input type="radio" id="rbPosition" name="statType" />按职位<br />
        组织单元：<input type="text" id="txtOrgUnit" readonly="readonly" /><input type="hidden" id="unitcode" />
        <a href="#" onclick="pickUnit(rangesCode, 'unitcode', 'txtOrgUnit'); return false;">选择</a><br />
        统计级次：<select id="ddlLevel"><option>1</option><option selected="selected">2</option><option>3</option><option>4</option><option>5</option></select>
    </form>
</body>
</html>
