<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<head runat="server">
	<title>Search</title>
</head>
<body>
	<form id="form1" runat="server">
		<w:UserControlContainer ID="uccSearch" runat="server" />
	</form>
</body>
</html>
