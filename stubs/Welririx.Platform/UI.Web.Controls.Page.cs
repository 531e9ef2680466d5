// Stand-in for the Welririx page: binds to its applet, keeps control values, raises the applet
// method a posted control names, applies the applet's commands and sends the browser on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls
{
	public class Page : System.Web.UI.Page
	{
		private readonly List<PageCommand> m_Commands = new List<PageCommand>();
		internal readonly List<string> Messages = new List<string>();
		internal CmdShowMessageBox MessageBox;
		internal ChildVisualApplet Applet;
		private Dictionary<Control, string> m_Members = new Dictionary<Control, string>();
		/// <summary>Tabs filled by this request's event, whose InitialLoad(tab pane id) is still to run.</summary>
		internal readonly List<KeyValuePair<ChildVisualApplet, string>> TabLoads = new List<KeyValuePair<ChildVisualApplet, string>>();

		internal string Key { get { return Request.FilePath; } }

		public Result AddCommand(PageCommand p_Command)
		{
			m_Commands.Add(p_Command);
			return Result.Success;
		}

		// Finding controls ----------------------------------------------------------------------

		internal IEnumerable<Control> All() { return Descendants(this); }
		internal IEnumerable<Control> AllUnder(Control p_Root) { return Descendants(p_Root); }

		private static IEnumerable<Control> Descendants(Control p_Control)
		{
			foreach (Control l_Child in p_Control.Controls)
			{
				yield return l_Child;
				foreach (Control l_Grandchild in Descendants(l_Child))
					yield return l_Grandchild;
			}
		}

		/// <summary>A control by its id, client id or unique id.</summary>
		internal Control FindById(string p_Id)
		{
			if (string.IsNullOrEmpty(p_Id))
				return null;
			return All().FirstOrDefault(c => c.ID == p_Id) ?? All().FirstOrDefault(c => c.ID != null && (c.ClientID == p_Id || c.UniqueID == p_Id));
		}

		/// <summary>The first value control whose client id contains the text ("grid!column" names the grid).</summary>
		internal Control FindContaining(string p_Part)
		{
			string l_Part = p_Part.Split('!')[0];
			return All().FirstOrDefault(c => c is IStatefulControl && !(c is GridColumn) && c.ClientID.Contains(l_Part));
		}

		// Values --------------------------------------------------------------------------------

		internal object ValueOf(Control p_Control)
		{
			if (p_Control is EditBox) return ((EditBox)p_Control).Value;
			if (p_Control is System.Web.UI.WebControls.CheckBox) return ((System.Web.UI.WebControls.CheckBox)p_Control).Checked;
			if (p_Control is DropDownBox) return ((DropDownBox)p_Control).SelectedValue;
			if (p_Control is Grid) return ((Grid)p_Control).State();
			if (p_Control is Tree) return new TreeSelectionState { ActionNodeId = ((Tree)p_Control).ActionNodeId };
			if (p_Control is HTMLComments) return ((HTMLComments)p_Control).Text;
			if (p_Control is ITextControl) return ((ITextControl)p_Control).Text;
			return null;
		}

		internal Result SetValue(Control p_Control, object p_Value, string p_Path = null)
		{
			if (p_Control is EditBox) ((EditBox)p_Control).Text = p_Value is DateTime ? EditBox.DateText((DateTime)p_Value) : p_Value.CastToString();
			else if (p_Control is System.Web.UI.WebControls.CheckBox) ((System.Web.UI.WebControls.CheckBox)p_Control).Checked = p_Value is bool ? (bool)p_Value : Converter.StringToBoolean(p_Value.CastToString());
			else if (p_Control is DropDownBox) ((DropDownBox)p_Control).SelectedValue = p_Value.CastToString();
			else if (p_Control is Grid && p_Value is GridState) ((Grid)p_Control).Data = ((GridState)p_Value).Data;
			else if (p_Control is Grid && p_Path != null && p_Path.Contains("!")) ((Grid)p_Control).SetSelectedCell(p_Path.Split('!')[1], p_Value);
			else if (p_Control is HTMLComments) ((HTMLComments)p_Control).Text = p_Value.CastToString();
			else if (p_Control is ITextControl) ((ITextControl)p_Control).Text = p_Value.CastToString();
			else return new Result(this, (long)ResultCodesCommon.INVALID_ARGUMENT, ResultSeverity.Error, "No value control");
			return Result.Success;
		}

		/// <summary>Loads a user control into a container in place of what it held.</summary>
		internal void LoadInto(Control p_Container, string p_Url, bool p_Bind)
		{
			p_Container.Controls.Clear();
			Control l_Control = LoadControl(p_Url);
			l_Control.ID = p_Container.ID + "_uc";
			p_Container.Controls.Add(l_Control);
			if (p_Bind)
			{
				Binding.ToControls(this, l_Control);
				foreach (Control l_Bound in Binding.Bound(this, l_Control))
					m_Members[l_Bound] = Binding.MemberText(this, l_Bound);
			}
		}

		private Dictionary<string, object[]> Kept
		{
			get
			{
				Dictionary<string, object[]> l_Kept;
				if (!Applet.Values.TryGetValue(Key, out l_Kept))
					Applet.Values[Key] = l_Kept = new Dictionary<string, object[]>();
				return l_Kept;
			}
		}

		// Life cycle ----------------------------------------------------------------------------

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			EnableViewState = false;
			Applet = AppletHost.Bind(this);
			Applet.VContext.Page = this;
			foreach (string[] l_Swap in Applet.Swaps.Where(s => string.Equals(s[0], Key, StringComparison.OrdinalIgnoreCase)).ToList())
			{
				Control l_Container = All().FirstOrDefault(c => c.UniqueID == l_Swap[1]);
				if (l_Container != null)
					LoadInto(l_Container, l_Swap[2], false);
			}
			foreach (string[] l_Entry in Applet.Positioned.Where(s => string.Equals(s[0], Key, StringComparison.OrdinalIgnoreCase)))
			{
				Control l_Container = All().FirstOrDefault(c => c.UniqueID == l_Entry[1]);
				if (l_Container != null && l_Container.FindControl(l_Entry[3]) == null)
					PositionedControlCollection.Restore(l_Container, l_Entry);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Dictionary<string, object[]> l_Kept = Kept;
			bool l_Post = Request.HttpMethod == "POST";
			Dictionary<Control, object> l_Shown = new Dictionary<Control, object>();
			foreach (Control l_Control in All().ToList())
			{
				object[] l_Value;
				if (l_Control.ID != null && l_Kept.TryGetValue(l_Control.UniqueID, out l_Value))
				{
					if (l_Control is IStatefulControl) ((IStatefulControl)l_Control).LoadValue(l_Value[0]);
					if (l_Value[1] != null) l_Control.Visible = (bool)l_Value[1];
					if (l_Control is WebControl) ((WebControl)l_Control).Enabled = (bool)l_Value[2];
				}
				if (l_Post && l_Control is IStatefulControl)
				{
					l_Shown[l_Control] = ValueOf(l_Control).CastToString();
					((IStatefulControl)l_Control).LoadPosted(Request);
				}
			}
			if (l_Post)
				Binding.ToComponents(this, l_Shown.Keys.Where(c => !Equals(l_Shown[c], ValueOf(c).CastToString())));
			m_Members = Binding.Snapshot(this);
			string l_Target = Request.Form["__EVENTTARGET"];
			if (l_Post && !string.IsNullOrEmpty(l_Target))
				Raise(l_Target, Request.Form["__EVENTARGUMENT"] ?? "");
			else if (Applet.NeedInitialLoad)
			{
				Applet.NeedInitialLoad = false;
				Binding.ToControls(this, this);
				Applet.RunInitialLoad();
				foreach (TabPane l_Pane in All().OfType<TabPane>().ToList())
				{
					TabPage l_First = l_Pane.Controls.OfType<TabPage>().FirstOrDefault(t => !string.IsNullOrEmpty(t.Attributes["Event"]));
					if (l_First != null && l_Pane.SelectedTab != l_First.ID)
						Raise(l_Pane.UniqueID, l_First.ID);
				}
			}
			if (Applet.CleanUpPending)
				Applet.RunCleanUp();
			if (Applet.PendingCallback != null && AppletHost.Top == Applet)
			{
				EventDelegate l_Callback = Applet.PendingCallback;
				Applet.PendingCallback = null;
				l_Callback(Applet.PendingArgs ?? new object[0]);
			}
			// A tab loads once the event that filled it is done and its commands are applied.
			while (TabLoads.Count > 0)
			{
				KeyValuePair<ChildVisualApplet, string> l_Load = TabLoads[0];
				TabLoads.RemoveAt(0);
				ApplyCommands();
				l_Load.Key.RunInitialLoad(l_Load.Value);
			}
			ChildVisualApplet l_Top = AppletHost.Top;
			if (l_Top != null && l_Top.ViewUrl != null && !string.Equals(l_Top.ViewUrl, Key, StringComparison.OrdinalIgnoreCase))
			{
				Keep();
				Response.Redirect(l_Top.ViewUrl, false);
				Context.ApplicationInstance.CompleteRequest();
			}
		}

		/// <summary>Raises the applet method that the posted control names, with its argument.</summary>
		private void Raise(string p_Target, string p_Argument)
		{
			string l_Event = null;
			object l_Argument = p_Argument;
			if (p_Target == "__MSGBOX")
			{
				EventDelegate l_Callback = Applet.MessageBoxCallback;
				Applet.MessageBoxCallback = null;
				if (l_Callback != null)
					l_Callback(p_Argument);
				return;
			}
			Control l_Control = All().FirstOrDefault(c => c.UniqueID == p_Target) ?? FindById(p_Target);
			WebControl l_Web = l_Control as WebControl;
			if (l_Web == null)
				return;
			string[] l_Parts = p_Argument.Split(new[] { '|' }, 2);
			if (l_Control is Tree)
			{
				((Tree)l_Control).ActionNodeId = l_Parts[0];
				l_Event = l_Parts.Length > 1 ? l_Parts[1] : l_Web.Attributes["Event"];
				l_Argument = l_Parts[0];
			}
			else if (l_Control is Grid && p_Argument.StartsWith("!"))
			{
				// An editor cell's popup: the source is "grid!column", where the pick goes back.
				GridColumn l_Column = ((Grid)l_Control).Columns[p_Argument.Substring(1)];
				Applet.VContext.SourceID = l_Control.ID + p_Argument;
				Invoke(Applet, l_Column == null ? null : l_Column.Attributes["PopupEvent"], "");
				return;
			}
			else if (l_Control is Grid)
			{
				((Grid)l_Control).SelectedKey = l_Parts[0];
				l_Event = l_Parts.Length > 1 ? l_Parts[1] : l_Web.Attributes["Event"];
				l_Argument = l_Parts[0];
			}
			else if (l_Control is TabPane)
			{
				TabPage l_Tab = l_Control.Controls.OfType<TabPage>().FirstOrDefault(t => t.ID == p_Argument);
				l_Event = l_Tab == null ? null : l_Tab.Attributes["Event"];
				if (l_Tab != null)
					((TabPane)l_Control).SelectedTab = l_Tab.ID;
			}
			else
				l_Event = p_Argument == "popup" ? l_Web.Attributes["PopupEvent"] : l_Web.Attributes["Event"];
			if (string.IsNullOrEmpty(l_Event))
				return;
			Applet.VContext.SourceID = l_Control.ID;
			Result l_r = Invoke(Applet, l_Event, l_Argument);
			if (l_Control is Grid && l_r != null && l_r.IsSuccess)
				((Grid)l_Control).RemoveIfDeleteCommand(l_Event, l_Parts[0]);
		}

		/// <summary>Calls a public method of the applet, with the argument where it takes one.</summary>
		internal static Result Invoke(ChildVisualApplet p_Applet, string p_Method, object p_Argument)
		{
			MethodInfo l_Method = p_Applet.GetType().GetMethods().Where(m => m.Name == p_Method && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			if (l_Method == null)
				return new Result(p_Applet, (long)ResultCodesCommon.APP_NOT_FOUND, ResultSeverity.Error, "No method " + p_Method);
			ParameterInfo[] l_Params = l_Method.GetParameters();
			object[] l_Args = l_Params.Length == 0 ? new object[0] : l_Params[0].ParameterType == typeof(object[]) ? new object[] { new[] { p_Argument } } : new[] { p_Argument };
			try
			{
				return l_Method.Invoke(p_Applet, l_Args) as Result;
			}
			catch (TargetInvocationException l_Exception)
			{
				throw new HttpException(500, p_Method + ": " + l_Exception.InnerException.Message, l_Exception.InnerException);
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			Binding.ToControls(this, this, m_Members);
			ApplyCommands();
			// What a handler or its commands left in a bound control is what the component holds.
			Binding.ShownToComponents(this);
			if (Header != null && Applet.ViewTitle != null)
				Title = Applet.ViewTitle;
			if (Form != null)
			{
				string l_Html = string.Concat(Messages.Select(m => "<div class=\"message\">" + HttpUtility.HtmlEncode(m) + "</div>"));
				if (MessageBox != null)
					l_Html += "<div class=\"messagebox\" id=\"messagebox\"><p>" + HttpUtility.HtmlEncode(MessageBox.Text) + "</p>" +
						string.Concat(MessageBox.Buttons.Select(b => "<input type=\"button\" value=\"" + b + "\" onclick=\"__doPostBack('__MSGBOX','" + b + "')\" /> ")) + "</div>";
				ClientScript.GetPostBackEventReference(this, "");
				Form.Controls.AddAt(0, new LiteralControl(l_Html));
			}
			base.OnPreRender(e);
		}

		private void ApplyCommands()
		{
			foreach (PageCommand l_Command in m_Commands)
				l_Command.Apply(this);
			m_Commands.Clear();
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			base.Render(p_Writer);
			Keep();
		}

		/// <summary>Keeps the page's control values for its next request.</summary>
		private void Keep()
		{
			Dictionary<string, object[]> l_Kept = Kept;
			foreach (Control l_Control in All().Where(c => c.ID != null))
				l_Kept[l_Control.UniqueID] = new object[] { l_Control is IStatefulControl ? ((IStatefulControl)l_Control).SaveValue() : null, l_Control.Parent == null || l_Control.Parent.Visible ? (object)l_Control.Visible : null, !(l_Control is WebControl) || ((WebControl)l_Control).Enabled };
		}
	}
}
