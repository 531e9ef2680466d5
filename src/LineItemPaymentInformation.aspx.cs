using System;
using Welririx.Util;
using Welririx.UI.Web.Controls;
using Welririx.Presentation;

namespace Welririx.Billing
{
	/// <summary>
	/// Code-behind for the payment line item screen. It holds no logic; the fields only bind to
	/// controls declared in the page markup by matching ID.
	/// </summary>
	public class LineItemPaymentInformation : Page
	{
		protected EditBox ebLineItemdescription;
		protected EditBox ebPrintText;
		protected TabPage tbComments;
		protected NavigationBar nbLineItemSetup;
		protected global::Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
		protected global::Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
		protected global::Welririx.UI.Web.Controls.TabPane tbRefund;
		protected global::Welririx.UI.Web.Controls.GroupArea GaRefundTab;
		protected global::Welririx.UI.Web.Controls.EditBox ebLineItem;
		protected global::Welririx.UI.Web.Controls.GroupArea GaPaymentInformation;

		private void Page_Load(object sender, System.EventArgs e)
		{
        			
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is wired before the page
		/// raises Load; otherwise Page_Load would never be called.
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
