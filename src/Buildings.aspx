<%@ Page Title="Buildings" Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="DemoData.Buildings" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:HiddenField ID="hiBuildingId" runat="server" />
    <asp:HiddenField ID="hiMeterInfoId" runat="server" />
    <asp:GridView ID="grdBuildings" runat="server">
        <Columns>
            <asp:HyperLinkField Text="Open" DataNavigateUrlFields="BuildingID" DataNavigateUrlFormatString="Buildings.aspx?BuildingId={0}" />
        </Columns>
    </asp:GridView>
    <asp:TextBox ID="txtBuildingCode" runat="server" />
    <asp:TextBox ID="txtBuildingName" runat="server" />
    <asp:Button ID="btnSave" runat="server" Text="Save" Visible="false" OnClick="btnSave_Click" />
    <asp:GridView ID="grdBuildingMeters" runat="server">
        <Columns>
            <asp:HyperLinkField Text="Open" DataNavigateUrlFields="BuildingID,MeterInfoID" DataNavigateUrlFormatString="Buildings.aspx?BuildingId={0}&MeterInfoId={1}" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="grdBillingList" runat="server" />
</asp:Content>
