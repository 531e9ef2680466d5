<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemAssociatedInformation" %>
<w:Label ID="lblAttributes" runat="server" Text="Attributes" /><br />
<w:EditBox ID="ebeffectiveDate" FormatType="Date" runat="server" Bind="LineItemSetup.EffectiveDate" LabelText="Effective date" /><br />
<w:EditBox ID="ebExpireDate" FormatType="Date" runat="server" Bind="LineItemSetup.ExpireDate" LabelText="Expire date" /><br />
<w:EditBox ID="ebDefaultAdj" runat="server" Bind="LineItemSetup.DefaultAdjustmentSetup.Code" LabelText="Default adjustment" HasPopupButton="true" PopupEvent="OnDefaultAdjustmentTypePopup" /><br />
<w:EditBox ID="ebDefaultAdjCode" runat="server" LabelText="Adjustment code" /><br />
<w:CheckBox ID="cbDelinquencyExempt" runat="server" Bind="LineItemSetup.IsDelinquencyExempt" Text="Delinquency exempt" /><br />
<w:EditBox ID="ebPenalty" runat="server" LabelText="Penalty" /><br />
<w:EditBox ID="ebPenaltyCode" runat="server" Bind="LineItemSetup.PenaltyCode.Code" LabelText="Penalty code" HasPopupButton="true" PopupEvent="OnPenaltyCodePopup" /><br />
<w:GroupArea ID="gaBillOptions" runat="server" Text="Billing options">
	<w:Label ID="lblBillingOptions" runat="server" Text="Billing options" /><br />
	<w:CheckBox ID="cbServiceBased" runat="server" Text="Service based (fixed charge)" Bind="LineItemSetup.ServiceBasedTypeIndicator" Event="OnSelectedServiceBasedTypeChange" /><br />
	<w:CheckBox ID="cbReadingBased" runat="server" Text="Reading based" Bind="LineItemSetup.IsReadingBased" Event="OnSelectedServiceBasedTypeChange" /><br />
	<w:CheckBox ID="cbPropertyBased" runat="server" Text="Property based" /><br />
	<w:CheckBox ID="cbSurcharge" runat="server" Text="Surcharge" /><br />
	<w:CheckBox ID="cbDiscount" runat="server" Text="Discount" /><br />
</w:GroupArea>
<w:GroupArea ID="gaCriteria" runat="server" Text="Criteria">
	<w:EditBox ID="ebCondition" runat="server" Bind="LineItemSetup.ConditionFormula.HandlerDisplayName" LabelText="Condition formula" HasPopupButton="true" PopupEvent="OnConditionFormulaPopup" Event="OnConditionFormulaChange" /><br />
</w:GroupArea>
<w:GroupArea ID="gaCalculation" runat="server" Text="Calculation">
	<w:UserControlContainer ID="uccServicebasedCalculation" runat="server" />
	<w:EditBox ID="ebValue" runat="server" Bind="LineItemSetup.ValueFormula.HandlerDisplayName" LabelText="Value formula" HasPopupButton="true" PopupEvent="OnValueFormulaPopup" Event="OnValueFormulaChange" /><br />
	<w:EditBox ID="ebRateCode" runat="server" Bind="LineItemSetup.RateCode.RateCode" LabelText="Rate code" HasPopupButton="true" PopupEvent="OnRateCodePopup" /><br />
	<w:DropDownBox ID="ddRateChangeAlgorithm" runat="server" Bind="LineItemSetup.RateChangeAlgorithm" LabelText="Rate change algorithm" /><br />
</w:GroupArea>
<w:GroupArea ID="gaBudgetBilling" runat="server" Text="Budget billing">
	<w:CheckBox ID="cbIncludeInBudgetedAmount" runat="server" Bind="LineItemSetup.IncludeInBudgetedAmount" Text="Include in budgeted amount" Event="OnSelectionChangeInCludeBudgetedAmount" /><br />
	<w:CheckBox ID="cbAllowsVariance" runat="server" Bind="LineItemSetup.IsBudgetBillingVariant" Text="Allows variance" Event="OnSelectionChangeAllowsVariance" Enabled="false" /><br />
	<w:EditBox ID="ebSettleLineItem" runat="server" Bind="LineItemSetup.SettlementLineItemSetup.Code" LabelText="Settle line item" HasPopupButton="true" PopupEvent="OnClickSettlementLineItemSetupPopup" Enabled="false" /><br />
</w:GroupArea>
