<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemInformation" %>
<html>
<head runat="server">
	<title>Service Based Line Item Setup</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:NavigationBar ID="nbLineItemSetup" runat="server" Text="Service Based Line Item Setup" />
		<w:GroupArea ID="GaLineItemInformation" runat="server" Text="Line Item">
			<w:EditBox ID="ebLineItem" runat="server" Bind="LineItemSetup.Code" LabelText="Line Item" PopupEvent="OnLineItemPopUp" Required="True" /><br />
			<w:EditBox ID="ebLineItemdescription" runat="server" Bind="LineItemSetup.Description" LabelText="Description" /><br />
			<w:EditBox ID="ebPrintText" runat="server" Bind="LineItemSetup.PrintText" LabelText="Print Text" HasPopupButton="true" PopupEvent="OnLanguageTranslatorPopup" Event="OnOnLanguageTranslatorChange" /><br />
			<w:EditBox ID="ebService" runat="server" LabelText="Service" HasPopupButton="true" PopupEvent="OnClickPopupServiceOption" /><br />
			<w:EditBox ID="ebLineItemType" runat="server" LabelText="Line Item Type" /><br />
			<w:EditBox ID="ebLineItemGroup" runat="server" LabelText="Line Item Group" /><br />
			<w:CheckBox ID="chkbxMultiDistributional" runat="server" Text="Multi-distributional" /><br />
			<w:CheckBox ID="chkbxTaxInclusive" runat="server" Text="Tax inclusive" /><br />
		</w:GroupArea>
		<w:GroupArea ID="GroupArea1" runat="server" Text="Details">
			<w:TabPane ID="tpLineItem" runat="server">
				<w:TabPage ID="tpAssociated" runat="server" Text="Associated" Event="OnClickLineItemAssociate" />
				<w:TabPage ID="tpComments" runat="server" Text="Comments" Event="OnClickComments" />
			</w:TabPane>
		</w:GroupArea>
		<w:Button ID="btnSave" runat="server" Text="Save" Event="OnClickSave" />
	</form>
</body>
</html>
