<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WebServices.EmployeeBirthdayXML" %>
