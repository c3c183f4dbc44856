<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpChangeStatisticAdvance" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>', permissionString = '<%= PermissionString %>';
        function el(id) { return document.getElementById(id); }
        // 期间为年月
        function f_chkYearMonthForServer() { el('ckbToYearMonth').checked = true; save(); }
        // 期间为起止日期
        function f_chkDatePeriod() { el('ckbToDatePeriod').checked = true; save(); }
        // 高级条件：组织单元名称!编码!ID~显示（DisplayUnit,层次或UnDisplayUnit）~职位类型名称!ID~期间（YearMonth,年,月或DatePeriod,开始,截止），
        // 写到条件页的hdAdvance
        function save() {
            if (!el('ckbToDisplayUnit').checked && !el('ckbToUnDisplayUnit').checked) el('ckbToDisplayUnit').checked = true;
            el('ddlDisplayLevelNum').disabled = !el('ckbToDisplayUnit').checked;
            el('ddlYear').disabled = el('ddlMonth').disabled = !el('ckbToYearMonth').checked;
            el('hdStartDate').value = el('txtStartDate').value;
            el('hdEndDate').value = el('txtEndDate').value;
            var display = el('ckbToDisplayUnit').checked ? 'DisplayUnit,' + el('ddlDisplayLevelNum').value : 'UnDisplayUnit';
            var period = el('ckbToYearMonth').checked ? 'YearMonth,' + el('ddlYear').value + ',' + el('ddlMonth').value
                : 'DatePeriod,' + el('hdStartDate').value + ',' + el('hdEndDate').value;
            var types = el('hdPositionTypeIds').value == '' ? '' : el('txtPositionType').value + '!' + el('hdPositionTypeIds').value;
            var advance = el('txtUnitName').value + '!' + el('hdUnitCodes').value + '!' + el('hdUnitIds').value + '~' + display + '~' + types + '~' + period;
            if (parent && parent.document.getElementById('hdAdvance')) parent.document.getElementById('hdAdvance').value = encodeURIComponent(advance);
        }
        window.onload = function () {
            el('txtStartDate').value = el('hdStartDate').value;
            el('txtEndDate').value = el('hdEndDate').value;
            <asp:Literal ID="ltscript" runat="server" />
            save();
            document.forms[0].onchange = save;
            document.forms[0].onclick = save;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        统计范围：<asp:TextBox ID="txtUnitName" runat="server" ReadOnly="true" />
        <input type="hidden" id="hdUnitCodes" runat="server" /><input type="hidden" id="hdUnitIds" runat="server" /><br />
        显示：<input type="radio" id="ckbToDisplayUnit" name="display" runat="server" />按组织单元显示到下<asp:DropDownList ID="ddlDisplayLevelNum" runat="server"><asp:ListItem>0</asp:ListItem><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem></asp:DropDownList>层
        <input type="radio" id="ckbToUnDisplayUnit" name="display" runat="server" />只显示统计范围<br />
        职位类型：<asp:TextBox ID="txtPositionType" runat="server" ReadOnly="true" /><input type="hidden" id="hdPositionTypeIds" runat="server" /><br />
        期间：<input type="radio" id="ckbToYearMonth" name="period" runat="server" /><asp:DropDownList ID="ddlYear" runat="server"><asp:ListItem>2000</asp:ListItem><asp:ListItem>2001</asp:ListItem><asp:ListItem>2002</asp:ListItem><asp:ListItem>2003</asp:ListItem><asp:ListItem>2004</asp:ListItem><asp:ListItem>2005</asp:ListItem><asp:ListItem>2006</asp:ListItem><asp:ListItem>2007</asp:ListItem><asp:ListItem>2008</asp:ListItem><asp:ListItem>2009</asp:ListItem><asp:ListItem>2010</asp:ListItem><asp:ListItem>2011</asp:ListItem><asp:ListItem>2012</asp:ListItem><asp:ListItem>2013</asp:ListItem><asp:ListItem>2014</asp:ListItem><asp:ListItem>2015</asp:ListItem><asp:ListItem>2016</asp:ListItem><asp:ListItem>2017</asp:ListItem><asp:ListItem>2018</asp:ListItem><asp:ListItem>2019</asp:ListItem><asp:ListItem>2020</asp:ListItem><asp:ListItem>2021</asp:ListItem><asp:ListItem>2022</asp:ListItem><asp:ListItem>2023</asp:ListItem><asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem><asp:ListItem>2027</asp:ListItem><asp:ListItem>2028</asp:ListItem><asp:ListItem>2029</asp:ListItem><asp:ListItem>2030</asp:ListItem><asp:ListItem>2031</asp:ListItem><asp:ListItem>2032</asp:ListItem><asp:ListItem>2033</asp:ListItem><asp:ListItem>2034</asp:ListItem><asp:ListItem>2035</asp:ListItem><asp:ListItem>2036</asp:ListItem><asp:ListItem>2037</asp:ListItem><asp:ListItem>2038</asp:ListItem><asp:ListItem>2039</asp:ListItem><asp:ListItem>2040</asp:ListItem></asp:DropDownList>年<asp:DropDownList ID="ddlMonth" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>月
        <input type="radio" id="ckbToDatePeriod" name="period" runat="server" /><input type="text" id="txtStartDate" />至<input type="text" id="txtEndDate" />
        <input type="hidden" id="hdStartDate" runat="server" /><input type="hidden" id="hdEndDate" runat="server" />
    </form>
</body>
</html>
