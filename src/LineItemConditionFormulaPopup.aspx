<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server">
	<title>Formula Popup</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:Grid ID="grdFormula" runat="server" KeyColumn="gcIntName" Event="OnDblClickGrid">
			<w:GridColumn ID="gcIntName" runat="server" Text="Key" HideAlways="true" />
			<w:GridColumn ID="gcDispName" runat="server" Text="Formula" />
			<w:GridColumn ID="gcEdit" runat="server" Text="Edit" Event="OnClickEditFormula" />
			<w:GridColumn ID="gcDelete" runat="server" Text="Delete" Event="OnClickDeleteFormula" Delete="true" />
		</w:Grid>
		<w:Button ID="btnNew" runat="server" Text="New" Event="OnClickNewFormula" />
		<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnNavigationSelect" />
	</form>
</body>
</html>
