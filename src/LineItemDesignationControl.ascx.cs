/*
 * User control that exposes a single drop-down field to its markup; its Page_Load body is empty.
 */
using System;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public class LineItemDesignationControl : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.DropDownBox ddDesignation;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
