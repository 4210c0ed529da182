<%@ Page Title="Building Information" Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="DemoData.BuildingInformation" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Building Information</h2>
</asp:Content>
