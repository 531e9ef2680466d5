// Stand-in for the Welririx applet runtime: applets live in ASP.NET Session, a page binds to the
// applet on top, postbacks raise the applet method a control names, and child applets and
// modal views navigate the browser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Page = Welririx.UI.Web.Controls.Page;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	public abstract class ChildVisualApplet
	{
		private readonly Dictionary<string, object> m_State = new Dictionary<string, object>();
		/// <summary>Views shown by this applet, the last on top: url and title.</summary>
		internal readonly List<string[]> Views = new List<string[]>();
		/// <summary>Kept control values by page, then control unique id: value, visible, enabled.</summary>
		internal readonly Dictionary<string, Dictionary<string, object[]>> Values = new Dictionary<string, Dictionary<string, object[]>>(StringComparer.OrdinalIgnoreCase);
		/// <summary>User controls swapped into containers: page, container unique id, control url.</summary>
		internal readonly List<string[]> Swaps = new List<string[]>();
		/// <summary>Controls added in code: page, container unique id, type, id, label, tooltip.</summary>
		internal readonly List<string[]> Positioned = new List<string[]>();
		internal bool NeedInitialLoad;
		internal ChildVisualApplet Parent;
		internal EventDelegate Callback;
		internal EventDelegate PendingCallback;
		internal object[] PendingArgs;
		internal EventDelegate MessageBoxCallback;
		/// <summary>A view closed: the item's state is wiped when the request's event is done.</summary>
		internal bool CleanUpPending;

		protected ChildVisualApplet() { }

		public ComponentList CompList { get; } = new ComponentList();
		public Page Page { get; internal set; }
		public IUserPrincipal CurrentUser { get { return UserSecurityService.CurrentUser; } }
		public ViewContext VContext { get; } = new ViewContext();
		public string PagePath { get { return (HttpRuntime.AppDomainAppVirtualPath ?? "").TrimEnd('/'); } }
		protected virtual string PageUrl { get { return ""; } }
		internal string ViewUrl { get { return Views.Count == 0 ? null : Views[Views.Count - 1][0]; } }
		internal string ViewTitle { get { return Views.Count == 0 ? null : Views[Views.Count - 1][1]; } }

		protected virtual Result InitialLoad() { return Result.Success; }
		protected virtual Result InitialLoad(string p_Id) { return Result.Success; }
		protected virtual Result SetDefaultValues() { return Result.Success; }
		protected virtual void CleanUpStateSettings() { }
		public virtual Result InitView() { return Result.Success; }

		internal Result RunInitialLoad() { return InitialLoad(); }
		internal Result RunInitialLoad(string p_Id) { return InitialLoad(p_Id); }
		internal Result RunSetDefaultValues() { return SetDefaultValues(); }
		internal void RunCleanUp() { CleanUpPending = false; CleanUpStateSettings(); }

		public object NewComponent(string p_Moniker, IUserPrincipal p_User) { return ServerApplication.NewComponent(p_Moniker); }
		public T NewComponent<T>() { return ServerApplication.NewComponent<T>(); }

		public void SaveStateValue(string p_Key, object p_Value) { m_State[p_Key] = p_Value; }
		public object GetStateValue(string p_Key) { object l_Value; return m_State.TryGetValue(p_Key, out l_Value) ? l_Value : null; }
		public void ClearStateValue(string p_Key) { m_State.Remove(p_Key); }

		public string LoadLocalString(string p_Id) { return ServerApplication.Strings.LoadLocalString(p_Id); }
		public string LoadLocalString(string p_Id, string p_Arg) { return ServerApplication.Strings.LoadLocalString(p_Id, p_Arg); }

		// Controls ----------------------------------------------------------------------------

		public Control FindControl(string p_Id) { return Page == null ? null : Page.FindById(p_Id); }
		public T FindControl<T>(string p_Id) where T : Control { return FindControl(p_Id) as T; }
		public string GetDecoratedName(string p_Id) { Control l_Control = FindControl(p_Id); return l_Control == null ? p_Id : l_Control.ClientID; }
		public object GetControlValue(string p_Id) { return Page.ValueOf(Page.FindById(p_Id)); }
		public object GetControlValueContaining(string p_Part) { return Page.ValueOf(Page.FindContaining(p_Part)); }
		public Result SetControlValue(string p_Id, object p_Value) { return Page.SetValue(Page.FindById(p_Id), p_Value); }
		public Result SetControlValueContaining(string p_Part, object p_Value) { return Page.SetValue(Page.FindContaining(p_Part), p_Value, p_Part); }
		public Result SetControlAttribute(string p_Id, string p_Attribute, object p_Value) { return Page.AddCommand(new CmdSetControlAttribute(p_Id, p_Attribute, Convert.ToBoolean(p_Value))); }

		/// <summary>True when every required edit box has a value and every date or numeric box parses; else marks the others.</summary>
		public bool ValidatePageControls()
		{
			bool l_Valid = true;
			foreach (Controls.EditBox l_Box in Page.All().OfType<Controls.EditBox>().Where(b => b.Visible))
			{
				string l_Message = l_Box.Attributes["Required"] == "True" && string.IsNullOrWhiteSpace(l_Box.Text) ? "RequiredField" : l_Box.FormatType != Controls.EditBox.TextFormats.Text && l_Box.Value is string ? "InvalidFormat" : null;
				if (l_Message != null)
				{
					l_Valid = false;
					Page.AddCommand(new CmdSetValidationMsg(l_Box.ClientID, ServerApplication.Strings.LoadLocalString(l_Message)));
				}
			}
			return l_Valid;
		}

		// Views -------------------------------------------------------------------------------

		/// <summary>Shows a page as this applet's main view.</summary>
		public Result SetViewPage(string p_Url)
		{
			Views.Clear();
			return OpenModalWindow(p_Url, 0, 0, null);
		}

		/// <summary>Shows a page over the current one (same browser window); CloseModalView returns.</summary>
		public Result OpenModalWindow(string p_Url, int p_Width, int p_Height, string p_Title)
		{
			Views.Add(new[] { p_Url, p_Title });
			Values.Remove(p_Url);
			Swaps.RemoveAll(s => string.Equals(s[0], p_Url, StringComparison.OrdinalIgnoreCase));
			Positioned.RemoveAll(s => string.Equals(s[0], p_Url, StringComparison.OrdinalIgnoreCase));
			NeedInitialLoad = true;
			return Result.Success;
		}

		public Result SetViewTabTitle(string p_Title)
		{
			if (Views.Count > 0 && Views[Views.Count - 1][1] == null)
				Views[Views.Count - 1][1] = p_Title;
			if (Page != null && Page.Header != null)
				Page.Title = p_Title;
			return Result.Success;
		}

		public Result SwapView(string p_Container, string p_ControlUrl)
		{
			Control l_Container = FindControl(p_Container);
			if (l_Container == null)
				return new Result(this, (long)ResultCodesCommon.INVALID_ARGUMENT, ResultSeverity.Error, "No container " + p_Container);
			Page.LoadInto(l_Container, p_ControlUrl, true);
			Swaps.RemoveAll(s => s[1] == l_Container.UniqueID);
			Positioned.RemoveAll(p => p[1].StartsWith(l_Container.UniqueID + "$"));
			Swaps.Add(new[] { Page.Key, l_Container.UniqueID, p_ControlUrl });
			return Result.Success;
		}

		/// <summary>Loads a user control into a tab page; InitialLoad(tab pane id) runs once the event is done.</summary>
		public Result FillTab(string p_TabPane, string p_TabPage, string p_ControlUrl)
		{
			TabPane l_Pane = FindControl(p_TabPane) as TabPane;
			Control l_Page = l_Pane == null ? null : l_Pane.Controls.OfType<TabPage>().FirstOrDefault(t => t.ID == p_TabPage);
			if (l_Page == null)
				return new Result(this, (long)ResultCodesCommon.INVALID_ARGUMENT, ResultSeverity.Error, "No tab " + p_TabPane + "/" + p_TabPage);
			Result l_r = SwapView(l_Page.UniqueID, p_ControlUrl);
			Page.TabLoads.Add(new KeyValuePair<ChildVisualApplet, string>(this, p_TabPane));
			return l_r;
		}

		// Child applets -------------------------------------------------------------------------

		/// <summary>Creates the applet by moniker, runs SetDefaultValues and the InitView that fits the arguments.</summary>
		public Result CallChildApplet(string p_Moniker, EventDelegate p_Callback, params object[] p_Args)
		{
			ChildVisualApplet l_Child = ServerApplication.NewComponent(p_Moniker) as ChildVisualApplet;
			if (l_Child == null)
				return new Result(this, (long)ResultCodesCommon.APP_NOT_FOUND, ResultSeverity.Error, "No applet " + p_Moniker);
			p_Args = p_Args ?? new object[0];
			MethodInfo l_InitView = l_Child.GetType().GetMethods().FirstOrDefault(m => m.Name == "InitView" && Fits(m.GetParameters(), p_Args));
			if (l_InitView == null)
				return new Result(this, (long)ResultCodesCommon.INVALID_ARGUMENT, ResultSeverity.Error, "No InitView of " + p_Moniker + " takes these arguments");
			l_Child.Parent = this;
			l_Child.Callback = p_Callback;
			l_Child.Page = Page;
			AppletHost.Push(l_Child);
			Result l_r = l_Child.SetDefaultValues();
			l_r += (Result)l_InitView.Invoke(l_Child, p_Args);
			return l_r;
		}

		private static bool Fits(ParameterInfo[] p_Params, object[] p_Args)
		{
			return p_Params.Length == p_Args.Length && p_Params.Zip(p_Args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(b => b);
		}

		/// <summary>
		/// Closes the top view. Over another view of this applet, it returns there (a string value
		/// names a method of this applet to run); else the applet closes and its caller's
		/// callback gets the values.
		/// </summary>
		public Result CloseModalView(params object[] p_Values)
		{
			CleanUpPending = true;
			if (Views.Count > 1)
			{
				CloseViewsAbove(Views.Count - 2);
				MethodInfo l_Method = p_Values != null && p_Values.Length > 0 && p_Values[0] is string ? GetType().GetMethod((string)p_Values[0], Type.EmptyTypes) : null;
				if (l_Method != null)
					PendingCallback = a => (Result)l_Method.Invoke(this, null);
				return Result.Success;
			}
			AppletHost.Pop(this);
			if (Parent != null && Callback != null)
			{
				Parent.PendingCallback = Callback;
				Parent.PendingArgs = p_Values;
			}
			return Result.Success;
		}

		public Result CloseModalView(bool p_Saved, params object[] p_Values) { return CloseModalView(p_Values); }

		/// <summary>Closes the views above the one at p_Index, as closing their windows does.</summary>
		internal void CloseViewsAbove(int p_Index)
		{
			while (Views.Count > p_Index + 1)
			{
				Swaps.RemoveAll(s => string.Equals(s[0], ViewUrl, StringComparison.OrdinalIgnoreCase));
				Positioned.RemoveAll(s => string.Equals(s[0], ViewUrl, StringComparison.OrdinalIgnoreCase));
				Views.RemoveAt(Views.Count - 1);
			}
		}

		/// <summary>The generic search window: lists rows of the query its caller's source control names.</summary>
		public Result OpenGenericSearchWindow(EventDelegate p_Callback, bool p_ShowGrid, bool p_Search)
		{
			return CallChildApplet("Welririx.UI.Web.GenericSearchApplet", p_Callback, VContext.SourceID);
		}

		// Messages ------------------------------------------------------------------------------

		public Result OpenErrorBox(Exception p_Exception) { return OpenMessageBox(p_Exception.Message); }
		public Result OpenMessageBox(string p_Text) { return OpenMessageBox(p_Text, CmdShowMessageBox.MessageBoxType.Information); }
		public Result OpenMessageBox(string p_Text, CmdShowMessageBox.MessageBoxType p_Type) { return OpenMessageBox(p_Text, p_Type, null, CmdShowMessageBox.MessageBoxButton.OK); }
		public Result OpenMessageBox(string p_Caption, string p_Text, Page p_Page) { return OpenMessageBox(p_Text); }

		/// <summary>Shows a message box; the answer ("Yes", "No" or "OK") goes to the callback.</summary>
		public Result OpenMessageBox(string p_Text, CmdShowMessageBox.MessageBoxType p_Type, EventDelegate p_Callback, CmdShowMessageBox.MessageBoxButton p_Default)
		{
			MessageBoxCallback = p_Callback;
			return Page.AddCommand(new CmdShowMessageBox(p_Text, p_Type, p_Default));
		}

		public Result OpenMessageBox(string p_Text, CmdShowMessageBox.MessageBoxType p_Type, string p_Title, string p_Icon, int p_Width, int p_Height, bool p_Modal, EventDelegate p_Callback, CmdShowMessageBox.MessageBoxButton p_Buttons)
		{
			return OpenMessageBox(p_Text, p_Type, p_Callback, p_Buttons);
		}
	}

	/// <summary>The applets of a session, the one on top showing.</summary>
	internal static class AppletHost
	{
		private static List<ChildVisualApplet> Stack
		{
			get
			{
				List<ChildVisualApplet> l_Stack = HttpContext.Current.Session["Welririx.Applets"] as List<ChildVisualApplet>;
				if (l_Stack == null)
					HttpContext.Current.Session["Welririx.Applets"] = l_Stack = new List<ChildVisualApplet>();
				return l_Stack;
			}
		}

		public static ChildVisualApplet Top { get { return Stack.LastOrDefault(); } }
		public static void Push(ChildVisualApplet p_Applet) { Stack.Add(p_Applet); }
		public static void Pop(ChildVisualApplet p_Applet) { Stack.Remove(p_Applet); }

		/// <summary>The applet for a page: the one on top, or the start applet of Web.config.</summary>
		public static ChildVisualApplet Bind(Page p_Page)
		{
			ChildVisualApplet l_Applet = Top;
			if (l_Applet == null)
			{
				l_Applet = (ChildVisualApplet)ServerApplication.NewComponent(ConfigurationManager.AppSettings["StartApplet"]);
				Push(l_Applet);
				l_Applet.Page = p_Page;
				l_Applet.RunSetDefaultValues();
				l_Applet.InitView();
				// A start applet that opens no view (the user lacks its right) gives no screen.
				if (Top.ViewUrl == null)
				{
					Stack.Clear();
					p_Page.Response.StatusCode = 403;
					p_Page.Response.Write("You have no access to this screen.");
					p_Page.Response.End();
				}
			}
			// Asking again for a page shown below the top one closes the windows over it.
			ChildVisualApplet l_Below = Stack.LastOrDefault(a => a.Views.Any(v => string.Equals(v[0], p_Page.Key, StringComparison.OrdinalIgnoreCase)));
			if (p_Page.Request.HttpMethod == "GET" && l_Below != null && !string.Equals(l_Below.ViewUrl, p_Page.Key, StringComparison.OrdinalIgnoreCase))
			{
				Stack.RemoveRange(Stack.IndexOf(l_Below) + 1, Stack.Count - Stack.IndexOf(l_Below) - 1);
				l_Below.CloseViewsAbove(l_Below.Views.FindLastIndex(v => string.Equals(v[0], p_Page.Key, StringComparison.OrdinalIgnoreCase)));
				l_Below.CleanUpPending = true;
				l_Applet = l_Below;
			}
			l_Applet.Page = p_Page;
			return l_Applet;
		}
	}

	/// <summary>
	/// A search popup: the search window (SearchWindow.aspx) hosts the applet's user control with
	/// its criteria, a Search button, the result grid and Select / Cancel.
	/// </summary>
	public abstract class SearchApplet : ChildVisualApplet
	{
		private const string m_SearchOnLoad = "SearchApplet.SearchOnLoad";

		public string DefaultTitle { get; set; }

		/// <summary>Opens the search window with the user control; p_SearchOnLoad runs the search on first load.</summary>
		public Result InitView(bool p_ShowGrid, bool p_SearchOnLoad, string p_ControlUrl)
		{
			string l_Window = PagePath + "/SearchWindow.aspx";
			SaveStateValue(m_SearchOnLoad, p_SearchOnLoad);
			Result l_r = OpenModalWindow(l_Window, 0, 0, DefaultTitle);
			Swaps.Add(new[] { l_Window, "uccSearch", p_ControlUrl });
			return l_r;
		}

		protected override Result InitialLoad()
		{
			Result l_r = base.InitialLoad();
			if (true.Equals(GetStateValue(m_SearchOnLoad)))
				l_r += OnSearch();
			return l_r;
		}

		public Result OnSearch() { return PerformSearch(new DBOperativeCollection(), false); }

		/// <summary>Closes the window with the result grid's state (its selected row).</summary>
		public Result OnSelect()
		{
			Grid l_Grid = Page.All().OfType<Grid>().FirstOrDefault();
			return CloseModalView(l_Grid == null ? null : l_Grid.State());
		}

		public Result OnCancel() { return CloseModalView(); }

		/// <summary>Fills the result grid with the rows of its object's table that meet the conditions.</summary>
		protected virtual Result PerformSearch(DBOperativeCollection p_Conditions, bool p_Substitute)
		{
			Grid l_Grid = Page.All().OfType<Grid>().FirstOrDefault();
			List<string> l_Fields = l_Grid.Columns.List.Select(c => c.DataField).Where(f => f.Contains(".")).ToList();
			string l_Table = IDOperativeByCommonID.Table(l_Fields[0]);
			List<object> l_Args = new List<object>();
			string l_Sql = "SELECT " + string.Join(", ", l_Fields.Select(f => l_Table + "." + f.Split('.')[1].ToUpperInvariant() + " AS \"" + f + "\"")) +
				" FROM " + l_Table + " WHERE " + p_Conditions.ToSql(l_Table, l_Args) + " ORDER BY 2";
			l_Grid.SelectedKey = null;
			return l_Grid.AddData(Database.Query(l_Sql, l_Args.ToArray()));
		}
	}

	/// <summary>The request that raised the current event.</summary>
	public class ViewContext
	{
		internal Page Page;
		public string SourceID { get; internal set; }

		/// <summary>Every value control of the page by client id, with its value.</summary>
		public IDictionary ControlValues
		{
			get
			{
				Hashtable l_Values = new Hashtable();
				if (Page != null)
					foreach (Control l_Control in Page.All().Where(c => c is IStatefulControl))
						l_Values[l_Control.ClientID] = Page.ValueOf(l_Control);
				return l_Values;
			}
		}
	}
}
