<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:EditBox ID="ebeffectiveDate" FormatType="Date" runat="server" Bind="LineItemSetup.EffectiveDate" LabelText="Effective date" /><br />
<w:EditBox ID="ebExpireDate" FormatType="Date" runat="server" Bind="LineItemSetup.ExpireDate" LabelText="Expire date" /><br />
<w:EditBox ID="ebDefaultAdj" runat="server" Bind="LineItemSetup.DefaultAdjustmentSetup.Code" LabelText="Default adjustment" HasPopupButton="true" PopupEvent="OnDefaultAdjustmentTypePopup" /><br />
