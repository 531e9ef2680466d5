// Stand-in for the maker's event-maintenance module (Welririx.EventMaintenance), which cannot be
// had: the two popups the billing module opens on a business object's event. CodeEventApplet
// enters a formula (a named handler of the event, stored in the EVENTHANDLER table) new or by
// key; FormulaPopupApplet lists the event's formulas and returns the one picked.
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.EventMaintenance
{
	/// <summary>
	/// A plain page (CodeEvent.aspx) where a formula's name and text are entered and stored as a
	/// handler of one event of one business object. Opened on a new handler or on the key of a
	/// stored one; closing it, saved or cancelled, runs the caller's callback with the handler key
	/// (none when cancelled).
	/// </summary>
	public class CodeEventApplet : ChildVisualApplet
	{
		/// <summary>Moniker of the handler component.</summary>
		private const string m_EVENTHANDLERMoniker = "Welririx.Core.EventHandler";
		/// <summary>Id of the handler in the component list; the page's controls bind to it.</summary>
		private const string m_HANDLER = "EventHandler";
		private const string m_PAGEURL = "CodeEvent.aspx";
		private const string m_NAMEEditBox = "ebName";
		private const string m_TITLE = "Formula";
		/// <summary>Window size in pixels passed to OpenModalWindow.</summary>
		private const int m_PAGE_WIDTH = 500;
		private const int m_PAGE_HEIGHT = 300;
		private const string m_DUPLICATEName = "Another formula of this event has this name.";
		private const string m_NOTFOUND = "No formula has this key.";

		/// <summary>Result codes of this applet.</summary>
		public struct ResultCodesApplet
		{
			public const long NULLComponent = 1;
			public const long NOTFOUNDHandler = 2;
		}

		/// <summary>The page, beside the module's pages in the web root.</summary>
		protected override string PageUrl
		{
			get { return PagePath + "/" + m_PAGEURL; }
		}

		/// <summary>Opens the page on a new handler of the owner's event.</summary>
		/// <param name="p_Owner">moniker of the business object, e.g. "Welririx.Billing.LineItemSetup"</param>
		/// <param name="p_EventName">event of that object the handler belongs to</param>
		/// <param name="p_HandlerType">kind of handler the caller edits ("component"); all are formulas here</param>
		public Result InitView(string p_Owner, string p_EventName, string p_HandlerType)
		{
			Result l_r = Result.Success;
			EventHandler l_Handler = NewComponent(m_EVENTHANDLERMoniker, CurrentUser) as EventHandler;
			if (l_Handler != null)
			{
				l_Handler.ProductFamilyName = Moniker.GetFamilyName(p_Owner);
				l_Handler.BusinessObjectName = Moniker.GetCompName(p_Owner);
				l_Handler.EventName = p_EventName;
				CompList.Add(l_Handler, m_HANDLER);
				l_r += OpenModalWindow(PageUrl, m_PAGE_WIDTH, m_PAGE_HEIGHT, m_TITLE);
			}
			else
				l_r += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No component " + m_EVENTHANDLERMoniker);
			return l_r;
		}

		/// <summary>Opens the page on the stored handler with this key; an unknown key closes at once.</summary>
		/// <param name="p_Owner">moniker of the business object</param>
		/// <param name="p_EventName">event of that object</param>
		/// <param name="p_HandlerType">kind of handler ("component")</param>
		/// <param name="p_Context">not used here (the caller passes "")</param>
		/// <param name="p_HandlerKey">key of the stored handler, as text</param>
		public Result InitView(string p_Owner, string p_EventName, string p_HandlerType, string p_Context, string p_HandlerKey)
		{
			Result l_r = Result.Success;
			EventHandler l_Handler = NewComponent(m_EVENTHANDLERMoniker, CurrentUser) as EventHandler;
			if (l_Handler != null)
			{
				l_Handler.HandlerKey = p_HandlerKey.CastToInt();
				l_r += l_Handler.Load();
				if (l_r.IsSuccess && !l_r.IsNoDataFound)
				{
					CompList.Add(l_Handler, m_HANDLER);
					l_r += OpenModalWindow(PageUrl, m_PAGE_WIDTH, m_PAGE_HEIGHT, m_TITLE);
				}
				else
				{
					// Nothing to show: back to the caller, whose callback reloads its list.
					l_r += CloseModalView();
					l_r += new Result(this, ResultCodesApplet.NOTFOUNDHandler, ResultSeverity.Error, m_NOTFOUND);
				}
			}
			else
				l_r += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No component " + m_EVENTHANDLERMoniker);
			return l_r;
		}

		/// <summary>
		/// Stores the handler (its name and text came in through the page's bound boxes) and closes
		/// with its key. A blank name, or a name another handler of the event has, is refused
		/// beside the name box.
		/// </summary>
		public Result OnClickSave()
		{
			Result l_r = Result.Success;
			EventHandler l_Handler = CompList.GetByID(m_HANDLER) as EventHandler;
			if (l_Handler == null)
				l_r += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "No component " + m_HANDLER);
			else if (ValidatePageControls())
			{
				l_Handler.HandlerDisplayName = l_Handler.HandlerDisplayName.Trim();
				WelririxEvent l_Event = new WelririxEvent { ProductFamilyName = l_Handler.ProductFamilyName, BusinessObjectName = l_Handler.BusinessObjectName, Name = l_Handler.EventName };
				l_r += l_Event.AssociatedEvents.Load();
				if (l_Event.AssociatedEvents.Cast<EventHandler>().Any(h => h.HandlerKey != l_Handler.HandlerKey && h.HandlerDisplayName == l_Handler.HandlerDisplayName))
					l_r += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(m_NAMEEditBox), m_DUPLICATEName));
				else
				{
					l_r += l_Handler.Save();
					if (l_r.IsSuccess)
						l_r += CloseModalView(l_Handler.HandlerKey);
				}
			}
			return l_r;
		}

		/// <summary>Closes without storing anything.</summary>
		public Result OnClickCancel()
		{
			Result l_r = Result.Success;
			l_r += CloseModalView();
			return l_r;
		}
	}

	/// <summary>
	/// Lists the formulas (handlers) of one event of a business object (FormulaPopup.aspx) and
	/// returns the picked one to the caller as two values: its key (int) and its name (string).
	/// Cancel returns nothing.
	/// </summary>
	public class FormulaPopupApplet : ChildVisualApplet
	{
		private const string m_PAGEURL = "FormulaPopup.aspx";
		private const string m_GRIDFormulas = "grdFormulas";
		private const string m_KEYColumn = "gcKey";
		private const string m_NAMEColumn = "gcName";
		/// <summary>State keys: the owner moniker and the event whose formulas are listed.</summary>
		private const string m_OWNER = "Owner";
		private const string m_EVTNAME = "EvtName";
		private const string m_DEFAULTTitle = "Formula Popup";
		/// <summary>Window size in pixels passed to OpenModalWindow.</summary>
		private const int m_PAGE_WIDTH = 600;
		private const int m_PAGE_HEIGHT = 437;

		/// <summary>Result codes of this applet.</summary>
		public struct ResultCodesApplet
		{
			public const long NOTFOUNDControl = 1;
		}

		/// <summary>The page, beside the module's pages in the web root.</summary>
		protected override string PageUrl
		{
			get { return PagePath + "/" + m_PAGEURL; }
		}

		/// <summary>Clears the owner and event kept for the list.</summary>
		protected override void CleanUpStateSettings()
		{
			ClearStateValue(m_OWNER);
			ClearStateValue(m_EVTNAME);
			base.CleanUpStateSettings();
		}

		/// <summary>Opens the list of the event's formulas.</summary>
		/// <param name="p_SelectOnly">true: the caller only picks (the only use here)</param>
		/// <param name="p_Owner">moniker of the business object, e.g. "Welririx.Billing.LineItemSetupServiceDefinitions"</param>
		/// <param name="p_EventName">event of that object</param>
		/// <param name="p_CurrentKey">key of the formula the caller holds; -1 for none (not used here)</param>
		/// <param name="p_Title">window title; "" gives the default</param>
		/// <param name="p_AddAccess">access id to add formulas (0: none asked; not used by a pick-only list)</param>
		/// <param name="p_UpdateAccess">access id to change formulas (as above)</param>
		/// <param name="p_DeleteAccess">access id to delete formulas (as above)</param>
		public Result InitView(bool p_SelectOnly, string p_Owner, string p_EventName, int p_CurrentKey, string p_Title, int p_AddAccess, int p_UpdateAccess, int p_DeleteAccess)
		{
			Result l_r = Result.Success;
			SaveStateValue(m_OWNER, p_Owner);
			SaveStateValue(m_EVTNAME, p_EventName);
			l_r += OpenModalWindow(PageUrl, m_PAGE_WIDTH, m_PAGE_HEIGHT, string.IsNullOrEmpty(p_Title) ? m_DEFAULTTitle : p_Title);
			return l_r;
		}

		/// <summary>First load: the grid lists the event's formulas by name.</summary>
		protected override Result InitialLoad()
		{
			Result l_r = Result.Success;
			string l_Owner = GetStateValue(m_OWNER).CastToString();
			Grid l_Grid = FindControl(m_GRIDFormulas) as Grid;
			if (l_Grid != null)
			{
				WelririxEvent l_Event = new WelririxEvent { ProductFamilyName = Moniker.GetFamilyName(l_Owner), BusinessObjectName = Moniker.GetCompName(l_Owner), Name = GetStateValue(m_EVTNAME).CastToString() };
				l_r += l_Event.AssociatedEvents.Load();
				DataTable l_Rows = new DataTable();
				l_Rows.Columns.Add(m_KEYColumn, typeof(int));
				l_Rows.Columns.Add(m_NAMEColumn);
				foreach (EventHandler l_Handler in l_Event.AssociatedEvents)
					l_Rows.Rows.Add(l_Handler.HandlerKey, l_Handler.HandlerDisplayName);
				l_Grid.KeyColumn = m_KEYColumn;
				l_r += l_Grid.AddData(l_Rows);
			}
			else
				l_r += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "No control " + m_GRIDFormulas);
			return l_r;
		}

		/// <summary>Returns the selected formula's key and name; with no row selected the list stays open.</summary>
		public Result OnSelectFormula()
		{
			Result l_r = Result.Success;
			GridState l_State = GetControlValue(m_GRIDFormulas) as GridState;
			if (l_State != null && l_State.SelectedRows.Count > 0)
				l_r += CloseModalView(l_State.SelectedRows[0].Cells[m_KEYColumn].Value.CastToInt(), l_State.SelectedRows[0].Cells[m_NAMEColumn].Value.CastToString());
			return l_r;
		}

		/// <summary>Closes without a pick.</summary>
		public Result OnClickCancel()
		{
			Result l_r = Result.Success;
			l_r += CloseModalView();
			return l_r;
		}
	}
}
