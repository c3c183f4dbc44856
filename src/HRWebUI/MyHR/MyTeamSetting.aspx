<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyTeamSetting" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的团队设置</title>
<script type="text/javascript">
    var isAutoShow = '<%= IsAutoShow %>';
    var permissionRange = '<%= _permissionRange %>';
    // 表格各行：第0列是否显示照片(1/0)，第1列顺序，第4列的tag为职员ID，第5列是否选中(1/0)
    function f_Rows() {
        var rows = [];
        var trs = document.getElementById('KDXGrid1').getElementsByTagName('tr');
        for (var i = 0; i < trs.length; i++) {
            var tds = trs[i].getElementsByTagName('td');
            if (tds.length == 6) {
                rows.push({ show: tds[0].getElementsByTagName('input')[0].value, seq: tds[1].getElementsByTagName('input')[0].value,
                    name: tds[4].innerText, id: tds[4].getAttribute('tag'), selected: tds[5].getElementsByTagName('input')[0].value });
            }
        }
        return rows;
    }
    function f_Post(opeType, rows, withShow) {
        var doc = document.implementation.createDocument('', 'Root', null);
        var add = function (name, text) { var e = doc.createElement(name); e.textContent = text; doc.documentElement.appendChild(e); };
        add('OpeType', opeType);
        add('IDS', rows.map(function (r) { return r.id; }).join(','));
        add('Names', rows.map(function (r) { return r.name; }).join(','));
        if (withShow) {
            add('isShowPic', rows.map(function (r) { return r.show; }).join(','));
            add('Sequence', rows.map(function (r) { return r.seq; }).join(','));
        }
        var request = new XMLHttpRequest();
        request.open('POST', 'MyHRDataDispose.aspx', false);
        request.send(doc);
        if (request.responseText != 'true') {
            alert(request.responseText);
        }
        window.location.reload();
    }
    function f_Save() { f_Post('UpdateMyTeam', f_Rows(), true); }
    function f_Drop() { f_Post('DelMyTeamMember', f_Rows().filter(function (r) { return r.selected == '1'; }), false); }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <kd:KDXGrid ID="KDXGrid1" runat="server">
            <Headers>
                <kd:KDXGridHeader>
                    <Columns>
                        <kd:KDXGridColumn Editable="true" />
                        <kd:KDXGridColumn Editable="true" />
                        <kd:KDXGridColumn />
                        <kd:KDXGridColumn />
                        <kd:KDXGridColumn />
                        <kd:KDXGridColumn Editable="true" />
                    </Columns>
                </kd:KDXGridHeader>
            </Headers>
        </kd:KDXGrid>
        <input type="hidden" id="hdSelectedIds" runat="server" />
        <asp:Literal ID="ltscript" runat="server" />
        <input type="button" value="保存" onclick="f_Save()" />
        <asp:LinkButton ID="lbDrop" runat="server" OnClientClick="f_Drop(); return false;">移出团队</asp:LinkButton>
    </form>
</body>
</html>
