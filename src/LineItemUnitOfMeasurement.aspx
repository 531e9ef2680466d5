<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemUnitOfMeasurement" %>
<html>
<head id="Head1" runat="server">
	<title>Unit Of Measurement</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:Grid ID="gdUOM" runat="server" KeyColumn="gcLineItemSetupUnitOfMeasurement" Event="OnSelectUOM">
			<w:GridColumn ID="gcLineItemSetupUnitOfMeasurement" runat="server" Text="Unit of measure" DataField="id" />
		</w:Grid>
		<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelectUOM" />
	</form>
</body>
</html>
