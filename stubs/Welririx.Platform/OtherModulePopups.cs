// Stand-in for popups of other Welririx modules, which cannot be had, that the billing module
// opens: the rate table module's rate code lookup (Welririx.Resources.RateTable.RateCodePopupApplet),
// Core's language translator (Welririx.Core.LangTranslationApplet) and the platform's generic search
// window (Welririx.UI.Web.GenericSearchApplet, opened by ChildVisualApplet.OpenGenericSearchWindow).
// Their markup (RateCodePopup.ascx, LangTranslation.aspx, GenericSearch.ascx) is in the web root.
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources.RateTable
{
	/// <summary>
	/// Looks up a rate code (RateCodePopup.ascx in the search window): lists the stored rate codes
	/// of the type the caller chose (every type for AllRateCodeType) whose code contains the text
	/// of the code box; the box starts with the caller's code. Select returns the grid's state,
	/// whose selected row has the cells "RateCode.RateCodeKey", "RateCode.RateCode" and
	/// "RateCode.Description".
	/// </summary>
	public class RateCodePopupApplet : SearchApplet
	{
		private const string m_PAGEURL = "/RateCodePopup.ascx";
		private const string m_FAMILY = "Resources";
		private const string m_TITLE = "Rate Codes";
		/// <summary>State keys of the caller's code and rate code type.</summary>
		private const string m_STATECode = "RateCode";
		private const string m_STATEType = "RateCodeType";
		private const string m_CODEEditBox = "SearchEdit_ebRateCode";

		/// <summary>The search control, beside the module's pages.</summary>
		protected override string PageUrl
		{
			get { return PagePath + m_PAGEURL; }
		}

		/// <summary>Opens the search window on the rate codes of one type.</summary>
		/// <param name="p_RateCode">the code in the caller's rate code box ("" for every code)</param>
		/// <param name="p_RateCodeType">type of the rate codes listed</param>
		public Result InitView(object p_RateCode, RateCodeType p_RateCodeType)
		{
			Result l_r = Result.Success;
			SaveStateValue(m_STATECode, p_RateCode.CastToString().Trim());
			SaveStateValue(m_STATEType, p_RateCodeType);
			DefaultTitle = m_TITLE;
			l_r += base.InitView(true, true, PageUrl);
			return l_r;
		}

		/// <summary>Puts the caller's code in the code box, then runs the first search.</summary>
		protected override Result InitialLoad()
		{
			Result l_r = Result.Success;
			l_r += SetControlValue(m_CODEEditBox, GetStateValue(m_STATECode).CastToString());
			l_r += base.InitialLoad();
			return l_r;
		}

		/// <summary>Lists, by code, the rate codes of the type that contain the code box's text.</summary>
		protected override Result PerformSearch(DBOperativeCollection p_Conditions, bool p_Substitute)
		{
			Result l_r = Result.Success;
			DBOperativeCollection l_Conditions = new DBOperativeCollection();
			RateCodeType l_Type = (RateCodeType)GetStateValue(m_STATEType);
			if (l_Type != RateCodeType.AllRateCodeType)
				l_Conditions.Add(new IDOperativeByCommonID(m_FAMILY, "RateCode.RateCodeType", ComparisonOperator.Equal, l_Type));
			string l_Code = GetControlValueContaining(m_CODEEditBox).CastToString().Trim();
			if (l_Code.Length > 0)
				l_Conditions.Add(new IDOperativeByCommonID(m_FAMILY, "RateCode.RateCode", ComparisonOperator.Contains, l_Code));
			l_r += base.PerformSearch(l_Conditions, false);
			return l_r;
		}
	}
}

