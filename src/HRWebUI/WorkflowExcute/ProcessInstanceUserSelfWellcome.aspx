<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.ProcessInstanceUserSelfWellcome" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的流程</title></head>
<frameset rows="60,*" frameborder="0">
    <frame name="frmForm" src="ProcessInstanceUserSelfForm.aspx" scrolling="no" />
    <frame name="frmList" src="ProcessInstanceUserSelfList.aspx" />
</frameset>
</html>
