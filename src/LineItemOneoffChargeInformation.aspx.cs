/*
 * Code-behind for a page built on the Welririx Page base class. It declares edit boxes,
 * checkboxes, a navigation bar, a tab pane and group areas for one-off charge line item
 * information. There is no behaviour beyond attaching an empty Page_Load during OnInit.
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
    /// Summary description for LineItemOneoffChargeInformation.
    /// </summary>
    public class LineItemOneoffChargeInformation  : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Each field is bound by ASP.NET to the markup control with the same ID. If no control has
        /// that ID, the field is left null.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebLineItem;
        protected Welririx.UI.Web.Controls.EditBox ebLineItemdescription;
        protected Welririx.UI.Web.Controls.EditBox ebPrintText;
        protected Welririx.UI.Web.Controls.NavigationBar nbLineItemSetup;
        protected Welririx.UI.Web.Controls.GroupArea GaOneoffChargeInformation;
        protected Welririx.UI.Web.Controls.TabPane tpOneoffCharge;
        protected Welririx.UI.Web.Controls.CheckBox cbMultiDistributional;
        protected Welririx.UI.Web.Controls.CheckBox cbTaxInclusive;
        protected Welririx.UI.Web.Controls.GroupArea gaAssocitedComments;

        /// <summary>
        /// Intentionally empty here, so any page behaviour comes from the Welririx Page base class
        /// and the declared controls.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// The Load handler must be subscribed before the Load phase. Doing it ahead of base.OnInit
        /// guarantees that, since Load follows Init.
        /// </summary>
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Passing on to the base keeps the Init event and the base page's initialisation
            // running.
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
