using System;
using System.ComponentModel;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	///	<summary>
	///		Summary description for LineItemAssociatedInformation.
	///	</summary>
	public class LineItemAssociatedInformation : System.Web.UI.UserControl
    {
        /// <summary>
        /// Fields bind by name to controls in the markup; renaming one here without the markup
        /// leaves it null.
        /// </summary>
        protected Welririx.UI.Web.Controls.Label lblAttributes;
        protected Welririx.UI.Web.Controls.EditBox ebeffectiveDate;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.EditBox ebDefaultAdj;
        protected Welririx.UI.Web.Controls.CheckBox cbDelinquencyExempt;
        protected Welririx.UI.Web.Controls.CheckBox cbServiceBased;
        protected Welririx.UI.Web.Controls.CheckBox cbReadingBased;
        protected Welririx.UI.Web.Controls.CheckBox cbPropertyBased;
        protected Welririx.UI.Web.Controls.CheckBox cbSurcharge;
        protected Welririx.UI.Web.Controls.CheckBox cbDiscount;
        protected Welririx.UI.Web.Controls.Label lblBillingOptions;
        protected Welririx.UI.Web.Controls.GroupArea gaBillOptions;
        protected Welririx.UI.Web.Controls.EditBox ebCondition;
        protected Welririx.UI.Web.Controls.GroupArea gaCriteria;
        protected Welririx.UI.Web.Controls.EditBox ebValue;
        protected Welririx.UI.Web.Controls.EditBox ebPenalty;
        protected Welririx.UI.Web.Controls.EditBox ebDefaultAdjCode;
        protected Welririx.UI.Web.Controls.EditBox ebRateCode;
        protected Welririx.UI.Web.Controls.EditBox ebPenaltyCode;
        protected Welririx.UI.Web.Controls.GroupArea gaCalculation;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent runs first so the Load handler is attached before the base class
        /// starts its own init.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }

        /// <summary>
        /// Nothing subscribes this handler and the markup has no ebCriteria control, so it never
        /// runs.
        /// </summary>
        private void ebCriteria_TextChanged(object sender, System.EventArgs e)
        {
        }
    }
}
