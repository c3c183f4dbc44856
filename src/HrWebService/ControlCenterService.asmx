<%@ WebService Language="C#" Class="HrWebService.ControlCenterService" %>
