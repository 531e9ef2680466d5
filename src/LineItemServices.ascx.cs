/*
 * Code-behind for a user control with no fields and an empty Page_Load. It adds nothing beyond
 * System.Web.UI.UserControl.
 */
using System;
using Welririx.Core;
using Welririx.Core.DAO;
using Welririx.Core.WorkState;
using Welririx.Core.State;
using Welririx.Core.Configuration;
using Welririx.Core.Security;
using Welririx.Core.Security.Principal;
using Welririx.Core.Security.IDPasswordProvider;
using Welririx.Core.Business;
using Welririx.Utility;
using Welririx.Utility.Cache;
using Welririx.Utility.IDGeneration;
using Welririx.Utility.Data;
using Welririx.Utility.Messages;
using Welririx.Utility.Security;
using Welririx.Application;
using Welririx.Application.TextConstants;
using Welririx.Application.Security.Licenses;

namespace Welririx.Billing
{
    /// <summary>
    /// Summary description for LineItemServices.
    /// </summary>
    public class LineItemServices: System.Web.UI.UserControl
    {
        /// <summary>
        /// Protected and not attached to Load anywhere in this class. Whether it runs depends on
        /// the markup's event wiring, and since it is empty nothing changes either way.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
