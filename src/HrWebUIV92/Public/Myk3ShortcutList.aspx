<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.Myk3ShortcutList" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的快捷方式</title>
<script type="text/javascript">
    var AInfo = new Array();
    var service = '../WebService/MyK3FunctionService.asmx';
    function iconHover() { }
    function iconDefault() { }
    // 调用快捷方式服务（SOAP）
    function f_Call(method, args) {
        var body = '';
        for (var name in args) {
            body += '<' + name + '>' + String(args[name]).replace(/&/g, '&amp;').replace(/</g, '&lt;') + '</' + name + '>';
        }
        var request = new XMLHttpRequest();
        request.open('POST', service, false);
        request.setRequestHeader('Content-Type', 'text/xml; charset=utf-8');
        request.setRequestHeader('SOAPAction', '"http://tempuri.org/' + method + '"');
        request.send('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Body>'
            + '<' + method + ' xmlns="http://tempuri.org/">' + body + '</' + method + '></soap:Body></soap:Envelope>');
        var result = request.responseXML.getElementsByTagName(method + 'Result')[0];
        return result ? result.textContent : null;
    }
    function f_Selected() {
        for (var i = 1; i <= 36; i++) {
            var icon = document.getElementById('divFunc' + i).getElementsByTagName('img')[0];
            if (icon && document.getElementById('rdo' + i).checked) {
                return icon;
            }
        }
        return null;
    }
    function f_Free() {
        for (var i = 1; i <= 36; i++) {
            if (!AInfo[i]) {
                return i;
            }
        }
        return 0;
    }
    function f_Add() {
        window.open('MyK3ShortcutAdd.aspx?Index=' + f_Free());
    }
    function f_Update() {
        var icon = f_Selected();
        if (icon) {
            window.open('MyK3ShortcutUpdate.aspx?Name=' + encodeURIComponent(icon.getAttribute('FName')) + '&Url='
                + encodeURIComponent(icon.getAttribute('url')) + '&Code=' + encodeURIComponent(icon.getAttribute('code'))
                + '&ItemID=' + icon.getAttribute('itemID') + '&Icon=' + encodeURIComponent(icon.getAttribute('icon')));
        }
    }
    function f_Delete() {
        var icon = f_Selected();
        if (icon && f_Call('DeleteUserFunction', { fItemID: icon.getAttribute('itemID') }) == 'true') {
            window.location.reload();
        }
    }
    function f_Move() {
        var icon = f_Selected();
        var index = parseInt(prompt('位置（1-36）', ''), 10);
        if (icon && index > 0 && !AInfo[index]) {
            f_Call('SetFunctionPosition', { fItemID: icon.getAttribute('itemID'), fRow: Math.floor((index - 1) / 6) + 1, fCol: (index - 1) % 6 + 1 });
            window.location.reload();
        }
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
<% for (int row = 0; row < 6; row++) { %><div><% for (int col = 1; col <= 6; col++) { %><div id="divFunc<%= row * 6 + col %>" style="display:inline-block;width:90px"><table><tr><td></td></tr><tr><td></td></tr></table><input type="radio" name="rdoFunc" id="rdo<%= row * 6 + col %>" /></div><% } %></div>
<% } %>
        <input type="button" value="增加" onclick="f_Add()" />
        <input type="button" value="修改" onclick="f_Update()" />
        <input type="button" value="移动" onclick="f_Move()" />
        <input type="button" value="删除" onclick="f_Delete()" />
        <script type="text/javascript"><%= GetIcon() %></script>
    </form>
</body>
</html>
