/*
 * These tests build a deposit setup's services one post at a time on its services tab: adding
 * rows, picking a unit from the unit popup, editing and deleting rows by key. After a save they
 * check the stored rows. The charge box is posted ticked with every request so the services tab
 * stays in use. A save with no primary service or with a repeated service is refused by a message
 * box.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>The services of an initial-deposit setup, and the unit-of-measure popup.</summary>
	[Collection("Site")]
	public class ServiceTests
	{
		private const string Grid = "tpServices_uc$gdServices";
		/// <summary>
		/// Fields of the grid's editor row sit under "$edit$".
		/// </summary>
		private const string Editor = Grid + "$edit$";
		private const string Charge = "tpAssociated_uc$cbInitialDepositCharge";
		private readonly Site m_Site;
		public ServiceTests(Site p_Site) { m_Site = p_Site; }

		/// <summary>A new deposit setup with an initial deposit charge, on its services tab.</summary>
		private Browser Services()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 14, 5);
			// The charge is ticked together with an effective date, so a later save needs only the
			// code.
			l_Browser.Post(Charge, "", Charge, "on", "tpAssociated_uc$ebeffectiveDate", "2024-01-01");
			l_Browser.Post("tpDeposit", "tpServices", Charge, "on");
			return l_Browser;
		}

		private static string Add(Browser p_Browser, string p_Service, string p_Primary, string p_Unit)
		{
			// One add posts the service, primary flag and unit from the editor row.
			return p_Browser.Post("tpServices_uc$btnAddService", "", Charge, "on", Editor + "gcServiceDefinition", p_Service, Editor + "gcIsPrimary", p_Primary, Editor + "gcValueUOM", p_Unit);
		}

		/// <summary>
		/// Captures service, primary flag and unit, skipping the empty cell between them; only
		/// WATER, SEWER and GAS rows count.
		/// </summary>
		private static string Rows(string p_Html) { return string.Join(" ", Regex.Matches(p_Html, @"<td>(WATER|SEWER|GAS)</td><td>(True|False)</td><td></td><td>([A-Z]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value + ":" + m.Groups[2].Value + ":" + m.Groups[3].Value)); }

		[Fact]
		public void ServicesAreKeptEditedDeletedAndStoredWithTheSetup()
		{
			Browser l_Browser = Services();
			Add(l_Browser, "WATER", "true", "KL");
			Add(l_Browser, "SEWER", "false", "EA");
			Assert.Equal("WATER:True:KL SEWER:False:EA GAS:False:", Rows(Add(l_Browser, "GAS", "false", "")));
			l_Browser.Post("tpServices_uc$btnUOM", "", Charge, "on");
			// The picked unit GAL fills the editor; the edit of row 1001 then applies it to the
			// second service added, SEWER.
			l_Browser.Post("gdUOM", "GAL|OnSelectUOM");
			Assert.Contains("value=\"GAL\"", l_Browser.Html);
			Assert.Equal("WATER:True:KL SEWER:False:GAL GAS:False:", Rows(l_Browser.Post(Grid, "1001|OnEditServices", Charge, "on")));
			// Row 1002 is the third service added, GAS.
			Assert.Equal("WATER:True:KL SEWER:False:GAL", Rows(l_Browser.Post(Grid, "1002|OnDeleteService", Charge, "on")));
			l_Browser.Post("btnSave", "", Charge, "on", "ebLineItem", "SVCDEP");
			Assert.EndsWith("/ManageLineItem.aspx", l_Browser.Url);
			// Sorting by the concatenated text descending puts the primary "1:KL" before "0:GAL".
			Assert.Equal(new object[] { "1:KL", "0:GAL" }, Database.Query("SELECT ISPRIMARY || ':' || UNITOFMEASURE FROM LINEITEMSETUPSERVICEDEFINITIONS WHERE LINEITEMSETUPKEY = @p0 ORDER BY 1 DESC", SaveTests.Stored("SVCDEP").Rows[0]["LINEITEMSETUPKEY"]).Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToArray());
		}

		[Fact]
		public void SaveNeedsOnePrimaryAndNoRepeatedService()
		{
			Browser l_Browser = Services();
			Add(l_Browser, "WATER", "false", "KL");
			// A single non-primary service is refused.
			Assert.Contains("id=\"messagebox\"", l_Browser.Post("btnSave", "", Charge, "on", "ebLineItem", "SVCDEP2"));
			l_Browser.Post("__MSGBOX", "OK");
			// Adding WATER again, now as primary, repeats the service and is refused as well.
			Add(l_Browser, "WATER", "true", "KL");
			Assert.Contains("id=\"messagebox\"", l_Browser.Post("btnSave", "", Charge, "on", "ebLineItem", "SVCDEP2"));
			Assert.Equal(0, SaveTests.Stored("SVCDEP2").Rows.Count);
		}
	}
}
