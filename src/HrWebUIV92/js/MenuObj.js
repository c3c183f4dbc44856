// Left menu of the workspace (NavMenuSubSys.aspx): titles and subtitles open and close the entries
// below them; an entry opens its page in the "main" frame. Entries of the employee and manager
// menus carry module IDs and open the module's flow chart (ModuleChart.aspx); the administrator
// menu's codes open the pages named in MenuPages, codes not named there open nothing.
// (ASCII only: the menu page is GB2312.)

// The chart type of the modules the workspace's default pages name; other modules are MODULE.
var MenuModuleTypes = {
    '2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38': 'WDGZT',
    '8dea4f6f-e93e-45cf-95ef-fad9c872a68f': 'JLRPT',
    '335b35c2-c5a0-4254-8306-abd7b1dab193': 'CEO',
    '3d183818-b506-4b70-b468-344b07e0a728': 'CXBB'
};

// Pages of the menu codes (administrator menu) and of the statistics entries (employee menu).
var MenuPages = {
    'sjbf': 'DataImport/BackupList.aspx',
    'zdybb': 'Report/WebReport_List.aspx?Category=0',
    'zdytd': 'Report/WebReport_List.aspx?Category=1',
    'yjbbsz': 'Public/HRIndex_MailSettingList.aspx',
    'bbtyfl': 'Report/ManagerSchemeList.aspx',
    'HRIndex': 'MyHR/MyHRStatisticList.aspx',
    'MyGroup': 'MyHR/MyTeam.aspx',
    'CommonReport': 'Report/MySchemeFrameset.aspx',
    'CommonFunction': 'MyHR/MyHRK3FuncList.aspx'
};

// The title of the administrator's initialisation entries (chart type CSHSZ).
var MenuInitTitle = '\u521d\u59cb\u5316\u8bbe\u7f6e';

function MenuIsModule(id) {
    return /^[0-9a-f]{8}-[0-9a-f]{4}-[0-9a-f]{4}-[0-9a-f]{4}-[0-9a-f]{12}$/i.test(id);
}

// The page an entry opens, '' when none.
function MenuUrl(id, parentId) {
    if (MenuPages.hasOwnProperty(id)) {
        return MenuPages[id];
    }
    if (!MenuIsModule(id)) {
        return '';
    }
    id = id.toLowerCase();
    var type = MenuModuleTypes[id] || (parentId == MenuInitTitle ? 'CSHSZ' : 'MODULE');
    return 'ModuleChart.aspx?ModuleID=' + id + '&type=' + type;
}

// Asks Public/ClientGetData.aspx (source SaveMenuId, GetSystemMenu); returns its answer.
function MenuAsk(source, id) {
    var xhr = new XMLHttpRequest();
    xhr.open('GET', 'Public/ClientGetData.aspx?source=' + source + '&menuId=' + encodeURIComponent(id), false);
    xhr.send(null);
    return xhr.status == 200 ? xhr.responseText : '';
}

// Remembers the chosen menu in the session (module IDs and the statistics entries only).
function MenuSave(id) {
    if (MenuIsModule(id) || /^(HRIndex|MyGroup|CommonReport|CommonFunction)$/.test(id)) {
        MenuAsk('SaveMenuId', id);
    }
}

function MenuOpen(url) {
    if (url != '' && parent.frames['main']) {
        parent.frames['main'].location.href = url;
    }
}

// The entries a title (up to the next title) or a subtitle (its sub-items) opens and closes.
function MenuChildren(head) {
    var list = [];
    for (var e = head.nextSibling; e; e = e.nextSibling) {
        if (e.className == 'menutitle' || head.className == 'menusubtitle' && e.className != 'menusubitem') {
            break;
        }
        list.push(e);
    }
    return list;
}

function MenuShow(head, open) {
    head.setAttribute('opened', open ? '1' : '0');
    var list = MenuChildren(head), sub = null;
    for (var i = 0; i < list.length; i++) {
        var e = list[i];
        if (e.className != 'menusubitem') {
            sub = e.className == 'menusubtitle' ? e : null;
        }
        e.style.display = open && (sub == null || e == sub || sub.getAttribute('opened') == '1') ? '' : 'none';
    }
}

function MenuClick(div) {
    var id = div.getAttribute('menuid');
    if (div.className == 'menutitle' || div.className == 'menusubtitle') {
        MenuShow(div, div.getAttribute('opened') != '1');
        if (MenuIsModule(id)) {
            MenuSave(id);
            if (MenuAsk('GetSystemMenu', id) == 'true') {
                MenuOpen(MenuUrl(id, ''));
            }
        }
        return;
    }
    var url = MenuUrl(id, div.getAttribute('parent'));
    if (url != '') {
        MenuSave(id);
        MenuOpen(url);
    }
}

// Subtitles start open; of the titles only the selected one (the first when none is).
function MenuInit(selectedIndex, defaultGuid) {
    var divs = document.getElementById('menu').getElementsByTagName('div');
    for (var i = 0; i < divs.length; i++) {
        if (divs[i].className == 'menusubtitle') {
            divs[i].setAttribute('opened', '1');
        }
    }
    var selected = document.getElementById('m' + selectedIndex) || document.getElementById('m1');
    for (var j = 0; j < divs.length; j++) {
        if (divs[j].className == 'menutitle') {
            MenuShow(divs[j], divs[j] == selected);
        }
    }
    if (defaultGuid != '') {
        MenuSave(defaultGuid);
    }
}
