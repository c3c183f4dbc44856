<%@ Page Language="C#" Inherits="HrWebUIV92.NavMenuSubSys" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=gb2312" />
    <title>menu</title>
    <script type="text/javascript" src="js/MenuObj.js"></script>
    <script type="text/javascript">
        var content = '', sortIndex = 0, selectedSubMenu = 0, hdDefaultURL = '', hdDefaultGuid = '';
        var mainMenu = '<%= mainMenu %>', sysId = <%= m_sysId %>, isEmpUser = <%= IsEmpUser ? "true" : "false" %>, resLanguage = '<%= ResLanguage %>';
        function addTitle(index, text, id, url) {
            return '<div class="menutitle" id="m' + index + '" menuid="' + id + '" onclick="MenuClick(this)">' + text + '</div>';
        }
        function addSubTitle(index, text, id, url, parent) {
            return '<div class="menusubtitle" menuid="' + id + '" parent="' + parent + '" onclick="MenuClick(this)">' + text + '</div>';
        }
        function addItem(index, text, id, url, parent) {
            return '<div class="menuitem" menuid="' + id + '" parent="' + parent + '" onclick="MenuClick(this)">' + text + '</div>';
        }
        function addSubItem(index, text, id, url, parent) {
            return '<div class="menusubitem" menuid="' + id + '" parent="' + parent + '" onclick="MenuClick(this)">' + text + '</div>';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="menu"></div>
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
            document.getElementById("menu").innerHTML = content;
            MenuInit(selectedSubMenu, hdDefaultGuid);
            if (hdDefaultURL != '' && parent.frames["main"]) { parent.frames["main"].location.href = hdDefaultURL; }
        </script>
    </form>
</body>
</html>
