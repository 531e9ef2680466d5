using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;

namespace Welririx.Billing
{
	/// <summary>
	/// Page for the at-cost fee line item; its fields bind by name to controls in the page markup.
	/// </summary>
	public class LineItemCDRAtCostFeeInformation : Welririx.UI.Web.Controls.Page
	{
        protected Welririx.UI.Web.Controls.EditBox ebLineItemdescription;
        protected Welririx.UI.Web.Controls.EditBox ebPrintText;
        protected Welririx.UI.Web.Controls.GroupArea GaAtCostFeeTab;
        protected Welririx.UI.Web.Controls.TabPane tbAtCostFee;
        protected Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
        protected Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
        protected Welririx.UI.Web.Controls.NavigationBar nbLineItemSetup;
        protected Welririx.UI.Web.Controls.EditBox ebLineItem;
        protected Welririx.UI.Web.Controls.GroupArea GaAtCostFeeInformation;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Handlers are wired before base.OnInit so Page_Load runs when Load fires.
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
    }
}
