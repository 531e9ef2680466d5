using System;
using Welririx.Util;
using Welririx.UI.Web.Controls;
using Welririx.Presentation;

namespace Welririx.Billing
{
	/// <summary>
	/// Code-behind for the refund screen. It is the only one exposing a refund designator dropdown;
	/// the markup must declare a control with that ID.
	/// </summary>
	public class LineItemRefundInformation : Page
	{
		protected EditBox ebLineItemdescription;
		protected EditBox ebPrintText;
		protected global::Welririx.UI.Web.Controls.GroupArea GaRefundInformation;
		protected global::Welririx.UI.Web.Controls.TabPane tbRefund;
		protected global::Welririx.UI.Web.Controls.NavigationBar nbLineItemSetup;
		protected global::Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
		protected global::Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
		protected global::Welririx.UI.Web.Controls.EditBox ebLineItem;
		protected global::Welririx.UI.Web.Controls.GroupArea GaRefundTab;
		protected global::Welririx.UI.Web.Controls.DropDownBox ddRefundDesignator;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The Load handler is attached before base.OnInit runs. Moving the call after other setup
		/// is harmless only while it still precedes the Load event.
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
