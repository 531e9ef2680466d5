<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:EditBox ID="ebApprovalGroup" runat="server" Bind="LineItemSetup.ApprovalGroup.ApprovalGroupName" LabelText="Approval group" /><br />
<w:EditBox ID="ebApprovalScheme" runat="server" Bind="LineItemSetup.ApprovalScheme.SchemeName" LabelText="Approval scheme" HasPopupButton="true" PopupEvent="OnApprovalSchemePopup" /><br />
