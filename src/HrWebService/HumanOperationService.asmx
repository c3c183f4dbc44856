<%@ WebService Language="C#" Class="HrWebService.HumanOperationService" %>
