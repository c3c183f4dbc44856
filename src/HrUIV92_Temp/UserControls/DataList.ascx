<%@ Control Language="C#" Inherits="HrUIV92_Temp.UserControls.DataList" %>
