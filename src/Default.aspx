<%@ Page Title="Home" Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="DemoData._Default" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <a href="Buildings.aspx">Buildings</a>
</asp:Content>
