/*
 * These tests open the search window from a box's popup button, select a grid row by key, and
 * check that the chosen value fills the type page and is saved under that key. They also cover the
 * service definition lookup of a deposit grid and the print text translator. The Listed helper
 * reads the first shown cell of each search row, so listings are compared in rendered order.
 */
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>Picking a rate code, penalty code, rebate group, service option and service definition from their popups; translating the print text.</summary>
	[Collection("Site")]
	public class PopupTests
	{
		private const string Tab = "tpAssociated_uc$";
		private const string Search = "uccSearch_uc$";
		private readonly Site m_Site;
		public PopupTests(Site p_Site) { m_Site = p_Site; }

		/// <summary>The first shown cell of each row a popup lists.</summary>
		private static string[] Listed(string p_Html) { return Regex.Matches(p_Html, @"open</a> </td><td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray(); }

		/// <summary>Presses the popup button of a box; the search window comes up.</summary>
		private static string Popup(Browser p_Browser, string p_Box)
		{
			// The "popup" argument on a box opens the search window; the helper fails at once if
			// another page came back.
			p_Browser.Post(p_Box, "popup");
			Assert.EndsWith("/SearchWindow.aspx", p_Browser.Url);
			return p_Browser.Html;
		}

		[Fact]
		public void RateCodePenaltyCodeAndServiceOptionArePickedIntoTheSetup()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 4, 1);
			Popup(l_Browser, Tab + "ebRateCode");
			// The row key posted here is the key later stored as RATECODEKEY.
			l_Browser.Post(Search + "grdRateCode", "2|OnSelect");
			// The expected order compares character by character, so LATE10 comes before LATE5.
			Assert.Equal(new[] { "FLAT25", "LATE10", "LATE5" }, Listed(Popup(l_Browser, Tab + "ebPenaltyCode")));
			l_Browser.Post(Search + "grdPenaltyCode", "3|OnSelect");
			Popup(l_Browser, "ebService");
			l_Browser.Post(Search + "grdServiceOption", "2|OnSelectServiceOption");
			Assert.Matches("value=\"WBAND\"[^>]*id=\"tpAssociated_uc_ebRateCode\"", l_Browser.Html);
			Assert.Matches("value=\"LATE10\"[^>]*id=\"tpAssociated_uc_ebPenaltyCode\"", l_Browser.Html);
			Assert.Matches("value=\"WATER CITY COM\"[^>]*id=\"ebService\"", l_Browser.Html);
			l_Browser.Post("btnSave", "", "ebLineItem", "PPSVC", Tab + "ebeffectiveDate", "2024-01-01");
			DataRow l_Row = SaveTests.Stored("PPSVC").Rows[0];
			// Each stored key equals the row key posted: 2 for the rate code, 3 for the penalty
			// code, 2 for the service option.
			Assert.Equal("2:3:2", l_Row["RATECODEKEY"] + ":" + l_Row["PENALTYCODEKEY"] + ":" + l_Row["SERVICEOPTIONSKEY"]);
		}

		[Fact]
		public void RebateGroupAndServiceDefinitionArePickedAndStored()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 4, 3);
			l_Browser.Post("ddOneOffType", "", "ddOneOffType", "8");
			// Rebate groups list only after one-off type 8 has shown the rebate section.
			Assert.Equal(new[] { "LOWINC", "SENIOR_v2" }, Listed(Popup(l_Browser, Tab + "uccOneOffType_uc$ebRebateGroup")));
			l_Browser.Post(Search + "grdRebateGroup", "2|OnSelect");
			Assert.Matches("value=\"SENIOR_v2\"[^>]*id=\"tpAssociated_uc_uccOneOffType_uc_ebRebateGroup\"", l_Browser.Html);
			l_Browser.Post("btnSave", "", "ebLineItem", "PPREB", Tab + "ebeffectiveDate", "2024-01-01");
			Assert.Equal("SENIOR_v2", SaveTests.Stored("PPREB").Rows[0]["REBATEGROUP"]);

			const string l_Charge = Tab + "cbInitialDepositCharge";
			l_Browser = TypePageTests.Create(m_Site, 14, 5);
			l_Browser.Post(l_Charge, "", l_Charge, "on", Tab + "ebeffectiveDate", "2024-01-01");
			l_Browser.Post("tpDeposit", "tpServices", l_Charge, "on");
			// The "!gcServiceDefinition" argument opens the lookup for that grid column.
			Assert.Equal(new[] { "ELECTRIC", "GARBAGE", "SEWER", "WATER" }, Listed(l_Browser.Post("tpServices_uc$gdServices", "!gcServiceDefinition", l_Charge, "on")));
			// Pressing Select with no row chosen returns to the deposit page.
			l_Browser.Post(Search + "btnSelect");
			Assert.EndsWith("/LineItemDepositInformation.aspx", l_Browser.Url);
			l_Browser.Post("tpServices_uc$gdServices", "!gcServiceDefinition", l_Charge, "on");
			// Row 2 fills SEWER into the editor, and SERVICEDEFINITIONKEY 2L is stored later.
			Assert.Contains("value=\"SEWER\"", l_Browser.Post(Search + "grdGenericSearch", "2|OnSelect"));
			// Only the primary flag is posted; the service definition comes from the pick.
			l_Browser.Post("tpServices_uc$btnAddService", "", l_Charge, "on", "tpServices_uc$gdServices$edit$gcIsPrimary", "true");
			l_Browser.Post("btnSave", "", l_Charge, "on", "ebLineItem", "PPDEP");
			Assert.Equal(2L, Database.Query("SELECT SERVICEDEFINITIONKEY FROM LINEITEMSETUPSERVICEDEFINITIONS WHERE LINEITEMSETUPKEY = @p0", SaveTests.Stored("PPDEP").Rows[0]["LINEITEMSETUPKEY"]).Rows[0][0]);
		}

		[Fact]
		public void RateCodeLookupOfAServiceBasedSetupListsOnlyBandRateCodes()
		{
			// A service-based setup of type 4, 1 offers only the band rate code.
			Assert.Equal(new[] { "WBAND" }, Listed(Popup(TypePageTests.Create(m_Site, 4, 1), Tab + "ebRateCode")));
		}

		[Fact]
		public void PrintTextOpensTheTranslatorAndEmptyTextGivesItsMessage()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 2, 12);
			// Empty print text shows a message box instead of opening the translator; OK dismisses
			// it before the next post.
			Assert.Contains("<p>Enter the print text before translating it.</p>", l_Browser.Post("ebPrintText", "popup", "ebPrintText", ""));
			l_Browser.Post("__MSGBOX", "OK");
			l_Browser.Post("ebPrintText", "popup", "ebPrintText", "Late payment penalty");
			Assert.EndsWith("/LangTranslation.aspx", l_Browser.Url);
			Assert.Matches("value=\"Late payment penalty\"[^>]*id=\"ebText\"", l_Browser.Html);
			Assert.Contains("<td>es</td><td>Recargo por mora</td>", l_Browser.Html);
			// A translation with no language is refused with the required message.
			Assert.Contains("id=\"ebLanguage_msg\">This field is required.", l_Browser.Post("btnSave", "", "ebLanguage", "", "ebTranslation", "Multa"));
			Assert.Contains("<td>es</td><td>Multa por mora</td>", l_Browser.Post("btnSave", "", "ebLanguage", "es", "ebTranslation", "Multa por mora"));
			Assert.Equal("Multa por mora", Database.Query("SELECT TRANSLATION FROM TEXTTRANSLATION WHERE TEXT = 'Late payment penalty' AND LANGUAGE = 'es'").Rows[0][0]);
			// Closing the translator returns to the penalty page it was opened from.
			l_Browser.Post("btnClose");
			Assert.EndsWith("/LineItemPenaltyInformation.aspx", l_Browser.Url);
		}
	}
}
