/*
 * These tests check the markup of the ManageLineItem start page, and that a site whose access list
 * lacks the manage right answers Forbidden. A post that would open a setup does not let a later
 * save store anything.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Welririx.Tests
{
	[Collection("Site")]
	public class ManageLineItemTests
	{
		private readonly Site m_Site;
		public ManageLineItemTests(Site p_Site) { m_Site = p_Site; }

		[Fact]
		public void StartPageShowsSearchBoxFiltersAndTreeRootWithoutFamilies()
		{
			string l_Html = new Browser(m_Site).Get("ManageLineItem.aspx");
			Assert.Contains("id=\"ebSearch\"", l_Html);
			Assert.Contains("id=\"cbShowExpire\"", l_Html);
			Assert.Contains("id=\"cbShowFuture\"", l_Html);
			Assert.Contains("id=\"trLineItemSetup_Root\"", l_Html);
			// No node with a family id is rendered until the tree is expanded.
			Assert.DoesNotContain("trLineItemSetup_1\"", l_Html);
		}

		/// <summary>Without the ManageLineItem right (9806) the screen is refused and its events store nothing.</summary>
		[Fact]
		public void WithoutTheManageRightTheScreenIsRefusedAndNothingIsStored()
		{
			// A separate Site with its own access list; the using block disposes it once the
			// requests are done.
			using (Site l_Site = new Site("AccessIds", "9807,9811,9812,9813"))
			{
				// A plain HttpClient with a cookie container carries the session cookie between
				// the three requests.
				HttpClient l_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
				Assert.Equal(HttpStatusCode.Forbidden, l_Client.GetAsync(l_Site.BaseUrl + "ManageLineItem.aspx").Result.StatusCode);
				// The result of this post is not checked; it only tries to open a create page that
				// the following save could act on.
				l_Client.PostAsync(l_Site.BaseUrl + "ManageLineItem.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { { "__EVENTTARGET", "trLineItemSetup" }, { "__EVENTARGUMENT", "2_12|OnClickCreateLineItemSetup" } })).Wait();
				HttpResponseMessage l_Save = l_Client.PostAsync(l_Site.BaseUrl + "LineItemPenaltyInformation.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { { "__EVENTTARGET", "btnSave" }, { "ebLineItem", "NORIGHT" }, { "tpAssociated_uc$ebeffectiveDate", "2024-01-01" } })).Result;
				Assert.Equal(HttpStatusCode.Forbidden, l_Save.StatusCode);
			}
			// Read back through the database, so a row would show even if the response had looked
			// refused.
			Assert.Equal(0, SaveTests.Stored("NORIGHT").Rows.Count);
		}
	}
}
