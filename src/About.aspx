<%@ Page Title="About" Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="DemoData.About" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>About</h2>
</asp:Content>
