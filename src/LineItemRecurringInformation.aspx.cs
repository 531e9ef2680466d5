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
using Welririx.Encoding;

namespace Welririx.Billing
{
	/// <summary>
	/// Code-behind for the recurring charge screen. Its tab pane and group area are named for
	/// recurring items, so markup IDs differ from those on the other line item screens.
	/// </summary>
	public class LineItemRecurringInformation : Welririx.UI.Web.Controls.Page
	{
		
		protected EditBox ebLineItemdescription;
		protected EditBox ebPrintText;
		protected global::Welririx.UI.Web.Controls.GroupArea GaRecurringInformation;
		protected global::Welririx.UI.Web.Controls.GroupArea gaRecurringTab;
		protected global::Welririx.UI.Web.Controls.TabPane tbRecurring;
		protected global::Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
		protected global::Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
		protected global::Welririx.UI.Web.Controls.EditBox ebLineItem;
		protected global::Welririx.UI.Web.Controls.NavigationBar nbLineItemSetup;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Keep InitializeComponent ahead of base.OnInit. The private Page_Load is reached only
		/// through the handler it adds, since a private method is not wired by name here.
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
