<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:EditBox ID="ebApprovalGroup" runat="server" LabelText="Approval group" /><br />
<w:EditBox ID="ebApprovalScheme" runat="server" LabelText="Approval scheme" HasPopupButton="true" PopupEvent="OnApprovalSchemePopup" /><br />
