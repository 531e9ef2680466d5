<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemOneoffChargeAssociated" %>
<w:Label ID="lblAttributes" runat="server" Text="Attributes" /><br />
<w:GroupArea ID="gaAdjustmentAssociated" runat="server" Text="Associated">
	<w:EditBox ID="ebeffectiveDate" FormatType="Date" runat="server" Bind="LineItemSetup.EffectiveDate" LabelText="Effective date" /><br />
	<w:EditBox ID="ebExpireDate" FormatType="Date" runat="server" Bind="LineItemSetup.ExpireDate" LabelText="Expire date" /><br />
	<w:EditBox ID="ebDefaultAdj" runat="server" Bind="LineItemSetup.DefaultAdjustmentSetup.Code" LabelText="Default adjustment" HasPopupButton="true" PopupEvent="OnDefaultAdjustmentTypePopup" /><br />
	<w:EditBox ID="ebDefaultAdjCode" runat="server" LabelText="Adjustment code" /><br />
	<w:EditBox ID="ebRateCode" runat="server" Bind="LineItemSetup.RateCode.RateCode" LabelText="Rate code" HasPopupButton="true" PopupEvent="OnRateCodePopup" /><br />
	<w:EditBox ID="ebPenaltyCode" runat="server" Bind="LineItemSetup.PenaltyCode.Code" LabelText="Penalty code" HasPopupButton="true" PopupEvent="OnPenaltyCodePopup" /><br />
	<w:CheckBox ID="cbDelinquencyExempt" runat="server" Bind="LineItemSetup.IsDelinquencyExempt" Text="Delinquency exempt" /><br />
	<w:UserControlContainer ID="uccOneOffType" runat="server" />
	<w:Label ID="lblBillingOptions" runat="server" Text="Billing options" /><br />
	<w:CheckBox ID="cbValueBased" runat="server" Bind="LineItemSetup.IsValueBased" Text="Value based" /><br />
	<w:CheckBox ID="cbQuantityBased" runat="server" Bind="LineItemSetup.IsQuantityBased" Text="Quantity based" /><br />
	<w:EditBox ID="ebValue" runat="server" Bind="LineItemSetup.ValueFormula.HandlerDisplayName" LabelText="Value formula" HasPopupButton="true" PopupEvent="OnValueFormulaPopup" Event="OnValueFormulaChange" /><br />
	<w:UserControlContainer ID="uccQuantityValueBased" runat="server" />
</w:GroupArea>
