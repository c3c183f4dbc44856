<%@ Page Language="C#" Inherits="HRWebUI.Public.ValidatePic" %>
