<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.ReportFilter" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>条件查询</title>
    <script type="text/javascript">
        var isReport = <%= isReport ? "true" : "false" %>, isPopWindow = <%= IsPopWindow ? "true" : "false" %>, isAllowAssign = <%= isallowassign ? "true" : "false" %>;
        var displayType = '<%= DisplayType %>', rangeCode = '<%= RangeCode %>', reportUrl = '<%= ReportUrl %>', onlyDefault = '<%= OnlyDefault %>';
        function el(id) { return document.getElementById(id); }
        // 新建、另存为、改名：方案名称写到hdQueryName
        function askName() {
            var name = prompt('方案名称', el('hdQueryName').value);
            if (!name) return false;
            el('hdQueryName').value = name;
            return true;
        }
        // 方案列表（schitem元素）：选择的方案写到hdSchemeID后选择方案
        function initSchemes() {
            var items = el('schemes').getElementsByTagName('schitem'), list = document.createElement('select'), i;
            list.options[0] = new Option('', '');
            for (i = 0; i < items.length; i++) {
                list.options[i + 1] = new Option(items[i].getAttribute('title'), items[i].getAttribute('eID'));
                if (items[i].getAttribute('isSelected') == 'true') list.selectedIndex = i + 1;
            }
            list.onchange = function () { el('hdSchemeID').value = list.value; __doPostBack('lbSchemeSelected', ''); };
            el('schemes').innerHTML = '';
            el('schemes').appendChild(list);
        }
        // 不支持IE行为（.htc）的浏览器：取元素前<?IMPORT ... IMPLEMENTATION="...">（解析为处理指令或注释）引入的行为文件，
        // 以该元素为element执行其脚本
        function applyBehavior(id) {
            var element = el(id), node = element && element.previousSibling, m = null;
            while (node && !((node.nodeType == 7 || node.nodeType == 8) && (m = /IMPLEMENTATION="([^"]+)"/.exec(node.data)))) node = node.previousSibling;
            if (!m || element.filterReady) return;
            var xhr = new XMLHttpRequest();
            xhr.open('GET', m[1], true);
            xhr.onload = function () {
                new Function('element', /<script[^>]*>([\s\S]*)<\/script>/i.exec(xhr.responseText)[1] + '\ninit();')(element);
            };
            xhr.send();
        }
        window.onload = function () { initSchemes(); applyBehavior('KDFilterProjects'); };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div id="schemes"><asp:Literal ID="ltScheme" runat="server" /></div>
        <asp:LinkButton ID="lbSchemeSelected" runat="server">选择方案</asp:LinkButton>
        <asp:LinkButton ID="lbSchemeNew" runat="server" OnClientClick="return askName();">新建</asp:LinkButton>
        <asp:LinkButton ID="lbSaveScheme" runat="server">保存</asp:LinkButton>
        <asp:LinkButton ID="lbSaveAs" runat="server" OnClientClick="return askName();">另存为</asp:LinkButton>
        <asp:LinkButton ID="lbChangeName" runat="server" OnClientClick="return askName();">改名</asp:LinkButton>
        <asp:LinkButton ID="lbSchemeDeleted" runat="server">删除</asp:LinkButton>
        <asp:LinkButton ID="lbSetDefault" runat="server">设为缺省</asp:LinkButton>
        <asp:LinkButton ID="lbselectTable" runat="server" />
        <asp:LinkButton ID="lbtoexcel" runat="server" />
        <asp:CheckBox ID="chkStraight" runat="server" />
        条件：<div id="tabCondition"><asp:Literal ID="ltBuildCon" runat="server" /><asp:Literal ID="ltCondition" runat="server" /></div>
        排序：<div id="tabSort"><asp:Literal ID="ltSort" runat="server" /></div>
        显示项目：<div id="tabProject"><asp:Literal ID="ltProject" runat="server" /></div>
        <iframe id="frmHighLevel" name="frmHighLevel" src="<%= HighPath %>"></iframe>
        <iframe id="frmStatistic" name="frmStatistic" src="<%= StatisticPath %>"></iframe>
        <input type="hidden" id="hdSchemeID" runat="server" />
        <input type="hidden" id="hdQueryName" runat="server" />
        <input type="hidden" id="schemename" runat="server" />
        <input type="hidden" id="constr" runat="server" />
        <input type="hidden" id="sqlstr" runat="server" />
        <input type="hidden" id="hdSelect" runat="server" />
        <input type="hidden" id="hdWhere" runat="server" />
        <input type="hidden" id="hdSort" runat="server" />
        <input type="hidden" id="hdAdvance" runat="server" />
        <input type="hidden" id="hdStatMode" runat="server" />
        <input type="hidden" id="tabIndex" runat="server" />
        <asp:LinkButton ID="lbsubmit" runat="server" />
        <kd:KDErpButton ID="btnPrev" runat="server" OnClientClick="history.back();return false;" />
        <kd:KDErpButton ID="btnSure" runat="server" OnClientClick="__doPostBack('lbsubmit', '');return false;" />
        <kd:KDErpButton ID="btn_reinstall_1" runat="server" OnClientClick="document.forms[0].reset();return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
