/*
 * Opens line item type pages through the tree's Create menu entry and checks which page loads and
 * which tab controls its HTML holds. Create is internal so other tests can reach a type page the
 * same way.
 */
using Xunit;

namespace Welririx.Tests
{
	/// <summary>The type pages open in Create mode with their tabs.</summary>
	[Collection("Site")]
	public class TypePageTests
	{
		private readonly Site m_Site;
		public TypePageTests(Site p_Site) { m_Site = p_Site; }

		/// <summary>Raises "Create" on the node of a family and type, behind the licence.</summary>
		internal static Browser Create(Site p_Site, int p_Family, int p_Type)
		{
			Browser l_Browser = new Browser(p_Site);
			l_Browser.Get("ManageLineItem.aspx");
			// The argument joins family and type with an underscore, then names the menu handler
			// after a pipe, as the tree's own menu entries do.
			l_Browser.Post("trLineItemSetup", p_Family + "_" + p_Type + "|OnClickCreateLineItemSetup");
			return l_Browser;
		}

		[Fact]
		public void EachTypeOpensItsPageWithItsAssociatedTabFilled()
		{
			string[] l_Pages = { "LineItemInformation", "LineItemNSFInformation", "LineItemOneoffChargeInformation", "LineItemAdjustmentInformation",
				"LineItemDepositInformation", "LineItemDepositAdjustmentInformation", "LineItemCDRAtCostFeeInformation", "LineItemCDRDepositInformation",
				"LineItemCDRStandardFee", "LineItemPaymentInformation", "LineItemPaymentReversalInformation", "LineItemPenaltyInformation", "LineItemRefundInformation" };
			// Types run from 1 to 13, each matched to the page at index type minus one, so type 4
			// should land on LineItemAdjustmentInformation.
			for (int l_Type = 1; l_Type <= l_Pages.Length; l_Type++)
			{
				Browser l_Browser = Create(m_Site, 4, l_Type);
				Assert.EndsWith("/" + l_Pages[l_Type - 1] + ".aspx", l_Browser.Url);
				Assert.Contains(">[Associated]<", l_Browser.Html);
				Assert.Contains("tpAssociated_uc_ebeffectiveDate", l_Browser.Html);
			}
		}

		[Fact]
		public void AdjustmentGetsDesignationAndApprovalLevelsAndTheCommentsTabItsControl()
		{
			Browser l_Browser = Create(m_Site, 5, 4);
			Assert.Contains("id=\"uccDesignation_uc_ddDesignation\"", l_Browser.Html);
			Assert.Contains("uccApprovalLevel_uc_ebID_2", l_Browser.Html);
			// Posting the tab strip with a tab's name switches to that tab; back on Associated,
			// the approval level is expected as a checkbox.
			string l_Html = l_Browser.Post("TabPane1", "tpComments");
			Assert.Contains(">[Comments]<", l_Html);
			Assert.Contains("tpComments_uc_hcComments", l_Html);
			Assert.Contains("uccApprovalLevel_uc_cbID_2", l_Browser.Post("TabPane1", "tpAssociated"));
		}
	}
}
