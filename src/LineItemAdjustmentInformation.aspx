<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemAdjustmentInformation" %>
<html>
<head runat="server">
	<title>Adjustment Line Item Setup</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:NavigationBar ID="nbLineItemSetup" runat="server" Text="Adjustment Line Item Setup" />
		<w:GroupArea ID="GaLineItemInformation" runat="server" Text="Line Item">
			<w:EditBox ID="ebLineItem" runat="server" Bind="LineItemSetup.Code" LabelText="Line Item" PopupEvent="OnLineItemPopUp" Required="True" /><br />
			<w:EditBox ID="ebLineItemdescription" runat="server" Bind="LineItemSetup.Description" LabelText="Description" /><br />
			<w:EditBox ID="ebPrintText" runat="server" Bind="LineItemSetup.PrintText" LabelText="Print Text" HasPopupButton="true" PopupEvent="OnLanguageTranslatorPopup" Event="OnOnLanguageTranslatorChange" /><br />
			<w:UserControlContainer ID="uccDesignation" runat="server">
				<w:DropDownBox ID="ddDesignation" runat="server" Bind="LineItemSetup.Designation" LabelText="Designation" Event="OnChangeDesignator" /><br />
			</w:UserControlContainer>
			<w:CheckBox ID="cbUseForTransferBalance" runat="server" Bind="LineItemSetup.IsForTransferBalance" Text="Use for transfer balance" Event="OnSelectUseForTransferBalance" /><br />
			<w:CheckBox ID="cbDistributable" runat="server" Text="Distributable" /><br />
			<w:CheckBox ID="cbTaxInclusive" runat="server" Text="Tax inclusive" /><br />
		</w:GroupArea>
		<w:GroupArea ID="GroupArea1" runat="server" Text="Details">
			<w:TabPane ID="TabPane1" runat="server">
				<w:TabPage ID="tpAssociated" runat="server" Text="Associated" Event="OnClickAdjustmentAssociate" />
				<w:TabPage ID="tpComments" runat="server" Text="Comments" Event="OnClickComments" />
			</w:TabPane>
		</w:GroupArea>
		<w:Button ID="btnSave" runat="server" Text="Save" Event="OnClickSave" />
	</form>
</body>
</html>
