// 报表页面的共用脚本：
// ledgerDraw 把报表页写出的 document.dict.rowdata（每行以“|”分隔）画成表格，表头为 title（以“|”分隔），只画前 cols 列；
// pickUnit 打开组织单元选择器（Trees/OrganizationalUnitTree.aspx，节点数据为“名称~ID~编码~类别”），把所选单元的编码和名称填到两个字段；
// toParent 把条件页（条件查询页中的框架）拼好的值写到条件查询页的隐藏字段（hdAdvance、hdStatMode）；
// pickItem 打开选择器，把所选第一项的ID和文字填到两个字段（再调用可选的 done）；
// openPicker 打开选择器：以模式窗口打开，没有模式窗口时以新窗口打开，由它把所选交给本页的 f7Picked，所选交给 done；
// 页面设置：表格的设置为 { XmlMain: 各列的标题（<Columns><Column>标题</Column>…</Columns>，ledgerColumns 读出）,
// XmlElse: 隐藏的列（<Hidden>列号,…</Hidden>，ledgerHidden 读出、ledgerElse 写成）}，
// 报表页写出的默认方案 blobString 即其 XmlElse；ledgerPageSetup 以表格的设置打开 BehaviorLibrary/Ledger/Ldg5IEPageSetup.aspx
// （URL 为报表读默认方案所用的页面类名），ledgerApply 按所选方案的设置重画表格。
document.dict = { rowdata: [], rowid: [] };
var ledger = { tableId: null, hidden: [] };

function ledgerDraw(tableId, title, cols) {
    var table = document.getElementById(tableId);
    function addRow(cells, header) {
        var tr = table.insertRow(-1);
        for (var i = 0; i < cols && i < cells.length; i++) {
            var td = tr.insertCell(-1);
            td.appendChild(document.createTextNode(cells[i]));
            if (header) td.style.fontWeight = 'bold';
        }
    }
    if (title) addRow(title.split('|'), true);
    for (var r = 0; r < document.dict.rowdata.length; r++) {
        if (document.dict.rowdata[r] != null) addRow(document.dict.rowdata[r].split('|'), false);
    }
    ledger.tableId = tableId;
    ledgerApply({ XmlElse: window.blobString || '' });
}

function ledgerHidden(xmlElse) {
    var match = /<Hidden>([^<]*)<\/Hidden>/.exec(xmlElse || '');
    return match && match[1] ? match[1].split(',') : [];
}

function ledgerElse(hidden) {
    return '<Hidden>' + hidden.join(',') + '</Hidden>';
}

function ledgerColumns(xmlMain) {
    var doc = new DOMParser().parseFromString(xmlMain || '<Columns/>', 'text/xml');
    return Array.prototype.map.call(doc.getElementsByTagName('Column'), function (c) { return c.textContent; });
}

function ledgerApply(settings) {
    ledger.hidden = ledgerHidden(settings && settings.XmlElse);
    var rows = document.getElementById(ledger.tableId).rows;
    for (var r = 0; r < rows.length; r++) {
        for (var c = 0; c < rows[r].cells.length; c++) {
            rows[r].cells[c].style.display = ledger.hidden.indexOf(String(c)) < 0 ? '' : 'none';
        }
    }
}

function ledgerPageSetup(url) {
    var table = document.getElementById(ledger.tableId), main = '<Columns>';
    var cells = table.rows.length > 0 ? table.rows[0].cells : [];
    for (var c = 0; c < cells.length; c++) {
        main += '<Column>' + (cells[c].textContent || c + 1).toString().replace(/&/g, '&amp;').replace(/</g, '&lt;') + '</Column>';
    }
    window.ledgerSettings = { XmlMain: main + '</Columns>', XmlElse: ledgerElse(ledger.hidden) };
    var page = '../BehaviorLibrary/Ledger/Ldg5IEPageSetup.aspx?URL=' + encodeURIComponent(url);
    var apply = function (picked) { if (picked) ledgerApply(picked); };
    openPicker(page, apply, window.ledgerSettings, 'width=520,height=420');
}

function openPicker(url, done, args, features) {
    if (window.showModalDialog) {
        done(window.showModalDialog(url, args));
    } else {
        window.f7Picked = done;
        window.open(url, features ? '_blank' : 'f7', features);
    }
}

function pickUnit(rootCode, codeId, nameId) {
    var url = '../Trees/OrganizationalUnitTree.aspx?Range=all&CompanyCode=' + encodeURIComponent(rootCode.split(',')[0]);
    var fill = function (picked) {
        if (picked && picked.length > 0) {
            var data = (picked[0].data || '').split('~');
            document.getElementById(codeId).value = data[2] || '';
            document.getElementById(nameId).value = data[0] || picked[0].text;
            if (window.saveCondition) saveCondition();
        }
    };
    openPicker(url, fill);
}

function pickItem(url, idField, textField, done) {
    var fill = function (picked) {
        if (picked && picked.length > 0) {
            document.getElementById(idField).value = picked[0].id;
            document.getElementById(textField).value = picked[0].text;
            if (done) done(picked);
        }
    };
    openPicker(url, fill);
}

function toParent(fieldId, value) {
    if (parent && parent != window && parent.document.getElementById(fieldId)) {
        parent.document.getElementById(fieldId).value = encodeURIComponent(value);
    }
}
