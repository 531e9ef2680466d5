// Stand-in for the Welririx platform's enumeration display helper.
using System;
using System.Collections;

namespace Welririx.Core.Configuration
{
	/// <summary>The values of one enum, with display texts (underscores read as spaces).</summary>
	public class EnumerationUtil : IEnumerable
	{
		private readonly Type m_EnumType;

		public EnumerationUtil(Type p_EnumType) { m_EnumType = p_EnumType; }

		public IEnumerator GetEnumerator() { return Enum.GetValues(m_EnumType).GetEnumerator(); }

		public string GetDisplayText(Enum p_Value) { return p_Value.ToString().Replace('_', ' '); }
	}
}
