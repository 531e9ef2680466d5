/*
 * These xUnit tests drive a new line-item type page through a Browser on the shared Site fixture,
 * open its condition formula popup, and after each post check both the rendered grid and the
 * EVENTHANDLER and LINEITEMSETUP tables. A grid row is addressed by its handler key, read from the
 * database and posted as a "key|EventName" argument. The first test adds, renames, deletes and
 * finally picks a formula. The second types a formula name into the box instead, then checks the
 * lookup message, the stored key, and that clearing the box stores 0.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>Choosing, adding, editing and deleting formulas; a typed formula name.</summary>
	[Collection("Site")]
	public class FormulaTests
	{
		/// <summary>
		/// Prefix of the associated tab's naming container; posted field names use "$" after it,
		/// while rendered ids use "_".
		/// </summary>
		private const string Tab = "tpAssociated_uc$";
		private readonly Site m_Site;
		public FormulaTests(Site p_Site) { m_Site = p_Site; }

		/// <summary>The formula names the popup's grid lists, in order.</summary>
		private static string Names(string p_Html)
		{
			// Only the grdFormula table is searched, so other cells on the page are not counted;
			// Singleline lets the lazy match span lines and stop at the first closing tag.
			string l_Grid = Regex.Match(p_Html, "<table id=\"grdFormula\".*?</table>", RegexOptions.Singleline).Value;
			// Only cells made of letters alone are taken, so a formula text cell such as "Usage >
			// 100" is never mistaken for a name.
			return string.Join(" ", Regex.Matches(l_Grid, @"<td>([A-Za-z]+)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
		}

		private static object HandlerKey(string p_Name)
		{
			// Filtered by event name as well as display name; Rows[0] throws when no formula has
			// that name, which makes the calling test fail at this point.
			return Database.Query("SELECT HANDLERKEY FROM EVENTHANDLER WHERE DISPLAYNAME = @p0 AND EVENTNAME = 'LineItemConditionFormula'", p_Name).Rows[0][0];
		}

		private static string LocalString(string p_Id)
		{
			// The expected message is read from the resource file under Site.Root, so the
			// assertion follows whatever text the page renders; Single throws if the id is missing
			// or repeated.
			return XDocument.Load(Path.Combine(Site.Root, "src", "LocalStrings.resx")).Root.Elements("data").Single(d => (string)d.Attribute("name") == p_Id).Element("value").Value;
		}

		[Fact]
		public void ConditionFormulaIsAddedEditedDeletedAndPicked()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 8, 1);
			l_Browser.Post(Tab + "ebCondition", "popup");
			Assert.EndsWith("/LineItemConditionFormulaPopup.aspx", l_Browser.Url);
			Assert.Equal("CommercialOnly ResidentialOnly", Names(l_Browser.Html));

			l_Browser.Post("btnNew");
			Assert.EndsWith("/CodeEvent.aspx", l_Browser.Url);
			// Saving the new formula returns to the popup, where the grid lists names
			// alphabetically, so BigUsers comes first.
			Assert.Equal("BigUsers CommercialOnly ResidentialOnly", Names(l_Browser.Post("btnSave", "", "ebName", "BigUsers", "ebFormula", "Usage > 100")));

			object l_Key = HandlerKey("BigUsers");
			// The edit is addressed by the key read just before, so the next save renames the same
			// row.
			l_Browser.Post("grdFormula", l_Key + "|OnClickEditFormula");
			Assert.Matches("value=\"BigUsers\"[^>]*id=\"ebName\"", l_Browser.Html);
			Assert.Equal("CommercialOnly HeavyUsers ResidentialOnly", Names(l_Browser.Post("btnSave", "", "ebName", "HeavyUsers", "ebFormula", "Usage > 200")));
			// The key taken before the rename still finds the row, so the edit updated it in place
			// rather than adding a new handler.
			Assert.Equal("Usage > 200", Database.Query("SELECT FORMULATEXT FROM EVENTHANDLER WHERE HANDLERKEY = @p0", l_Key).Rows[0][0]);

			Assert.Equal("HeavyUsers ResidentialOnly", Names(l_Browser.Post("grdFormula", HandlerKey("CommercialOnly") + "|OnClickDeleteFormula")));
			Assert.Equal(0, Database.Query("SELECT 1 FROM EVENTHANDLER WHERE DISPLAYNAME = 'CommercialOnly'").Rows.Count);

			// A double-click on the row picks the formula and returns to the line item page with
			// its name in the condition box.
			l_Browser.Post("grdFormula", l_Key + "|OnDblClickGrid");
			Assert.EndsWith("/LineItemInformation.aspx", l_Browser.Url);
			Assert.Matches("value=\"HeavyUsers\"[^>]*id=\"tpAssociated_uc_ebCondition\"", l_Browser.Html);
			l_Browser.Post("btnSave", "", "ebLineItem", "FMPICK", Tab + "ebeffectiveDate", "2024-01-01");
			// The saved setup refers to the formula by handler key, not by name.
			Assert.Equal(l_Key, SaveTests.Stored("FMPICK").Rows[0]["CONDITIONFORMULAKEY"]);
		}

		[Fact]
		public void TypedConditionFormulaNameIsLookedUp()
		{
			Browser l_Browser = TypePageTests.Create(m_Site, 8, 1);
			// Posting the box as event target with a typed value runs the lookup; an unknown name
			// puts the message into the box's _msg element.
			Assert.Contains("tpAssociated_uc_ebCondition_msg\">" + LocalString("InvalidConditinFormula") + "<", l_Browser.Post(Tab + "ebCondition", "", Tab + "ebCondition", "NoSuchFormula"));
			Assert.DoesNotContain("ebCondition_msg", l_Browser.Post(Tab + "ebCondition", "", Tab + "ebCondition", "ResidentialOnly"));
			l_Browser.Post("btnSave", "", "ebLineItem", "FMTYPED", Tab + "ebeffectiveDate", "2024-01-01");
			object l_Setup = SaveTests.Stored("FMTYPED").Rows[0]["LINEITEMSETUPKEY"];
			Assert.Equal(HandlerKey("ResidentialOnly"), SaveTests.Stored("FMTYPED").Rows[0]["CONDITIONFORMULAKEY"]);

			l_Browser = ChangeTests.Open(m_Site, 8, 1, l_Setup);
			Assert.Matches("value=\"ResidentialOnly\"[^>]*id=\"tpAssociated_uc_ebCondition\"", l_Browser.Html);
			// Clearing the box and saving stores 0L rather than a null key.
			l_Browser.Post(Tab + "ebCondition", "", Tab + "ebCondition", "");
			l_Browser.Post("btnSave");
			Assert.Equal(0L, SaveTests.Stored("FMTYPED").Rows[0]["CONDITIONFORMULAKEY"]);
		}
	}
}
