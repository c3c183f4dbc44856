// 选择器页面的树：点选节点文字为选中该节点；“确定”把所选的节点（有勾选框时为勾选的节点）返回给
// 打开本窗口的页面（window.returnValue：{ id, text, data } 的数组，取自节点的nodeid、文字和nodedata；
// 以window.open打开时交给打开者的f7Picked），“取消”返回null；两者都关闭窗口。
document.onclick = function (e) {
    var target = (e || window.event).target;
    if (target.tagName != "SPAN" || target.parentNode.tagName != "LI") {
        return;
    }
    var old = document.querySelectorAll("li[selected]");
    for (var i = 0; i < old.length; i++) {
        old[i].removeAttribute("selected");
        old[i].querySelector("span").style.background = "";
    }
    target.parentNode.setAttribute("selected", "selected");
    target.style.background = "#cde";
};

function treeNodeText(li) {
    for (var c = li.firstElementChild; c != null; c = c.nextElementSibling) {
        if (c.tagName == "SPAN" || c.tagName == "A") {
            return c.textContent;
        }
    }
    return "";
}

function treePick(treeId) {
    var tree = document.getElementById(treeId);
    var nodes = [];
    var boxes = tree.querySelectorAll("input[type=checkbox]");
    for (var i = 0; i < boxes.length; i++) {
        if (boxes[i].checked) {
            nodes.push(boxes[i].parentNode);
        }
    }
    if (boxes.length == 0) {
        var selected = tree.querySelectorAll("li[selected]");
        for (var j = 0; j < selected.length; j++) {
            nodes.push(selected[j]);
        }
    }
    var items = [];
    for (var k = 0; k < nodes.length; k++) {
        items.push({ id: nodes[k].getAttribute("nodeid"), text: treeNodeText(nodes[k]), data: nodes[k].getAttribute("nodedata") });
    }
    window.returnValue = items;
    if (window.opener && window.opener.f7Picked) {
        window.opener.f7Picked(items);
    }
    window.close();
    return false;
}

function treeCancel() {
    window.returnValue = null;
    window.close();
    return false;
}
