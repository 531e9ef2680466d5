<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.PropertyBasedOneOff" %>
<w:CheckBox ID="cbPropertyBased" runat="server" Text="Property based" /><br />
