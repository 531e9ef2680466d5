<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<%-- Page of the event-maintenance stand-in's CodeEventApplet (stubs/Welririx.Platform/EventMaintenance.cs): a formula's name and text. --%>
<html>
<head runat="server">
	<title>Formula</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:EditBox ID="ebName" runat="server" Bind="EventHandler.HandlerDisplayName" LabelText="Name" Required="True" /><br />
		<w:EditBox ID="ebFormula" runat="server" Bind="EventHandler.FormulaText" LabelText="Formula" TextMode="MultiLine" Rows="6" Columns="60" /><br />
		<w:Button ID="btnSave" runat="server" Text="Save" Event="OnClickSave" />
		<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnClickCancel" />
	</form>
</body>
</html>
