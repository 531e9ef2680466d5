/*
 * Code-behind for the page that LineItemUnitOfMeasureApplet opens in its modal window. It declares
 * the gdUOM grid the applet fills and reads, and has no logic of its own.
 */
using System;

using Welririx.Core;
using Welririx.Core.WorkState;
using Welririx.Core.State;
using Welririx.Core.Configuration;
using Welririx.Core.Security;
using Welririx.Core.Security.IDPasswordProvider;
using Welririx.Core.Business;
using Welririx.Core.Business.Query;
using Welririx.Core.DAO;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for LineItemUnitOfMeasurement.
	/// </summary>
	public class LineItemUnitOfMeasurement : Welririx.UI.Web.Controls.Page
	{
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// The applet finds this grid by the name "gdUOM", so the field and markup ID must keep
        /// that exact name.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdUOM;
        protected Welririx.UI.Web.Controls.GridColumn gcLineItemSetupUnitOfMeasurement;

        /// <summary>
        /// Empty; data loading and selection are handled by the applet, not by this page.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

    }
}
