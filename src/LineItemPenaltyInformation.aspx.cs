using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Util;
using Welririx.UI.Web.Controls;
using Welririx.Presentation;

namespace Welririx.Billing
{
	/// <summary>
	/// Code-behind for the penalty line item screen. Like the other line item screens, it only
	/// exposes markup controls and has no behavior.
	/// </summary>
	public class LineItemPenaltyInformation : Welririx.UI.Web.Controls.Page
	{
		protected EditBox ebPrintText;
		protected EditBox ebLineItemdescription;
		protected NavigationBar nbLineItemSetup;
		protected global::Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
		protected global::Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
		protected global::Welririx.UI.Web.Controls.TabPane tbRefund;
		protected global::Welririx.UI.Web.Controls.GroupArea GaRefundTab;
		protected global::Welririx.UI.Web.Controls.EditBox ebLineItem;
		protected global::Welririx.UI.Web.Controls.GroupArea GaPenaltyInformation;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The designer method must run before base.OnInit. Base initialization raises Init, and
		/// Load comes later, so the handler attached here is in place when Load fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
