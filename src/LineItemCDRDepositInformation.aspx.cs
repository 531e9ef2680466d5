using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;

namespace Welririx.Billing
{
	/// <summary>
	/// Page for the initial deposit line item; fields bind by name to the markup.
	/// </summary>
	public class LineItemCDRDepositInformation : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.EditBox ebLineItemdescription;
        protected Welririx.UI.Web.Controls.EditBox ebPrintText;
        protected Welririx.UI.Web.Controls.NavigationBar nbLineItemSetup;
        protected Welririx.UI.Web.Controls.GroupArea gaInitialDepositTab;
        protected Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
        protected Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
        protected Welririx.UI.Web.Controls.TabPane tbInitialDeposit;
        protected Welririx.UI.Web.Controls.EditBox ebLineItem;
        protected Welririx.UI.Web.Controls.GroupArea GaInitialDepositInformation;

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
