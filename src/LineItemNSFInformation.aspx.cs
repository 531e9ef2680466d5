/*
 * Code-behind page class that declares fields for the markup's form, family drop-down, line item
 * edit boxes, check boxes, tab pane with its two tab pages, navigation bar and save button, and
 * contains no logic beyond an empty Page_Load.
 */
using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;
using System.Web.UI.HtmlControls;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;

namespace Welririx.Billing
{
    /// <summary>
    /// Page for a returned-payment line item. Its Page_Load is not wired in code and the markup
    /// sets AutoEventWireup="false", so it never runs.
    /// </summary>
    public class LineItemNSFInformation : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Each field is bound to the markup control with the same ID; a field with no matching
        /// control stays null.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected Welririx.UI.Web.Controls.GroupArea GaOneoffChargeInformation;
        protected Welririx.UI.Web.Controls.Label lblFamily;
        protected Welririx.UI.Web.Controls.DropDownBox ddFamily;
        protected Welririx.UI.Web.Controls.EditBox ebLineItem;
        protected Welririx.UI.Web.Controls.EditBox ebLineItemdescription;
        protected Welririx.UI.Web.Controls.EditBox ebPrintText;
        protected Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
        protected Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
        protected Welririx.UI.Web.Controls.GroupArea gaAssocitedComments;
        protected Welririx.UI.Web.Controls.TabPane tpOneoffCharge;
        /// <summary>
        /// Tab pages are exposed separately from the tab pane so server code can address each page
        /// directly.
        /// </summary>
        protected Welririx.UI.Web.Controls.TabPage tpAssociated;
        protected Welririx.UI.Web.Controls.TabPage tpComments;
        protected Welririx.UI.Web.Controls.NavigationBar nbLineItemSetup;
        /// <summary>
        /// No click handler for this button is attached anywhere in this class.
        /// </summary>
        protected Welririx.UI.Web.Controls.Button btnSave;
		#region "Web Form Designer"
	
		/// <summary>
		/// Body is empty, so loading the page does only what the base page class does.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

	}
}
