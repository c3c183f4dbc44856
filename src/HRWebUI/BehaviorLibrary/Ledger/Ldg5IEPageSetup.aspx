<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.BehaviorLibrary.Ledger.Ldg5IEPageSetup" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>页面设置</title>
    <script type="text/javascript" src="../../Report/ReportLedger.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <select id="lstSchema" size="8" onchange="loadSchema()"></select>
        <div id="lstColumns"></div>
        方案名称：<input type="text" id="txtName" />
        <input type="button" value="保存" onclick="saveSchema('save')" />
        <input type="button" value="修改" onclick="saveSchema('update')" />
        <input type="button" value="删除" onclick="saveSchema('delete')" />
        <input type="button" value="设为默认" onclick="saveSchema('savedefault')" />
        <input type="button" value="设为公共" onclick="saveSchema('setpublic')" />
        <input type="button" value="取消公共" onclick="saveSchema('cancelpublic')" />
        <kd:KDErpButton ID="btnOk" runat="server" OnClientClick="return closeSetup(settings);" />
        <kd:KDErpButton ID="btnCancel" runat="server" OnClientClick="return closeSetup(null);" />
    </form>
    <script type="text/javascript">
        var reportURL = '<%= HttpUtility.JavaScriptStringEncode(ReportURL) %>';
        var isCCUser = '<%= IsCCUser %>';
        var schemaString = '<%= HttpUtility.JavaScriptStringEncode(SchemaString) %>';
        // 台账页面（Report/ReportLedger.js，设置的格式亦见其中）传来的设置：{ XmlMain: 各列的标题, XmlElse: 隐藏的列 }；勾选的列为显示的列
        var settings = window.dialogArguments || window.opener && window.opener.ledgerSettings || { XmlMain: '', XmlElse: '' };

        function showColumns() {
            var hidden = ledgerHidden(settings.XmlElse), columns = ledgerColumns(settings.XmlMain), box = document.getElementById('lstColumns');
            box.innerHTML = '';
            for (var i = 0; i < columns.length; i++) {
                var label = document.createElement('label'), check = document.createElement('input');
                check.type = 'checkbox';
                check.value = i;
                check.checked = hidden.indexOf(String(i)) < 0;
                check.onclick = readColumns;
                label.appendChild(check);
                label.appendChild(document.createTextNode(columns[i]));
                box.appendChild(label);
            }
        }

        function readColumns() {
            var checks = document.getElementById('lstColumns').getElementsByTagName('input'), hidden = [];
            for (var i = 0; i < checks.length; i++) {
                if (!checks[i].checked) hidden.push(checks[i].value);
            }
            settings.XmlElse = ledgerElse(hidden);
        }

        // 选中的方案：其设置（FXmlMain||…~~FXmlElse||…）的隐藏列
        function loadSchema() {
            var list = document.getElementById('lstSchema');
            var text = post('GetSchemeByID', { ItemID: list.options[list.selectedIndex].value });
            var pos = text.indexOf('~~FXmlElse||');
            if (pos < 0) return;
            settings.XmlElse = text.substring(pos + 12);
            document.getElementById('txtName').value = list.options[list.selectedIndex].getAttribute('name');
            showColumns();
        }

        // 确定：把设置交给台账页面（模式窗口的returnValue，或打开者的f7Picked）
        function closeSetup(value) {
            window.returnValue = value;
            if (value && !window.dialogArguments && window.opener && window.opener.f7Picked) window.opener.f7Picked(value);
            window.close();
            return false;
        }

        function fillSchemas(text) {
            var list = document.getElementById('lstSchema');
            list.options.length = 0;
            if (!text) return;
            var items = text.split('^^');
            for (var i = 0; i < items.length; i++) {
                var item = {};
                var pairs = items[i].split('~~');
                for (var j = 0; j < pairs.length; j++) {
                    var kv = pairs[j].split('||');
                    item[kv[0]] = kv[1];
                }
                var option = new Option(item.FName + (item.FIsAll == '1' ? '(公共)' : ''), item.FItemID);
                option.setAttribute('name', item.FName);
                list.options.add(option);
            }
        }

        function post(opeType, fields) {
            var fieldsXml = { OpeType: opeType, URL: reportURL };
            for (var name in fields) fieldsXml[name] = fields[name];
            var xml = element('Root', fieldsXml);
            var request = new XMLHttpRequest();
            request.open('POST', 'Ldg5IEPageSave.aspx', false);
            request.send(xml);
            return request.responseText;
        }

        // 请求的XML：根元素下每个字段一个元素
        function element(root, children) {
            var doc = document.implementation.createDocument('', root, null);
            for (var name in children) {
                var child = doc.createElement(name);
                child.textContent = children[name] == null ? '' : children[name];
                doc.documentElement.appendChild(child);
            }
            return new XMLSerializer().serializeToString(doc);
        }

        function saveSchema(opeType) {
            var list = document.getElementById('lstSchema');
            var itemID = list.selectedIndex < 0 ? '' : list.options[list.selectedIndex].value;
            var result = post(opeType, { ItemID: itemID, Name: document.getElementById('txtName').value, XmlMain: settings.XmlMain, XmlElse: settings.XmlElse });
            if (result && result != 'True') alert(result);
            fillSchemas(post('getschemalist', {}));
        }

        <asp:Literal ID="lstScript" runat="server" />
        fillSchemas(schemaString);
        showColumns();
    </script>
</body>
</html>
