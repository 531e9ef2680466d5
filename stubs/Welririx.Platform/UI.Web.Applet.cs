using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Configuration;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Applet
{
	public class AppletUtilities
	{
		public AppletUtilities() { }
		public Result ValidateFormula(IUserPrincipal p0, string p1, string p2, string p3, out int p4, out string p5) { throw new NotImplementedException(); }
	}

}
