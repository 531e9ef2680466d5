/*
 * These tests post option boxes on new type pages and check which fields are disabled, checked or
 * listed in the returned HTML. Some also check what a save then stores. Every checkbox that must
 * stay ticked is posted again as "on" with each request, because a form leaves an unticked box
 * out. The deposit tests keep one session across tab switches, popups and message boxes. They rely
 * on pending services and a picked value formula living until the page is closed or left.
 */
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>The options on a type page, and closing it.</summary>
	[Collection("Site")]
	public class OptionTests
	{
		private const string Tab = "tpAssociated_uc$";
		/// <summary>
		/// Full posted name of the initial deposit charge box inside the associated tab.
		/// </summary>
		private const string Charge = "tpAssociated_uc$cbInitialDepositCharge";
		/// <summary>
		/// The designation list sits in its own container, not under the tab prefix.
		/// </summary>
		private const string Designation = "uccDesignation_uc$ddDesignation";
		private readonly Site m_Site;
		public OptionTests(Site p_Site) { m_Site = p_Site; }

		[Fact]
		public void CreditDesignationLocksThePenaltyCodeAndTransferBalanceDropsTheDesignation()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 5, 4);
			// The designation is posted both as event target and as value; CR renders the penalty
			// code box disabled, DR leaves it enabled.
			Assert.Matches("name=\"tpAssociated_uc\\$ebPenaltyCode\" disabled", l_Browser.Post(Designation, "", Designation, "CR"));
			Assert.DoesNotMatch("name=\"tpAssociated_uc\\$ebPenaltyCode\" disabled", l_Browser.Post(Designation, "", Designation, "DR"));
			// Ticking transfer balance clears the designation to the empty option even though DR
			// is posted with it.
			string l_Html = l_Browser.Post("cbUseForTransferBalance", "", "cbUseForTransferBalance", "on", Designation, "DR");
			Assert.Contains("<option value=\"\" selected=\"selected\">", l_Html);
		}

		[Fact]
		public void RefundDesignatorListsTheDesignationsAndShowsTheStoredOne()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 4, 13);
			Assert.Contains("<option value=\"CR\">Credit (CR)</option>", l_Browser.Html);
			l_Browser.Post("btnSave", "", "ebLineItem", "OPREF", "ddRefundDesignator", "CR", Tab + "ebeffectiveDate", "2024-01-01");
			DataRow l_Row = SaveTests.Stored("OPREF").Rows[0];
			Assert.Equal("CR", l_Row["DESIGNATION"]);
			Assert.Contains("<option value=\"CR\" selected=\"selected\">", ChangeTests.Open(m_Site, 4, 13, l_Row["LINEITEMSETUPKEY"]).Html);
		}

		[Fact]
		public void BudgetBoxesStartDisabledUntilIncludeIsTicked()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 4, 1);
			Assert.Matches("id=\"tpAssociated_uc_cbAllowsVariance\"[^>]*disabled", l_Browser.Html);
			Assert.Matches("name=\"tpAssociated_uc\\$ebSettleLineItem\" disabled", l_Browser.Html);
			// Posting the include box ticked enables the variance box.
			string l_Html = l_Browser.Post(Tab + "cbIncludeInBudgetedAmount", "", Tab + "cbIncludeInBudgetedAmount", "on");
			Assert.DoesNotMatch("id=\"tpAssociated_uc_cbAllowsVariance\"[^>]*disabled", l_Html);
		}

		[Fact]
		public void OneOffTypesAreListedOnceAndSwapTheDiscountAndSurchargeSection()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 5, 3);
			// Without Singleline the lazy match cannot cross a line break, so the select must
			// render on one line; the option values are then collected.
			string[] l_Types = Regex.Matches(Regex.Match(l_Browser.Html, "id=\"ddOneOffType\".*?</select>").Value, "value=\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
			// Comparing the list with its Distinct form fails on any repeated option.
			Assert.Equal(l_Types.Distinct(), l_Types);
			Assert.DoesNotContain("uccOneOffType_uc_ebRebateGroup", l_Browser.Html);
			// One-off type 8 brings the rebate group section in, and 0 takes it out again.
			Assert.Contains("uccOneOffType_uc_ebRebateGroup", l_Browser.Post("ddOneOffType", "", "ddOneOffType", "8"));
			Assert.DoesNotContain("uccOneOffType_uc_ebRebateGroup", l_Browser.Post("ddOneOffType", "", "ddOneOffType", "0"));
		}

		[Fact]
		public void InitialDepositChargeLocksValueAndQuantityAndUntickingAsksBeforeDroppingServices()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 15, 5);
			string l_Html = l_Browser.Post(Charge, "", Charge, "on");
			// Both lookaheads must match inside the same tag, so the quantity box has to be
			// checked and disabled at once.
			Assert.Matches("id=\"tpAssociated_uc_cbQuantityBased\"(?=[^>]*checked)(?=[^>]*disabled)", l_Html);
			Assert.Matches("name=\"tpAssociated_uc\\$ebValue\" disabled", l_Html);
			// The tab strip takes the tab name as its argument.
			l_Browser.Post("tpDeposit", "tpServices", Charge, "on");
			l_Browser.Post("tpServices_uc$btnAddService", "", Charge, "on", "tpServices_uc$gdServices$edit$gcServiceDefinition", "WATER", "tpServices_uc$gdServices$edit$gcIsPrimary", "true");
			l_Browser.Post("tpDeposit", "tpAssociated");
			// Posting the box without "on" unticks it; with a service pending, the page answers
			// with a message box whose No button posts "No" to __MSGBOX.
			Assert.Contains("__doPostBack('__MSGBOX','No')", l_Browser.Post(Charge));
			// Answering No keeps the box ticked.
			Assert.Matches("id=\"tpAssociated_uc_cbInitialDepositCharge\"[^>]*checked", l_Browser.Post("__MSGBOX", "No"));
			l_Browser.Post(Charge);
			// Answering Yes drops the pending WATER service.
			l_Browser.Post("__MSGBOX", "Yes");
			Assert.DoesNotContain("<td>WATER</td>", l_Browser.Post("tpDeposit", "tpServices"));
		}

		/// <summary>Closing the deposit page, or going back to the tree, drops its pending services and picked value formula.</summary>
		[Fact]
		public void ClosingOrLeavingTheDepositPageDropsPendingServicesAndFormulaAndShowsTheTree()
		{
			// One session serves both passes: OPCLOSE leaves through the close button, OPBACK by
			// loading the tree page again.
			Browser l_Browser = new Browser(m_Site);
			l_Browser.Get("ManageLineItem.aspx");
			foreach (string l_Code in new[] { "OPCLOSE", "OPBACK" })
			{
				l_Browser.Post("trLineItemSetup", "16_5|OnClickCreateLineItemSetup");
				l_Browser.Post(Charge, "", Charge, "on");
				l_Browser.Post("tpDeposit", "tpServices", Charge, "on");
				l_Browser.Post("tpServices_uc$btnAddService", "", Charge, "on", "tpServices_uc$gdServices$edit$gcServiceDefinition", "GAS");
				l_Browser.Post("tpServices_uc$btnValueFormula", "", Charge, "on");
				// The first handler registered for service definitions is picked as the value
				// formula; Rows[0] needs at least one such handler.
				l_Browser.Post("grdFormulas", Database.Query("SELECT HANDLERKEY FROM EVENTHANDLER WHERE BUSINESSOBJECTNAME = 'LineItemSetupServiceDefinitions'").Rows[0][0] + "|OnSelectFormula");
				if (l_Code == "OPCLOSE")
					l_Browser.Post("btnClose", "", Charge, "on");
				else
					l_Browser.Get("ManageLineItem.aspx");
				Assert.EndsWith("/ManageLineItem.aspx", l_Browser.Url);
				l_Browser.Post("trLineItemSetup", "16_5|OnClickCreateLineItemSetup");
				l_Browser.Post(Charge, "", Charge, "on", "tpAssociated_uc$ebeffectiveDate", "2024-01-01");
				// A fresh create page shows no GAS, so the services pending from the left page
				// were dropped.
				Assert.DoesNotContain("<td>GAS</td>", l_Browser.Post("tpDeposit", "tpServices", Charge, "on"));
				l_Browser.Post("tpServices_uc$btnAddService", "", Charge, "on", "tpServices_uc$gdServices$edit$gcServiceDefinition", "WATER", "tpServices_uc$gdServices$edit$gcIsPrimary", "true");
				l_Browser.Post("btnSave", "", Charge, "on", "ebLineItem", l_Code);
				// The saved service row has VALUEFORMULAKEY 0L, so the formula picked before
				// leaving did not carry over.
				Assert.Equal(0L, Database.Query("SELECT VALUEFORMULAKEY FROM LINEITEMSETUPSERVICEDEFINITIONS WHERE LINEITEMSETUPKEY = @p0", SaveTests.Stored(l_Code).Rows[0]["LINEITEMSETUPKEY"]).Rows[0][0]);
			}
		}
	}
}
