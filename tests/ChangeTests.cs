/*
 * End-to-end tests that drive the line item setup pages through a Browser against the shared Site
 * fixture: setups are stored first with SaveTests.Save, then opened by key through a postback on
 * the setup list. Key looks up a stored setup's key by code and effective date, and Open replays
 * the list's open event. The tests then check the rendered HTML, the URL after a save and rows
 * read straight from the database. BillTypeCaller acts as a start applet, so a setup can be opened
 * as a child applet whose close values reach a callback.
 */
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>Open a stored setup, change it and save it; duplicate periods ask first.</summary>
	[Collection("Site")]
	public class ChangeTests
	{
		/// <summary>
		/// Prefix of the form names inside the user control of the tpAssociated tab; the rendered
		/// ids use underscores, so tpAssociated_uc$ebeffectiveDate shows as id
		/// tpAssociated_uc_ebeffectiveDate.
		/// </summary>
		private const string Tab = "tpAssociated_uc$";
		private readonly Site m_Site;
		public ChangeTests(Site p_Site) { m_Site = p_Site; }

		/// <summary>
		/// The LIKE with a trailing % matches the effective date by its leading text, e.g.
		/// 2024-03-01 matches any stored value that starts with it; the first row's first column is
		/// taken, so the setup must already be saved.
		/// </summary>
		private static object Key(string p_Code, string p_Effective)
		{
			return Database.Query("SELECT LINEITEMSETUPKEY FROM LINEITEMSETUP WHERE CODE = @p0 AND EFFECTIVEDATE LIKE @p1", p_Code, p_Effective + "%").Rows[0][0];
		}

		internal static Browser Open(Site p_Site, int p_Family, int p_Type, object p_Key)
		{
			Browser l_Browser = new Browser(p_Site);
			l_Browser.Get("ManageLineItem.aspx");
			// The row's postback argument joins family, type and key with underscores, then names
			// the applet method after a bar, e.g. 3_12_57|OnClickOpenLineItemSetup.
			l_Browser.Post("trLineItemSetup", p_Family + "_" + p_Type + "_" + p_Key + "|OnClickOpenLineItemSetup");
			return l_Browser;
		}

		[Fact]
		public void OpenedSetupShowsItsValuesAndSavesTheChange()
		{
			SaveTests.Save(m_Site, 3, 12, "ebLineItem", "CHPEN", "ebLineItemdescription", "Before", Tab + "ebeffectiveDate", "2024-03-01");
			Browser l_Browser = Open(m_Site, 3, 12, Key("CHPEN", "2024-03-01"));
			Assert.Contains("Update", l_Browser.Html);
			Assert.Matches("value=\"Before\"[^>]*id=\"ebLineItemdescription\"", l_Browser.Html);
			Assert.Matches("value=\"2024-03-01\"[^>]*id=\"tpAssociated_uc_ebeffectiveDate\"", l_Browser.Html);
			// After switching the refund tab to comments, the code box's lookup postback is still
			// rendered, so the lookup stays live across a tab change.
			Assert.Contains("__doPostBack(&#39;ebLineItem&#39;,&#39;popup&#39;)", l_Browser.Post("tbRefund", "tpComments"));
			l_Browser.Post("btnSave", "", "ebLineItemdescription", "After");
			// A save that succeeds returns the browser to the setup list.
			Assert.EndsWith("/ManageLineItem.aspx", l_Browser.Url);
			Assert.Matches("value=\"After\"[^>]*id=\"ebLineItemdescription\"", Open(m_Site, 3, 12, Key("CHPEN", "2024-03-01")).Html);
		}

		[Fact]
		public void OpenedServiceSetupShowsReadingBasedAndEnablesVarianceWhenIncluded()
		{
			SaveTests.Save(m_Site, 4, 1, "ebLineItem", "CHRDG", Tab + "ebeffectiveDate", "2024-01-01", Tab + "cbReadingBased", "on", Tab + "cbIncludeInBudgetedAmount", "on");
			Browser l_Browser = Open(m_Site, 4, 1, Key("CHRDG", "2024-01-01"));
			Assert.Matches("id=\"tpAssociated_uc_cbReadingBased\"[^>]*checked", l_Browser.Html);
			Assert.DoesNotMatch("id=\"tpAssociated_uc_cbServiceBased\"[^>]*checked", l_Browser.Html);
			Assert.DoesNotMatch("id=\"tpAssociated_uc_cbAllowsVariance\"[^>]*disabled", l_Browser.Html);
		}

		[Fact]
		public void ClashingPeriodAsksAndOnlyYesSaves()
		{
			SaveTests.Save(m_Site, 3, 13, "ebLineItem", "CHREF", Tab + "ebeffectiveDate", "2024-01-01");
			Browser l_Browser = TypePageTests.Create(m_Site, 3, 13);
			// The new period starts on 2024-06-01 while the stored one from 2024-01-01 is still
			// open, so the save asks first instead of saving.
			l_Browser.Post("btnSave", "", "ebLineItem", "CHREF", Tab + "ebeffectiveDate", "2024-06-01");
			Assert.Contains("__doPostBack('__MSGBOX','No')", l_Browser.Html);
			l_Browser.Post("__MSGBOX", "No");
			// Answering No leaves only the first setup stored.
			Assert.Equal(1, SaveTests.Stored("CHREF").Rows.Count);
			l_Browser.Post("btnSave", "", "ebLineItem", "CHREF", Tab + "ebeffectiveDate", "2024-06-01");
			l_Browser.Post("__MSGBOX", "Yes");
			Assert.EndsWith("/ManageLineItem.aspx", l_Browser.Url);
			Assert.Equal(2, SaveTests.Stored("CHREF").Rows.Count);
			// After Yes, the earlier setup expires the day before the new one starts: 2024-06-01
			// gives 2024-05-31.
			Assert.Equal(new System.DateTime(2024, 5, 31), System.Convert.ToDateTime(Database.Query("SELECT EXPIREDATE FROM LINEITEMSETUP WHERE LINEITEMSETUPKEY = @p0", Key("CHREF", "2024-01-01")).Rows[0][0]));

			l_Browser = Open(m_Site, 3, 13, Key("CHREF", "2024-01-01"));
			// Moving the first setup back to 2023-01-01 with no expiry clashes again and raises
			// the message box; Yes saves the earlier start date.
			l_Browser.Post("btnSave", "", Tab + "ebeffectiveDate", "2023-01-01", Tab + "ebExpireDate", "");
			Assert.Contains("id=\"messagebox\"", l_Browser.Html);
			l_Browser.Post("__MSGBOX", "Yes");
			Assert.Equal(new System.DateTime(2023, 1, 1), System.Convert.ToDateTime(Database.Query("SELECT EFFECTIVEDATE FROM LINEITEMSETUP WHERE CODE = 'CHREF' ORDER BY EFFECTIVEDATE").Rows[0][0]));
		}

		/// <summary>Without the update right (9812) a setup opens in View mode: no input or lookup of the page or its tabs is enabled.</summary>
		[Fact]
		public void WithoutTheUpdateRightASetupOpensReadOnly()
		{
			// Matches any input, select or textarea tag that is neither disabled nor hidden, or an
			// HTML-encoded lookup popup postback.
			const string l_Enabled = "<(input|select|textarea)(?![^>]*(disabled|type=\"hidden\"))|&#39;popup&#39;";
			SaveTests.Save(m_Site, 3, 3, "ebLineItem", "CHVIEW", Tab + "ebeffectiveDate", "2024-05-01");
			// The access list leaves out 9812, so this user lacks the update right.
			using (Site l_Site = new Site("AccessIds", "9806,9807,9811,9813"))
			{
				Browser l_Browser = Open(l_Site, 3, 3, Key("CHVIEW", "2024-05-01"));
				Assert.Contains("View One-off Charge Setup", l_Browser.Html);
				Assert.DoesNotMatch(l_Enabled, l_Browser.Html);
				// Both tabs are switched to and checked, so controls that appear only after a tab
				// change are covered too.
				Assert.DoesNotMatch(l_Enabled, l_Browser.Post("tpOneoffCharge", "tpComments"));
				Assert.DoesNotMatch(l_Enabled, l_Browser.Post("tpOneoffCharge", "tpAssociated"));
			}
		}

		/// <summary>Another module's bill type page opens a setup by key; the save closes back to it with "Save".</summary>
		[Fact]
		public void SetupOpenedFromABillTypeIsSavedAndClosesBackWithSave()
		{
			SaveTests.Save(m_Site, 3, 12, "ebLineItem", "CHBILL", "ebLineItemdescription", "Before", Tab + "ebeffectiveDate", "2024-04-01");
			// StartApplet names BillTypeCaller, so the first request binds it in place of the
			// usual start applet, and it opens the setup as its child.
			using (Site l_Site = new Site("StartApplet", typeof(BillTypeCaller).FullName))
			{
				Browser l_Browser = new Browser(l_Site);
				l_Browser.Get("ManageLineItem.aspx?key=" + Key("CHBILL", "2024-04-01"));
				Assert.Contains("Update", l_Browser.Html);
				Assert.Matches("value=\"Before\"[^>]*id=\"ebLineItemdescription\"", l_Browser.Html);
				// Saving closes the child applet; its close values reach OnLineItemClosed, which
				// shows them as Closed with [Save].
				Assert.Contains("Closed with [Save]", l_Browser.Post("btnSave", "", "ebLineItemdescription", "After"));
			}
			Assert.Equal("After", SaveTests.Stored("CHBILL").Rows[0]["DESCRIPTION"]);
		}
	}

	/// <summary>
	/// Plays another module's bill type page: started in place of the start applet, it keeps the
	/// page it was started from as its view and opens the setup whose key the query names.
	/// </summary>
	public class BillTypeCaller : ChildVisualApplet
	{
		public override Result InitView()
		{
			// Keeps the requested path as this applet's only view, clearing any earlier ones, so
			// there is a view to return to when the setup closes.
			Result l_r = SetViewPage(Page.Request.FilePath);
			// The key arrives from the query as a string; CallChildApplet picks the InitView whose
			// parameters fit that one argument, and a missing key passes null, which fits any
			// reference-type parameter.
			l_r += CallChildApplet("Welririx.Billing.ManageLineItemApplet", OnLineItemClosed, Page.Request.QueryString["key"]);
			return l_r;
		}

		/// <summary>Shows the values the setup's view closed with.</summary>
		public Result OnLineItemClosed(params object[] p_Values)
		{
			// string.Join lists the values separated by commas; the single value Save gives Closed
			// with [Save].
			return OpenMessageBox("Closed with [" + string.Join(",", p_Values) + "]");
		}
	}
}
