<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<%-- Stand-in for Core's language translator (LangTranslationApplet in stubs/Welririx.Platform/OtherModulePopups.cs): a text and its translations. --%>
<html>
<head runat="server">
	<title>Language Translator</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:EditBox ID="ebField" runat="server" LabelText="Field" Enabled="false" /><br />
		<w:EditBox ID="ebText" runat="server" LabelText="Text" Enabled="false" /><br />
		<w:Grid ID="grdTranslation" runat="server" KeyColumn="gcLanguage">
			<w:GridColumn ID="gcLanguage" runat="server" Text="Language" />
			<w:GridColumn ID="gcTranslation" runat="server" Text="Translation" />
		</w:Grid>
		<w:EditBox ID="ebLanguage" runat="server" LabelText="Language" Required="True" /><br />
		<w:EditBox ID="ebTranslation" runat="server" LabelText="Translation" Required="True" /><br />
		<w:Button ID="btnSave" runat="server" Text="Save" Event="OnClickSave" />
		<w:Button ID="btnClose" runat="server" Text="Close" Event="OnClickClose" />
	</form>
</body>
</html>