namespace Welririx.Core
{
	/// <summary>
	/// The language translator (LangTranslation.aspx): shows a text of a translatable field and
	/// lists its stored translations by language (table TEXTTRANSLATION); Save stores the
	/// translation for a language. Close returns nothing.
	/// </summary>
	public class LangTranslationApplet : ChildVisualApplet
	{
		private const string m_PAGEURL = "/LangTranslation.aspx";
		private const string m_TITLE = "Language Translator";
		/// <summary>State keys of the field and its text.</summary>
		private const string m_STATEField = "Field";
		private const string m_STATEText = "Text";
		private const string m_FIELDEditBox = "ebField";
		private const string m_TEXTEditBox = "ebText";
		private const string m_TRANSLATIONGrid = "grdTranslation";
		private const string m_LANGUAGEEditBox = "ebLanguage";
		private const string m_TRANSLATIONEditBox = "ebTranslation";
		/// <summary>The translations of one text of one field; @p0 is the field, @p1 the text.</summary>
		private const string m_TRANSLATIONSql =
			"SELECT LANGUAGE AS gcLanguage, TRANSLATION AS gcTranslation FROM TEXTTRANSLATION WHERE FIELDNAME = @p0 AND TEXT = @p1 ORDER BY LANGUAGE";
		/// <summary>Stores or replaces a translation; @p0 field, @p1 text, @p2 language, @p3 translation.</summary>
		private const string m_SAVESql =
			"INSERT OR REPLACE INTO TEXTTRANSLATION (FIELDNAME, TEXT, LANGUAGE, TRANSLATION) VALUES (@p0, @p1, @p2, @p3)";

		/// <summary>Result codes of this applet.</summary>
		public struct ResultCodesApplet
		{
			public const long NOTFOUNDControl = 1;
		}

		/// <summary>The page, beside the module's pages.</summary>
		protected override string PageUrl
		{
			get { return PagePath + m_PAGEURL; }
		}

		/// <summary>Opens the translator on a text of a field.</summary>
		/// <param name="p_Field">the translatable field, e.g. "Welririx.Billing.LineItem.PrintText"</param>
		/// <param name="p_Text">the text to translate</param>
		public Result InitView(string p_Field, object p_Text)
		{
			Result l_r = Result.Success;
			SaveStateValue(m_STATEField, p_Field);
			SaveStateValue(m_STATEText, p_Text.CastToString());
			l_r += OpenModalWindow(PageUrl, 500, 300, m_TITLE);
			return l_r;
		}

		/// <summary>First load: shows the field and the text, and lists the text's translations.</summary>
		protected override Result InitialLoad()
		{
			Result l_r = Result.Success;
			string l_Field = GetStateValue(m_STATEField).CastToString();
			string l_Text = GetStateValue(m_STATEText).CastToString();
			l_r += StandInPopups.ListRows(this, m_TRANSLATIONGrid, ResultCodesApplet.NOTFOUNDControl, m_TRANSLATIONSql,
				new[] { m_FIELDEditBox, m_TEXTEditBox }, l_Field, l_Text);
			return l_r;
		}

		/// <summary>
		/// Stores the translation of the text for the language (replacing one stored) and lists the
		/// translations again; an empty language or translation gets its message instead.
		/// </summary>
		public Result OnClickSave()
		{
			Result l_r = Result.Success;
			if (ValidatePageControls())
			{
				string l_Field = GetStateValue(m_STATEField).CastToString();
				string l_Text = GetStateValue(m_STATEText).CastToString();
				Database.Execute(m_SAVESql, l_Field, l_Text, GetControlValue(m_LANGUAGEEditBox).CastToString(), GetControlValue(m_TRANSLATIONEditBox).CastToString());
				l_r += StandInPopups.ListRows(this, m_TRANSLATIONGrid, ResultCodesApplet.NOTFOUNDControl, m_TRANSLATIONSql, new string[0], l_Field, l_Text);
			}
			return l_r;
		}

		/// <summary>Closes the translator; the caller gets no values.</summary>
		public Result OnClickClose()
		{
			Result l_r = Result.Success;
			l_r += CloseModalView();
			return l_r;
		}
	}
}

