<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:EditBox ID="ebeffectiveDate" FormatType="Date" runat="server" Bind="LineItemSetup.EffectiveDate" LabelText="Effective date" /><br />
<w:EditBox ID="ebExpireDate" FormatType="Date" runat="server" Bind="LineItemSetup.ExpireDate" LabelText="Expire date" /><br />
<w:EditBox ID="ebPenaltyCode" runat="server" Bind="LineItemSetup.PenaltyCode.Code" LabelText="Penalty code" HasPopupButton="true" PopupEvent="OnPenaltyCodePopup" /><br />
<w:CheckBox ID="cbDelinquencyExempt" runat="server" Bind="LineItemSetup.IsDelinquencyExempt" Text="Delinquency exempt" /><br />
