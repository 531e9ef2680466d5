using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;


namespace Welririx.Billing
{
	///	<summary>
	///		Summary description for LineItemAdjustmentInformation.
	///	</summary>
	public class LineItemAdjustmentInformation : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Field names must match the control IDs in the page markup, or the fields stay null at
        /// run time.
        /// </summary>
        protected Welririx.UI.Web.Controls.DropDownBox ddDesignation;
        protected Welririx.UI.Web.Controls.EditBox ebLineItem;
        protected Welririx.UI.Web.Controls.EditBox ebLineItemdescription;
        protected Welririx.UI.Web.Controls.EditBox ebPrintText;
        protected Welririx.UI.Web.Controls.NavigationBar nbLineItemSetup;
        protected Welririx.UI.Web.Controls.GroupArea GaLineItemInformation;
        protected Welririx.UI.Web.Controls.TabPane TabPane1;
        protected Welririx.UI.Web.Controls.CheckBox cbUseForTransferBalance;
        protected Welririx.UI.Web.Controls.CheckBox cbDistributable;
        protected Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
        protected Welririx.UI.Web.Controls.GroupArea GroupArea1;

        /// <summary>
        /// Page_Load is reached only through the handler added in InitializeComponent, since this
        /// method is private and not auto-wired by name.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Wiring happens before base.OnInit so the Load handler is in place for this request.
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
