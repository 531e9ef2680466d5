using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	/// <summary>
	/// Conversions and result codes shared by the billing business objects. Values read from the
	/// database are turned into the platform's null defaults (NULL date ⇒ DateTimeDefault, NULL
	/// text ⇒ ""), and values written go back the other way, so "not set" is NULL in the tables.
	/// </summary>
	internal static class BillingData
	{
		#region Constants
		/// <summary>A database call failed.</summary>
		internal const long m_FAILEDDatabase = 46001;
		/// <summary>An argument did not fit (unknown show option, order column ...).</summary>
		internal const long m_INVALIDArgument = (long)ResultCodesCommon.INVALID_ARGUMENT;
		/// <summary>
		/// Key of the placeholder rows that mean "not set": approval group and scheme, penalty code,
		/// default adjustment and settlement setup, bill type.
		/// </summary>
		internal const int m_NOTSetKey = 1;
		#endregion

		#region Reading
		/// <summary>Reads an int column; NULL gives 0.</summary>
		internal static int ToInt(object p_Value)
		{
			return p_Value == null || p_Value is DBNull ? NullDefault.IntDefault : Convert.ToInt32(p_Value);
		}

		/// <summary>Reads a 0/1 column as bool; NULL gives false.</summary>
		internal static bool ToBool(object p_Value)
		{
			return p_Value == null || p_Value is DBNull ? NullDefault.BoolDefault : Convert.ToInt64(p_Value) != 0;
		}

		/// <summary>Reads a text column; NULL gives "".</summary>
		internal static string ToText(object p_Value)
		{
			return p_Value == null || p_Value is DBNull ? NullDefault.StringDefault : Convert.ToString(p_Value);
		}

		/// <summary>Reads a numeric column as decimal; NULL gives 0.</summary>
		internal static decimal ToDecimal(object p_Value)
		{
			return p_Value == null || p_Value is DBNull ? NullDefault.DecimalDefault : Convert.ToDecimal(p_Value);
		}

		/// <summary>Reads a date column; NULL gives DateTimeDefault (not set).</summary>
		internal static DateTime ToDate(object p_Value)
		{
			if (p_Value == null || p_Value is DBNull)
			{
				return NullDefault.DateTimeDefault;
			}
			return Convert.ToDateTime(p_Value);
		}

		/// <summary>Reads a COUNT(*) or other single value from the first row.</summary>
		internal static int FirstInt(DataTable p_Table)
		{
			return p_Table.Rows.Count == 0 ? NullDefault.IntDefault : ToInt(p_Table.Rows[0][0]);
		}
		#endregion

		#region Writing
		/// <summary>A date as a parameter: the day only, or null (NULL) when not set.</summary>
		internal static object DateValue(DateTime p_Date)
		{
			return p_Date == NullDefault.DateTimeDefault ? null : (object)p_Date.Date;
		}

		/// <summary>A bool as a 0/1 parameter.</summary>
		internal static int FlagValue(bool p_Flag)
		{
			return p_Flag ? 1 : 0;
		}

		/// <summary>A key of a reference with a "not set" placeholder row: 0 or 1 is stored as 1.</summary>
		internal static int ReferenceKey(int p_Key)
		{
			return p_Key > m_NOTSetKey ? p_Key : m_NOTSetKey;
		}

		/// <summary>A keyword as a LIKE "contains" pattern, with % _ and \ taken literally.</summary>
		internal static string ContainsPattern(string p_Keyword)
		{
			return "%" + p_Keyword.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%";
		}
		#endregion

		#region Periods
		/// <summary>True when the date is the "not set" default.</summary>
		internal static bool IsUnset(DateTime p_Date)
		{
			return p_Date == NullDefault.DateTimeDefault;
		}

		/// <summary>Expired: an expiry date is set and lies before today.</summary>
		internal static bool IsExpired(DateTime p_ExpireDate)
		{
			return !IsUnset(p_ExpireDate) && p_ExpireDate.Date < DateTime.Today;
		}

		/// <summary>Future: the effective date lies after today or is not set.</summary>
		internal static bool IsFuture(DateTime p_EffectiveDate)
		{
			return IsUnset(p_EffectiveDate) || p_EffectiveDate.Date > DateTime.Today;
		}
		#endregion

		#region Results
		/// <summary>The failure of a database call, with its exception.</summary>
		internal static Result Failed(object p_Sender, string p_Operation, Exception p_Exception)
		{
			return new Result(p_Sender, m_FAILEDDatabase, ResultSeverity.Error, p_Operation + " failed: " + p_Exception.Message, p_Exception);
		}

		/// <summary>Runs database work; an exception is returned as the failure of <paramref name="p_Operation"/>.</summary>
		internal static Result Run(object p_Sender, string p_Operation, Action p_Work)
		{
			Result l_r = Result.Success;
			try
			{
				p_Work();
			}
			catch (Exception e)
			{
				l_r += Failed(p_Sender, p_Operation, e);
			}
			return l_r;
		}

		/// <summary>
		/// Loads one object: the first row of the query goes to <paramref name="p_Found"/>; with no
		/// row, <paramref name="p_Missing"/> (when given) empties the object and the result is
		/// NoDataFound. An exception is returned as the failure of <paramref name="p_Operation"/>.
		/// </summary>
		internal static Result LoadRow(object p_Sender, string p_Operation, Action<DataRow> p_Found, Action p_Missing, string p_Sql, params object[] p_Args)
		{
			Result l_r = Result.Success;
			try
			{
				DataTable l_Table = Database.Query(p_Sql, p_Args);
				if (l_Table.Rows.Count > 0)
				{
					p_Found(l_Table.Rows[0]);
				}
				else
				{
					if (p_Missing != null)
					{
						p_Missing();
					}
					l_r += Result.NoDataFound;
				}
			}
			catch (Exception e)
			{
				l_r += Failed(p_Sender, p_Operation, e);
			}
			return l_r;
		}

		/// <summary>
		/// Loads the first object, in the order of the query, for which the condition holds: each row
		/// is made into an item by <paramref name="p_Make"/>, and the first item that meets
		/// <paramref name="p_Condition"/> goes to <paramref name="p_Take"/>; NoDataFound when none does.
		/// An exception is returned as the failure of <paramref name="p_Operation"/>.
		/// </summary>
		internal static Result LoadFirst<TInterface, TItem>(object p_Sender, string p_Operation, Expression<Func<TInterface, bool>> p_Condition,
			Func<DataRow, TItem> p_Make, Action<TItem> p_Take, string p_Sql, params object[] p_Args) where TItem : TInterface
		{
			Result l_r = Result.Success;
			try
			{
				Func<TInterface, bool> l_Condition = p_Condition.Compile();
				foreach (DataRow l_Row in Database.Query(p_Sql, p_Args).Rows)
				{
					TItem l_Item = p_Make(l_Row);
					if (l_Condition(l_Item))
					{
						p_Take(l_Item);
						return l_r;
					}
				}
				l_r += Result.NoDataFound;
			}
			catch (Exception e)
			{
				l_r += Failed(p_Sender, p_Operation, e);
			}
			return l_r;
		}
		#endregion
	}

	/// <summary>
	/// The list plumbing shared by the billing collections: the loaded items, their number and
	/// their enumeration, and a load that makes one item a row. Only this module derives from it.
	/// </summary>
	public abstract class BillingCollection<T> : IEnumerable<T>
	{
		#region Fields
		/// <summary>The loaded items.</summary>
		protected readonly List<T> m_Items = new List<T>();
		#endregion

		#region Constructor
		/// <summary>An empty list.</summary>
		internal BillingCollection()
		{
		}
		#endregion

		#region Properties
		/// <summary>Number of items loaded.</summary>
		public int Count
		{
			get
			{
				EnsureLoaded();
				return m_Items.Count;
			}
		}
		#endregion

		#region Methods
		/// <summary>The loaded items.</summary>
		public IEnumerator<T> GetEnumerator()
		{
			EnsureLoaded();
			return m_Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>Loads the list before it is read, for a list that loads itself on first use; nothing here.</summary>
		protected virtual void EnsureLoaded()
		{
		}

		/// <summary>
		/// Replaces the list with the items <paramref name="p_Make"/> makes of the rows of the query;
		/// NoDataFound when there are none. An exception is returned as the failure of <paramref name="p_Operation"/>.
		/// </summary>
		protected Result LoadItems(string p_Operation, Func<DataRow, T> p_Make, string p_Sql, params object[] p_Args)
		{
			Result l_r = Result.Success;
			m_Items.Clear();
			try
			{
				foreach (DataRow l_Row in Database.Query(p_Sql, p_Args).Rows)
				{
					m_Items.Add(p_Make(l_Row));
				}
				if (m_Items.Count == 0)
				{
					l_r += Result.NoDataFound;
				}
			}
			catch (Exception e)
			{
				l_r += BillingData.Failed(this, p_Operation, e);
			}
			return l_r;
		}
		#endregion
	}
}
