/*
 * Code-behind for a line item management page. It declares a search box, two filter checkboxes,
 * group boxes, a tree and a navigation bar. No search or tree logic is here: Page_Load is empty
 * and is only attached to Load during OnInit.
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
    /// Summary description for ManageLineItem.
    /// </summary>
    public class ManageLineItem : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// ASP.NET binds these fields to markup controls by matching ID. A field without a matching
        /// control remains null.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebSearch;
        protected Welririx.UI.Web.Controls.CheckBox cbShowFuture;
        protected Welririx.UI.Web.Controls.CheckBox cbShowExpire;
        protected Welririx.UI.Web.Controls.GroupBox gbSearch;
        protected Welririx.UI.Web.Controls.GroupBox gbLineItemSetupTree;
        protected Welririx.UI.Web.Controls.Tree trLineItemSetup;
        protected Welririx.UI.Web.Controls.NavigationBar nbHeader;

        /// <summary>
        /// Empty, so the checkboxes and tree get no handling from this class.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
       }

        #region Web Form Designer generated code
        /// <summary>
        /// Subscribing to Load here, before the base Init work, ensures Page_Load is attached
        /// before the Load phase runs.
        /// </summary>
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Keeps the base page's Init processing and the Init event in effect.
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
