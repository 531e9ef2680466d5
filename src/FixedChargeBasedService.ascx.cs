/*
 * Code-behind for a user control whose Page_Load body is empty, so it adds no server-side
 * behavior.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace Welririx.Billing
{
	///	<summary>
	///		Summary description for FixedChargeBasedService.
	///	</summary>
	public class FixedChargeBasedService : System.Web.UI.UserControl
	{
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
