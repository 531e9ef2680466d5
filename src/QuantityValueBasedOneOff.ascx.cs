/*
 * ASP.NET user control code-behind that declares nothing beyond UserControl and holds no state, so
 * its content depends only on its markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI;
using Welririx.Billing;
using Welririx.UI.Web;
using Welririx.UI.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Security;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Exceptions;
using Welririx.Core.Configuration;
using Welririx.UI.Configuration.Mapping;
namespace Welririx.Billing
{
	/// <summary>
	///		Summary description for QuantityValueBasedOneOff.
	/// </summary>
	public class QuantityValueBasedOneOff : System.Web.UI.UserControl
	{
		/// <summary>
		/// Performs no action when the control loads.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
