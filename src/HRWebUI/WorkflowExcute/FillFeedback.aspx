<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.FillFeedback" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>填写反馈</title></head>
<body>
    <p>反馈意见：</p>
    <textarea id="txtFeedback" rows="6" cols="60"></textarea>
    <p><input type="button" value="确定" onclick="window.returnValue = document.getElementById('txtFeedback').value; window.close();" />
    <input type="button" value="取消" onclick="window.close();" /></p>
</body>
</html>
