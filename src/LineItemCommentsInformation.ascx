<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:HTMLComments ID="hcComments" runat="server" />
