// Stand-in for the Welririx applet utilities: a typed formula name is looked up among the
// formulas (event handlers) of the business object's event.
using System.Linq;
using Welririx.Core;
using Welririx.Core.Security;

namespace Welririx.UI.Web.Applet
{
	public class AppletUtilities
	{
		/// <summary>Finds the formula of that name; key 0 and "" when there is none.</summary>
		public Result ValidateFormula(IUserPrincipal p_User, string p_Moniker, string p_EventName, string p_Name, out int p_Key, out string p_FoundName)
		{
			WelririxEvent l_Event = new WelririxEvent { ProductFamilyName = Moniker.GetFamilyName(p_Moniker), BusinessObjectName = Moniker.GetCompName(p_Moniker), Name = p_EventName };
			Result l_r = l_Event.AssociatedEvents.Load();
			EventHandler l_Found = l_Event.AssociatedEvents.Cast<EventHandler>().FirstOrDefault(h => h.HandlerDisplayName == (p_Name ?? "").Trim());
			p_Key = l_Found == null ? 0 : l_Found.HandlerKey;
			p_FoundName = l_Found == null ? "" : l_Found.HandlerDisplayName;
			return l_r.IsNoDataFound ? Result.Success : l_r;
		}
	}
}
