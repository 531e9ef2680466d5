<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemSearchPopup" %>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebLineItemSetup" runat="server" LabelText="Line Item" /><br />
	<w:EditBox ID="ebDescription" runat="server" LabelText="Description" /><br />
	<w:CheckBox ID="ckEffectiveOnly" runat="server" Text="Effective only" /><br />
	<w:Label ID="lblFamily" runat="server" Text="Family" />
	<w:DropDownBox ID="ddBillingFamily" runat="server" /><br />
</w:SearchGridLayout>
<w:Button ID="btnSearch" runat="server" Text="Search" Event="OnSearch" /><br />
<w:Grid ID="grdLineItemSetup" runat="server" KeyColumn="gcLineItemSetupKey" Event="OnSelect">
	<w:GridColumn ID="gcLineItemSetupKey" runat="server" Text="Key" DataField="LineItemSetup.LineItemSetupKey" HideAlways="true" />
	<w:GridColumn ID="gcCode" runat="server" Text="Code" DataField="LineItemSetup.Code" />
	<w:GridColumn ID="gcDescription" runat="server" Text="Description" DataField="LineItemSetup.Description" />
	<w:GridColumn ID="gcBillingFamily" runat="server" Text="Family" DataField="LineItemSetup.BillingFamily" />
	<w:GridColumn ID="gcValueBased" runat="server" Text="Value based" DataField="LineItemSetup.IsValueBased" />
	<w:GridColumn ID="gcQuantityBased" runat="server" Text="Quantity based" DataField="LineItemSetup.IsQuantityBased" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnCancel" />
