<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebRebateGroup" runat="server" LabelText="Rebate group" /><br />
</w:SearchGridLayout>
<w:Button ID="btnSearch" runat="server" Text="Search" Event="OnSearch" /><br />
<w:Grid ID="grdRebateGroup" runat="server" KeyColumn="gcRebateGroupKey" Event="OnSelect">
	<w:GridColumn ID="gcRebateGroupKey" runat="server" Text="Key" HideAlways="true" />
	<w:GridColumn ID="gcRebateGroupCode" runat="server" Text="Rebate group" />
	<w:GridColumn ID="gcDescription" runat="server" Text="Description" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnCancel" />
