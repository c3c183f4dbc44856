<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyHRISetting" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>HR统计指标设置</title>
<script type="text/javascript">
    function f_Items(prefix, withSerial) {
        var items = [];
        for (var i = 0; document.getElementById(prefix + 'C2R' + i); i++) {
            var box = document.getElementById(prefix + 'C2R' + i);
            var item = box.getAttribute('tag') + ':' + (box.checked ? 1 : 0);
            if (withSerial) {
                item += ':' + document.getElementById(prefix + 'C3R' + i).value;
            }
            items.push(item);
        }
        return items.join(',');
    }
    function f_Save() {
        var doc = document.implementation.createDocument('', 'Root', null);
        var type = doc.createElement('OpeType');
        type.textContent = 'SaveMyHRISetting';
        var arg = doc.createElement('argStr');
        arg.textContent = 'Units=' + f_Items('KG1', false) + '\nTargets=' + f_Items('KG2', true);
        doc.documentElement.appendChild(type);
        doc.documentElement.appendChild(arg);
        var request = new XMLHttpRequest();
        request.open('POST', 'MyHRDataDispose.aspx', false);
        request.send(doc);
        if (request.responseText != 'true') {
            alert(request.responseText);
        }
        else {
            window.close();
        }
        return false;
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <kdg:KDGrid ID="KDGrid" runat="server">
            <Columns>
                <asp:BoundColumn DataField="UnitID" Visible="false" />
                <asp:BoundColumn DataField="UnitName" />
                <asp:BoundColumn DataField="Selected" />
            </Columns>
        </kdg:KDGrid>
        <kdg:KDGrid ID="KDGrid1" runat="server">
            <Columns>
                <asp:BoundColumn DataField="ID" Visible="false" />
                <asp:TemplateColumn><ItemTemplate><%# DataBinder.Eval(Container.DataItem, EmShowFieldName) %></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="Selected" />
                <asp:BoundColumn DataField="Serial" />
            </Columns>
        </kdg:KDGrid>
        <input type="hidden" id="hdFilter" runat="server" />
        <asp:LinkButton ID="lbQuery" runat="server" />
        <kd:KDErpButton ID="imgBtn1" runat="server" OnClientClick="return f_Save();" />
        <kd:KDErpButton ID="imgBtn2" runat="server" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
