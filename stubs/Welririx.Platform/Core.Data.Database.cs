// Stand-in for the Welririx platform's data access: SQLite through Mono.Data.Sqlite.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace Welririx.Core.Data
{
	/// <summary>
	/// Opens the module's SQLite database (path in Web.config "DatabasePath", or the WELRIRIX_DB
	/// environment variable) and makes it from App_Data/Schema.sql on first use. Values are always
	/// passed as parameters @p0, @p1, ...
	/// </summary>
	public static class Database
	{
		private static readonly object m_Lock = new object();

		private static string MapPath(string p_Path)
		{
			return p_Path.StartsWith("~") && HostingEnvironment.IsHosted ? HostingEnvironment.MapPath(p_Path) : p_Path;
		}

		public static SqliteConnection Open()
		{
			string l_Path = Environment.GetEnvironmentVariable("WELRIRIX_DB") ?? MapPath(ConfigurationManager.AppSettings["DatabasePath"]);
			lock (m_Lock)
			{
				bool l_New = !File.Exists(l_Path);
				SqliteConnection l_Conn = new SqliteConnection("Data Source=" + l_Path);
				l_Conn.Open();
				if (l_New)
				{
					string l_Schema = Environment.GetEnvironmentVariable("WELRIRIX_SCHEMA") ?? MapPath("~/App_Data/Schema.sql");
					using (SqliteCommand l_Cmd = new SqliteCommand(File.ReadAllText(l_Schema), l_Conn))
						l_Cmd.ExecuteNonQuery();
				}
				return l_Conn;
			}
		}

		private static SqliteCommand Command(SqliteConnection p_Conn, string p_Sql, object[] p_Args)
		{
			SqliteCommand l_Cmd = new SqliteCommand(p_Sql, p_Conn);
			for (int i = 0; i < p_Args.Length; i++)
				l_Cmd.Parameters.AddWithValue("@p" + i, p_Args[i] ?? DBNull.Value);
			return l_Cmd;
		}

		/// <summary>Runs a SELECT and returns its rows.</summary>
		public static DataTable Query(string p_Sql, params object[] p_Args)
		{
			using (SqliteConnection l_Conn = Open())
			using (SqliteCommand l_Cmd = Command(l_Conn, p_Sql, p_Args))
			using (SqliteDataAdapter l_Adapter = new SqliteDataAdapter(l_Cmd))
			{
				DataTable l_Table = new DataTable();
				l_Adapter.Fill(l_Table);
				return l_Table;
			}
		}

		/// <summary>Runs an INSERT, UPDATE or DELETE; returns the new row id for an INSERT.</summary>
		public static long Execute(string p_Sql, params object[] p_Args)
		{
			using (SqliteConnection l_Conn = Open())
			using (SqliteCommand l_Cmd = Command(l_Conn, p_Sql, p_Args))
			{
				l_Cmd.ExecuteNonQuery();
				l_Cmd.CommandText = "SELECT last_insert_rowid()";
				l_Cmd.Parameters.Clear();
				return Convert.ToInt64(l_Cmd.ExecuteScalar());
			}
		}
	}
}
