<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemDepositAssociated" %>
<w:Label ID="lblAttributes" runat="server" Text="Attributes" /><br />
<w:GroupArea ID="gaDepositAssociated" runat="server" Text="Associated">
	<w:EditBox ID="ebeffectiveDate" runat="server" LabelText="Effective date" /><br />
	<w:EditBox ID="ebExpireDate" runat="server" LabelText="Expire date" /><br />
	<w:EditBox ID="ebDefaultAdj" runat="server" LabelText="Default adjustment" HasPopupButton="true" PopupEvent="OnDefaultAdjustmentTypePopup" /><br />
	<w:EditBox ID="ebDefaultAdjCode" runat="server" LabelText="Adjustment code" /><br />
	<w:EditBox ID="ebRateCode" runat="server" LabelText="Rate code" HasPopupButton="true" PopupEvent="OnRateCodePopup" /><br />
	<w:CheckBox ID="cbDelinquencyExempt" runat="server" Text="Delinquency exempt" /><br />
	<w:CheckBox ID="cbInitialDepositCharge" runat="server" Text="Initial deposit charge" Event="OnSelectInitialDepositCharge" /><br />
	<w:Label ID="lblBillingOptions" runat="server" Text="Billing options" /><br />
	<w:CheckBox ID="cbValueBased" runat="server" Text="Value based" /><br />
	<w:CheckBox ID="cbQuantityBased" runat="server" Text="Quantity based" /><br />
	<w:EditBox ID="ebValue" runat="server" LabelText="Value formula" HasPopupButton="true" PopupEvent="OnValueFormulaPopup" Event="OnValueFormulaChange" /><br />
</w:GroupArea>
