<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in for the platform's generic search window (GenericSearchApplet in stubs/Welririx.Platform/OtherModulePopups.cs). --%>
<w:Grid ID="grdGenericSearch" runat="server" KeyColumn="gcKey" Event="OnSelect">
	<w:GridColumn ID="gcKey" runat="server" Text="Key" HideAlways="true" />
	<w:GridColumn ID="gcText" runat="server" Text="Code" />
	<w:GridColumn ID="gcDescription" runat="server" Text="Description" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnCancel" />
