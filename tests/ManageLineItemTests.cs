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
			Assert.DoesNotContain("trLineItemSetup_1\"", l_Html);
		}
	}
}
