// Stand-in for the Welririx platform's component services (component registry, service
// locator, feature switches, local strings), which cannot be had.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Xml.Linq;
using Welririx.Core.Configuration;
using Welririx.Core.Security;

namespace Welririx.Core.Business
{
	/// <summary>Business components an applet holds, by id.</summary>
	public class ComponentList
	{
		private readonly Dictionary<string, IComponent> m_Items = new Dictionary<string, IComponent>();

		public IComponent GetByID(string p_Id)
		{
			IComponent l_Item;
			return m_Items.TryGetValue(p_Id, out l_Item) ? l_Item : null;
		}

		public T GetById<T>(string p_Id) { return (T)GetByID(p_Id); }

		public void Add(IComponent p_Item, string p_Id) { m_Items[p_Id] = p_Item; }
	}

	public interface IComponent
	{
	}

	public interface IFeatureSwitchesCollection : IComponent
	{
		bool IsActivated(Enum p_Switch);
	}

	/// <summary>Feature switches read from Web.config: appSettings "FeatureSwitch.&lt;Name&gt;".</summary>
	public class FeatureSwitchesCollection : IFeatureSwitchesCollection
	{
		public bool IsActivated(Enum p_Switch)
		{
			return Converter.StringToBoolean(ConfigurationManager.AppSettings["FeatureSwitch." + p_Switch]);
		}
	}

	public static class NullDefault
	{
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
		public static readonly bool BoolDefault = false;
		public static readonly decimal DecimalDefault = 0m;
		public static readonly int IntDefault = 0;
		public static readonly string StringDefault = "";
	}

	public static class ServerApplication
	{
		/// <summary>Creates a component by its moniker, the full name of its class.</summary>
		public static object NewComponent(string p_Moniker)
		{
			Type l_Type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(p_Moniker, false)).FirstOrDefault(t => t != null);
			return l_Type == null ? null : Activator.CreateInstance(l_Type);
		}

		/// <summary>Creates the one concrete class that implements <typeparamref name="T"/>.</summary>
		public static T NewComponent<T>()
		{
			return Implementation<T>.Type == null ? default(T) : (T)Activator.CreateInstance(Implementation<T>.Type);
		}

		/// <summary>The class that implements T, looked up once.</summary>
		private static class Implementation<T>
		{
			public static readonly Type Type = Find();

			private static Type Find()
			{
				foreach (System.Reflection.Assembly l_Assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (l_Assembly.IsDynamic || l_Assembly.GlobalAssemblyCache)
						continue;
					Type[] l_Types;
					try { l_Types = l_Assembly.GetTypes(); }
					catch (System.Reflection.ReflectionTypeLoadException e) { l_Types = e.Types.Where(t => t != null).ToArray(); }
					Type l_Type = l_Types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(System.Type.EmptyTypes) != null);
					if (l_Type != null)
						return l_Type;
				}
				return null;
			}
		}

		public static T NewComponent<T>(IUserPrincipal p_User) { return NewComponent<T>(); }

		public static class EnumerationsConfig
		{
			public static EnumerationUtil GetEnumerationUtil(Type p_EnumType) { return new EnumerationUtil(p_EnumType); }
		}

		/// <summary>
		/// The module's local strings: one resx file, LocalStrings.resx in the web root (or the
		/// WELRIRIX_STRINGS environment variable). Arguments fill {0}, {1}...
		/// </summary>
		public static class Strings
		{
			private static Dictionary<string, string> m_Texts;

			private static Dictionary<string, string> Texts
			{
				get
				{
					if (m_Texts == null)
					{
						string l_Path = Environment.GetEnvironmentVariable("WELRIRIX_STRINGS") ??
							Path.Combine(HostingEnvironment.ApplicationPhysicalPath ?? ".", "LocalStrings.resx");
						m_Texts = File.Exists(l_Path)
							? XDocument.Load(l_Path).Root.Elements("data").ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value"))
							: new Dictionary<string, string>();
					}
					return m_Texts;
				}
			}

			internal static bool TryGet(string p_Id, out string p_Text) { return Texts.TryGetValue(p_Id ?? "", out p_Text); }

			public static Result LoadLocalString(ref string p_Text, object p_Sender, string p_Id, string[] p_Args)
			{
				string l_Text;
				if (!TryGet(p_Id, out l_Text))
					return new Result(p_Sender, 44003, ResultSeverity.Error, "No local string " + p_Id);
				p_Text = p_Args == null || p_Args.Length == 0 ? l_Text : string.Format(CultureInfo.InvariantCulture, l_Text, p_Args);
				return Result.Success;
			}

			public static string LoadLocalString(string p_Id)
			{
				string l_Text;
				return TryGet(p_Id, out l_Text) ? l_Text : p_Id;
			}

			public static string LoadLocalString(string p_Id, object p_Arg)
			{
				string l_Text;
				return TryGet(p_Id, out l_Text) ? (p_Arg is string ? string.Format(l_Text, p_Arg) : l_Text) : p_Id;
			}
		}
	}
}
