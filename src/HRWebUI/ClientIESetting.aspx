<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.ClientIESetting" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>IE设置</title></head>
<body>
    <h3>IE设置</h3>
    <ol>
        <li>把本站点加入“受信任的站点”。</li>
        <li>允许本站点弹出窗口。</li>
    </ol>
</body>
</html>
