<%@ Page Language="C#" Inherits="HrWebUIV92.Public.LeftTreeFrameset" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>tree</title></head>
<frameset rows="28,*" frameborder="0">
    <frame name="toolbar" src="FrameToolbar.aspx?framebasename=<%= Server.UrlEncode(FramebaseName) %>&treeviewname=<%= Server.UrlEncode(TreeviewName) %>" scrolling="no" />
    <frameset cols="220,*" frameborder="1">
        <frame name="frmleft" src="../Trees/<%= TreeviewName %>.aspx?ShowType=<%= pramShowType %>&FrameworkId=<%= pramFrameworkId %>&AllowMultiSelect=<%= pramAllowMultiSelect %>&ShowLevel=<%= pramShowLevel %>&SelectType=<%= pramSelectType %>&CustomRootItem=<%= pramCustomRootItem %>&CustomRootItemDataType=<%= pramCustomRootItemDataType %>&CustomRootItemData=<%= pramCustomRootItemData %>&DisplayBS=<%= pramDisplayBS %>&SelectedID=<%= pramSelectedID %>" />
        <frame name="frmright" src="<%= FrmrightUrl %>" />
    </frameset>
</frameset>
</html>
