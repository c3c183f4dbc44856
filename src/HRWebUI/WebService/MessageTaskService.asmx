<%@ WebService Language="C#" Class="HRWebUI.WebService.MessageTaskService, HrWeb" %>
