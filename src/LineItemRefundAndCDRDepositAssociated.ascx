<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:EditBox ID="ebeffectiveDate" runat="server" LabelText="Effective date" /><br />
<w:EditBox ID="ebExpireDate" runat="server" LabelText="Expire date" /><br />
<w:EditBox ID="ebDefaultAdj" runat="server" LabelText="Default adjustment" HasPopupButton="true" PopupEvent="OnDefaultAdjustmentTypePopup" /><br />
