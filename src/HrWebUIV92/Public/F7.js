// F7选择框（F7Select.aspx）：上为工具条（F7Toolbar.aspx），左为树与快捷查询（F7Tree.aspx）与收藏夹（F7SchemaTree.aspx），
// 右为查询结果（F7Content.aspx）或高级查询（F7Advance.aspx）等。框架页面以POST（带hdParam：数据范围）打开，
// 各页面经f7Host()调用F7Select.aspx中的函数。选定的项目以 [{ id, text, data }] 返回给打开本窗口的页面
// （window.returnValue；在Dialog.aspx中时交给它）。

// 打开F7选择框的窗口（F7Select.aspx；其上的各框架向上找它）
function f7Host() {
    var w = window;
    while (w) {
        try {
            if (w.f7Setting) {
                return w;
            }
        } catch (e) {
            return null;
        }
        if (w.parent == w) {
            return null;
        }
        w = w.parent;
    }
    return null;
}

// 以POST（带hdParam）在框架target中打开页面
function f7Open(page, query, target) {
    var form = document.getElementById("f7post");
    form.action = page + (query ? "?" + query : "");
    form.target = target;
    form.submit();
}

function f7Query(pairs) {
    var parts = [];
    for (var name in pairs) {
        parts.push(encodeURIComponent(name) + "=" + encodeURIComponent(pairs[name] == null ? "" : pairs[name]));
    }
    return parts.join("&");
}

function f7Start() {
    var s = window.f7Setting;
    f7Open("F7Tree.aspx", s.treeQuery, "f7tree");
}

// 简单查询（树节点或快捷查询）：compare为空（以值开头，点选树节点）、exact或fuzzy；查询类型（收藏时保存）为compare，为空时为tree
function f7Search(field, value, compare) {
    var s = window.f7Setting;
    s.last = { searchType: compare || "tree", field: field || "", value: value || "", sql: "", fields: "" };
    f7Open("F7Content.aspx", f7Query({ type: s.selectType, searchType: s.last.searchType, InParam: s.inParam, displayField: s.displayField,
        Field: field || "", FieldValue: value || "", Compare: compare || "" }), "f7content");
}

// 再查最近一次的查询
function f7Repeat() {
    var last = window.f7Setting.last;
    if (!last) {
        f7Open("F7Welcom.aspx", "", "f7content");
    } else if (last.searchType == "adv") {
        f7AdvSearch(last.sql, last.fields);
    } else {
        f7Search(last.field, last.value, last.searchType == "tree" ? "" : last.searchType);
    }
}

// 打开高级查询
function f7Advance(schemaId) {
    var s = window.f7Setting;
    f7Open("F7Advance.aspx", f7Query({ Type: s.selectType, InParam: s.inParam, displayField: s.displayField, schemaID: schemaId || "" }), "f7content");
}

// 高级查询：条件SQL与条件字段存入会话（Public/ClientGetData.aspx?source=SetF7ConditionSource），再查询
function f7AdvSearch(where, fields) {
    var s = window.f7Setting;
    var doc = document.implementation.createDocument(null, "root", null);
    var c = doc.createElement("F7Condition");
    c.textContent = where;
    doc.documentElement.appendChild(c);
    var f = doc.createElement("F7ConditionFields");
    f.textContent = fields;
    doc.documentElement.appendChild(f);
    var xhr = new XMLHttpRequest();
    xhr.open("POST", "ClientGetData.aspx?source=SetF7ConditionSource", false);
    xhr.setRequestHeader("Content-Type", "text/xml; charset=utf-8");
    xhr.send(new XMLSerializer().serializeToString(doc));
    s.last = { searchType: "adv", field: "", value: "", sql: where, fields: fields };
    f7Open("F7Content.aspx", f7Query({ type: s.selectType, searchType: "adv", InParam: s.inParam, displayField: s.displayField }), "f7content");
}

// 打开收藏夹中的方案（按保存的查询类型比较；群组在F7SearchResult.aspx中列出其项目）
function f7OpenSchema(schemaId, searchType) {
    var s = window.f7Setting;
    var page = searchType == "group" ? "F7SearchResult.aspx" : "F7Content.aspx";
    var compare = searchType == "exact" || searchType == "fuzzy" ? searchType : "";
    f7Open(page, f7Query({ type: s.selectType, InParam: s.inParam, displayField: s.displayField, DisplayType: s.displayField, Compare: compare,
        schemaID: schemaId }), "f7content");
}

