<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:GroupArea ID="gaApprovalLevel" runat="server" Text="Approval levels" />
