/*
 * Declares the server controls of a payment reversal line item page as protected fields, which
 * ASP.NET fills by matching each field name to a control ID in the page's markup. The class adds
 * no logic of its own, so any behaviour comes from the base Page class and the markup.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Util;
using Welririx.UI.Web.Controls;
using Welririx.Presentation;
using Welririx.Encoding;
using Welririx.Common;

namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for LineItemPaymentReversalInformation.
	/// </summary>
	public class LineItemPaymentReversalInformation : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// This name must match the form's ID in the markup, or the field stays null.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		

		/// <summary>
		/// Renaming any of these fields requires renaming the matching control ID in the markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupArea GaPaymentInformation;
		protected Welririx.UI.Web.Controls.Label lblFamily;
		protected Welririx.UI.Web.Controls.DropDownBox ddFamily;
		protected Welririx.UI.Web.Controls.EditBox ebLineItem;
		protected Welririx.UI.Web.Controls.EditBox ebLineItemdescription;
		protected Welririx.UI.Web.Controls.EditBox ebPrintText;
		protected Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
		protected Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
		protected Welririx.UI.Web.Controls.GroupArea GaPaymentTab;
		/// <summary>
		/// Tab pane holding the associated and comments tab pages declared below.
		/// </summary>
		protected Welririx.UI.Web.Controls.TabPane tbRefund;
		protected Welririx.UI.Web.Controls.TabPage tpAssociated;
		protected Welririx.UI.Web.Controls.TabPage tpComments;
		protected Welririx.UI.Web.Controls.NavigationBar nbLineItemSetup;
		protected Welririx.UI.Web.Controls.Button btnSave;
		
		/// <summary>
		/// Page_Load is protected and there is no OnInit override or InitializeComponent here, so
		/// with the markup's AutoEventWireup="false" it never runs.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		
	}
}
