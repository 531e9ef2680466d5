using System;
using System.ComponentModel;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// Control for the deposit line item's associated attributes; fields bind by name to the
	/// markup.
	/// </summary>
	public class LineItemDepositAssociated : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.Label lblAttributes;
        protected Welririx.UI.Web.Controls.EditBox ebeffectiveDate;
        protected Welririx.UI.Web.Controls.CheckBox cbDelinquencyExempt;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.Label lblBillingOptions;
        protected Welririx.UI.Web.Controls.EditBox ebDefaultAdj;
        protected Welririx.UI.Web.Controls.EditBox ebValue;
        protected Welririx.UI.Web.Controls.EditBox ebDefaultAdjCode;
        protected Welririx.UI.Web.Controls.EditBox ebRateCode;
        protected Welririx.UI.Web.Controls.GroupArea gaDepositAssociated;
        protected Welririx.UI.Web.Controls.CheckBox cbValueBased;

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
