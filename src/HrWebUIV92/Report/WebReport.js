// 报表设计器（WebReport.aspx）的设计面：原为外部的报表设计控件，这里是页面里的简单替身。
// 报表的格式XML为 <Report><Sql>取数SQL</Sql><Cell name="记录集的列" table="表" field="字段" caption="列标题" />...</Report>：
// 列取自记录集（框架 WebReportFrame.aspx 取数后写出的 ADO XML），列标题可改；表、字段和默认标题取自数据字典（dbXmlUrl）中所选的表。
// 框架在服务端取数、打开、保存、发布，之后调用本页的 f_setRsXmlSrc、getCurrReportName、getFormatXml、getFormatXmlForUser。
var rptSql = "";     // 格式的取数SQL
var rptCells = [];   // 格式的列：{ name, table, field, caption }
var rptCols = [];    // 记录集的列：{ attr（z:row 中的属性名）, name }
var rptRows = [];    // 记录集的行（z:row）
var rptView = false; // 用户查看报表（不能设计）
var rptDict = null;  // 数据字典

function f_frameField(id) {
    return window.frames["frmReport"].document.getElementById(id);
}

// 框架回发（框架的脚本在它载入完之前调用本页时，等它载入完）
function f_post(target) {
    if (window.frames["frmReport"].__doPostBack) {
        window.frames["frmReport"].__doPostBack(target, "");
    } else {
        document.getElementById("frmReport").onload = function () {
            this.onload = null;
            f_post(target);
        };
    }
}

function f_get(url, done) {
    var req = new XMLHttpRequest();
    req.onload = function () {
        if (req.status == 200) {
            done(new DOMParser().parseFromString(req.responseText, "text/xml"));
        }
    };
    req.open("GET", url);
    req.send();
}

function f_childText(node, name) {
    var child = node.getElementsByTagName(name)[0];
    return child ? child.textContent : "";
}

// 数据字典：表的下拉框
function f_loadDict() {
    f_get(dbXmlUrl, function (doc) {
        rptDict = doc;
        var tables = doc.getElementsByTagName("TABLE"), sel = document.getElementById("selTable");
        for (var i = 0; i < tables.length; i++) {
            sel.options.add(new Option(f_childText(tables[i], "NAME"), f_childText(tables[i], "TABLE_NAME")));
        }
        f_selectTable(rptCells.length > 0 ? rptCells[0].table : "");
    });
}

function f_tableFields(tableName) {
    var tables = rptDict ? rptDict.getElementsByTagName("TABLE") : [];
    for (var i = 0; i < tables.length; i++) {
        if (f_childText(tables[i], "TABLE_NAME") == tableName) {
            return tables[i].getElementsByTagName("FIELD");
        }
    }
    return [];
}

function f_selectTable(tableName) {
    var sel = document.getElementById("selTable");
    if (tableName) {
        sel.value = tableName;
    }
    f_showFields();
}

// 所选表的字段（勾选的字段写成取数SQL）
function f_showFields() {
    var span = document.getElementById("spFields"), fields = f_tableFields(document.getElementById("selTable").value);
    span.innerHTML = "";
    for (var i = 0; i < fields.length; i++) {
        var label = document.createElement("label"), box = document.createElement("input");
        box.type = "checkbox";
        box.value = f_childText(fields[i], "FIELD_NAME");
        box.onclick = f_writeSql;
        label.appendChild(box);
        label.appendChild(document.createTextNode(f_childText(fields[i], "NAME") + " "));
        span.appendChild(label);
    }
}

function f_writeSql() {
    var boxes = document.querySelectorAll("#spFields input:checked"), names = [];
    for (var i = 0; i < boxes.length; i++) {
        names.push(boxes[i].value);
    }
    document.getElementById("txtSql").value = names.length > 0 ? "SELECT " + names.join(", ") + " FROM " + document.getElementById("selTable").value : "";
}

// 取数：typeNum 0 为设计（列取自记录集），1 为按格式显示数据
function f_fetch(sql, typeNum) {
    if (sql.replace(/\s/g, "") == "") {
        alert("请先选择字段或填写取数SQL！");
        return;
    }
    f_frameField("strSql").value = sql;
    f_frameField("TypeNum").value = typeNum;
    f_post("lbnCreateRsXml");
}

// 框架取数后：读记录集，设计时由它定格式的列，再显示数据并删除记录集文件
function f_setRsXmlSrc(typeNum) {
    f_get(f_frameField("rsXmlSrc").value.replace(/^\w+:\/\/[^\/]+/, ""), function (rs) {
        var types = rs.getElementsByTagName("s:AttributeType");
        rptCols = [];
        for (var i = 0; i < types.length; i++) {
            rptCols.push({ attr: types[i].getAttribute("name"), name: types[i].getAttribute("rs:name") || types[i].getAttribute("name") });
        }
        rptRows = rs.getElementsByTagName("z:row");
        if (typeNum == 0) {
            rptSql = f_frameField("strSql").value;
            f_setCells();
        }
        f_draw();
        f_post("lbnDeleteRsXml");
    });
}

function f_findCell(name) {
    for (var i = 0; i < rptCells.length; i++) {
        if (rptCells[i].name == name) {
            return rptCells[i];
        }
    }
    return null;
}

