<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.PreviseCustomFrameset" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>自定义预警</title></head>
<frameset cols="240,*">
    <frame name="frmleft" src="PreviseLeftTree.aspx?FItemClassID=5C1D8E2A-7B3F-4E6A-9D21-3F4A8B6C0E17" />
    <frame name="frmright" src="PreviseCustomRuleList.aspx?FNumber=" />
</frameset>
</html>
