<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemDesignationControl" %>
<w:DropDownBox ID="ddDesignation" runat="server" Bind="LineItemSetup.Designation" LabelText="Designation" Event="OnChangeDesignator" /><br />
