/*
 * Checks the line item setup tree on ManageLineItem.aspx. Each test stores its own setups straight
 * into the database the shared site reads, then opens the page in a fresh browser session. It
 * posts tree and checkbox events and reads back which setup nodes the returned page lists.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>The setups of a family and type in the tree, behind the licence.</summary>
	[Collection("Site")]
	public class TreeTests
	{
		private readonly Site m_Site;
		public TreeTests(Site p_Site) { m_Site = p_Site; }

		/// <summary>Stores a current, an expired and a future setup of one family and type.</summary>
		private static void Store(int p_Type, string p_Prefix)
		{
			// Family 2 gets three setups: one effective since 2020 with no end, one that ended in
			// 2019, and one effective from 2099.
			Database.Execute("INSERT INTO LINEITEMSETUP (CODE, BILLINGFAMILY, TYPEINDICATOR, EFFECTIVEDATE, EXPIREDATE) VALUES (@p0, 2, @p3, '2020-01-01 00:00:00', NULL), (@p1, 2, @p3, '2019-01-01 00:00:00', '2019-12-31 00:00:00'), (@p2, 2, @p3, '2099-01-01 00:00:00', NULL)",
				p_Prefix + "CUR", p_Prefix + "OLD", p_Prefix + "FUT", p_Type);
		}

		/// <summary>
		/// Collects node labels made of a two-letter prefix, then CUR, OLD or FUT, then an opening
		/// bracket, joined by spaces, so a page listing only the current setup of prefix RF yields
		/// "RFCUR (".
		/// </summary>
		private static string Nodes(string p_Html) { return string.Join(" ", Regex.Matches(p_Html, @"\b[A-Z]{2}(CUR|OLD|FUT) \(").Cast<Match>().Select(m => m.Value)); }

		[Fact]
		public void ExpandingATypeListsItsSetupsWithTheirMenuEntries()
		{
			// Each test uses its own type and prefix, so their rows stay apart in the one shared
			// database.
			Store(12, "PN");
			Browser l_Browser = new Browser(m_Site);
			l_Browser.Get("ManageLineItem.aspx");
			string l_Html = l_Browser.Post("trLineItemSetup", "2_12");
			Assert.Matches(@"PNCUR \(\d", l_Html);
			Assert.Contains("trLineItemSetup_2_12_", l_Html);
			Assert.Contains("|OnClickOpenLineItemSetup", l_Html);
			Assert.Contains("|OnClickDeleteLineItemSetup", l_Html);
		}

		[Fact]
		public void ShowExpiredAndShowFutureSelectTheirSetupsAndUntickEachOther()
		{
			Store(13, "RF");
			Browser l_Browser = new Browser(m_Site);
			l_Browser.Get("ManageLineItem.aspx");
			Assert.Equal("RFCUR (", Nodes(l_Browser.Post("trLineItemSetup", "2_13")));
			l_Browser.Post("cbShowExpire", "", "cbShowExpire", "on");
			// Checkbox fields are sent only when passed, so each expansion repeats the ticks that
			// should still hold.
			Assert.Equal("RFOLD (", Nodes(l_Browser.Post("trLineItemSetup", "2_13", "cbShowExpire", "on")));
			l_Browser.Post("ebSearch", "", "cbShowExpire", "on", "cbShowFuture", "on");
			Assert.Equal("RFOLD (", Nodes(l_Browser.Post("trLineItemSetup", "2_13", "cbShowExpire", "on", "cbShowFuture", "on")));
			string l_Html = l_Browser.Post("cbShowFuture", "", "cbShowFuture", "on", "cbShowExpire", "on");
			Assert.DoesNotMatch("id=\"cbShowExpire\"[^>]*checked", l_Html);
			Assert.Equal("RFFUT (", Nodes(l_Browser.Post("trLineItemSetup", "2_13", "cbShowFuture", "on")));
		}
	}
}
