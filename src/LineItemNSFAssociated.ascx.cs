/*
 * Code-behind that only declares fields for a user control's group area, labels, date, value and
 * code edit boxes, and check boxes so server code can reach them; the empty Page_Load gives it no
 * behavior of its own.
 */
using System;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// Control for a returned-payment item's associated attributes. Nothing wires Page_Load and the
	/// markup sets AutoEventWireup="false", so it never runs.
	/// </summary>
	public class LineItemNSFAssociated : System.Web.UI.UserControl
    {
        /// <summary>
        /// ASP.NET fills these protected fields from markup controls with matching IDs; renaming a
        /// field without its control ID leaves it null.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupArea gaAdjustmentAssociated;
        protected Welririx.UI.Web.Controls.Label lblAttributes;
        protected Welririx.UI.Web.Controls.EditBox ebeffectiveDate;
        protected Welririx.UI.Web.Controls.CheckBox cbDelinquencyExempt;
        protected Welririx.UI.Web.Controls.CheckBox cbValueBased;
        protected Welririx.UI.Web.Controls.CheckBox cbQuantityBased;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.Label lblBillingOptions;
        protected Welririx.UI.Web.Controls.EditBox ebDefaultAdj;
        protected Welririx.UI.Web.Controls.EditBox ebValue;
        protected Welririx.UI.Web.Controls.EditBox ebRateCode;
        protected Welririx.UI.Web.Controls.EditBox ebPenaltyCode;

		/// <summary>
		/// Body is empty, so no field is read or set when the control loads.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
