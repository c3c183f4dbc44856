<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.MyK3ShortcutAdd" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>增加快捷方式</title>
<script type="text/javascript">
    var index = <%= m_index %>;
    var version = <%= version %>;
    var service = '../WebService/MyK3FunctionService.asmx';
    var selected = null;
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
    // 展开系统功能的下级
    function f_Expand(functionID, list) {
        var doc = new DOMParser().parseFromString(f_Call('GetSubFunctionList', { functionID: functionID }), 'text/xml');
        var items = doc.getElementsByTagName('Function');
        list.innerHTML = '';
        for (var i = 0; i < items.length; i++) {
            var li = document.createElement('li');
            li.textContent = items[i].getAttribute('Name');
            li.fn = items[i];
            li.onclick = function (e) {
                e.stopPropagation();
                if (this.fn.getAttribute('HasChild') == '1') {
                    var sub = document.createElement('ul');
                    this.appendChild(sub);
                    f_Expand(this.fn.getAttribute('FunctionID'), sub);
                }
                else {
                    selected = this.fn;
                    document.getElementById('txtName').value = selected.getAttribute('Name');
                    document.getElementById('txtCode').value = selected.getAttribute('Code');
                    document.getElementById('txtUrl').value = selected.getAttribute('Url');
                    document.getElementById('txtIcon').value = selected.getAttribute('Icon');
                }
            };
            list.appendChild(li);
        }
    }
    function f_UserDefined() {
        selected = null;
    }
    function f_Sure() {
        var name = document.getElementById('txtName').value;
        if (name == '') {
            return false;
        }
        var id = f_Call('SetSelectedFunction', { fFunctionID: selected ? selected.getAttribute('FunctionID') : 0,
            fName: encodeURIComponent(name), fCode: document.getElementById('txtCode').value, fIcon: document.getElementById('txtIcon').value,
            fUrl: encodeURIComponent(document.getElementById('txtUrl').value), FisUserDefined: selected ? 0 : 1, fIndex: index });
        if (id) {
            if (window.opener) {
                window.opener.location.reload();
            }
            window.close();
        }
        else {
            alert('该位置已有快捷方式');
        }
        return false;
    }
    window.onload = function () { f_Expand(0, document.getElementById('lstFunctions')); };
</script>
</head>
<body>
    <form id="form1" runat="server">
        <h4>系统功能（<a href="Myk3SysFunctionList.aspx" target="_blank">全部</a>）</h4>
        <ul id="lstFunctions"></ul>
        <h4>自定义功能</h4>
        名称 <input type="text" id="txtName" onchange="f_UserDefined()" />
        代码 <input type="text" id="txtCode" />
        URL <input type="text" id="txtUrl" onchange="f_UserDefined()" />
        图标 <input type="text" id="txtIcon" /> <a href="MyK3ShortcutSelIcon.aspx" target="_blank">选择图标</a>
        <asp:Table ID="tblUserDef" runat="server" />
        <kd:KDErpButton ID="imgBtnSure" runat="server" OnClientClick="return f_Sure();" />
        <kd:KDErpButton ID="imgBtnCancel" runat="server" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
