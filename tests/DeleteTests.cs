/*
 * Tests that delete stored setups through the list's delete postback, then check in the database
 * whether the row survived. A setup with no references asks Yes or No before deleting. A setup
 * referenced by a bill type, account activity, line item, one-off charge, adjustment or another
 * setup's default adjustment gets a box answered with OK and stays stored.
 */
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>Deleting a setup, refused while anything uses it.</summary>
	[Collection("Site")]
	public class DeleteTests
	{
		private const string Tab = "tpAssociated_uc$";
		private readonly Site m_Site;
		public DeleteTests(Site p_Site) { m_Site = p_Site; }

		/// <summary>
		/// Reads the key of the first stored row for the code, cast to long for the postback
		/// argument.
		/// </summary>
		private static long Key(string p_Code) { return (long)SaveTests.Stored(p_Code).Rows[0]["LINEITEMSETUPKEY"]; }

		/// <summary>
		/// Each call starts a fresh Browser, loads the list and raises OnClickDeleteLineItemSetup
		/// on the row, e.g. 10_12_key.
		/// </summary>
		private Browser Delete(int p_Family, int p_Type, string p_Code)
		{
			Browser l_Browser = new Browser(m_Site);
			l_Browser.Get("ManageLineItem.aspx");
			l_Browser.Post("trLineItemSetup", p_Family + "_" + p_Type + "_" + Key(p_Code) + "|OnClickDeleteLineItemSetup");
			return l_Browser;
		}

		[Fact]
		public void UnusedSetupIsDeletedOnlyAfterYes()
		{
			SaveTests.Save(m_Site, 10, 12, "ebLineItem", "DLPEN", Tab + "ebeffectiveDate", "2024-01-01");
			Browser l_Browser = Delete(10, 12, "DLPEN");
			Assert.Contains("__doPostBack('__MSGBOX','Yes')", l_Browser.Html);
			// No leaves the row; a second Delete answered with Yes removes it.
			l_Browser.Post("__MSGBOX", "No");
			Assert.Equal(1, SaveTests.Stored("DLPEN").Rows.Count);
			Delete(10, 12, "DLPEN").Post("__MSGBOX", "Yes");
			Assert.Equal(0, SaveTests.Stored("DLPEN").Rows.Count);
		}

		[Fact]
		public void EachKindOfReferenceRefusesTheDelete()
		{
			// Each statement references a separate setup, DLREF0 to DLREF2, by its key.
			string[] l_Uses = { "INSERT INTO BILLTYPELINEITEMSETUP (BILLTYPEKEY, LINEITEMSETUPKEY) VALUES (2, @p0)", "INSERT INTO ACCOUNTACTIVITY (LINEITEMSETUPKEY) VALUES (@p0)",
				"INSERT INTO LINEITEM (LINEITEMSETUPKEY) VALUES (@p0)" };
			for (int i = 0; i < l_Uses.Length; i++)
			{
				SaveTests.Save(m_Site, 10, 13, "ebLineItem", "DLREF" + i, Tab + "ebeffectiveDate", "2024-01-01");
				Database.Execute(l_Uses[i], Key("DLREF" + i));
			}
			SaveTests.Save(m_Site, 10, 3, "ebLineItem", "DLONE", Tab + "ebeffectiveDate", "2024-01-01");
			Database.Execute("INSERT INTO ONEOFFCHARGE (LINEITEMSETUPKEY) VALUES (@p0)", Key("DLONE"));
			SaveTests.Save(m_Site, 10, 4, "ebLineItem", "DLADJ", Tab + "ebeffectiveDate", "2024-01-01");
			// Adjustments point at their type setup through ADJUSTMENTTYPESETUPKEY.
			Database.Execute("INSERT INTO ADJUSTMENT (ADJUSTMENTTYPESETUPKEY) VALUES (@p0)", Key("DLADJ"));
			SaveTests.Save(m_Site, 10, 4, "ebLineItem", "DLDEF", Tab + "ebeffectiveDate", "2024-01-01");
			// DLDEF is referenced only as DLONE2's default adjustment, through the ebDefaultAdj
			// field.
			SaveTests.Save(m_Site, 10, 3, "ebLineItem", "DLONE2", Tab + "ebeffectiveDate", "2024-01-01", Tab + "ebDefaultAdj", "DLDEF");

			// Pairs of type and code; the family is 10 in every case.
			foreach (object[] l_Case in new[] { new object[] { 13, "DLREF0" }, new object[] { 13, "DLREF1" }, new object[] { 13, "DLREF2" }, new object[] { 3, "DLONE" }, new object[] { 4, "DLADJ" }, new object[] { 4, "DLDEF" } })
			{
				Browser l_Browser = Delete(10, (int)l_Case[0], (string)l_Case[1]);
				// A refused delete shows a box answered with OK, and the row stays stored.
				Assert.Contains("__doPostBack('__MSGBOX','OK')", l_Browser.Html);
				l_Browser.Post("__MSGBOX", "OK");
				Assert.Equal(1, SaveTests.Stored((string)l_Case[1]).Rows.Count);
			}
		}
	}
}
