<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.DiscountSurchargeBasedOneOff" %>
<w:EditBox ID="ebRebateGroup" runat="server" Bind="LineItemSetup.RebateGroup" LabelText="Rebate group" HasPopupButton="true" PopupEvent="OnClickPopupRebateGroup" /><br />
