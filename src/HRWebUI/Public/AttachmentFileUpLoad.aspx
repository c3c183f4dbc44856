<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.AttachmentFileUpLoad" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>附件管理</title>
    <script type="text/javascript">
        function GOTO(url) { window.open(url, "_blank"); }
        function collectSelected() {
            var ids = [], boxes = document.getElementsByName("chkItem");
            for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) ids.push(boxes[i].value); }
            if (ids.length == 0) { alert("请选择要删除的附件！"); return false; }
            document.getElementById("selectedids").value = ids.join(",");
            return confirm("确定要删除选中的附件吗？");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <asp:Panel ID="container" runat="server">
            <div style="display:<%= isVisual %>">
                <input type="file" id="UploadedFile" runat="server" />
                <asp:LinkButton ID="lbUpload" runat="server" Text="上传" />
                <asp:LinkButton ID="lbDelete" runat="server" Text="删除" OnClientClick="return collectSelected();" />
            </div>
            <asp:Label ID="lblStatus" runat="server" />
            <input type="hidden" id="selectedids" runat="server" />
            <kdg:KDGrid ID="dgItemList" runat="server">
                <Columns>
                    <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value="<%# Eval("FID") %>" /></ItemTemplate></asp:TemplateColumn>
                    <asp:TemplateColumn><ItemTemplate><%# ShowControl(Eval("FID")) %></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="FFileName" />
                    <asp:TemplateColumn><ItemTemplate><%# Eval("FFileSize") == DBNull.Value ? string.Empty : (Convert.ToInt32(Eval("FFileSize")) / 1024d).ToString("0.00") %></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="FUploadDate" />
                </Columns>
            </kdg:KDGrid>
        </asp:Panel>
    </form>
</body>
</html>
