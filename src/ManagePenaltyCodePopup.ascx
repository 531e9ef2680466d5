<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebCode" runat="server" LabelText="Penalty code" /><br />
</w:SearchGridLayout>
<w:Button ID="btnSearch" runat="server" Text="Search" Event="OnSearch" /><br />
<w:Grid ID="grdPenaltyCode" runat="server" KeyColumn="gcPenaltyCodeKey" Event="OnSelect">
	<w:GridColumn ID="gcPenaltyCodeKey" runat="server" Text="Key" DataField="PenaltyCode.PenaltyCodeKey" HideAlways="true" />
	<w:GridColumn ID="gcCode" runat="server" Text="Code" DataField="PenaltyCode.Code" />
	<w:GridColumn ID="gcDescription" runat="server" Text="Description" DataField="PenaltyCode.Description" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnCancel" />
