<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebService" runat="server" LabelText="Service" /><br />
</w:SearchGridLayout>
<w:Button ID="btnSearch" runat="server" Text="Search" Event="OnSearch" /><br />
<w:Grid ID="grdServiceOption" runat="server" KeyColumn="gcServiceOptionsKey" Event="OnSelectServiceOption">
	<w:GridColumn ID="gcServiceOptionsKey" runat="server" Text="Key" DataField="ServiceOption.ServiceOptionsKey" HideAlways="true" />
	<w:GridColumn ID="gcService" runat="server" Text="Service" DataField="ServiceOption.ServiceDefinition.Service" />
	<w:GridColumn ID="gcDistrict" runat="server" Text="District" DataField="ServiceOption.ServiceDistrict.Code" />
	<w:GridColumn ID="gcClass" runat="server" Text="Class" DataField="ServiceOption.Class.Code" />
</w:Grid>
<w:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelectServiceOption" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnCancel" />
