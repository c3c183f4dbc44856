<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.HRPlanReport_Default" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>年度人力资源规划表</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        function f_close() { window.close(); }
        // 组织单元选择器的根：本报表（年度人力资源规划表）的数据范围
        var rangesCode = '<%= Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCodeString(new System.Guid("9CC68CEC-194B-4D4E-ABF7-85AF00AE1D7F")) %>';
        function el(id) { return document.getElementById(id); }
        // 统计：类型（Unit按组织单元，Position按职位）|组织单元编码|名称|统计级次，回发lbSave
        function stat() {
            el('hdCondition').value = (el('rbPosition').checked ? 'Position' : 'Unit') + '|' + el('txtUnitCode').value + '|' + el('txtUnitName').value + '|' + el('ddlLevel').value;
            __doPostBack('lbSave', '');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <input type="hidden" id="isInWorkflow" runat="server" /><input type="hidden" id="path" runat="server" /><input type="hidden" id="hdCondition" runat="server" />
        <div>
            <input type="radio" id="rbUnit" name="statType" <%= _statType != "Position" ? "checked=\"checked\"" : "" %> />按组织单元
            <input type="radio" id="rbPosition" name="statType" <%= _statType == "Position" ? "checked=\"checked\"" : "" %> />按职位
            组织单元：<input type="text" id="txtUnitName" readonly="readonly" /><input type="hidden" id="txtUnitCode" value="<%= UnitCode %>" />
            <a href="#" onclick="pickUnit(rangesCode, 'txtUnitCode', 'txtUnitName'); return false;">选择</a>
            统计级次：<select id="ddlLevel"><option>1</option><option selected="selected">2</option><option>3</option><option>4</option><option>5</option></select>
            <a href="#" onclick="stat(); return false;">统计</a><asp:LinkButton ID="lbSave" runat="server" />
        </div>
        <%-- 控制中心用户：<%= IsCCUser %>；统计方式与组织单元已定（条件页的方案或“统计”）时显示报表 --%>
        <% if (_statType != null && (UnitCode != null || Condition.ToLower() != "initial")) { %>
        <iframe id="frmReport" name="frmReport" width="100%" height="600" frameborder="0"
            src="<%= _statType == "Position" ? "YearlyHRPlanToPosition.aspx" : "YearlyHRPlanToDept.aspx" %>?Type=HRPlanRpt&UnitCode=<%= Server.UrlEncode(UnitCode ?? "") %>&StatLevel=<%= Server.UrlEncode(StatLevel ?? "") %>"></iframe>
        <% } %>
    </form>
</body>
</html>
