// Stand-in for the Welririx event delegate of popups, child applets and message boxes.
using Welririx.Core;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] p_Args);

}
