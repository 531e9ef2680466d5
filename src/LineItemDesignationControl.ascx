<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.LineItemDesignationControl" %>
<w:DropDownBox ID="ddDesignation" runat="server" LabelText="Designation" Event="OnChangeDesignator" /><br />
