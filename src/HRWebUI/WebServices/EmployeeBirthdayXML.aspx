<%@ Page Language="C#" Inherits="HRWebUI.WebServices.EmployeeBirthdayXML" %>
