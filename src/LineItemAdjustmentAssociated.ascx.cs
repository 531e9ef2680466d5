using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;

namespace Welririx.Billing
{
    /// <summary>
    ///		Summary description for LineItemAdjustmentAssociated.
    /// </summary>
    public class LineItemAdjustmentAssociated : System.Web.UI.UserControl
    {
        /// <summary>
        /// These fields bind by name to the server controls declared in the matching markup, so
        /// each name must match a control ID there.
        /// </summary>
        protected Welririx.UI.Web.Controls.Label lblAttributes;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.GroupArea gaApprovalLevelOuter;
        protected Welririx.UI.Web.Controls.EditBox ebeffectiveDate;
        protected Welririx.UI.Web.Controls.GridColumn gc1;
        protected Welririx.UI.Web.Controls.GridColumn gc2;
        protected Welririx.UI.Web.Controls.CheckBox cbPropertyBased;
        protected Welririx.UI.Web.Controls.UserControlContainer uccApprovalLevel;
        protected Welririx.UI.Web.Controls.EditBox ebPenaltyCode;
        protected Welririx.UI.Web.Controls.GroupArea gaAdjustmentAssociated;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent must run before base.OnInit so that Page_Load is wired before the
        /// Load event can fire.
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
