<%@ Application Inherits="DemoData.Global" Language="C#" %>
