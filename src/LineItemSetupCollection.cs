using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	/// <summary>
	/// A list of line item setups loaded by one of its Load methods, enumerated as ILineItemSetup.
	/// Each load replaces the list; a load that finds nothing returns NoDataFound.
	/// </summary>
	public class LineItemSetupCollection : BillingCollection<ILineItemSetup>, ILineItemSetupCollection
	{
		#region Constants
		/// <summary>Order of every list: by code, then by effective date (undated last).</summary>
		private const string m_ORDERBy = " ORDER BY L.CODE COLLATE NOCASE, L.EFFECTIVEDATE IS NULL, L.EFFECTIVEDATE, L.LINEITEMSETUPKEY";
		#endregion

		#region Fields
		private int m_DefaultAdjustmentSetupKey;
		private bool m_IsDefaultAdjustmentSetupSet;
		#endregion

		#region Properties
		/// <summary>
		/// Filter of <see cref="Load"/>: the key of a default adjustment. Once set, Load lists the
		/// setups that use that adjustment as their default adjustment (none for key 0 or 1).
		/// </summary>
		public int DefaultAdjustmentSetup
		{
			get { return m_DefaultAdjustmentSetupKey; }
			set
			{
				m_DefaultAdjustmentSetupKey = value;
				m_IsDefaultAdjustmentSetupSet = true;
			}
		}
		#endregion

		#region Loads
		/// <summary>
		/// Loads the setups whose default adjustment is <see cref="DefaultAdjustmentSetup"/> (other
		/// than that setup itself), or every setup when that filter was never set.
		/// </summary>
		public Result Load()
		{
			Result l_r = Result.Success;
			if (m_IsDefaultAdjustmentSetupSet)
			{
				l_r += Fill("LineItemSetupCollection.Load",
					" WHERE L.DEFAULTADJUSTMENTSETUPKEY = @p0 AND L.DEFAULTADJUSTMENTSETUPKEY > @p1 AND L.LINEITEMSETUPKEY <> @p0",
					m_DefaultAdjustmentSetupKey, BillingData.m_NOTSetKey);
			}
			else
			{
				l_r += Fill("LineItemSetupCollection.Load", NullDefault.StringDefault);
			}
			return l_r;
		}

		/// <summary>
		/// Loads the setups of one family and type for the tree. A non-empty code keeps those whose
		/// code contains it (any case). The show option chooses the periods:
		/// <list type="bullet">
		/// <item>Both (0): the current ones only (not expired, effective date on or before today);</item>
		/// <item>Expired (1): the expired ones only (expiry date before today);</item>
		/// <item>Applicable (2): the future ones only (not expired, effective date after today or not set).</item>
		/// </list>
		/// </summary>
		/// <param name="p_Family">Billing family.</param>
		/// <param name="p_Type">Type of setup.</param>
		/// <param name="p_CodeKeyword">Code keyword, or "" for all.</param>
		/// <param name="p_ShowOption">A ShowOption value.</param>
		public Result LoadLineItemSetup(BillingFamily p_Family, LineItemSetupTypeIndicator p_Type, string p_CodeKeyword, int p_ShowOption)
		{
			Result l_r = Result.Success;
			string l_Period;
			switch ((ShowOption)p_ShowOption)
			{
				case ShowOption.Both:
					l_Period = " AND (L.EXPIREDATE IS NULL OR L.EXPIREDATE >= @p3) AND L.EFFECTIVEDATE <= @p3";
					break;
				case ShowOption.Expired:
					l_Period = " AND L.EXPIREDATE IS NOT NULL AND L.EXPIREDATE < @p3";
					break;
				case ShowOption.Applicable:
					l_Period = " AND (L.EXPIREDATE IS NULL OR L.EXPIREDATE >= @p3) AND (L.EFFECTIVEDATE IS NULL OR L.EFFECTIVEDATE > @p3)";
					break;
				default:
					l_Period = null;
					break;
			}
			if (l_Period != null)
			{
				string l_Code = p_CodeKeyword ?? NullDefault.StringDefault;
				l_r += Fill("LineItemSetupCollection.LoadLineItemSetup",
					" WHERE L.BILLINGFAMILY = @p0 AND L.TYPEINDICATOR = @p1 AND (@p2 = '' OR L.CODE LIKE @p4 ESCAPE '\\')" + l_Period,
					(int)p_Family, (int)p_Type, l_Code, DateTime.Today, BillingData.ContainsPattern(l_Code));
			}
			else
			{
				m_Items.Clear();
				l_r += new Result(this, BillingData.m_INVALIDArgument, ResultSeverity.Error, "Unknown show option " + p_ShowOption + ".");
			}
			return l_r;
		}

		/// <summary>
		/// Loads the setups of a type and family whose code is the given code (any case), in every
		/// period; the applet picks the one in force as the default adjustment.
		/// </summary>
		/// <param name="p_Type">Type of the adjustment (Adjustment or DecisionFactorAdjustment).</param>
		/// <param name="p_Code">Code of the default adjustment.</param>
		/// <param name="p_Family">Billing family of the setup it is for.</param>
		public Result LoadLineItemSetupForDefaultAdjustment(LineItemSetupTypeIndicator p_Type, string p_Code, BillingFamily p_Family)
		{
			Result l_r = Result.Success;
			l_r += Fill("LineItemSetupCollection.LoadLineItemSetupForDefaultAdjustment",
				" WHERE L.TYPEINDICATOR = @p0 AND L.CODE = @p1 COLLATE NOCASE AND L.BILLINGFAMILY = @p2",
				(int)p_Type, p_Code ?? NullDefault.StringDefault, (int)p_Family);
			return l_r;
		}

		/// <summary>
		/// The designations an adjustment may have, in a new table with columns "id" (the text shown)
		/// and "value" (the stored designation; the first row is the empty "none"). Fails with
		/// APP_NOT_FOUND when the list cannot be read and INVALID_ARGUMENT when it is empty.
		/// </summary>
		public Result GetDesignationList(ref DataTable p_Designations)
		{
			Result l_r = Result.Success;
			try
			{
				DataTable l_Table = Database.Query("SELECT ID AS id, VALUE AS value FROM DESIGNATION ORDER BY SORTORDER, ID");
				if (l_Table.Rows.Count > 0)
				{
					p_Designations = l_Table;
				}
				else
				{
					l_r += new Result(this, BillingData.m_INVALIDArgument, ResultSeverity.Error, "The designation list is empty.");
				}
			}
			catch (Exception e)
			{
				l_r += new Result(this, (long)ResultCodesCommon.APP_NOT_FOUND, ResultSeverity.Error, "The designation list cannot be read: " + e.Message, e);
			}
			return l_r;
		}
		#endregion

		#region Helpers
		/// <summary>Replaces the list with the setups the WHERE clause selects.</summary>
		private Result Fill(string p_Operation, string p_Filter, params object[] p_Args)
		{
			return LoadItems(p_Operation, l_Row => new LineItemSetup().Fill(l_Row), LineItemSetup.m_SELECTLineItemSetup + p_Filter + m_ORDERBy, p_Args);
		}
		#endregion
	}
}
