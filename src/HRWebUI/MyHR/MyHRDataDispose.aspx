<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyHRDataDispose" %>
