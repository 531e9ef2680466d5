/*
 * Declares the server controls for a user control about a one-off charge line item: edit boxes,
 * checkboxes, labels and a group area. It has no logic of its own. Page_Load is empty, and OnInit
 * only attaches it to Load before handing over to the base class.
 */
using System;
using Welririx.Core;
using Welririx.Core.State;
using Welririx.Core.Configuration;
using Welririx.Core.Security;
using Welririx.Core.Security.IDPasswordProvider;
using Welririx.Core.WorkState;
using Welririx.Core.Business;
using Welririx.Core.Business.Query;
using Welririx.Core.DAO;
using Welririx.Utility;
using Welririx.Utility.Cache;
using Welririx.Utility.Data;
using Welririx.Utility.DateTime;
using Welririx.Utility.Security;
using Welririx.Utility.Validation;
using Welririx.Application;
using Welririx.Application.TextConstants;
using Welririx.Application.Security.Licenses;
using Welririx.Application.Modules;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    /// <summary>
    /// Summary description for LineItemOneoffChargeAssociated.
    /// </summary>
    public class LineItemOneoffChargeAssociated : System.Web.UI.UserControl
    {
        /// <summary>
        /// ASP.NET assigns each protected field below to the markup control whose ID matches the
        /// field name. A field whose name matches no control stays null.
        /// </summary>
        protected Welririx.UI.Web.Controls.Label lblAttributes;
        protected Welririx.UI.Web.Controls.CheckBox cbDelinquencyExempt;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.Label lblBillingOptions;
        protected Welririx.UI.Web.Controls.EditBox ebDefaultAdj;
        protected Welririx.UI.Web.Controls.EditBox ebValue;
        protected Welririx.UI.Web.Controls.EditBox ebDefaultAdjCode;
        protected Welririx.UI.Web.Controls.EditBox ebRateCode;
        protected Welririx.UI.Web.Controls.EditBox ebeffectiveDate;
        protected Welririx.UI.Web.Controls.CheckBox cbValueBased;
        protected Welririx.UI.Web.Controls.CheckBox cbQuantityBased;
        protected Welririx.UI.Web.Controls.EditBox ebPenaltyCode;
        protected Welririx.UI.Web.Controls.GroupArea gaAdjustmentAssociated;

        /// <summary>
        /// Empty, so loading this control changes no state. It runs only because
        /// InitializeComponent attaches it to Load.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches the handler before base.OnInit runs. Load is raised after
        /// Init in the page lifecycle, so the subscription is in place in time. Without the call,
        /// Page_Load would never run.
        /// </summary>
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Calling the base keeps the Init event and the inherited initialisation of
            // UserControl in effect.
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
        #endregion
    }
}
