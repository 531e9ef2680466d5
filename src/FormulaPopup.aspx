<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<%-- Page of the event-maintenance stand-in's FormulaPopupApplet (stubs/Welririx.Platform/EventMaintenance.cs): pick one of an event's formulas. --%>
<html>
<head runat="server">
	<title>Formula Popup</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:Grid ID="grdFormulas" runat="server" KeyColumn="gcKey" Event="OnSelectFormula">
			<w:GridColumn ID="gcKey" runat="server" Text="Key" HideAlways="true" />
			<w:GridColumn ID="gcName" runat="server" Text="Formula" />
		</w:Grid>
		<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelectFormula" />
		<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnClickCancel" />
	</form>
</body>
</html>
