<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.F7Select" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title><%= HttpUtility.HtmlEncode(title) %></title>
    <script type="text/javascript" src="F7.js"></script>
    <script type="text/javascript">
        var f7Setting = {
            selectType: <%= HttpUtility.JavaScriptStringEncode(pramSelectType ?? "", true) %>,
            inParam: <%= HttpUtility.JavaScriptStringEncode(InParam ?? "", true) %>,
            displayField: <%= HttpUtility.JavaScriptStringEncode(pramdisplayField ?? "", true) %>,
            allowMultiSelect: <%= (pramAllowMultiSelect ?? "").ToLower() == "true" ? "true" : "false" %>,
            treeQuery: <%= HttpUtility.JavaScriptStringEncode(UrlPramString ?? "", true) %>,
            last: null
        };
    </script>
    <style type="text/css">
        iframe { border: 1px solid #ccc; }
    </style>
</head>
<body onload="f7Start()">
    <iframe name="f7toolbar" src="F7Toolbar.aspx?SelectType=<%= HttpUtility.UrlEncode(pramSelectType ?? "") %>" style="width:100%;height:60px"></iframe>
    <iframe name="f7tree" src="about:blank" style="width:32%;height:480px"></iframe>
    <iframe name="f7content" src="F7Welcom.aspx" style="width:66%;height:480px"></iframe>
    <form id="f7post" method="post" action="F7Welcom.aspx">
        <input type="hidden" name="hdParam" value="<%= HttpUtility.HtmlAttributeEncode(pramCustomRootItemData ?? "") %>" />
    </form>
</body>
</html>
