<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.History_Menu" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=gb2312" />
    <title>menu</title>
    <script type="text/javascript">
        var content = '', sortIndex = 0;
        var mainMenu = '<%= mainMenu %>', sysId = <%= m_sysId %>, hasEmpData = <%= HasEmpData ? "true" : "false" %>, resLanguage = '<%= ResLanguage %>';
        function addTitle(index, text, id, url) {
            return '<div class="menutitle" id="m' + index + '" menuid="' + id + '">' + text + '</div>';
        }
        function addSubTitle(index, text, id, url) {
            return '<div class="menusubtitle" menuid="' + id + '">' + text + '</div>';
        }
        function addItem(index, text, id, url) {
            return '<div class="menuitem" menuid="' + id + '">' + text + '</div>';
        }
        function addSubItem(index, text, id, url) {
            return '<div class="menusubitem" menuid="' + id + '">' + text + '</div>';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="menu"></div>
        <div><a href="DataImport/SwitchToNewDB.aspx?from=historymenu" target="main">返回当前数据</a></div>
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
            document.getElementById("menu").innerHTML = content;
        </script>
    </form>
</body>
</html>
