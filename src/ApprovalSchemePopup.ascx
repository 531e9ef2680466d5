<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebApprovalGroup" runat="server" LabelText="Approval group" /><br />
	<w:EditBox ID="ebApprovalScheme" runat="server" LabelText="Approval scheme" /><br />
</w:SearchGridLayout>
<w:Button ID="btnSearch" runat="server" Text="Search" Event="OnSearch" /><br />
<w:Grid ID="grdApprovalScheme" runat="server" KeyColumn="gcApprovalSchemeKey" Event="OnSelect">
	<w:GridColumn ID="gcApprovalSchemeKey" runat="server" Text="Key" DataField="ApprovalScheme.ApprovalSchemeKey" HideAlways="true" />
	<w:GridColumn ID="gcApprovalGroupKey" runat="server" Text="Group key" DataField="ApprovalScheme.ApprovalGroup.ApprovalGroupKey" HideAlways="true" />
	<w:GridColumn ID="gcApprovalGroupName" runat="server" Text="Approval group" DataField="ApprovalScheme.ApprovalGroup.ApprovalGroupName" />
	<w:GridColumn ID="gcSchemeName" runat="server" Text="Approval scheme" DataField="ApprovalScheme.SchemeName" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnCancel" />
