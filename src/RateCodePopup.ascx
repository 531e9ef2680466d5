<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in for the rate table module's rate code lookup (RateCodePopupApplet in stubs/Welririx.Platform/OtherModulePopups.cs). --%>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebRateCode" runat="server" LabelText="Rate code" /><br />
</w:SearchGridLayout>
<w:Button ID="btnSearch" runat="server" Text="Search" Event="OnSearch" /><br />
<w:Grid ID="grdRateCode" runat="server" KeyColumn="gcRateCodeKey" Event="OnSelect">
	<w:GridColumn ID="gcRateCodeKey" runat="server" Text="Key" DataField="RateCode.RateCodeKey" HideAlways="true" />
	<w:GridColumn ID="gcRateCode" runat="server" Text="Rate code" DataField="RateCode.RateCode" />
	<w:GridColumn ID="gcDescription" runat="server" Text="Description" DataField="RateCode.Description" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnCancel" />
