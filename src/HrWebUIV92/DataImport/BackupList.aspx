<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.DataImport.BackupList" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>历史数据列表</title>
    <script type="text/javascript">
        function selectedIds() {
            var ids = [], boxes = document.getElementsByName("chkItem");
            for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) ids.push(boxes[i].value); }
            return ids;
        }
        function createBackup() { window.open("CreateBackup_step1.aspx", "backup"); }
        function dropBackup() {
            var ids = selectedIds();
            if (ids.length == 0) { alert("请选择要删除的备份！"); return; }
            window.open("DropBackup.aspx?DeleteItemsID=" + ids.join(","), "dropbackup");
        }
        function switchBackup() {
            var ids = selectedIds();
            if (ids.length != 1) { alert("请选择一个备份！"); return; }
            window.open("BackupSwitch.aspx?id=" + ids[0], "switchbackup");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div>
            <a href="javascript:createBackup()">新建备份</a>
            <a href="javascript:switchBackup()">切换到备份</a>
            <a href="javascript:dropBackup()">删除</a>
        </div>
        <kdg:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="Name" />
                <asp:BoundColumn DataField="BackupDate" />
                <asp:BoundColumn DataField="BackupPerson" />
                <asp:BoundColumn DataField="Description" />
            </Columns>
        </kdg:KDGrid>
    </form>
</body>
</html>
