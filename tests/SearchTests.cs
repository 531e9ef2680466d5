/*
 * These tests open the default adjustment lookup from a new one-off page and filter it by family,
 * code, description and the effective-only box. Rows are compared through Codes, which reads only
 * codes starting with SR, so setups saved by other tests are ignored. The last test starts
 * SearchCaller in place of the tree page and passes one-off options on the query string.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>Looking up a line item setup with LineItemSearchApplet.</summary>
	[Collection("Site")]
	public class SearchTests
	{
		private const string Tab = "tpAssociated_uc$";
		private const string Search = "uccSearch_uc$";
		private readonly Site m_Site;
		public SearchTests(Site p_Site) { m_Site = p_Site; }

		private static string Codes(string p_Html) { return string.Join(" ", Regex.Matches(p_Html, @"<td>(SR[A-Z0-9]+)</td>").Cast<Match>().Select(m => m.Groups[1].Value)); }

		/// <summary>Opens the default adjustment lookup from a new one-off setup of the family.</summary>
		private Browser Lookup(int p_Family)
		{
			// Type 3 is the one-off page whose default adjustment box opens the lookup.
			Browser l_Browser = TypePageTests.Create(m_Site, p_Family, 3);
			l_Browser.Post(Tab + "ebDefaultAdj", "popup");
			Assert.EndsWith("/SearchWindow.aspx", l_Browser.Url);
			return l_Browser;
		}

		[Fact]
		public void DefaultAdjustmentLookupListsTheFamilysAdjustmentsAndFillsThePick()
		{
			SaveTests.Save(m_Site, 11, 4, "ebLineItem", "SRADJ1", "ebLineItemdescription", "Meter fix", Tab + "ebeffectiveDate", "2024-01-01");
			// SRADJ2 is in family 12, so a lookup from family 11 must leave it out.
			SaveTests.Save(m_Site, 12, 4, "ebLineItem", "SRADJ2", Tab + "ebeffectiveDate", "2024-01-01");
			Browser l_Browser = Lookup(11);
			Assert.Equal("SRADJ1", Codes(l_Browser.Html));
			Assert.Contains("<option value=\"11\" selected=\"selected\">Garbage</option>", l_Browser.Html);
			// Picking by key returns to the one-off page with the code filled in.
			l_Browser.Post(Search + "grdLineItemSetup", SaveTests.Stored("SRADJ1").Rows[0]["LINEITEMSETUPKEY"] + "|OnSelect");
			Assert.EndsWith("/LineItemOneoffChargeInformation.aspx", l_Browser.Url);
			Assert.Matches("value=\"SRADJ1\"[^>]*id=\"tpAssociated_uc_ebDefaultAdj\"", l_Browser.Html);
		}

		[Fact]
		public void CodeDescriptionAndEffectiveOnlySelectTheRows()
		{
			SaveTests.Save(m_Site, 13, 4, "ebLineItem", "SRA1", "ebLineItemdescription", "Meter fix", Tab + "ebeffectiveDate", "2024-01-01");
			SaveTests.Save(m_Site, 13, 4, "ebLineItem", "SRB2", "ebLineItemdescription", "Meter read", Tab + "ebeffectiveDate", "2024-01-01");
			// SRA3 expired in 2020 and SRA4 has no effective date; neither appears in the first
			// listing.
			SaveTests.Save(m_Site, 13, 4, "ebLineItem", "SRA3", "ebLineItemdescription", "Old fix", Tab + "ebeffectiveDate", "2020-01-01", Tab + "ebExpireDate", "2020-12-31");
			SaveTests.Save(m_Site, 13, 4, "ebLineItem", "SRA4", "ebLineItemdescription", "Undated");
			Browser l_Browser = Lookup(13);
			Assert.Equal("SRA1 SRB2", Codes(l_Browser.Html));
			// A lowercase "a" still finds SRA1, so code matching ignores case; effective-only then
			// drops SRA3.
			Assert.Equal("SRA1", Codes(l_Browser.Post(Search + "btnSearch", "", Search + "SearchEdit_ebLineItemSetup", "a", Search + "SearchCheck_ckEffectiveOnly", "on")));
			// With effective-only off, the expired SRA3 is listed again.
			Assert.Equal("SRA1 SRA3", Codes(l_Browser.Post(Search + "btnSearch", "", Search + "SearchEdit_ebLineItemSetup", "", Search + "SearchEdit_ebDescription", "fix")));
			Assert.Equal("SRB2", Codes(l_Browser.Post(Search + "btnSearch", "", Search + "SearchEdit_ebLineItemSetup", "", Search + "SearchEdit_ebDescription", "read", Search + "SearchCheck_ckEffectiveOnly", "on")));
		}

		/// <summary>Another module opens the lookup with one-off options and no parent setup: none filters nothing, Settlement keeps its own.</summary>
		[Fact]
		public void LookupWithoutParentOrOneOffOptionsSearches()
		{
			// Inserted directly so the one-off type indicators 9 and 0 are set without going
			// through the page.
			Database.Execute("INSERT INTO LINEITEMSETUP (CODE, BILLINGFAMILY, TYPEINDICATOR, ONEOFFTYPEINDICATOR, EFFECTIVEDATE) VALUES ('SRSTL', 10, 4, 9, '2024-01-01 00:00:00'), ('SRPLN', 10, 4, 0, '2024-01-01 00:00:00')");
			// The StartApplet setting makes the site start SearchCaller on its page.
			using (Site l_Site = new Site("StartApplet", typeof(SearchCaller).FullName))
			{
				// An empty options value filters nothing; "9" keeps only the row with that one-off
				// type.
				Assert.Equal("SRPLN SRSTL", Codes(new Browser(l_Site).Get("ManageLineItem.aspx?options=")));
				Assert.Equal("SRSTL", Codes(new Browser(l_Site).Get("ManageLineItem.aspx?options=9")));
			}
		}
	}

	/// <summary>
	/// Plays another module's page: opens the adjustment lookup of the Electric family with the
	/// one-off options the query lists, and no parent setup.
	/// </summary>
	public class SearchCaller : ChildVisualApplet
	{
		/// <summary>
		/// Sets the requested page as its view, then calls the search applet for adjustments with
		/// no parent setup and the parsed options, adding both results into one Result.
		/// </summary>
		public override Result InitView()
		{
			Result l_r = SetViewPage(Page.Request.FilePath);
			// Empty entries are dropped, so "" gives no options and "9" gives one.
			object[] l_Options = Page.Request.QueryString["options"].Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
			l_r += CallChildApplet("Welririx.Billing.LineItemSearchApplet", null, Billing.LineItemSetupTypeIndicator.Adjustment, "", true, Billing.BillingFamily.Electric, l_Options);
			return l_r;
		}
	}
}
