/*
 * These tests save new setups through the type page and read them back by code with Stored, which
 * other test classes share. Refused saves must show a message under the field and store no row.
 * Numeric columns come back as long, so the expected values are written as 1L, 2L and so on; a
 * boxed int would not equal them. Several tests post option boxes first to check that values set
 * by the page's handlers win over what is posted at save.
 */
using System.Data;
using System.Linq;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>Saving a new setup, and the rules the save enforces.</summary>
	[Collection("Site")]
	public class SaveTests
	{
		private const string Tab = "tpAssociated_uc$";
		private readonly Site m_Site;
		public SaveTests(Site p_Site) { m_Site = p_Site; }

		/// <summary>Opens the type page in Create mode and saves it with these fields.</summary>
		internal static Browser Save(Site p_Site, int p_Family, int p_Type, params string[] p_Fields)
		{
			// Create mode opens on the tree's create event, and the save is posted with the given
			// name/value pairs.
			Browser l_Browser = TypePageTests.Create(p_Site, p_Family, p_Type);
			l_Browser.Post("btnSave", "", p_Fields);
			return l_Browser;
		}

		internal static DataTable Stored(string p_Code)
		{
			// Parameterized by code; an empty table means no setup with that code was saved.
			return Database.Query("SELECT * FROM LINEITEMSETUP WHERE CODE = @p0", p_Code);
		}

		[Fact]
		public void SavingANewSetupStoresItsValuesAndReturnsToTheTree()
		{
			Browser l_Browser = Save(m_Site, 2, 12, "ebLineItem", "SVPEN", "ebLineItemdescription", "Late penalty", "ebPrintText", "Penalty",
				Tab + "ebeffectiveDate", "2024-02-01", Tab + "ebExpireDate", "2024-12-31", Tab + "cbDelinquencyExempt", "on");
			Assert.EndsWith("/ManageLineItem.aspx", l_Browser.Url);
			DataRow l_Row = Stored("SVPEN").Rows[0];
			Assert.Equal("Late penalty", l_Row["DESCRIPTION"]);
			Assert.Equal("Penalty", l_Row["PRINTTEXT"]);
			// Converted before comparing, so only the date value is checked.
			Assert.Equal(new System.DateTime(2024, 12, 31), System.Convert.ToDateTime(l_Row["EXPIREDATE"]));
			Assert.Equal(1L, l_Row["ISDELINQUENCYEXEMPT"]);
			Assert.Equal(2L, l_Row["BILLINGFAMILY"]);
			Assert.Equal(12L, l_Row["TYPEINDICATOR"]);
		}

		/// <summary>In one session every save, of a new setup or a change, returns to the tree.</summary>
		[Fact]
		public void EverySaveOfASessionReturnsToTheTree()
		{
			Browser l_Browser = new Browser(m_Site);
			l_Browser.Get("ManageLineItem.aspx");
			// Three creates in one session, each of which must return to the tree.
			foreach (string l_Code in new[] { "SVSES1", "SVSES2", "SVSES3" })
			{
				l_Browser.Post("trLineItemSetup", "2_12|OnClickCreateLineItemSetup");
				l_Browser.Post("btnSave", "", "ebLineItem", l_Code, Tab + "ebeffectiveDate", "2024-01-01");
				Assert.EndsWith("/ManageLineItem.aspx", l_Browser.Url);
			}
			// The open event's argument joins family, type and setup key, e.g. "2_12_" and the key
			// of SVSES1.
			l_Browser.Post("trLineItemSetup", "2_12_" + Stored("SVSES1").Rows[0]["LINEITEMSETUPKEY"] + "|OnClickOpenLineItemSetup");
			// Only the description is posted; the other fields keep what was loaded.
			l_Browser.Post("btnSave", "", "ebLineItemdescription", "Changed");
			Assert.EndsWith("/ManageLineItem.aspx", l_Browser.Url);
			// Only SVSES1 changed; an empty or null description prints as nothing after the colon.
			Assert.Equal(new[] { "SVSES1:Changed", "SVSES2:", "SVSES3:" }, new[] { "SVSES1", "SVSES2", "SVSES3" }.Select(c => c + ":" + Stored(c).Rows[0]["DESCRIPTION"]).ToArray());
		}

		[Fact]
		public void CodeWithLikePatternCharactersIsRefused()
		{
			Browser l_Browser = Save(m_Site, 2, 12, "ebLineItem", "SV%1", Tab + "ebeffectiveDate", "2024-02-01");
			Assert.Contains("ebLineItem_msg", l_Browser.Html);
			Assert.Equal(0, Stored("SV%1").Rows.Count);
		}

		[Fact]
		public void EmptyCodeIsRequired()
		{
			Browser l_Browser = Save(m_Site, 2, 12, "ebLineItem", "", Tab + "ebeffectiveDate", "2024-02-01");
			Assert.Contains("id=\"ebLineItem_msg\">This field is required.", l_Browser.Html);
			// An empty code matches no stored row.
			Assert.Equal(0, Stored("").Rows.Count);
		}

		[Fact]
		public void DatesMustParseAndExpireDateMustFollowAnEffectiveDate()
		{
			// Three refusals: expiry before the effective date, expiry with no effective date, and
			// an unparsable effective date with month 13.
			Browser l_Browser = Save(m_Site, 2, 12, "ebLineItem", "SVEXP1", Tab + "ebeffectiveDate", "2024-02-01", Tab + "ebExpireDate", "2024-01-01");
			Assert.Contains("ebExpireDate_msg", l_Browser.Html);
			l_Browser = Save(m_Site, 2, 12, "ebLineItem", "SVEXP2", Tab + "ebExpireDate", "2024-01-01");
			Assert.Contains("ebExpireDate_msg", l_Browser.Html);
			l_Browser = Save(m_Site, 2, 12, "ebLineItem", "SVEXP3", Tab + "ebeffectiveDate", "2024-13-45");
			Assert.Contains("ebeffectiveDate_msg", l_Browser.Html);
			Assert.Equal(0, Stored("SVEXP1").Rows.Count + Stored("SVEXP2").Rows.Count + Stored("SVEXP3").Rows.Count);
		}

		[Fact]
		public void WhatTheHandlersSetOnThePageIsStored()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 4, 5);
			l_Browser.Post(Tab + "cbInitialDepositCharge", "", Tab + "cbInitialDepositCharge", "on");
			l_Browser.Post("btnSave", "", "ebLineItem", "SVIDC", Tab + "ebeffectiveDate", "2024-01-01");
			DataRow l_Row = Stored("SVIDC").Rows[0];
			// Ticking the charge forces value-based, quantity-based, a default quantity of 1 and
			// rounding to 100.
			Assert.Equal("1 1 1 100", l_Row["ISVALUEBASED"] + " " + l_Row["ISQUANTITYBASED"] + " " + l_Row["DEFAULTQUANTITY"] + " " + l_Row["ROUNDTO"]);

			l_Browser = TypePageTests.Create(m_Site, 4, 3);
			l_Browser.Post(Tab + "cbDelinquencyExempt", "", Tab + "cbDelinquencyExempt", "on");
			l_Browser.Post("ddOneOffType", "", "ddOneOffType", "8");
			l_Browser.Post("btnSave", "", "ebLineItem", "SVSUR", Tab + "ebeffectiveDate", "2024-01-01", "ddOneOffType", "8");
			// The exemption ticked earlier is stored as 0 once one-off type 8 is chosen.
			Assert.Equal(0L, Stored("SVSUR").Rows[0]["ISDELINQUENCYEXEMPT"]);

			// Allowing variance makes the settle line item required; unticking the budget box unticks variance.
			l_Browser = TypePageTests.Create(m_Site, 4, 1);
			l_Browser.Post(Tab + "cbIncludeInBudgetedAmount", "", Tab + "cbIncludeInBudgetedAmount", "on");
			l_Browser.Post(Tab + "cbAllowsVariance", "", Tab + "cbIncludeInBudgetedAmount", "on", Tab + "cbAllowsVariance", "on");
			Assert.Contains("ebSettleLineItem_msg", l_Browser.Post("btnSave", "", "ebLineItem", "SVBUD", Tab + "ebeffectiveDate", "2024-01-01", Tab + "cbIncludeInBudgetedAmount", "on", Tab + "cbAllowsVariance", "on"));
			Assert.Equal(0, Stored("SVBUD").Rows.Count);
			// Posting the budget box without "on" unticks it, and variance is stored as 0 though
			// still posted ticked.
			l_Browser.Post(Tab + "cbIncludeInBudgetedAmount", "", Tab + "cbAllowsVariance", "on");
			l_Browser.Post("btnSave", "", "ebLineItem", "SVBUD", Tab + "ebeffectiveDate", "2024-01-01");
			Assert.Equal(0L, Stored("SVBUD").Rows[0]["ISBUDGETBILLINGVARIANT"]);
		}

		[Fact]
		public void DefaultAdjustmentMustBeOneAdjustmentInForceInTheFamily()
		{
			Save(m_Site, 6, 4, "ebLineItem", "SVADJ", Tab + "ebeffectiveDate", "2024-01-01");
			// SVADJF is not yet in force, since it takes effect in 2099.
			Save(m_Site, 6, 4, "ebLineItem", "SVADJF", Tab + "ebeffectiveDate", "2099-01-01");
			// The refusals cover an unknown code, an adjustment not yet in force, and one from
			// family 7 instead of 6.
			Assert.Contains("ebDefaultAdj_msg", Save(m_Site, 6, 3, "ebLineItem", "SVOO1", Tab + "ebeffectiveDate", "2024-01-01", Tab + "ebDefaultAdj", "NOSUCH").Html);
			Assert.Contains("ebDefaultAdj_msg", Save(m_Site, 6, 3, "ebLineItem", "SVOO2", Tab + "ebeffectiveDate", "2024-01-01", Tab + "ebDefaultAdj", "SVADJF").Html);
			Assert.Contains("ebDefaultAdj_msg", Save(m_Site, 7, 3, "ebLineItem", "SVOO3", Tab + "ebeffectiveDate", "2024-01-01", Tab + "ebDefaultAdj", "SVADJ").Html);
			Assert.Equal(0, Stored("SVOO1").Rows.Count + Stored("SVOO2").Rows.Count + Stored("SVOO3").Rows.Count);
			Save(m_Site, 6, 3, "ebLineItem", "SVOO4", Tab + "ebeffectiveDate", "2024-01-01", Tab + "ebDefaultAdj", "SVADJ");
			// A valid default is stored as the adjustment's setup key.
			Assert.Equal(Stored("SVADJ").Rows[0]["LINEITEMSETUPKEY"], Stored("SVOO4").Rows[0]["DEFAULTADJUSTMENTSETUPKEY"]);
		}

		[Fact]
		public void ApprovalAmountsMustNotRiseWithTheLevel()
		{
			const string l_Levels = Tab + "uccApprovalLevel_uc$";
			// Level 2 asks 600, more than level 1's 500, so the save is refused with the message
			// on level 2.
			Browser l_Browser = Save(m_Site, 9, 4, "ebLineItem", "SVAPP1", Tab + "ebeffectiveDate", "2024-01-01", l_Levels + "ebID_1", "500", l_Levels + "ebID_2", "600");
			Assert.Contains("ebID_2_msg", l_Browser.Html);
			Assert.Equal(0, Stored("SVAPP1").Rows.Count);
			Save(m_Site, 9, 4, "ebLineItem", "SVAPP2", Tab + "ebeffectiveDate", "2024-01-01", l_Levels + "ebID_1", "500", l_Levels + "ebID_2", "300", l_Levels + "cbID_2", "on");
			// Ordered by approval level key, so the rows pair with levels 1 and 2.
			DataTable l_Links = Database.Query("SELECT AMOUNT, COSIGN FROM APPROVALLINK JOIN LINEITEMSETUP USING (LINEITEMSETUPKEY) WHERE CODE = 'SVAPP2' ORDER BY APPROVALLEVELSETUPKEY");
			// Amounts 500 and 300 are stored as given; only level 2 has cosign ticked.
			Assert.Equal(new[] { "500:0", "300:1" }, new[] { l_Links.Rows[0][0] + ":" + l_Links.Rows[0][1], l_Links.Rows[1][0] + ":" + l_Links.Rows[1][1] });
		}

		[Fact]
		public void RebateGroupMustExistAndIsStoredAsItsLatestVersion()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 4, 3);
			l_Browser.Post("ddOneOffType", "", "ddOneOffType", "8");
			Assert.Contains("uccOneOffType_uc_ebRebateGroup_msg", l_Browser.Post("btnSave", "", "ebLineItem", "SVREB", Tab + "ebeffectiveDate", "2024-01-01", Tab + "uccOneOffType_uc$ebRebateGroup", "NOSUCH"));
			// The typed name SENIOR is stored as SENIOR_v2.
			l_Browser.Post("btnSave", "", "ebLineItem", "SVREB", Tab + "ebeffectiveDate", "2024-01-01", Tab + "uccOneOffType_uc$ebRebateGroup", "SENIOR");
			Assert.Equal("SENIOR_v2", Stored("SVREB").Rows[0]["REBATEGROUP"]);
		}
	}
}
