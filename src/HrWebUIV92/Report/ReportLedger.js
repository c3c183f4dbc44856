// 报表页面的共用脚本：
// ledgerDraw 把报表页写出的 document.dict.rowdata（每行以“|”分隔）画成表格，表头为 title（以“|”分隔），只画前 cols 列；
// pickUnit 打开组织单元选择器（Trees/OrganizationalUnitTree.aspx，节点数据为“名称~ID~编码~类别”），把所选单元的编码和名称填到两个字段；
// toParent 把条件页（条件查询页中的框架）拼好的值写到条件查询页的隐藏字段（hdAdvance、hdStatMode）。
document.dict = { rowdata: [], rowid: [] };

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
}

function pickUnit(rootCode, codeId, nameId) {
    var url = '../Trees/OrganizationalUnitTree.aspx?Range=all&CompanyCode=' + encodeURIComponent(rootCode.split(',')[0]);
    var picked = window.showModalDialog ? window.showModalDialog(url) : null;
    if (picked && picked.length > 0) {
        var data = (picked[0].data || '').split('~');
        document.getElementById(codeId).value = data[2] || '';
        document.getElementById(nameId).value = data[0] || picked[0].text;
        if (window.saveCondition) saveCondition();
    }
}

function toParent(fieldId, value) {
    if (parent && parent != window && parent.document.getElementById(fieldId)) {
        parent.document.getElementById(fieldId).value = encodeURIComponent(value);
    }
}
