/*
 * Code-behind for a user control that only declares an empty Page_Load. It holds no fields or
 * state, so it renders just what its markup contains.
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

namespace Welririx.Billing
{
    /// <summary>
    /// Summary description for LineitemsetupBlank.
    /// </summary>
    public class LineitemsetupBlank : System.Web.UI.UserControl
    {
        /// <summary>
        /// No handler is attached in this class, and the body is empty, so nothing runs on load.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
