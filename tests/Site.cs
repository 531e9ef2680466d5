using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Xml.Linq;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>The web server stand-in serving src/ on a free port, over a fresh database.</summary>
	public sealed class Site : IDisposable
	{
		public static readonly string Root = FindRoot();
		public readonly string BaseUrl;
		private readonly Process m_Server;
		private readonly string m_Copy;

		private static string FindRoot()
		{
			string l_Dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(l_Dir, "src", "Web.config")))
				l_Dir = Path.GetDirectoryName(l_Dir);
			return l_Dir;
		}

		public Site()
		{
			string l_Db = Path.Combine(Path.GetTempPath(), "welririx-test-" + Guid.NewGuid().ToString("N") + ".db");
			Environment.SetEnvironmentVariable("WELRIRIX_DB", l_Db);
			Environment.SetEnvironmentVariable("WELRIRIX_SCHEMA", Path.Combine(Root, "src", "App_Data", "Schema.sql"));
			m_Server = Start(Path.Combine(Root, "src"), out BaseUrl);
		}

		/// <summary>
		/// A second site over the same database: a copy of src/ with these Web.config settings
		/// (key, value...) and this assembly in its bin, so that an applet of the tests can start.
		/// </summary>
		internal Site(params string[] p_Settings)
		{
			string l_Src = Path.Combine(Root, "src");
			m_Copy = Path.Combine(Path.GetTempPath(), "welririx-root-" + Guid.NewGuid().ToString("N"));
			foreach (string l_File in Directory.GetFiles(l_Src, "*", SearchOption.AllDirectories))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(m_Copy + l_File.Substring(l_Src.Length)));
				File.Copy(l_File, m_Copy + l_File.Substring(l_Src.Length));
			}
			File.Copy(typeof(Site).Assembly.Location, Path.Combine(m_Copy, "bin", Path.GetFileName(typeof(Site).Assembly.Location)));
			XDocument l_Config = XDocument.Load(Path.Combine(m_Copy, "Web.config"));
			for (int i = 0; i + 1 < p_Settings.Length; i += 2)
				l_Config.Descendants("add").First(a => (string)a.Attribute("key") == p_Settings[i]).SetAttributeValue("value", p_Settings[i + 1]);
			l_Config.Save(Path.Combine(m_Copy, "Web.config"));
			m_Server = Start(m_Copy, out BaseUrl);
		}

		/// <summary>Starts the web server stand-in on a free port over the web root and the database of WELRIRIX_DB.</summary>
		private Process Start(string p_WebRoot, out string p_BaseUrl)
		{
			TcpListener l_Probe = new TcpListener(IPAddress.Loopback, 0);
			l_Probe.Start();
			int l_Port = ((IPEndPoint)l_Probe.LocalEndpoint).Port;
			l_Probe.Stop();
			p_BaseUrl = "http://127.0.0.1:" + l_Port + "/";
			ProcessStartInfo l_Start = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "stubs", "WebHost", "bin", "WebHost.exe") + "\" " + l_Port + " \"" + p_WebRoot + "\"")
			{ UseShellExecute = false, RedirectStandardOutput = true };
			// A copy's compiled pages go into the copy, which Dispose removes.
			if (m_Copy != null)
				l_Start.EnvironmentVariables["TMPDIR"] = m_Copy;
			Process l_Server = Process.Start(l_Start);
			l_Server.StandardOutput.ReadLine();
			return l_Server;
		}

		public void Dispose()
		{
			try { m_Server.Kill(); } catch (InvalidOperationException) { }
			if (m_Copy != null)
			{
				m_Server.WaitForExit();
				Directory.Delete(m_Copy, true);
			}
		}
	}

	[CollectionDefinition("Site")]
	public class SiteCollection : ICollectionFixture<Site> { }

	/// <summary>One browser session: cookies kept, redirects followed.</summary>
	public sealed class Browser
	{
		private readonly HttpClient m_Client;
		private readonly Site m_Site;
		public string Html { get; private set; }
		public string Url { get; private set; }

		public Browser(Site p_Site)
		{
			m_Site = p_Site;
			m_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(5) };
		}

		public string Get(string p_Page)
		{
			return Read(m_Client.GetAsync(m_Site.BaseUrl + p_Page).Result);
		}

		/// <summary>Posts the current page as its form would, raising the event of a control.</summary>
		public string Post(string p_Target, string p_Argument = "", params string[] p_Fields)
		{
			List<KeyValuePair<string, string>> l_Form = new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>("__EVENTTARGET", p_Target),
				new KeyValuePair<string, string>("__EVENTARGUMENT", p_Argument)
			};
			for (int i = 0; i + 1 < p_Fields.Length; i += 2)
				l_Form.Add(new KeyValuePair<string, string>(p_Fields[i], p_Fields[i + 1]));
			return Read(m_Client.PostAsync(Url, new FormUrlEncodedContent(l_Form)).Result);
		}

		private string Read(HttpResponseMessage p_Response)
		{
			Url = p_Response.RequestMessage.RequestUri.ToString();
			Html = p_Response.Content.ReadAsStringAsync().Result;
			Assert.True(p_Response.IsSuccessStatusCode, Html);
			return Html;
		}
	}
}
