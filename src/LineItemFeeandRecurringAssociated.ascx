<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:EditBox ID="ebeffectiveDate" runat="server" LabelText="Effective date" /><br />
<w:EditBox ID="ebExpireDate" runat="server" LabelText="Expire date" /><br />
<w:EditBox ID="ebPenaltyCode" runat="server" LabelText="Penalty code" HasPopupButton="true" PopupEvent="OnPenaltyCodePopup" /><br />
<w:CheckBox ID="cbDelinquencyExempt" runat="server" Text="Delinquency exempt" /><br />
