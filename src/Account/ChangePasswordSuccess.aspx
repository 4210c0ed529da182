<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="DemoData.Account.ChangePasswordSuccess" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Your password has been changed.</p>
</asp:Content>