// 最近一次查询（添加到收藏夹时保存它）
function f7LastSearch() {
    return window.f7Setting.last;
}

// 添加到收藏夹、整理收藏夹
function f7AddFavourite() {
    if (!window.f7Setting.last) {
        alert("请先查询");
        return;
    }
    f7Open("F7Schema.aspx", f7Query({ type: window.f7Setting.selectType, GroupType: "Schema" }), "f7content");
}

function f7ManageFavourites() {
    f7Open("F7SchemaManage.aspx", f7Query({ type: window.f7Setting.selectType, GroupType: "Schema", IsShowDetail: "true" }), "f7content");
}

// 收藏夹有变动：刷新树框架中的收藏夹
function f7FavouritesChanged() {
    try {
        var tree = window.frames["f7tree"];
        tree.frames["f7schema"].location.reload();
    } catch (e) {
    }
}

// 返回选定的项目、取消
function f7Return(items) {
    if (!window.f7Setting.allowMultiSelect && items && items.length > 1) {
        items = items.slice(0, 1);
    }
    if (window.parent != window && window.parent.dialogReturn) {
        window.parent.dialogReturn(items);
        return;
    }
    window.returnValue = items;
    if (window.opener && window.opener.f7Picked) {
        window.opener.f7Picked(items);
    }
    window.close();
}

function f7Cancel() {
    f7Return(null);
}

// 结果列表（KDGrid）：点选行为选中（不可多选时只选一行），双击为选定并返回
function f7GridRows(gridId) {
    var grid = document.getElementById(gridId);
    return grid ? grid.querySelectorAll("tr[key]") : [];
}

function f7InitGrid(gridId) {
    var rows = f7GridRows(gridId);
    var host = f7Host();
    var multi = host && host.f7Setting.allowMultiSelect;
    for (var i = 0; i < rows.length; i++) {
        rows[i].onclick = function () {
            if (!multi) {
                var all = f7GridRows(gridId);
                for (var j = 0; j < all.length; j++) {
                    if (all[j] != this) {
                        all[j].removeAttribute("selected");
                        all[j].style.background = "";
                    }
                }
            }
            if (this.getAttribute("selected")) {
                this.removeAttribute("selected");
                this.style.background = "";
            } else {
                this.setAttribute("selected", "selected");
                this.style.background = "#cde";
            }
        };
        rows[i].ondblclick = function () {
            f7Pick([this]);
        };
    }
}

function f7Item(row) {
    var data = {};
    for (var i = 0; i < row.attributes.length; i++) {
        var a = row.attributes[i];
        if (a.name != "selected" && a.name != "style") {
            data[a.name] = a.value;
        }
    }
    var text = row.getAttribute("name");
    if (!text && row.cells.length > 0) {
        text = row.cells[0].textContent;
    }
    return { id: row.getAttribute("key"), text: text, data: data };
}

function f7Pick(rows) {
    var items = [];
    for (var i = 0; i < rows.length; i++) {
        items.push(f7Item(rows[i]));
    }
    if (items.length == 0) {
        alert("请选择");
        return false;
    }
    var host = f7Host();
    if (host) {
        host.f7Return(items);
    } else {
        window.returnValue = items;
        window.close();
    }
    return false;
}

function f7PickSelected(gridId) {
    var rows = f7GridRows(gridId);
    var picked = [];
    for (var i = 0; i < rows.length; i++) {
        if (rows[i].getAttribute("selected")) {
            picked.push(rows[i]);
        }
    }
    return f7Pick(picked);
}

function f7CancelPick() {
    var host = f7Host();
    if (host) {
        host.f7Cancel();
    } else {
        window.returnValue = null;
        window.close();
    }
    return false;
}

// 同步POST到GetDataForClient.aspx（收藏夹的增删改），返回其回答
function f7Data(query, xml) {
    var xhr = new XMLHttpRequest();
    xhr.open("POST", "GetDataForClient.aspx?" + query, false);
    xhr.setRequestHeader("Content-Type", "text/xml; charset=utf-8");
    xhr.send(xml || "");
    return xhr.responseText;
}

function f7XmlText(text) {
    return String(text == null ? "" : text).replace(/&/g, "&amp;").replace(/</g, "&lt;").replace(/>/g, "&gt;");
}
