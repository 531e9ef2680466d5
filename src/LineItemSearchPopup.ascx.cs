using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Utility;
using Welririx.Application;
using Welririx.Application.TextConstants;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    /// <summary>
    /// Summary description for LineItemSearchPopup.
    /// </summary>
    public class LineItemSearchPopup : System.Web.UI.UserControl
    {
        /// <summary>
        /// Protected fields are bound by ID to the controls declared in the markup, so each name
        /// must match its control ID or the field stays null.
        /// </summary>
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
        protected Welririx.UI.Web.Controls.Grid grdLineItemSetup;
        protected Welririx.UI.Web.Controls.CheckBox ckEffectiveOnly;
        protected Welririx.UI.Web.Controls.EditBox ebLineItemSetup;
        protected Welririx.UI.Web.Controls.GridColumn gcValueBased;
        protected Welririx.UI.Web.Controls.GridColumn gcQuantityBased;
        protected Welririx.UI.Web.Controls.DropDownBox ddBillingFamily;
        protected Welririx.UI.Web.Controls.Label lblFamily;
        protected Welririx.UI.Web.Controls.EditBox ebDescription;

        /// <summary>
        /// Empty handler; the popup takes its behaviour from the markup and the controls
        /// themselves.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Wiring the Load handler before calling base.OnInit lets it join the page lifecycle
        /// before any later stage runs.
        /// </summary>
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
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
