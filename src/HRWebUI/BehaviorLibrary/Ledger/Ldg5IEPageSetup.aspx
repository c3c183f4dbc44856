<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.BehaviorLibrary.Ledger.Ldg5IEPageSetup" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>页面设置</title></head>
<body>
    <form id="form1" runat="server">
        <select id="lstSchema" size="8"></select>
        方案名称：<input type="text" id="txtName" />
        <input type="button" value="保存" onclick="saveSchema('save')" />
        <input type="button" value="修改" onclick="saveSchema('update')" />
        <input type="button" value="删除" onclick="saveSchema('delete')" />
        <input type="button" value="设为默认" onclick="saveSchema('savedefault')" />
        <input type="button" value="设为公共" onclick="saveSchema('setpublic')" />
        <input type="button" value="取消公共" onclick="saveSchema('cancelpublic')" />
        <kd:KDErpButton ID="btnOk" runat="server" OnClientClick="window.close();return false;" />
        <kd:KDErpButton ID="btnCancel" runat="server" OnClientClick="window.close();return false;" />
    </form>
    <script type="text/javascript">
        var reportURL = '<%= HttpUtility.JavaScriptStringEncode(ReportURL) %>';
        var isCCUser = '<%= IsCCUser %>';
        var schemaString = '<%= HttpUtility.JavaScriptStringEncode(SchemaString) %>';
        // 台账页面传来的设置：{ XmlMain: 列设置, XmlElse: 其它设置 }
        var settings = window.dialogArguments || window.opener && window.opener.ledgerSettings || { XmlMain: '', XmlElse: '' };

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
                list.options.add(new Option(item.FName + (item.FIsAll == '1' ? '(公共)' : ''), item.FItemID));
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
    </script>
</body>
</html>
