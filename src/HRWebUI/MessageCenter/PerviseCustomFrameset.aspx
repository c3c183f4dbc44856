<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.PreviseCustomFrameset" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>自定义预警</title></head>
<frameset cols="240,*">
    <frame name="frmleft" src="PreviseLeftTree.aspx?FItemClassID=C4C847A4-E239-40DD-AA8E-0424BFE64CE8" />
    <frame name="frmright" src="PreviseCustomRuleList.aspx?FNumber=" />
</frameset>
</html>
