using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>The web server stand-in serving src/ on a free port, over a fresh database.</summary>
	public sealed class Site : IDisposable
	{
		public static readonly string Root = FindRoot();
		public readonly string BaseUrl;
		private readonly Process m_Server;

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
			TcpListener l_Probe = new TcpListener(IPAddress.Loopback, 0);
			l_Probe.Start();
			int l_Port = ((IPEndPoint)l_Probe.LocalEndpoint).Port;
			l_Probe.Stop();
			BaseUrl = "http://127.0.0.1:" + l_Port + "/";
			ProcessStartInfo l_Start = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "stubs", "WebHost", "bin", "WebHost.exe") + "\" " + l_Port + " \"" + Path.Combine(Root, "src") + "\"")
			{ UseShellExecute = false, RedirectStandardOutput = true };
			l_Start.EnvironmentVariables["WELRIRIX_DB"] = l_Db;
			m_Server = Process.Start(l_Start);
			m_Server.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			try { m_Server.Kill(); } catch (InvalidOperationException) { }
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
