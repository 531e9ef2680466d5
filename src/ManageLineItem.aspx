<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.ManageLineItem" %>
<html>
<head runat="server">
	<title>Line Item Setup</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:NavigationBar ID="nbHeader" runat="server" Text="Line Item Setup" />
		<w:GroupBox ID="gbSearch" runat="server" Text="Search">
			<w:EditBox ID="ebSearch" runat="server" LabelText="Code" Event="OnLineItemSetupKeywordSearch" /><br />
			<w:CheckBox ID="cbShowExpire" runat="server" Text="Show expired" Event="OnClickShowExpire" /><br />
			<w:CheckBox ID="cbShowFuture" runat="server" Text="Show future" Event="OnClickShowFuture" /><br />
		</w:GroupBox>
		<w:GroupBox ID="gbLineItemSetupTree" runat="server" Text="Line Item Setups">
			<w:Tree ID="trLineItemSetup" runat="server" RootText="Line Item Setup" Event="OnExpandedStaticNodes" />
		</w:GroupBox>
	</form>
</body>
</html>
