<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemServices" %>
<w:Grid ID="gdServices" runat="server" KeyColumn="gcLineItemSetupServiceDefinitionKey">
	<w:GridColumn ID="gcLineItemSetupServiceDefinitionKey" runat="server" Text="Key" HideAlways="true" />
	<w:GridColumn ID="gcServiceDefinition" runat="server" Text="Service" PopupEvent="OnServiceDefinitionPopUp" />
	<w:GridColumn ID="gcServiceDefinitionCode" runat="server" Text="Service key" HideAlways="true" />
	<w:GridColumn ID="gcIsPrimary" runat="server" Text="Primary" />
	<w:GridColumn ID="gcValueFormulaKey" runat="server" Text="Formula key" HideAlways="true" />
	<w:GridColumn ID="gcValueFormulaCode" runat="server" Text="Value formula" />
	<w:GridColumn ID="gcValueUOM" runat="server" Text="Unit of measure" />
	<w:GridColumn ID="gcEditService" runat="server" Text="Edit" Event="OnEditServices" />
	<w:GridColumn ID="gcDeleteService" runat="server" Text="Delete" Event="OnDeleteService" Delete="true" />
</w:Grid>
<w:Button ID="btnAddService" runat="server" Text="Add" Event="OnAddServices" />
<w:Button ID="btnValueFormula" runat="server" Text="Value formula" Event="OnClickLineItemServiceDefinitionsValueFormulaPopup" />
<w:Button ID="btnUOM" runat="server" Text="Unit of measure" Event="OnClickUOMPopUp" /><br />
<w:EditBox ID="ebQuantity" runat="server" Bind="LineItemSetup.DefaultQuantity" LabelText="Quantity" /><br />
<w:EditBox ID="ebRoundTo" runat="server" Bind="LineItemSetup.RoundTo" LabelText="Round to" /><br />
