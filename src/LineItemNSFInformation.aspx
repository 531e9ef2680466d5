<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemNSFInformation" %>
<html>
<head runat="server">
	<title>NSF Line Item Setup</title>
</head>
<body>
	<form id="Form1" runat="server">
		<w:NavigationBar ID="nbLineItemSetup" runat="server" Text="NSF Line Item Setup" />
		<w:GroupArea ID="GaOneoffChargeInformation" runat="server" Text="Line Item">
			<w:Label ID="lblFamily" runat="server" Text="Family" />
			<w:DropDownBox ID="ddFamily" runat="server" /><br />
			<w:EditBox ID="ebLineItem" runat="server" Bind="LineItemSetup.Code" LabelText="Line Item" PopupEvent="OnLineItemPopUp" Required="True" /><br />
			<w:EditBox ID="ebLineItemdescription" runat="server" Bind="LineItemSetup.Description" LabelText="Description" /><br />
			<w:EditBox ID="ebPrintText" runat="server" Bind="LineItemSetup.PrintText" LabelText="Print Text" HasPopupButton="true" PopupEvent="OnLanguageTranslatorPopup" Event="OnOnLanguageTranslatorChange" /><br />
			<w:CheckBox ID="cbMultiDistributional" runat="server" Text="Multi-distributional" /><br />
			<w:CheckBox ID="cbTaxInclusive" runat="server" Text="Tax inclusive" /><br />
		</w:GroupArea>
		<w:GroupArea ID="gaAssocitedComments" runat="server" Text="Details">
			<w:TabPane ID="tpOneoffCharge" runat="server">
				<w:TabPage ID="tpAssociated" runat="server" Text="Associated" Event="OnClickNSFAssociate" />
				<w:TabPage ID="tpComments" runat="server" Text="Comments" Event="OnClickComments" />
			</w:TabPane>
		</w:GroupArea>
		<w:Button ID="btnSave" runat="server" Text="Save" Event="OnClickSave" />
	</form>
</body>
</html>
