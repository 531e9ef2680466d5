// Stand-in for the Welririx query classes: search conditions on "Object.Field" paths that become a
// parameterised SQL WHERE over the object's table; a path through a collection
// ("LINEITEMSETUP.BillTypeLineItemSetups.BillType") becomes an EXISTS on its link table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator { Equal, Greater, GreaterOrEqual, Is, IsNot, In, NotIn, Contains }

	public enum Concatinator { And, Or }

	public enum OrderByDirection { Ascending, Descending }

	public abstract class DBOperative
	{
		/// <summary>How this condition joins the ones before it.</summary>
		internal virtual Concatinator Outer { get { return Concatinator.And; } }

		/// <summary>The SQL of the condition over the table, its values added to p_Args as @pN.</summary>
		internal abstract string ToSql(string p_Table, List<object> p_Args);
	}

	public class DBOperativeCollection
	{
		private readonly List<DBOperative> m_Items = new List<DBOperative>();

		public int Count { get { return m_Items.Count; } }
		public void Add(DBOperative p_Item) { m_Items.Add(p_Item); }

		/// <summary>The conditions joined in order; "1 = 1" when there are none.</summary>
		internal string ToSql(string p_Table, List<object> p_Args, Concatinator? p_Join = null)
		{
			string l_Sql = "";
			foreach (DBOperative l_Item in m_Items)
				l_Sql += (l_Sql == "" ? "" : " " + (p_Join ?? l_Item.Outer).ToString().ToUpper() + " ") + "(" + l_Item.ToSql(p_Table, p_Args) + ")";
			return l_Sql == "" ? "1 = 1" : l_Sql;
		}
	}

	/// <summary>A condition in SQL as written; a leading AND is the join.</summary>
	public class IDOpFreeForm : DBOperative
	{
		private readonly string m_Sql;
		public IDOpFreeForm(string p_Sql) { m_Sql = p_Sql.Trim(); }
		internal override string ToSql(string p_Table, List<object> p_Args)
		{
			return m_Sql.StartsWith("AND ", StringComparison.OrdinalIgnoreCase) ? m_Sql.Substring(4) : m_Sql;
		}
	}

	/// <summary>A bracketed group joined inside by one concatinator and to the rest by another.</summary>
	public class IDOpNestCollection : DBOperative
	{
		private readonly DBOperativeCollection m_Items;
		private readonly Concatinator m_Inner, m_Outer;
		public IDOpNestCollection(DBOperativeCollection p_Items, Concatinator p_Inner, Concatinator p_Outer) { m_Items = p_Items; m_Inner = p_Inner; m_Outer = p_Outer; }
		internal override Concatinator Outer { get { return m_Outer; } }
		internal override string ToSql(string p_Table, List<object> p_Args) { return m_Items.ToSql(p_Table, p_Args, m_Inner); }
	}

	/// <summary>A comparison of a field, named "Object.Field" or "Object.Collection.Field".</summary>
	public class IDOperativeByCommonID : DBOperative
	{
		private readonly string m_Path;
		private readonly ComparisonOperator m_Operator;
		private readonly object m_Value;

		public IDOperativeByCommonID(string p_Family, string p_Path, ComparisonOperator p_Operator, object p_Value) { m_Path = p_Path; m_Operator = p_Operator; m_Value = p_Value; }

		/// <summary>The table an object path names.</summary>
		internal static string Table(string p_Path) { return p_Path.Split('.')[0].ToUpperInvariant(); }

		private static object Value(object p_Value) { return p_Value is Enum ? Convert.ToInt64(p_Value) : p_Value; }

		private static string Param(List<object> p_Args, object p_Value)
		{
			p_Args.Add(Value(p_Value));
			return "@p" + (p_Args.Count - 1);
		}

		internal override string ToSql(string p_Table, List<object> p_Args)
		{
			string[] l_Parts = m_Path.Split('.');
			if (l_Parts.Length > 2)
			{
				string l_Link = l_Parts[1].TrimEnd('s').ToUpperInvariant();
				return "EXISTS (SELECT 1 FROM " + l_Link + " l WHERE l." + p_Table + "KEY = " + p_Table + "." + p_Table + "KEY AND " +
					Compare("l." + l_Parts[2].ToUpperInvariant() + "KEY", p_Args) + ")";
			}
			return Compare(p_Table + "." + l_Parts[1].ToUpperInvariant(), p_Args);
		}

		private string Compare(string p_Column, List<object> p_Args)
		{
			bool l_Null = m_Value == null || "null".Equals(m_Value);
			switch (m_Operator)
			{
				case ComparisonOperator.Is: return l_Null ? p_Column + " IS NULL" : p_Column + " = " + Param(p_Args, m_Value);
				case ComparisonOperator.IsNot: return l_Null ? p_Column + " IS NOT NULL" : p_Column + " <> " + Param(p_Args, m_Value);
				case ComparisonOperator.Greater: return p_Column + " > " + Param(p_Args, m_Value);
				case ComparisonOperator.GreaterOrEqual: return p_Column + " >= " + Param(p_Args, m_Value);
				case ComparisonOperator.Contains: return p_Column + " LIKE " + Param(p_Args, "%" + m_Value + "%");
				case ComparisonOperator.In:
				case ComparisonOperator.NotIn:
					List<string> l_Items = ((IEnumerable)m_Value).Cast<object>().Select(v => Param(p_Args, v)).ToList();
					string l_In = l_Items.Count == 0 ? "0 = 1" : p_Column + " IN (" + string.Join(", ", l_Items) + ")";
					return m_Operator == ComparisonOperator.In ? l_In : "NOT (" + l_In + ")";
				default: return p_Column + " = " + Param(p_Args, m_Value);
			}
		}
	}
}
