<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemOneoffChargeAssociated" %>
<w:Label ID="lblAttributes" runat="server" Text="Attributes" /><br />
<w:GroupArea ID="gaAdjustmentAssociated" runat="server" Text="Associated">
	<w:EditBox ID="ebeffectiveDate" runat="server" LabelText="Effective date" /><br />
	<w:EditBox ID="ebExpireDate" runat="server" LabelText="Expire date" /><br />
	<w:EditBox ID="ebDefaultAdj" runat="server" LabelText="Default adjustment" HasPopupButton="true" PopupEvent="OnDefaultAdjustmentTypePopup" /><br />
	<w:EditBox ID="ebDefaultAdjCode" runat="server" LabelText="Adjustment code" /><br />
	<w:EditBox ID="ebRateCode" runat="server" LabelText="Rate code" HasPopupButton="true" PopupEvent="OnRateCodePopup" /><br />
	<w:EditBox ID="ebPenaltyCode" runat="server" LabelText="Penalty code" HasPopupButton="true" PopupEvent="OnPenaltyCodePopup" /><br />
	<w:CheckBox ID="cbDelinquencyExempt" runat="server" Text="Delinquency exempt" /><br />
	<w:UserControlContainer ID="uccOneOffType" runat="server" />
	<w:Label ID="lblBillingOptions" runat="server" Text="Billing options" /><br />
	<w:CheckBox ID="cbValueBased" runat="server" Text="Value based" /><br />
	<w:CheckBox ID="cbQuantityBased" runat="server" Text="Quantity based" /><br />
	<w:EditBox ID="ebValue" runat="server" LabelText="Value formula" HasPopupButton="true" PopupEvent="OnValueFormulaPopup" Event="OnValueFormulaChange" /><br />
	<w:UserControlContainer ID="uccQuantityValueBased" runat="server" />
</w:GroupArea>
