<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemRefundInformation" %>
<html>
<head runat="server">
	<title>Refund Line Item Setup</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:NavigationBar ID="nbLineItemSetup" runat="server" Text="Refund Line Item Setup" />
		<w:GroupArea ID="GaRefundInformation" runat="server" Text="Line Item">
			<w:EditBox ID="ebLineItem" runat="server" Bind="LineItemSetup.Code" LabelText="Line Item" PopupEvent="OnLineItemPopUp" Required="True" /><br />
			<w:EditBox ID="ebLineItemdescription" runat="server" Bind="LineItemSetup.Description" LabelText="Description" /><br />
			<w:EditBox ID="ebPrintText" runat="server" Bind="LineItemSetup.PrintText" LabelText="Print Text" HasPopupButton="true" PopupEvent="OnLanguageTranslatorPopup" Event="OnOnLanguageTranslatorChange" /><br />
			<w:DropDownBox ID="ddRefundDesignator" runat="server" Bind="LineItemSetup.Designation" LabelText="Designator" Event="OnChangeDesignator" /><br />
			<w:CheckBox ID="cbMultiDistributional" runat="server" Text="Multi-distributional" /><br />
			<w:CheckBox ID="cbTaxInclusive" runat="server" Text="Tax inclusive" /><br />
		</w:GroupArea>
		<w:GroupArea ID="GaRefundTab" runat="server" Text="Details">
			<w:TabPane ID="tbRefund" runat="server">
				<w:TabPage ID="tpAssociated" runat="server" Text="Associated" Event="OnClickRefundAssociate" />
				<w:TabPage ID="tpComments" runat="server" Text="Comments" Event="OnClickComments" />
			</w:TabPane>
		</w:GroupArea>
		<w:Button ID="btnSave" runat="server" Text="Save" Event="OnClickSave" />
	</form>
</body>
</html>