namespace Welririx.UI.Web
{
	/// <summary>What the stand-in popups share: a grid of their page listing the rows of a query.</summary>
	internal static class StandInPopups
	{
		/// <summary>
		/// Shows values in boxes of the applet's page and lists in its grid the rows a parameterised
		/// query gives for them; a page without the grid is an error, and then nothing is shown.
		/// </summary>
		/// <param name="p_Applet">the popup</param>
		/// <param name="p_Grid">id of the grid</param>
		/// <param name="p_NOTFOUNDControl">the popup's result code for a control not found</param>
		/// <param name="p_Sql">the query, whose @p0, @p1 and so on are the values</param>
		/// <param name="p_Boxes">ids of the boxes that show the first values, one a value (none to show none)</param>
		/// <param name="p_Values">the query's arguments</param>
		internal static Result ListRows(ChildVisualApplet p_Applet, string p_Grid, long p_NOTFOUNDControl, string p_Sql, string[] p_Boxes, params object[] p_Values)
		{
			Result l_r = Result.Success;
			Grid l_Grid = p_Applet.FindControl(p_Grid) as Grid;
			if (l_Grid == null)
				return new Result(p_Applet, p_NOTFOUNDControl, ResultSeverity.Error, "No control " + p_Grid);
			for (int i = 0; i < p_Boxes.Length; i++)
				l_r += p_Applet.SetControlValue(p_Boxes[i], p_Values[i]);
			l_r += l_Grid.AddData(Database.Query(p_Sql, p_Values));
			return l_r;
		}
	}

	/// <summary>
	/// The generic search window (GenericSearch.ascx in the search window): lists the rows of the
	/// query that its caller's source control names, the key in the first column and the text in
	/// the second. Select returns the grid's state: cell 0 of the selected row is the key, cell 1
	/// the text. The one query the module needs lists the service definitions (a source control
	/// whose id names "ServiceDefinition").
	/// </summary>
	public class GenericSearchApplet : SearchApplet
	{
		private const string m_PAGEURL = "/GenericSearch.ascx";
		private const string m_GRID = "grdGenericSearch";
		/// <summary>State key of the query of the caller's source control.</summary>
		private const string m_STATEQuery = "Query";

		/// <summary>Result codes of this applet.</summary>
		public struct ResultCodesApplet
		{
			public const long NOTFOUNDQuery = 1;
			public const long NOTFOUNDControl = 2;
		}

		/// <summary>
		/// The queries by the business object a source control's id names: title, then SQL giving
		/// key (gcKey), text (gcText) and description (gcDescription).
		/// </summary>
		private static readonly Dictionary<string, string[]> m_Queries = new Dictionary<string, string[]>
		{
			{ "ServiceDefinition", new[] { "Service Definitions", "SELECT SERVICEDEFINITIONKEY AS gcKey, SERVICE AS gcText, DESCRIPTION AS gcDescription FROM SERVICEDEFINITION ORDER BY SERVICE" } },
		};

		/// <summary>The search control, beside the module's pages.</summary>
		protected override string PageUrl
		{
			get { return PagePath + m_PAGEURL; }
		}

		/// <summary>Opens the search window on the query the source control names.</summary>
		/// <param name="p_SourceID">id of the control that raised the caller's event</param>
		public Result InitView(string p_SourceID)
		{
			Result l_r = Result.Success;
			string l_Name = m_Queries.Keys.FirstOrDefault(k => (p_SourceID ?? "").IndexOf(k, StringComparison.OrdinalIgnoreCase) >= 0);
			if (l_Name == null)
			{
				l_r += CloseModalView();
				l_r += new Result(this, ResultCodesApplet.NOTFOUNDQuery, ResultSeverity.Error, "No generic search for " + p_SourceID);
				return l_r;
			}
			SaveStateValue(m_STATEQuery, l_Name);
			DefaultTitle = m_Queries[l_Name][0];
			l_r += base.InitView(true, true, PageUrl);
			return l_r;
		}

		/// <summary>Fills the grid with the rows of the query.</summary>
		protected override Result PerformSearch(DBOperativeCollection p_Conditions, bool p_Substitute)
		{
			Result l_r = Result.Success;
			l_r += StandInPopups.ListRows(this, m_GRID, ResultCodesApplet.NOTFOUNDControl, m_Queries[GetStateValue(m_STATEQuery).CastToString()][1], new string[0]);
			return l_r;
		}
	}
}