// 格式的列换成记录集的列：已有的列保留标题，新列取数据字典中所选表的字段
function f_setCells() {
    var cells = [], table = document.getElementById("selTable").value, fields = f_tableFields(table);
    for (var i = 0; i < rptCols.length; i++) {
        var cell = f_findCell(rptCols[i].name);
        for (var j = 0; cell == null && j < fields.length; j++) {
            if (f_childText(fields[j], "FIELD_NAME").toLowerCase() == rptCols[i].name.toLowerCase()) {
                cell = { name: rptCols[i].name, table: table, field: f_childText(fields[j], "FIELD_NAME"), caption: f_childText(fields[j], "NAME") };
            }
        }
        cells.push(cell || { name: rptCols[i].name, table: "", field: "", caption: rptCols[i].name });
    }
    rptCells = cells;
}

// 报表：表头为列标题（设计时可改），其下为记录集的行
function f_draw() {
    var table = document.getElementById("tbReport");
    table.innerHTML = "";
    var head = table.insertRow(-1);
    for (var i = 0; i < rptCells.length; i++) {
        var th = document.createElement("th");
        if (rptView) {
            th.textContent = rptCells[i].caption;
        } else {
            var input = document.createElement("input");
            input.value = rptCells[i].caption;
            input.onchange = (function (cell) { return function () { cell.caption = this.value; }; })(rptCells[i]);
            th.appendChild(input);
        }
        head.appendChild(th);
    }
    for (var r = 0; r < rptRows.length; r++) {
        var tr = table.insertRow(-1);
        for (var c = 0; c < rptCells.length; c++) {
            var attr = rptCells[c].name;
            for (var k = 0; k < rptCols.length; k++) {
                if (rptCols[k].name == rptCells[c].name) {
                    attr = rptCols[k].attr;
                }
            }
            tr.insertCell(-1).textContent = rptRows[r].getAttribute(attr) || "";
        }
    }
}

function f_formatXml() {
    var doc = document.implementation.createDocument(null, "Report", null);
    doc.documentElement.appendChild(doc.createElement("Sql")).textContent = rptSql;
    for (var i = 0; i < rptCells.length; i++) {
        var cell = doc.createElement("Cell");
        cell.setAttribute("name", rptCells[i].name);
        if (rptCells[i].table) {
            cell.setAttribute("table", rptCells[i].table);
            cell.setAttribute("field", rptCells[i].field);
        }
        cell.setAttribute("caption", rptCells[i].caption);
        doc.documentElement.appendChild(cell);
    }
    return new XMLSerializer().serializeToString(doc);
}

// 打开的报表的格式：列和取数SQL，再按格式取数显示
function f_loadFormat(xml) {
    var doc = new DOMParser().parseFromString(xml || "<Report/>", "text/xml");
    var cells = doc.getElementsByTagName("Cell");
    rptSql = f_childText(doc, "Sql");
    rptCells = [];
    rptRows = [];
    for (var i = 0; i < cells.length; i++) {
        rptCells.push({ name: cells[i].getAttribute("name"), table: cells[i].getAttribute("table") || "", field: cells[i].getAttribute("field") || "",
            caption: cells[i].getAttribute("caption") });
    }
    document.getElementById("txtSql").value = rptSql;
    f_selectTable(rptCells.length > 0 ? rptCells[0].table : "");
    f_draw();
    if (rptSql != "") {
        f_fetch(rptSql, 1);
    }
}

function getCurrReportName() {
    var name = f_frameField("CurrReportName").value;
    document.getElementById("ReportName").value = name;
    document.getElementById("hdName").textContent = name;
}

function getFormatXml() {
    if (f_frameField("ReportType").value != "") {
        document.getElementById("selType").value = f_frameField("ReportType").value;
    }
    f_loadFormat(f_frameField("formatXml").value);
}

function getFormatXmlForUser() {
    rptView = true;
    document.getElementById("divDesign").style.display = "none";
    document.getElementById("hdName").textContent = f_frameField("CurrReportName").value;
    f_loadFormat(f_frameField("formatXml").value);
}

// 另存为：名称|报表类型（名称中的|写作~_~）
function f_saveAs() {
    var name = prompt("报表名称", document.getElementById("ReportName").value);
    if (name) {
        f_frameField("reportName").value = name.replace(/\|/g, "~_~") + "|" + document.getElementById("selType").value;
        f_frameField("formatXml").value = f_formatXml();
        f_post("lbnSaveFormatXml");
    }
}

function f_save() {
    f_frameField("CurrReportName").value = document.getElementById("ReportName").value;
    f_frameField("formatXml").value = f_formatXml();
    f_post("lbnCoverSaveFormatXml");
}

function f_issue() {
    f_frameField("reportName").value = document.getElementById("ReportName").value.replace(/\|/g, "~_~");
    f_post("lbnIssueReport");
}

// 打开页面时：有报表ID则打开该报表（从模块的报表列表打开的，即有报表类型的，为用户查看）
window.onload = function () {
    f_loadDict();
    if (document.getElementById("ReportID").value != "") {
        f_frameField("reportId").value = document.getElementById("ReportID").value;
        f_frameField("userType").value = document.getElementById("ReportType").value != "" ? "1" : "";
        f_post("lbnGetFormatXml");
    }
};
