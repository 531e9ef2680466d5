<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemAdjustmentAssociated" %>
<w:Label ID="lblAttributes" runat="server" Text="Attributes" /><br />
<w:GroupArea ID="gaAdjustmentAssociated" runat="server" Text="Associated">
	<w:EditBox ID="ebeffectiveDate" FormatType="Date" runat="server" Bind="LineItemSetup.EffectiveDate" LabelText="Effective date" /><br />
	<w:EditBox ID="ebExpireDate" FormatType="Date" runat="server" Bind="LineItemSetup.ExpireDate" LabelText="Expire date" /><br />
	<w:EditBox ID="ebPenaltyCode" runat="server" Bind="LineItemSetup.PenaltyCode.Code" LabelText="Penalty code" HasPopupButton="true" PopupEvent="OnPenaltyCodePopup" /><br />
	<w:CheckBox ID="cbDelinquencyExempt" runat="server" Bind="LineItemSetup.IsDelinquencyExempt" Text="Delinquency exempt" /><br />
	<w:CheckBox ID="cbApplyAdjDeposit" runat="server" Bind="LineItemSetup.IsDepositApplicable" Text="Apply to deposit" /><br />
	<w:CheckBox ID="cbPropertyBased" runat="server" Text="Property based" /><br />
	<w:Grid ID="gdAdjustmentAttributes" runat="server">
		<w:GridColumn ID="gc1" runat="server" Text="Name" />
		<w:GridColumn ID="gc2" runat="server" Text="Value" />
	</w:Grid>
</w:GroupArea>
<w:GroupArea ID="gaApprovalLevelOuter" runat="server" Text="Approval">
	<w:UserControlContainer ID="uccApprovalLevel" runat="server" />
</w:GroupArea>
