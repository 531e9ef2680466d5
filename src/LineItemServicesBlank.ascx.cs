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
    /// Summary description for LineItemServicesBlank.
    /// </summary>
    public class LineItemServicesBlank  :System.Web.UI.UserControl
    {
        /// <summary>
        /// Empty and never wired (the markup sets AutoEventWireup="false"); the control holds no state.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
