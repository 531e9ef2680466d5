// Stand-in for the Welririx control binding: a control whose markup says Bind="CompId.Property.Path"
// shows that property of the applet's component and writes the posted value back to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	internal static class Binding
	{
		private static string PathOf(Control p_Control)
		{
			return p_Control is WebControl ? ((WebControl)p_Control).Attributes["Bind"] : null;
		}

		/// <summary>Finds the object holding the last property of the path, and that property.</summary>
		private static PropertyInfo Resolve(Page p_Page, string p_Path, out object p_Owner)
		{
			string[] l_Parts = p_Path.Split('.');
			p_Owner = p_Page.Applet.CompList.GetByID(l_Parts[0]);
			for (int i = 1; p_Owner != null && i < l_Parts.Length; i++)
			{
				PropertyInfo l_Property = p_Owner.GetType().GetProperty(l_Parts[i]);
				if (l_Property == null)
					return null;
				if (i == l_Parts.Length - 1)
					return l_Property;
				p_Owner = l_Property.GetValue(p_Owner);
			}
			return null;
		}

		/// <summary>The bound property's value as the control shows it; null when the path does not resolve.</summary>
		internal static string MemberText(Page p_Page, Control p_Control)
		{
			string l_Path = PathOf(p_Control);
			object l_Owner = null;
			PropertyInfo l_Property = l_Path == null ? null : Resolve(p_Page, l_Path, out l_Owner);
			if (l_Property == null || !l_Property.CanRead || l_Owner == null)
				return null;
			object l_Value = l_Property.GetValue(l_Owner);
			if (l_Value is DateTime)
				return EditBox.DateText((DateTime)l_Value);
			if (l_Value is Enum)
				return Convert.ToInt32(l_Value).ToString();
			return Convert.ToString(l_Value, CultureInfo.InvariantCulture) ?? "";
		}

		/// <summary>The control's value as MemberText shows a property.</summary>
		private static string ShownText(Page p_Page, Control p_Control)
		{
			object l_Value = p_Page.ValueOf(p_Control);
			return l_Value is DateTime ? EditBox.DateText((DateTime)l_Value) : l_Value.CastToString();
		}

		/// <summary>Writes to their bound properties the values that the controls show and the properties do not hold.</summary>
		public static void ShownToComponents(Page p_Page)
		{
			ToComponents(p_Page, Bound(p_Page, p_Page).Where(c => { string l_Member = MemberText(p_Page, c); return l_Member != null && l_Member != ShownText(p_Page, c); }).ToList());
		}

		internal static IEnumerable<Control> Bound(Page p_Page, Control p_Root)
		{
			return new[] { p_Root }.Concat(p_Page.AllUnder(p_Root)).Where(c => PathOf(c) != null);
		}

		/// <summary>Shows the bound properties in the controls under p_Root (all, or those whose property changed).</summary>
		public static void ToControls(Page p_Page, Control p_Root, Dictionary<Control, string> p_Before = null)
		{
			foreach (Control l_Control in Bound(p_Page, p_Root).ToList())
			{
				string l_Text = MemberText(p_Page, l_Control);
				string l_Before;
				if (l_Text != null && (p_Before == null || !p_Before.TryGetValue(l_Control, out l_Before) || l_Before != l_Text))
					p_Page.SetValue(l_Control, l_Control is System.Web.UI.WebControls.CheckBox ? (object)(l_Text == "True" || l_Text == "1") : l_Text);
			}
		}

		/// <summary>The bound properties as they stand, by control.</summary>
		public static Dictionary<Control, string> Snapshot(Page p_Page)
		{
			return Bound(p_Page, p_Page).ToDictionary(c => c, c => MemberText(p_Page, c));
		}

		/// <summary>Writes the values of the given controls to their bound properties.</summary>
		public static void ToComponents(Page p_Page, IEnumerable<Control> p_Controls)
		{
			foreach (Control l_Control in p_Controls)
			{
				string l_Path = PathOf(l_Control);
				object l_Owner = null;
				PropertyInfo l_Property = l_Path == null ? null : Resolve(p_Page, l_Path, out l_Owner);
				MethodInfo l_Setter = l_Property == null ? null : l_Property.GetSetMethod();
				if (l_Setter == null)
					continue;
				object l_Value = p_Page.ValueOf(l_Control);
				Type l_Type = Nullable.GetUnderlyingType(l_Property.PropertyType) ?? l_Property.PropertyType;
				try
				{
					string l_Text = l_Value.CastToString();
					if (l_Type == typeof(DateTime))
						l_Value = l_Text == "" ? DateTime.MinValue : Convert.ToDateTime(l_Text, CultureInfo.InvariantCulture);
					else if (l_Type.IsEnum)
						l_Value = Enum.ToObject(l_Type, l_Value.CastToInt());
					else if (l_Type != typeof(string) && l_Text == "")
						l_Value = Activator.CreateInstance(l_Type);
					else
						l_Value = Convert.ChangeType(l_Value, l_Type, CultureInfo.InvariantCulture);
					l_Setter.Invoke(l_Owner, new[] { l_Value });
				}
				catch (FormatException) { }
			}
		}
	}
}
