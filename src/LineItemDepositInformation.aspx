<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemDepositInformation" %>
<html>
<head runat="server">
	<title>Deposit Line Item Setup</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:NavigationBar ID="nbLineItemSetup" runat="server" Text="Deposit Line Item Setup" />
		<w:GroupArea ID="GaDepositInformation" runat="server" Text="Line Item">
			<w:EditBox ID="ebLineItem" runat="server" Bind="LineItemSetup.Code" LabelText="Line Item" PopupEvent="OnLineItemPopUp" Required="True" /><br />
			<w:EditBox ID="ebLineItemdescription" runat="server" Bind="LineItemSetup.Description" LabelText="Description" /><br />
			<w:EditBox ID="ebPrintText" runat="server" Bind="LineItemSetup.PrintText" LabelText="Print Text" HasPopupButton="true" PopupEvent="OnLanguageTranslatorPopup" Event="OnOnLanguageTranslatorChange" /><br />
			<w:CheckBox ID="cbMultiDistributional" runat="server" Text="Multi-distributional" /><br />
			<w:CheckBox ID="cbTaxInclusive" runat="server" Text="Tax inclusive" /><br />
			<w:CheckBox ID="cbApplyDeposit" runat="server" Bind="LineItemSetup.IsDepositApplicable" Text="Apply deposit" Event="OnSelectApplyDeposit" /><br />
			<w:Label ID="lblPromptPaidBills" runat="server" Text="Prompt paid bills" />
			<w:EditBox ID="ebPromptPaidBills" runat="server" Bind="LineItemSetup.NumberOfPromptPaidBills" /><br />
			<w:Label ID="lblPromptPaidBillMonth" runat="server" Text="Within months" />
			<w:EditBox ID="ebPromptPaidBillMonths" runat="server" Bind="LineItemSetup.PromptPaidPeriod" /><br />
		</w:GroupArea>
		<w:GroupArea ID="gaAssocitedComments" runat="server" Text="Details">
			<w:TabPane ID="tpDeposit" runat="server">
				<w:TabPage ID="tpAssociated" runat="server" Text="Associated" Event="OnClickDepositAssociate" />
				<w:TabPage ID="tpServices" runat="server" Text="Services" />
				<w:TabPage ID="tpComments" runat="server" Text="Comments" Event="OnClickComments" />
			</w:TabPane>
		</w:GroupArea>
		<w:Button ID="btnSave" runat="server" Text="Save" Event="OnClickSave" />
		<w:Button ID="btnClose" runat="server" Text="Close" Event="OnCloseManageLineItem" />
	</form>
</body>
</html>
