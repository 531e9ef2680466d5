using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	#region Search popup
	/// <summary>
	/// What the module's search popups share: the caller's texts kept in state by InitView and put
	/// back in their boxes on first load, and a grid filled with the rows of a query.
	/// </summary>
	public abstract class BillingSearchPopupApplet : SearchApplet
	{
		#region ResultCodesApplet
		/// <summary>Result codes raised by this applet.</summary>
		public struct ResultCodesApplet
		{
			public const long NOTFOUNDControl = 1;
			public const long FAILEDLoad = 2;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The caller's texts, in the order InitView is given them, a row each: the state key that
		/// keeps the text and the id of the box it is put in (none unless overridden).
		/// </summary>
		protected virtual string[,] CallerTexts
		{
			get { return new string[0, 2]; }
		}
		#endregion

		#region Methods
		/// <summary>Keeps the caller's texts in state, trimmed, and opens the search window.</summary>
		/// <param name="p_Title">title of the window</param>
		/// <param name="p_Texts">the caller's texts, one for each of <see cref="CallerTexts"/></param>
		protected Result OpenSearchWindow(string p_Title, params object[] p_Texts)
		{
			Result l_r = Result.Success;
			string[,] l_Texts = CallerTexts;
			for (int i = 0; i < l_Texts.GetLength(0); i++)
			{
				SaveStateValue(l_Texts[i, 0], p_Texts[i].CastToString().Trim());
			}
			DefaultTitle = p_Title;
			l_r += base.InitView(true, true, PageUrl);
			return l_r;
		}

		/// <summary>Puts the caller's texts in their boxes, then runs the first search.</summary>
		protected override Result InitialLoad()
		{
			Result l_r = Result.Success;
			string[,] l_Texts = CallerTexts;
			for (int i = 0; i < l_Texts.GetLength(0); i++)
			{
				l_r += SetControlValue(l_Texts[i, 1], GetStateValue(l_Texts[i, 0]).CastToString());
			}
			l_r += base.InitialLoad();
			return l_r;
		}

		/// <summary>
		/// Fills the grid with the rows of a parameterised query; a grid not found, or a query that
		/// fails, is an error.
		/// </summary>
		/// <param name="p_Grid">id of the result grid</param>
		/// <param name="p_Rows">what the rows are, for the message (e.g. "service options")</param>
		/// <param name="p_Sql">the query</param>
		/// <param name="p_Args">gives the query's arguments (read from the search boxes once the grid is found)</param>
		protected Result QueryIntoGrid(string p_Grid, string p_Rows, string p_Sql, Func<object[]> p_Args)
		{
			Result l_r = Result.Success;
			Grid l_Grid = FindControl(p_Grid) as Grid;
			if (l_Grid == null)
			{
				l_r += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Unable to find Grid control " + p_Grid + " in PerformSearch().");
				return l_r;
			}
			object[] l_Args = p_Args();
			try
			{
				l_r += l_Grid.AddData(Database.Query(p_Sql, l_Args));
			}
			catch (Exception e)
			{
				l_r += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load the " + p_Rows + " in PerformSearch(): " + e.Message, e);
			}
			return l_r;
		}
		#endregion
	}
	#endregion

	#region Penalty code
	/// <summary>
	/// Looks up a penalty code (ManagePenaltyCodePopup.ascx in the search window). Lists the stored
	/// penalty codes, the "no penalty" placeholder left out, whose code contains the text of the
	/// code box; the box starts with the caller's code. Select returns the grid's state, whose
	/// selected row has the cells "PenaltyCode.PenaltyCodeKey", "PenaltyCode.Code" and
	/// "PenaltyCode.Description".
	/// </summary>
	public class ManagePenaltyCodePopupApplet : BillingSearchPopupApplet
	{
		#region Constants
		private const string m_PAGEURL = "/ManagePenaltyCodePopup.ascx";
		private const string m_FAMILY = "Billing";
		private const string m_TITLE = "Penalty Codes";
		/// <summary>State key of the caller's code.</summary>
		private const string m_STATECode = "PenaltyCode";
		private const string m_CODEEditBox = "SearchEdit_ebCode";
		#endregion

		#region Properties
		/// <summary>The search control, beside the module's pages.</summary>
		protected override string PageUrl
		{
			get { return PagePath + m_PAGEURL; }
		}

		/// <summary>The caller's code, put in the code box.</summary>
		protected override string[,] CallerTexts
		{
			get { return new[,] { { m_STATECode, m_CODEEditBox } }; }
		}
		#endregion

		#region Methods
		/// <summary>Opens the search window and lists the codes that contain the caller's code.</summary>
		/// <param name="p_Code">the code in the caller's penalty code box ("" for every code)</param>
		public Result InitView(object p_Code)
		{
			Result l_r = Result.Success;
			l_r += OpenSearchWindow(m_TITLE, p_Code);
			return l_r;
		}

		/// <summary>Lists the penalty codes but the placeholder, by code, that contain the code box's text.</summary>
		protected override Result PerformSearch(DBOperativeCollection p_Conditions, bool p_Substitute)
		{
			Result l_r = Result.Success;
			DBOperativeCollection l_Conditions = new DBOperativeCollection();
			l_Conditions.Add(new IDOperativeByCommonID(m_FAMILY, "PenaltyCode.PenaltyCodeKey", ComparisonOperator.Greater, BillingData.m_NOTSetKey));
			string l_Code = GetControlValueContaining(m_CODEEditBox).CastToString().Trim();
			if (l_Code.Length > 0)
			{
				l_Conditions.Add(new IDOperativeByCommonID(m_FAMILY, "PenaltyCode.Code", ComparisonOperator.Contains, l_Code));
			}
			l_r += base.PerformSearch(l_Conditions, false);
			return l_r;
		}
		#endregion
	}
	#endregion

	#region Rebate group
	/// <summary>
	/// Looks up a rebate group (RebateGroupPopup.ascx in the search window). Lists the latest
	/// version of each rebate group (<see cref="RebateGroupCollection.GetLatestRebateGroups"/>), or,
	/// with a code in the code box, of the group that has a version of that code; the box starts
	/// with the caller's group. Select returns the grid's state, whose selected row has the cells
	/// "gcRebateGroupKey", "gcRebateGroupCode", "gcDescription" and "gcEffectiveDate".
	/// </summary>
	public class RebateGroupPopupApplet : BillingSearchPopupApplet
	{
		#region ResultCodesApplet
		/// <summary>Result codes raised by this applet.</summary>
		public new struct ResultCodesApplet
		{
			public const long NULLComponent = 1;
			public const long NOTFOUNDControl = 2;
		}
		#endregion

		#region Constants
		private const string m_PAGEURL = "/RebateGroupPopup.ascx";
		private const string m_TITLE = "Rebate Groups";
		private const string m_REBATEGROUPCOLLECTIONMoniker = "Welririx.Billing.RebateGroupCollection";
		/// <summary>State key of the caller's rebate group.</summary>
		private const string m_STATERebateGroup = "RebateGroup";
		private const string m_CODEEditBox = "SearchEdit_ebRebateGroup";
		private const string m_REBATEGROUPGrid = "grdRebateGroup";
		#endregion

		#region Properties
		/// <summary>The search control, beside the module's pages.</summary>
		protected override string PageUrl
		{
			get { return PagePath + m_PAGEURL; }
		}

		/// <summary>The caller's rebate group, put in the code box.</summary>
		protected override string[,] CallerTexts
		{
			get { return new[,] { { m_STATERebateGroup, m_CODEEditBox } }; }
		}
		#endregion

		#region Methods
		/// <summary>Opens the search window on the caller's rebate group.</summary>
		/// <param name="p_RebateGroup">the setup's rebate group code ("" or null for every group)</param>
		public Result InitView(string p_RebateGroup)
		{
			Result l_r = Result.Success;
			l_r += OpenSearchWindow(m_TITLE, p_RebateGroup);
			return l_r;
		}

		/// <summary>Fills the grid with the latest version of the groups the code box names (all when empty).</summary>
		protected override Result PerformSearch(DBOperativeCollection p_Conditions, bool p_Substitute)
		{
			Result l_r = Result.Success;
			Grid l_Grid = FindControl(m_REBATEGROUPGrid) as Grid;
			IRebateGroupCollection l_RebateGroups = NewComponent(m_REBATEGROUPCOLLECTIONMoniker, CurrentUser) as IRebateGroupCollection;
			if (l_Grid == null)
			{
				l_r += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Unable to find Grid control " + m_REBATEGROUPGrid + " in PerformSearch().");
				return l_r;
			}
			if (l_RebateGroups == null)
			{
				l_r += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null component RebateGroupCollection in PerformSearch().");
				return l_r;
			}
			DataTable l_Rows = new DataTable();
			l_r += l_RebateGroups.GetLatestRebateGroups(GetControlValueContaining(m_CODEEditBox).CastToString().Trim(), NullDefault.StringDefault, ref l_Rows);
			if (l_r.IsSuccess)
			{
				l_r += l_Grid.AddData(l_Rows);
			}
			return l_r;
		}
		#endregion
	}
	#endregion

	#region Approval scheme
	/// <summary>
	/// Looks up an approval scheme of advanced approval (ApprovalSchemePopup.ascx in the search
	/// window). Lists the stored schemes with their group, placeholders left out, whose group name
	/// and scheme name contain the texts of the two boxes; the boxes start with the caller's names.
	/// Select returns the grid's state, whose selected row has the cells
	/// "ApprovalScheme.ApprovalSchemeKey", "ApprovalScheme.SchemeName",
	/// "ApprovalScheme.ApprovalGroup.ApprovalGroupKey" and "ApprovalScheme.ApprovalGroup.ApprovalGroupName".
	/// </summary>
	public class ApprovalSchemePopupApplet : BillingSearchPopupApplet
	{
		#region Constants
		private const string m_PAGEURL = "/ApprovalSchemePopup.ascx";
		/// <summary>State keys of the caller's group and scheme names.</summary>
		private const string m_STATEGroup = "ApprovalGroup";
		private const string m_STATEScheme = "ApprovalScheme";
		private const string m_GROUPEditBox = "SearchEdit_ebApprovalGroup";
		private const string m_SCHEMEEditBox = "SearchEdit_ebApprovalScheme";
		private const string m_SCHEMEGrid = "grdApprovalScheme";
		/// <summary>
		/// The schemes with their group, named as the grid's columns; @p0 is the placeholder key,
		/// @p1/@p2 the group name and its LIKE pattern, @p3/@p4 the scheme name and its pattern.
		/// </summary>
		private const string m_SCHEMESql =
			"SELECT S.APPROVALSCHEMEKEY AS \"ApprovalScheme.ApprovalSchemeKey\", S.SCHEMENAME AS \"ApprovalScheme.SchemeName\", " +
			"G.APPROVALGROUPKEY AS \"ApprovalScheme.ApprovalGroup.ApprovalGroupKey\", G.APPROVALGROUPNAME AS \"ApprovalScheme.ApprovalGroup.ApprovalGroupName\" " +
			"FROM APPROVALSCHEME S JOIN APPROVALGROUP G ON G.APPROVALGROUPKEY = S.APPROVALGROUPKEY " +
			"WHERE S.APPROVALSCHEMEKEY > @p0 AND G.APPROVALGROUPKEY > @p0 " +
			"AND (@p1 = '' OR G.APPROVALGROUPNAME LIKE @p2 ESCAPE '\\') AND (@p3 = '' OR S.SCHEMENAME LIKE @p4 ESCAPE '\\') " +
			"ORDER BY G.APPROVALGROUPNAME, S.SCHEMENAME";
		#endregion

		#region Properties
		/// <summary>The search control, beside the module's pages.</summary>
		protected override string PageUrl
		{
			get { return PagePath + m_PAGEURL; }
		}

		/// <summary>The caller's group and scheme names, put in their boxes.</summary>
		protected override string[,] CallerTexts
		{
			get { return new[,] { { m_STATEGroup, m_GROUPEditBox }, { m_STATEScheme, m_SCHEMEEditBox } }; }
		}
		#endregion

		#region Methods
		/// <summary>Opens the search window on the caller's group and scheme names.</summary>
		/// <param name="p_ApprovalGroup">text of the caller's approval group box</param>
		/// <param name="p_ApprovalScheme">text of the caller's approval scheme box</param>
		/// <param name="p_Title">title of the window</param>
		public Result InitView(string p_ApprovalGroup, string p_ApprovalScheme, string p_Title)
		{
			Result l_r = Result.Success;
			l_r += OpenSearchWindow(p_Title, p_ApprovalGroup, p_ApprovalScheme);
			return l_r;
		}

		/// <summary>Fills the grid with the schemes whose group and scheme names contain the boxes' texts.</summary>
		protected override Result PerformSearch(DBOperativeCollection p_Conditions, bool p_Substitute)
		{
			Result l_r = Result.Success;
			l_r += QueryIntoGrid(m_SCHEMEGrid, "approval schemes", m_SCHEMESql, () =>
			{
				string l_Group = GetControlValueContaining(m_GROUPEditBox).CastToString().Trim();
				string l_Scheme = GetControlValueContaining(m_SCHEMEEditBox).CastToString().Trim();
				return new object[] { BillingData.m_NOTSetKey, l_Group, BillingData.ContainsPattern(l_Group), l_Scheme, BillingData.ContainsPattern(l_Scheme) };
			});
			return l_r;
		}
		#endregion
	}
	#endregion

	#region Service option
	/// <summary>
	/// Looks up a service option (ManageServiceDefinition.ascx in the search window): lists the
	/// stored service options, a service in a district for a class of customer, whose service
	/// contains the text of the service box. Select returns the picked option's key
	/// (ServiceOptionsKey, an int) as the only value; Cancel returns nothing.
	/// </summary>
	public class ManageServiceDefinitionApplet : BillingSearchPopupApplet
	{
		#region Constants
		private const string m_PAGEURL = "/ManageServiceDefinition.ascx";
		private const string m_SERVICEEditBox = "SearchEdit_ebService";
		private const string m_SERVICEOPTIONGrid = "grdServiceOption";
		private const string m_KEYColumn = "gcServiceOptionsKey";
		/// <summary>
		/// The service options with their service, district and class, named as the grid's
		/// columns; @p0 is the service name and @p1 its LIKE pattern.
		/// </summary>
		private const string m_SERVICEOPTIONSql =
			"SELECT O.SERVICEOPTIONSKEY AS \"ServiceOption.ServiceOptionsKey\", IFNULL(D.SERVICE, '') AS \"ServiceOption.ServiceDefinition.Service\", " +
			"IFNULL(DI.CODE, '') AS \"ServiceOption.ServiceDistrict.Code\", IFNULL(C.CODE, '') AS \"ServiceOption.Class.Code\" " +
			"FROM SERVICEOPTION O LEFT JOIN SERVICEDEFINITION D ON D.SERVICEDEFINITIONKEY = O.SERVICEDEFINITIONKEY " +
			"LEFT JOIN SERVICEDISTRICT DI ON DI.SERVICEDISTRICTKEY = O.SERVICEDISTRICTKEY " +
			"LEFT JOIN SERVICECLASS C ON C.SERVICECLASSKEY = O.SERVICECLASSKEY " +
			"WHERE @p0 = '' OR D.SERVICE LIKE @p1 ESCAPE '\\' " +
			"ORDER BY 2, 3, 4";
		#endregion

		#region Properties
		/// <summary>The search control, beside the module's pages.</summary>
		protected override string PageUrl
		{
			get { return PagePath + m_PAGEURL; }
		}
		#endregion

		#region Methods
		/// <summary>Opens the search window and lists every service option.</summary>
		/// <param name="p_Title">title of the window (the caller passes "Service")</param>
		public Result InitView(string p_Title)
		{
			Result l_r = Result.Success;
			l_r += OpenSearchWindow(p_Title);
			return l_r;
		}

		/// <summary>Fills the grid with the service options whose service contains the service box's text.</summary>
		protected override Result PerformSearch(DBOperativeCollection p_Conditions, bool p_Substitute)
		{
			Result l_r = Result.Success;
			l_r += QueryIntoGrid(m_SERVICEOPTIONGrid, "service options", m_SERVICEOPTIONSql, () =>
			{
				string l_Service = GetControlValueContaining(m_SERVICEEditBox).CastToString().Trim();
				return new object[] { l_Service, BillingData.ContainsPattern(l_Service) };
			});
			return l_r;
		}

		/// <summary>Closes the window with the selected option's key; with no row selected it stays open.</summary>
		public Result OnSelectServiceOption()
		{
			Result l_r = Result.Success;
			GridState l_State = GetControlValueContaining(m_SERVICEOPTIONGrid) as GridState;
			if (l_State == null)
			{
				l_r += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Unable to find Grid control " + m_SERVICEOPTIONGrid + " in OnSelectServiceOption().");
			}
			else if (l_State.SelectedRows.Count > 0)
			{
				l_r += CloseModalView(l_State.SelectedRows[0].Cells[m_KEYColumn].Value.CastToInt());
			}
			return l_r;
		}
		#endregion
	}
	#endregion
}
