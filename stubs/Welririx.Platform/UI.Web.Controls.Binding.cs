// Stand-in for the Welririx control binding: a control whose markup says Bind="CompId.Property.Path"
// shows that property of the applet's component and writes the posted value back to it.
using System;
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

		public static void ToControls(Page p_Page, Control p_Root)
		{
			foreach (Control l_Control in new[] { p_Root }.Concat(p_Page.AllUnder(p_Root)))
			{
				string l_Path = PathOf(l_Control);
				object l_Owner = null;
				PropertyInfo l_Property = l_Path == null ? null : Resolve(p_Page, l_Path, out l_Owner);
				if (l_Property == null || !l_Property.CanRead)
					continue;
				object l_Value = l_Property.GetValue(l_Owner);
				if (l_Value is DateTime)
					l_Value = (DateTime)l_Value == DateTime.MinValue ? "" : ((DateTime)l_Value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				else if (l_Value is Enum)
					l_Value = Convert.ToInt32(l_Value).ToString();
				else if (l_Value is decimal)
					l_Value = ((decimal)l_Value).ToString(CultureInfo.InvariantCulture);
				p_Page.SetValue(l_Control, l_Value);
			}
		}

		public static void ToComponents(Page p_Page)
		{
			foreach (Control l_Control in p_Page.All())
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
