<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.EmpContractReport_Advance" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>', permission = '<%= PermissionString %>', isSchemaNew = '<%= IsSchemaNew %>';
        function el(id) { return document.getElementById(id); }
        // 高级条件：合同类别（1全部）~合同（1全部）~选择部门!部门名称!部门ID~选择职员!职员姓名!职员ID~version:<%= CurrentVersion %>，
        // 写到条件查询页的hdAdvance
        function saveCondition() {
            toParent('hdAdvance', el('category').value + '~' + (el('contractName').value || '1')
                + '~' + el('rbnDept').checked + '!' + el('txtUnitName').value + '!' + el('hdUnitId').value
                + '~' + el('rbnEmp').checked + '!' + el('txtEmpName').value + '!' + el('hdEmpId').value + '~version:<%= CurrentVersion %>');
        }
        function pick(url, nameId, idId) {
            var fill = function (picked) {
                if (!picked) return;
                var ids = [], names = [];
                for (var i = 0; i < picked.length; i++) { ids.push(picked[i].id); names.push(picked[i].text); }
                el(idId).value = ids.join(','); el(nameId).value = names.join(',');
                saveCondition();
            };
            openPicker(url, fill);
        }
        window.onload = function () { saveCondition(); document.forms[0].onclick = saveCondition; document.forms[0].onchange = saveCondition; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        合同类别：<asp:DropDownList ID="category" runat="server" AutoPostBack="true" />
        合同：<asp:DropDownList ID="contractName" runat="server" /><asp:TextBox ID="txtContractName" runat="server" Visible="false" /><br />
        <asp:RadioButton ID="rbnDept" runat="server" GroupName="range" />
        <asp:TextBox ID="txtUnitName" runat="server" ReadOnly="true" /><input type="hidden" id="hdUnitId" runat="server" />
        <a href="#" onclick="pick('../Trees/OrganizationalUnitTree.aspx?Range=all&amp;CompanyCode=' + rangesCode.split(',')[0], 'txtUnitName', 'hdUnitId'); return false;">选择</a><br />
        <asp:RadioButton ID="rbnEmp" runat="server" GroupName="range" />
        <asp:TextBox ID="txtEmpName" runat="server" ReadOnly="true" /><input type="hidden" id="hdEmpId" runat="server" />
        <a href="#" onclick="pick('../Trees/IndueEmployeeTree.aspx', 'txtEmpName', 'hdEmpId'); return false;">选择</a>
    </form>
</body>
</html>
