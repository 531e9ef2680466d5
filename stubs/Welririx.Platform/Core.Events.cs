// Stand-in for Welririx Core's business events and their formula handlers, stored in the
// EVENTHANDLER table: each handler is a named formula of one event of one business object.
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core.Data;

namespace Welririx.Core
{
	public class EventHandler : IEventHandler
	{
		private bool m_InTransaction, m_DeletePending;

		public int HandlerKey { get; set; }
		public string HandlerDisplayName { get; set; } = "";
		public string FormulaText { get; set; } = "";
		public string ProductFamilyName { get; set; } = "";
		public string BusinessObjectName { get; set; } = "";
		public string EventName { get; set; } = "";

		internal static EventHandler From(DataRow p_Row)
		{
			return new EventHandler
			{
				HandlerKey = p_Row["HANDLERKEY"].CastToInt(), HandlerDisplayName = p_Row["DISPLAYNAME"].CastToString(), FormulaText = p_Row["FORMULATEXT"].CastToString(),
				ProductFamilyName = p_Row["FAMILYNAME"].CastToString(), BusinessObjectName = p_Row["BUSINESSOBJECTNAME"].CastToString(), EventName = p_Row["EVENTNAME"].CastToString()
			};
		}

		/// <summary>Loads the handler by its key.</summary>
		public Result Load()
		{
			DataTable l_Rows = Database.Query("SELECT * FROM EVENTHANDLER WHERE HANDLERKEY = @p0", HandlerKey);
			if (l_Rows.Rows.Count == 0)
				return Result.NoDataFound;
			EventHandler l_Stored = From(l_Rows.Rows[0]);
			HandlerDisplayName = l_Stored.HandlerDisplayName;
			FormulaText = l_Stored.FormulaText;
			ProductFamilyName = l_Stored.ProductFamilyName;
			BusinessObjectName = l_Stored.BusinessObjectName;
			EventName = l_Stored.EventName;
			return Result.Success;
		}

		/// <summary>Stores the handler: an update when its key is above 1 (key 1 means no formula), else a new one.</summary>
		public Result Save()
		{
			if (HandlerKey > 1)
				Database.Execute("UPDATE EVENTHANDLER SET DISPLAYNAME = @p1, FORMULATEXT = @p2 WHERE HANDLERKEY = @p0", HandlerKey, HandlerDisplayName, FormulaText);
			else
				HandlerKey = (int)Database.Execute("INSERT INTO EVENTHANDLER (FAMILYNAME, BUSINESSOBJECTNAME, EVENTNAME, DISPLAYNAME, FORMULATEXT) VALUES (@p0, @p1, @p2, @p3, @p4)",
					ProductFamilyName, BusinessObjectName, EventName, HandlerDisplayName, FormulaText);
			return Result.Success;
		}

		public Result Clear()
		{
			HandlerKey = 0;
			HandlerDisplayName = "";
			FormulaText = "";
			return Result.Success;
		}

		/// <summary>Deletes the handler, at commit when a transaction is open.</summary>
		public Result Delete()
		{
			if (m_InTransaction)
				m_DeletePending = true;
			else
				Database.Execute("DELETE FROM EVENTHANDLER WHERE HANDLERKEY = @p0", HandlerKey);
			return Result.Success;
		}

		public Result BeginTransaction() { m_InTransaction = true; m_DeletePending = false; return Result.Success; }

		public Result CommitTransaction()
		{
			m_InTransaction = false;
			if (m_DeletePending)
				Delete();
			m_DeletePending = false;
			return Result.Success;
		}

		public Result RollBackTransaction() { m_InTransaction = m_DeletePending = false; return Result.Success; }
	}

	/// <summary>The handlers of one event.</summary>
	public class EventHandlerCollection : IEventHandlerCollection
	{
		private readonly WelririxEvent m_Event;
		private List<EventHandler> m_Items = new List<EventHandler>();

		internal EventHandlerCollection(WelririxEvent p_Event) { m_Event = p_Event; }

		public Result Load()
		{
			m_Items = Database.Query("SELECT * FROM EVENTHANDLER WHERE FAMILYNAME = @p0 AND BUSINESSOBJECTNAME = @p1 AND EVENTNAME = @p2 ORDER BY DISPLAYNAME",
				m_Event.ProductFamilyName, m_Event.BusinessObjectName, m_Event.Name).Rows.Cast<DataRow>().Select(EventHandler.From).ToList();
			return m_Items.Count == 0 ? Result.NoDataFound : Result.Success;
		}

		public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
	}

	/// <summary>An event of a business object ("Welririx.Billing" + "LineItemSetup" + event name).</summary>
	public class WelririxEvent : IWelririxEvent
	{
		public WelririxEvent() { AssociatedEvents = new EventHandlerCollection(this); }

		public IEventHandlerCollection AssociatedEvents { get; }
		public string BusinessObjectName { get; set; }
		public string Name { get; set; }
		public string ProductFamilyName { get; set; }

		public Result Load() { return Result.Success; }
	}
}
