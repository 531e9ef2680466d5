using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources.RateTable;

namespace Welririx.Billing
{
	/// <summary>
	/// One line item setup: a row of LINEITEMSETUP with the references it holds (approval group and
	/// scheme, formulas, default adjustment, settlement setup, penalty code, rate code, service
	/// option). Setups with the same code in the same billing family are versions of one charge,
	/// told apart by their periods: a setup is expired when its expiry date lies before today,
	/// future when its effective date lies after today or is not set, and current otherwise.
	/// </summary>
	public class LineItemSetup : ILineItemSetup
	{
		#region Constants
		/// <summary>The validation mode of a new setup; any other mode is a change of a stored one.</summary>
		private const string m_CREATEMode = "Create";

		/// <summary>
		/// The columns of a setup with the texts of its references, read as one row. The caller adds
		/// the WHERE and ORDER BY.
		/// </summary>
		internal const string m_SELECTLineItemSetup =
			"SELECT L.*, IFNULL(D.CODE, '') AS DEFAULTADJUSTMENTCODE, IFNULL(S.CODE, '') AS SETTLEMENTCODE, " +
			"IFNULL(P.CODE, '') AS PENALTYCODE, IFNULL(R.RATECODE, '') AS RATECODETEXT, " +
			"IFNULL(G.APPROVALGROUPNAME, '') AS APPROVALGROUPNAME, IFNULL(SC.SCHEMENAME, '') AS SCHEMENAME, " +
			"IFNULL(SC.APPROVALGROUPKEY, 0) AS SCHEMEGROUPKEY, IFNULL(SG.APPROVALGROUPNAME, '') AS SCHEMEGROUPNAME, " +
			"IFNULL(O.SERVICEDEFINITIONKEY, 0) AS SERVICEDEFINITIONKEY, IFNULL(SD.SERVICE, '') AS SERVICE, " +
			"IFNULL(DI.CODE, '') AS SERVICEDISTRICTCODE, IFNULL(CL.CODE, '') AS SERVICECLASSCODE " +
			"FROM LINEITEMSETUP L " +
			"LEFT JOIN LINEITEMSETUP D ON D.LINEITEMSETUPKEY = L.DEFAULTADJUSTMENTSETUPKEY " +
			"LEFT JOIN LINEITEMSETUP S ON S.LINEITEMSETUPKEY = L.SETTLEMENTLINEITEMSETUPKEY " +
			"LEFT JOIN PENALTYCODE P ON P.PENALTYCODEKEY = L.PENALTYCODEKEY " +
			"LEFT JOIN RATECODE R ON R.RATECODEKEY = L.RATECODEKEY " +
			"LEFT JOIN APPROVALGROUP G ON G.APPROVALGROUPKEY = L.APPROVALGROUPKEY " +
			"LEFT JOIN APPROVALSCHEME SC ON SC.APPROVALSCHEMEKEY = L.APPROVALSCHEMEKEY " +
			"LEFT JOIN APPROVALGROUP SG ON SG.APPROVALGROUPKEY = SC.APPROVALGROUPKEY " +
			"LEFT JOIN SERVICEOPTION O ON O.SERVICEOPTIONSKEY = L.SERVICEOPTIONSKEY " +
			"LEFT JOIN SERVICEDEFINITION SD ON SD.SERVICEDEFINITIONKEY = O.SERVICEDEFINITIONKEY " +
			"LEFT JOIN SERVICEDISTRICT DI ON DI.SERVICEDISTRICTKEY = O.SERVICEDISTRICTKEY " +
			"LEFT JOIN SERVICECLASS CL ON CL.SERVICECLASSKEY = O.SERVICECLASSKEY";

		/// <summary>The other versions of a code that are not expired: family, code, own key, today.</summary>
		private const string m_SELECTOtherVersions =
			"SELECT LINEITEMSETUPKEY, EFFECTIVEDATE, EXPIREDATE FROM LINEITEMSETUP " +
			"WHERE BILLINGFAMILY = @p0 AND CODE = @p1 COLLATE NOCASE AND LINEITEMSETUPKEY <> @p2 " +
			"AND (EXPIREDATE IS NULL OR EXPIREDATE >= @p3)";

		/// <summary>The columns a save writes, in the order of <see cref="SavedValues"/>.</summary>
		private static readonly string[] m_SAVEDColumns = new string[]
		{
			"CODE", "DESCRIPTION", "PRINTTEXT", "BILLINGFAMILY", "TYPEINDICATOR", "ONEOFFTYPEINDICATOR",
			"SERVICEBASEDTYPEINDICATOR", "RATECHANGEALGORITHM", "EFFECTIVEDATE", "EXPIREDATE", "APPROVALGROUPKEY",
			"APPROVALSCHEMEKEY", "CONDITIONFORMULAKEY", "VALUEFORMULAKEY", "DEFAULTADJUSTMENTSETUPKEY",
			"SETTLEMENTLINEITEMSETUPKEY", "PENALTYCODEKEY", "RATECODEKEY", "SERVICEOPTIONSKEY", "ISDELINQUENCYEXEMPT",
			"ISDEPOSITAPPLICABLE", "ISFORTRANSFERBALANCE", "ISINITIALDEPOSITCHARGE", "ISQUANTITYBASED", "ISVALUEBASED",
			"INCLUDEINBUDGETEDAMOUNT", "ISBUDGETBILLINGVARIANT", "DEFAULTQUANTITY", "ROUNDTO", "NUMBEROFPROMPTPAIDBILLS",
			"PROMPTPAIDPERIOD", "DESIGNATION", "REBATEGROUP"
		};
		#endregion

		#region Fields
		private int m_LineItemSetupKey;
		private string m_Code;
		private string m_Description;
		private string m_PrintText;
		private BillingFamily m_BillingFamily;
		private LineItemSetupTypeIndicator m_TypeIndicator;
		private LineItemSetupOneOffOption m_OneOffTypeIndicator;
		private LineItemSetupSrvBasedOption m_ServiceBasedTypeIndicator;
		private RateChangeAlgorithm m_RateChangeAlgorithm;
		private DateTime m_EffectiveDate;
		private DateTime m_ExpireDate;
		private bool m_IsDelinquencyExempt;
		private bool m_IsDepositApplicable;
		private bool m_IsForTransferBalance;
		private bool m_IsInitialDepositCharge;
		private bool m_IsQuantityBased;
		private bool m_IsValueBased;
		private bool m_IncludeInBudgetedAmount;
		private bool m_IsBudgetBillingVariant;
		private int m_DefaultQuantity;
		private int m_RoundTo;
		private int m_NumberOfPromptPaidBills;
		private int m_PromptPaidPeriod;
		private string m_Designation;
		private string m_RebateGroup;

		// The formulas are made on first use (they are platform components); until then only their
		// stored keys are kept.
		private int m_ConditionFormulaKey;
		private int m_ValueFormulaKey;
		private IEventHandler m_ConditionFormula;
		private IEventHandler m_ValueFormula;

		// References, made on first use.
		private ApprovalGroup m_ApprovalGroup;
		private ApprovalScheme m_ApprovalScheme;
		private LineItemSetup m_DefaultAdjustmentSetup;
		private LineItemSetup m_SettlementLineItemSetup;
		private PenaltyCode m_PenaltyCode;
		private RateCodeValue m_RateCode;
		private ServiceOption m_ServiceOption;
		private BillTypeLineItemSetupCollection m_BillTypeLineItemSetups;
		#endregion

		#region Constructor
		/// <summary>An empty setup (key 0, nothing set).</summary>
		public LineItemSetup()
		{
			Clear();
		}
		#endregion

		#region Properties
		/// <summary>Key of the setup; 0 (or 1) for one not stored yet.</summary>
		public int LineItemSetupKey
		{
			get { return m_LineItemSetupKey; }
			set { m_LineItemSetupKey = value; }
		}

		/// <summary>The line item code.</summary>
		public string Code
		{
			get { return m_Code; }
			set { m_Code = value ?? NullDefault.StringDefault; }
		}

		/// <summary>Description of the setup (searched by the line item lookup).</summary>
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value ?? NullDefault.StringDefault; }
		}

		/// <summary>The text printed on the bill.</summary>
		public string PrintText
		{
			get { return m_PrintText; }
			set { m_PrintText = value ?? NullDefault.StringDefault; }
		}

		/// <summary>Billing family the setup belongs to.</summary>
		public BillingFamily BillingFamily
		{
			get { return m_BillingFamily; }
			set { m_BillingFamily = value; }
		}

		/// <summary>Type of the setup (service based, one-off charge, adjustment ...).</summary>
		public LineItemSetupTypeIndicator TypeIndicator
		{
			get { return m_TypeIndicator; }
			set { m_TypeIndicator = value; }
		}

		/// <summary>Kind of a one-off charge.</summary>
		public LineItemSetupOneOffOption OneOffTypeIndicator
		{
			get { return m_OneOffTypeIndicator; }
			set { m_OneOffTypeIndicator = value; }
		}

		/// <summary>Calculation of a service based charge.</summary>
		public LineItemSetupSrvBasedOption ServiceBasedTypeIndicator
		{
			get { return m_ServiceBasedTypeIndicator; }
			set { m_ServiceBasedTypeIndicator = value; }
		}

		/// <summary>Whether a service based charge is reading based rather than a fixed charge.</summary>
		public bool IsReadingBased
		{
			get { return m_ServiceBasedTypeIndicator == LineItemSetupSrvBasedOption.ServiceBased; }
			set { m_ServiceBasedTypeIndicator = value ? LineItemSetupSrvBasedOption.ServiceBased : LineItemSetupSrvBasedOption.FixedCharge; }
		}

		/// <summary>How a rate change within a bill period is charged.</summary>
		public RateChangeAlgorithm RateChangeAlgorithm
		{
			get { return m_RateChangeAlgorithm; }
			set { m_RateChangeAlgorithm = value; }
		}

		/// <summary>First day the setup is in force; DateTimeDefault when not set.</summary>
		public DateTime EffectiveDate
		{
			get { return m_EffectiveDate; }
			set { m_EffectiveDate = value; }
		}

		/// <summary>Last day the setup is in force; DateTimeDefault when open-ended.</summary>
		public DateTime ExpireDate
		{
			get { return m_ExpireDate; }
			set { m_ExpireDate = value; }
		}

		/// <summary>The approval group of advanced approval; key 1 when not set.</summary>
		public IApprovalGroup ApprovalGroup
		{
			get
			{
				if (m_ApprovalGroup == null)
				{
					m_ApprovalGroup = new ApprovalGroup();
				}
				return m_ApprovalGroup;
			}
		}

		/// <summary>The approval scheme of advanced approval; key 1 when not set.</summary>
		public IApprovalScheme ApprovalScheme
		{
			get
			{
				if (m_ApprovalScheme == null)
				{
					m_ApprovalScheme = new ApprovalScheme();
				}
				return m_ApprovalScheme;
			}
		}

		/// <summary>
		/// The bill types that use this setup. The collection is loaded on its first enumeration
		/// (or by its Load) for the current key.
		/// </summary>
		public IBillTypeLineItemSetupCollection BillTypeLineItemSetups
		{
			get
			{
				if (m_BillTypeLineItemSetups == null || m_BillTypeLineItemSetups.LineItemSetup != m_LineItemSetupKey)
				{
					m_BillTypeLineItemSetups = new BillTypeLineItemSetupCollection();
					m_BillTypeLineItemSetups.LineItemSetup = m_LineItemSetupKey;
				}
				return m_BillTypeLineItemSetups;
			}
		}

		/// <summary>The condition (trigger) formula; HandlerKey 0 when none.</summary>
		public IEventHandler ConditionFormula
		{
			get
			{
				if (m_ConditionFormula == null)
				{
					m_ConditionFormula = Formula.New(m_ConditionFormulaKey);
				}
				return m_ConditionFormula;
			}
		}

		/// <summary>The value formula; HandlerKey 0 when none.</summary>
		public IEventHandler ValueFormula
		{
			get
			{
				if (m_ValueFormula == null)
				{
					m_ValueFormula = Formula.New(m_ValueFormulaKey);
				}
				return m_ValueFormula;
			}
		}

		/// <summary>The adjustment setup used by default with this one; key 1 when none.</summary>
		public ILineItemSetup DefaultAdjustmentSetup
		{
			get
			{
				if (m_DefaultAdjustmentSetup == null)
				{
					m_DefaultAdjustmentSetup = NewReference(BillingData.m_NOTSetKey, NullDefault.StringDefault);
				}
				return m_DefaultAdjustmentSetup;
			}
		}

		/// <summary>The setup that settles a budget billing variance; key 1 when none.</summary>
		public ILineItemSetup SettlementLineItemSetup
		{
			get
			{
				if (m_SettlementLineItemSetup == null)
				{
					m_SettlementLineItemSetup = NewReference(BillingData.m_NOTSetKey, NullDefault.StringDefault);
				}
				return m_SettlementLineItemSetup;
			}
		}

		/// <summary>The penalty code; key 1 and code "" when none.</summary>
		public IPenaltyCode PenaltyCode
		{
			get
			{
				if (m_PenaltyCode == null)
				{
					m_PenaltyCode = new PenaltyCode();
				}
				return m_PenaltyCode;
			}
		}

		/// <summary>The rate code; key 0 when none.</summary>
		public IRateCode RateCode
		{
			get
			{
				if (m_RateCode == null)
				{
					m_RateCode = new RateCodeValue();
				}
				return m_RateCode;
			}
		}

		/// <summary>The service option of a service based setup; key 0 when none.</summary>
		public IServiceOption ServiceOption
		{
			get
			{
				if (m_ServiceOption == null)
				{
					m_ServiceOption = new ServiceOption();
				}
				return m_ServiceOption;
			}
		}

		/// <summary>True when the charge is left out of delinquency processing.</summary>
		public bool IsDelinquencyExempt
		{
			get { return m_IsDelinquencyExempt; }
			set { m_IsDelinquencyExempt = value; }
		}

		/// <summary>True when a deposit (or prompt-paid refund) applies.</summary>
		public bool IsDepositApplicable
		{
			get { return m_IsDepositApplicable; }
			set { m_IsDepositApplicable = value; }
		}

		/// <summary>True when the adjustment is used for transferring balances.</summary>
		public bool IsForTransferBalance
		{
			get { return m_IsForTransferBalance; }
			set { m_IsForTransferBalance = value; }
		}

		/// <summary>True when the deposit is charged initially, per service.</summary>
		public bool IsInitialDepositCharge
		{
			get { return m_IsInitialDepositCharge; }
			set { m_IsInitialDepositCharge = value; }
		}

		/// <summary>True when the charge is entered as a quantity.</summary>
		public bool IsQuantityBased
		{
			get { return m_IsQuantityBased; }
			set { m_IsQuantityBased = value; }
		}

		/// <summary>True when the charge is entered as a value.</summary>
		public bool IsValueBased
		{
			get { return m_IsValueBased; }
			set { m_IsValueBased = value; }
		}

		/// <summary>True when the charge counts in the budgeted amount of budget billing.</summary>
		public bool IncludeInBudgetedAmount
		{
			get { return m_IncludeInBudgetedAmount; }
			set { m_IncludeInBudgetedAmount = value; }
		}

		/// <summary>True when budget billing allows a variance, settled by the settlement setup.</summary>
		public bool IsBudgetBillingVariant
		{
			get { return m_IsBudgetBillingVariant; }
			set { m_IsBudgetBillingVariant = value; }
		}

		/// <summary>Quantity charged when none is given.</summary>
		public int DefaultQuantity
		{
			get { return m_DefaultQuantity; }
			set { m_DefaultQuantity = value; }
		}

		/// <summary>Rounding of the charged amount.</summary>
		public int RoundTo
		{
			get { return m_RoundTo; }
			set { m_RoundTo = value; }
		}

		/// <summary>Number of bills that must be paid on time (deposit applicable).</summary>
		public int NumberOfPromptPaidBills
		{
			get { return m_NumberOfPromptPaidBills; }
			set { m_NumberOfPromptPaidBills = value; }
		}

		/// <summary>Months over which bills must be paid on time (deposit applicable).</summary>
		public int PromptPaidPeriod
		{
			get { return m_PromptPaidPeriod; }
			set { m_PromptPaidPeriod = value; }
		}

		/// <summary>Designation of an adjustment: "DR", "CR" or "".</summary>
		public string Designation
		{
			get { return m_Designation; }
			set { m_Designation = value ?? NullDefault.StringDefault; }
		}

		/// <summary>Code of the rebate group (its latest version once validated).</summary>
		public string RebateGroup
		{
			get { return m_RebateGroup; }
			set { m_RebateGroup = value ?? NullDefault.StringDefault; }
		}
		#endregion

		#region Load, save and delete
		/// <summary>Empties the setup: key 0, no values, fresh references.</summary>
		public Result Clear()
		{
			Result l_r = Result.Success;
			m_LineItemSetupKey = NullDefault.IntDefault;
			m_Code = NullDefault.StringDefault;
			m_Description = NullDefault.StringDefault;
			m_PrintText = NullDefault.StringDefault;
			m_BillingFamily = default(BillingFamily);
			m_TypeIndicator = default(LineItemSetupTypeIndicator);
			m_OneOffTypeIndicator = default(LineItemSetupOneOffOption);
			m_ServiceBasedTypeIndicator = default(LineItemSetupSrvBasedOption);
			m_RateChangeAlgorithm = default(RateChangeAlgorithm);
			m_EffectiveDate = NullDefault.DateTimeDefault;
			m_ExpireDate = NullDefault.DateTimeDefault;
			m_IsDelinquencyExempt = NullDefault.BoolDefault;
			m_IsDepositApplicable = NullDefault.BoolDefault;
			m_IsForTransferBalance = NullDefault.BoolDefault;
			m_IsInitialDepositCharge = NullDefault.BoolDefault;
			m_IsQuantityBased = NullDefault.BoolDefault;
			m_IsValueBased = NullDefault.BoolDefault;
			m_IncludeInBudgetedAmount = NullDefault.BoolDefault;
			m_IsBudgetBillingVariant = NullDefault.BoolDefault;
			m_DefaultQuantity = NullDefault.IntDefault;
			m_RoundTo = NullDefault.IntDefault;
			m_NumberOfPromptPaidBills = NullDefault.IntDefault;
			m_PromptPaidPeriod = NullDefault.IntDefault;
			m_Designation = NullDefault.StringDefault;
			m_RebateGroup = NullDefault.StringDefault;
			m_ConditionFormulaKey = NullDefault.IntDefault;
			m_ValueFormulaKey = NullDefault.IntDefault;
			m_ConditionFormula = null;
			m_ValueFormula = null;
			m_ApprovalGroup = null;
			m_ApprovalScheme = null;
			m_DefaultAdjustmentSetup = null;
			m_SettlementLineItemSetup = null;
			m_PenaltyCode = null;
			m_RateCode = null;
			m_ServiceOption = null;
			m_BillTypeLineItemSetups = null;
			return l_r;
		}

		/// <summary>
		/// Loads the setup with <see cref="LineItemSetupKey"/>. A key with no row gives NoDataFound
		/// and leaves an empty setup that keeps the key.
		/// </summary>
		public Result LoadByKey()
		{
			Result l_r = Result.Success;
			l_r += BillingData.LoadRow(this, "LineItemSetup.LoadByKey", l_Row => Fill(l_Row), () =>
			{
				int l_Key = m_LineItemSetupKey;
				Clear();
				m_LineItemSetupKey = l_Key;
			}, m_SELECTLineItemSetup + " WHERE L.LINEITEMSETUPKEY = @p0", m_LineItemSetupKey);
			return l_r;
		}

		/// <summary>
		/// Stores the setup: an update when a row with its key exists, otherwise an insert that
		/// gives the setup its new key. <paramref name="p_IsCodeAndPeriodUnchanged"/> is true when
		/// the code and the period are unchanged since the setup was opened (the applet's
		/// IsCodeAndPeriodUnchanged); then only the fields are written. Otherwise the other
		/// versions of the code are fitted around the saved period: a version that starts earlier
		/// and runs into it is closed the day before it starts, and the saved setup is closed the
		/// day before a later version starts (the clashes the user confirmed after
		/// ValidateLineItemSetup). <paramref name="p_IsFuture"/> is true when the saved setup starts
		/// in the future (or has no effective date); the fitting works from the stored dates either
		/// way, and an undated setup moves no other version.
		/// </summary>
		public Result SaveLineItemSetupType(bool p_IsCodeAndPeriodUnchanged, bool p_IsFuture)
		{
			Result l_r = Result.Success;
			try
			{
				bool l_Exists = m_LineItemSetupKey > BillingData.m_NOTSetKey &&
					BillingData.FirstInt(Database.Query("SELECT COUNT(*) FROM LINEITEMSETUP WHERE LINEITEMSETUPKEY = @p0", m_LineItemSetupKey)) > 0;
				object[] l_Values = SavedValues();
				if (l_Exists)
				{
					string[] l_Sets = new string[m_SAVEDColumns.Length];
					for (int i = 0; i < m_SAVEDColumns.Length; i++)
					{
						l_Sets[i] = m_SAVEDColumns[i] + " = @p" + i;
					}
					object[] l_Args = new object[l_Values.Length + 1];
					l_Values.CopyTo(l_Args, 0);
					l_Args[l_Values.Length] = m_LineItemSetupKey;
					Database.Execute("UPDATE LINEITEMSETUP SET " + string.Join(", ", l_Sets) +
						" WHERE LINEITEMSETUPKEY = @p" + l_Values.Length, l_Args);
				}
				else
				{
					string[] l_Params = new string[m_SAVEDColumns.Length];
					for (int i = 0; i < m_SAVEDColumns.Length; i++)
					{
						l_Params[i] = "@p" + i;
					}
					m_LineItemSetupKey = (int)Database.Execute("INSERT INTO LINEITEMSETUP (" + string.Join(", ", m_SAVEDColumns) +
						") VALUES (" + string.Join(", ", l_Params) + ")", l_Values);
				}
				if (!p_IsCodeAndPeriodUnchanged)
				{
					l_r += FitOtherVersions();
				}
			}
			catch (Exception e)
			{
				l_r += BillingData.Failed(this, "LineItemSetup.SaveLineItemSetupType", e);
			}
			return l_r;
		}

		/// <summary>
		/// Deletes the setup with its approval links, service definitions and bill type links. The
		/// applet has checked beforehand that nothing else uses it.
		/// </summary>
		public Result DeleteLineItemSetupDetails()
		{
			Result l_r = Result.Success;
			if (m_LineItemSetupKey > BillingData.m_NOTSetKey)
			{
				l_r += BillingData.Run(this, "LineItemSetup.DeleteLineItemSetupDetails", () =>
				{
					Database.Execute("DELETE FROM APPROVALLINK WHERE LINEITEMSETUPKEY = @p0", m_LineItemSetupKey);
					Database.Execute("DELETE FROM LINEITEMSETUPSERVICEDEFINITIONS WHERE LINEITEMSETUPKEY = @p0", m_LineItemSetupKey);
					Database.Execute("DELETE FROM BILLTYPELINEITEMSETUP WHERE LINEITEMSETUPKEY = @p0", m_LineItemSetupKey);
					Database.Execute("DELETE FROM LINEITEMSETUP WHERE LINEITEMSETUPKEY = @p0", m_LineItemSetupKey);
				});
			}
			else
			{
				l_r += Result.NoDataFound;
			}
			return l_r;
		}
		#endregion

		#region Validation
		/// <summary>
		/// Checks the period of this setup (code, family, effective date and key as set; the expiry
		/// date is not used, the setup counts as open-ended) against the other versions of its
		/// code in its family that are not expired. A version clashes when both are dated and the
		/// version does not end before this setup starts, or when both are undated. A single clash
		/// that can be fitted (different effective dates) is returned as a question; several
		/// clashes, or one on the same effective date, as a plain failure:
		/// <list type="bullet">
		/// <item>mode "Create": a current version ⇒ RECORDEXISTFORCURRENTINCURRENT, or when other
		/// setups use it as default adjustment LINKEXISTFORCURRENTINCURRENT for a future setup and
		/// LINKEXISTFORCURRENT (not confirmable) for a current one; a future version ⇒
		/// RECORDEXISTFORFUTURE, or LINKEXISTFORFUTURE when it is used as default adjustment;</item>
		/// <item>any other mode (the display mode of a changed setup): LINEITEMEXISTSFORSINGLERECORDINCURRENT
		/// or …INFUTURE after the class of this setup (LINKEXISTFORCURRENT for a current setup that
		/// clashes with a current version used as default adjustment);</item>
		/// <item>both modes: LINEITEMEXISTSFORPERIODCURRENT or …PERIODINFUTURE (after the class of
		/// this setup) when the clashes cannot be fitted.</item>
		/// </list>
		/// </summary>
		/// <param name="p_Mode">"Create", or the display mode ("CURRENT", "FUTURE", "EXPIRED").</param>
		public Result ValidateLineItemSetup(string p_Mode)
		{
			Result l_r = Result.Success;
			try
			{
				bool l_Create = string.Equals(p_Mode, m_CREATEMode, StringComparison.OrdinalIgnoreCase);
				bool l_Future = BillingData.IsFuture(m_EffectiveDate);
				int l_Clashes = 0;
				bool l_SameStart = false;
				DataRow l_Clash = null;
				foreach (DataRow l_Row in LoadOtherVersions().Rows)
				{
					DateTime l_Effective = BillingData.ToDate(l_Row["EFFECTIVEDATE"]);
					DateTime l_Expire = BillingData.ToDate(l_Row["EXPIREDATE"]);
					if (BillingData.IsUnset(l_Effective) && BillingData.IsUnset(m_EffectiveDate))
					{
						l_SameStart = true;
					}
					else if (BillingData.IsUnset(l_Effective) || BillingData.IsUnset(m_EffectiveDate))
					{
						// An undated version is in force at no time, so it meets no dated one.
						continue;
					}
					else if (!BillingData.IsUnset(l_Expire) && l_Expire.Date < m_EffectiveDate.Date)
					{
						continue;
					}
					else if (l_Effective.Date == m_EffectiveDate.Date)
					{
						l_SameStart = true;
					}
					l_Clashes++;
					l_Clash = l_Row;
				}

				if (l_Clashes > 1 || l_SameStart)
				{
					l_r += Clash(l_Future ? ManageLineItemApplet.ResultsApplet.LINEITEMEXISTSFORPERIODINFUTURE
						: ManageLineItemApplet.ResultsApplet.LINEITEMEXISTSFORPERIODCURRENT,
						"Other setups with code " + m_Code + " are in force in this period.");
				}
				else if (l_Clashes == 1)
				{
					int l_ClashKey = BillingData.ToInt(l_Clash["LINEITEMSETUPKEY"]);
					bool l_ClashCurrent = !BillingData.IsFuture(BillingData.ToDate(l_Clash["EFFECTIVEDATE"]));
					bool l_ClashLinked = IsDefaultAdjustmentOfOthers(l_ClashKey);
					if (l_ClashCurrent && l_ClashLinked && !l_Future)
					{
						l_r += Clash(ManageLineItemApplet.ResultsApplet.LINKEXISTFORCURRENT,
							"The setup " + m_Code + " in force is the default adjustment of other setups.");
					}
					else if (l_Create && l_ClashCurrent)
					{
						l_r += Clash(l_ClashLinked ? ManageLineItemApplet.ResultsApplet.LINKEXISTFORCURRENTINCURRENT
							: ManageLineItemApplet.ResultsApplet.RECORDEXISTFORCURRENTINCURRENT,
							"A setup with code " + m_Code + " is in force.");
					}
					else if (l_Create)
					{
						l_r += Clash(l_ClashLinked ? ManageLineItemApplet.ResultsApplet.LINKEXISTFORFUTURE
							: ManageLineItemApplet.ResultsApplet.RECORDEXISTFORFUTURE,
							"A setup with code " + m_Code + " starts in the future.");
					}
					else
					{
						l_r += Clash(l_Future ? ManageLineItemApplet.ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINFUTURE
							: ManageLineItemApplet.ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINCURRENT,
							"Another setup with code " + m_Code + " is in force in this period.");
					}
				}
			}
			catch (Exception e)
			{
				l_r += BillingData.Failed(this, "LineItemSetup.ValidateLineItemSetup", e);
			}
			return l_r;
		}

		/// <summary>
		/// For the setups of which a family may hold only one per period (a Transfer, a OneOff
		/// applied to all, an adjustment for transfer balance), fails with DUPLICATEDEFAULTRECORD
		/// when another setup of the same kind and family, with another code, is in force in a
		/// period that meets this one's (expired setups do not count; a missing date leaves that
		/// end of the period open). Other setups pass.
		/// </summary>
		public Result ValidateDuplicateLineItemSetup()
		{
			Result l_r = Result.Success;
			// The kind of setup that may be in force only once per period: its own filter, if any.
			string l_KindFilter = null;
			object l_KindValue = null;
			if (m_TypeIndicator == LineItemSetupTypeIndicator.OneOff && m_OneOffTypeIndicator == LineItemSetupOneOffOption.ApplyToAll)
			{
				l_KindFilter = " AND ONEOFFTYPEINDICATOR = @p5";
				l_KindValue = (int)LineItemSetupOneOffOption.ApplyToAll;
			}
			else if ((m_TypeIndicator == LineItemSetupTypeIndicator.Adjustment || m_TypeIndicator == LineItemSetupTypeIndicator.DecisionFactorAdjustment) && m_IsForTransferBalance)
			{
				l_KindFilter = " AND ISFORTRANSFERBALANCE = @p5";
				l_KindValue = 1;
			}
			else if (m_TypeIndicator == LineItemSetupTypeIndicator.Transfer)
			{
				l_KindFilter = NullDefault.StringDefault;
			}
			if (l_KindFilter != null)
			{
				try
				{
					object[] l_Args = l_KindValue == null
						? new object[] { (int)m_BillingFamily, (int)m_TypeIndicator, m_LineItemSetupKey, m_Code, DateTime.Today }
						: new object[] { (int)m_BillingFamily, (int)m_TypeIndicator, m_LineItemSetupKey, m_Code, DateTime.Today, l_KindValue };
					DataTable l_Table = Database.Query(
						"SELECT EFFECTIVEDATE, EXPIREDATE FROM LINEITEMSETUP WHERE BILLINGFAMILY = @p0 AND TYPEINDICATOR = @p1 " +
						"AND LINEITEMSETUPKEY <> @p2 AND NOT (CODE = @p3 COLLATE NOCASE) AND (EXPIREDATE IS NULL OR EXPIREDATE >= @p4)" + l_KindFilter,
						l_Args);
					foreach (DataRow l_Row in l_Table.Rows)
					{
						DateTime l_Effective = BillingData.ToDate(l_Row["EFFECTIVEDATE"]);
						DateTime l_Expire = BillingData.ToDate(l_Row["EXPIREDATE"]);
						bool l_StartsBeforeMyEnd = BillingData.IsUnset(l_Effective) || BillingData.IsUnset(m_ExpireDate) || l_Effective.Date <= m_ExpireDate.Date;
						bool l_EndsAfterMyStart = BillingData.IsUnset(l_Expire) || BillingData.IsUnset(m_EffectiveDate) || l_Expire.Date >= m_EffectiveDate.Date;
						if (l_StartsBeforeMyEnd && l_EndsAfterMyStart)
						{
							l_r += Clash(ManageLineItemApplet.ResultsApplet.DUPLICATEDEFAULTRECORD,
								"Another " + m_TypeIndicator + " setup of this family is in force in this period.");
							break;
						}
					}
				}
				catch (Exception e)
				{
					l_r += BillingData.Failed(this, "LineItemSetup.ValidateDuplicateLineItemSetup", e);
				}
			}
			return l_r;
		}

		/// <summary>
		/// Tells whether the one-off kind of this stored setup may change between surcharge and
		/// discount: <paramref name="p_CanChangeType"/> is true when the setup with
		/// <see cref="LineItemSetupKey"/> exists and no one-off charge has been raised with it.
		/// Nothing is deleted.
		/// </summary>
		public Result DeleteLineItemSetupToValidateLineItemType(ref bool p_CanChangeType)
		{
			Result l_r = Result.Success;
			p_CanChangeType = false;
			try
			{
				bool l_Exists = BillingData.FirstInt(Database.Query("SELECT COUNT(*) FROM LINEITEMSETUP WHERE LINEITEMSETUPKEY = @p0", m_LineItemSetupKey)) > 0;
				int l_Charges = BillingData.FirstInt(Database.Query("SELECT COUNT(*) FROM ONEOFFCHARGE WHERE LINEITEMSETUPKEY = @p0", m_LineItemSetupKey));
				p_CanChangeType = l_Exists && l_Charges == 0;
			}
			catch (Exception e)
			{
				l_r += BillingData.Failed(this, "LineItemSetup.DeleteLineItemSetupToValidateLineItemType", e);
			}
			return l_r;
		}
		#endregion

		#region Helpers
		/// <summary>Fills the setup from a row of <see cref="m_SELECTLineItemSetup"/>; returns the setup.</summary>
		internal LineItemSetup Fill(DataRow p_Row)
		{
			Clear();
			m_LineItemSetupKey = BillingData.ToInt(p_Row["LINEITEMSETUPKEY"]);
			m_Code = BillingData.ToText(p_Row["CODE"]);
			m_Description = BillingData.ToText(p_Row["DESCRIPTION"]);
			m_PrintText = BillingData.ToText(p_Row["PRINTTEXT"]);
			m_BillingFamily = (BillingFamily)BillingData.ToInt(p_Row["BILLINGFAMILY"]);
			m_TypeIndicator = (LineItemSetupTypeIndicator)BillingData.ToInt(p_Row["TYPEINDICATOR"]);
			m_OneOffTypeIndicator = (LineItemSetupOneOffOption)BillingData.ToInt(p_Row["ONEOFFTYPEINDICATOR"]);
			m_ServiceBasedTypeIndicator = (LineItemSetupSrvBasedOption)BillingData.ToInt(p_Row["SERVICEBASEDTYPEINDICATOR"]);
			m_RateChangeAlgorithm = (RateChangeAlgorithm)BillingData.ToInt(p_Row["RATECHANGEALGORITHM"]);
			m_EffectiveDate = BillingData.ToDate(p_Row["EFFECTIVEDATE"]);
			m_ExpireDate = BillingData.ToDate(p_Row["EXPIREDATE"]);
			m_IsDelinquencyExempt = BillingData.ToBool(p_Row["ISDELINQUENCYEXEMPT"]);
			m_IsDepositApplicable = BillingData.ToBool(p_Row["ISDEPOSITAPPLICABLE"]);
			m_IsForTransferBalance = BillingData.ToBool(p_Row["ISFORTRANSFERBALANCE"]);
			m_IsInitialDepositCharge = BillingData.ToBool(p_Row["ISINITIALDEPOSITCHARGE"]);
			m_IsQuantityBased = BillingData.ToBool(p_Row["ISQUANTITYBASED"]);
			m_IsValueBased = BillingData.ToBool(p_Row["ISVALUEBASED"]);
			m_IncludeInBudgetedAmount = BillingData.ToBool(p_Row["INCLUDEINBUDGETEDAMOUNT"]);
			m_IsBudgetBillingVariant = BillingData.ToBool(p_Row["ISBUDGETBILLINGVARIANT"]);
			m_DefaultQuantity = BillingData.ToInt(p_Row["DEFAULTQUANTITY"]);
			m_RoundTo = BillingData.ToInt(p_Row["ROUNDTO"]);
			m_NumberOfPromptPaidBills = BillingData.ToInt(p_Row["NUMBEROFPROMPTPAIDBILLS"]);
			m_PromptPaidPeriod = BillingData.ToInt(p_Row["PROMPTPAIDPERIOD"]);
			m_Designation = BillingData.ToText(p_Row["DESIGNATION"]);
			m_RebateGroup = BillingData.ToText(p_Row["REBATEGROUP"]);
			m_ConditionFormulaKey = BillingData.ToInt(p_Row["CONDITIONFORMULAKEY"]);
			m_ValueFormulaKey = BillingData.ToInt(p_Row["VALUEFORMULAKEY"]);

			m_DefaultAdjustmentSetup = NewReference(BillingData.ToInt(p_Row["DEFAULTADJUSTMENTSETUPKEY"]), BillingData.ToText(p_Row["DEFAULTADJUSTMENTCODE"]));
			m_SettlementLineItemSetup = NewReference(BillingData.ToInt(p_Row["SETTLEMENTLINEITEMSETUPKEY"]), BillingData.ToText(p_Row["SETTLEMENTCODE"]));
			m_PenaltyCode = new PenaltyCode();
			m_PenaltyCode.PenaltyCodeKey = BillingData.ToInt(p_Row["PENALTYCODEKEY"]);
			m_PenaltyCode.Code = BillingData.ToText(p_Row["PENALTYCODE"]);
			m_RateCode = new RateCodeValue();
			m_RateCode.RateCodeKey = BillingData.ToInt(p_Row["RATECODEKEY"]);
			m_RateCode.RateCode = BillingData.ToText(p_Row["RATECODETEXT"]);
			m_ApprovalGroup = new ApprovalGroup(BillingData.ToInt(p_Row["APPROVALGROUPKEY"]), BillingData.ToText(p_Row["APPROVALGROUPNAME"]));
			m_ApprovalScheme = new ApprovalScheme(BillingData.ToInt(p_Row["APPROVALSCHEMEKEY"]), BillingData.ToText(p_Row["SCHEMENAME"]),
				new ApprovalGroup(BillingData.ToInt(p_Row["SCHEMEGROUPKEY"]), BillingData.ToText(p_Row["SCHEMEGROUPNAME"])));
			m_ServiceOption = new ServiceOption();
			m_ServiceOption.Fill(BillingData.ToInt(p_Row["SERVICEOPTIONSKEY"]), BillingData.ToInt(p_Row["SERVICEDEFINITIONKEY"]),
				BillingData.ToText(p_Row["SERVICE"]), BillingData.ToText(p_Row["SERVICEDISTRICTCODE"]), BillingData.ToText(p_Row["SERVICECLASSCODE"]));
			return this;
		}

		/// <summary>The values a save writes, in the order of <see cref="m_SAVEDColumns"/>.</summary>
		private object[] SavedValues()
		{
			return new object[]
			{
				m_Code, m_Description, m_PrintText, (int)m_BillingFamily, (int)m_TypeIndicator, (int)m_OneOffTypeIndicator,
				(int)m_ServiceBasedTypeIndicator, (int)m_RateChangeAlgorithm, BillingData.DateValue(m_EffectiveDate),
				BillingData.DateValue(m_ExpireDate), BillingData.ReferenceKey(ApprovalGroup.ApprovalGroupKey),
				BillingData.ReferenceKey(ApprovalScheme.ApprovalSchemeKey), Formula.Key(m_ConditionFormula, m_ConditionFormulaKey),
				Formula.Key(m_ValueFormula, m_ValueFormulaKey), BillingData.ReferenceKey(DefaultAdjustmentSetup.LineItemSetupKey),
				BillingData.ReferenceKey(SettlementLineItemSetup.LineItemSetupKey), BillingData.ReferenceKey(PenaltyCode.PenaltyCodeKey),
				RateCode.RateCodeKey, ServiceOption.ServiceOptionsKey, BillingData.FlagValue(m_IsDelinquencyExempt),
				BillingData.FlagValue(m_IsDepositApplicable), BillingData.FlagValue(m_IsForTransferBalance),
				BillingData.FlagValue(m_IsInitialDepositCharge), BillingData.FlagValue(m_IsQuantityBased), BillingData.FlagValue(m_IsValueBased),
				BillingData.FlagValue(m_IncludeInBudgetedAmount), BillingData.FlagValue(m_IsBudgetBillingVariant), m_DefaultQuantity, m_RoundTo,
				m_NumberOfPromptPaidBills, m_PromptPaidPeriod, m_Designation, m_RebateGroup
			};
		}

		/// <summary>The versions of this code in this family, other than this setup, that are not expired.</summary>
		private DataTable LoadOtherVersions()
		{
			return Database.Query(m_SELECTOtherVersions, (int)m_BillingFamily, m_Code, m_LineItemSetupKey, DateTime.Today);
		}

		/// <summary>
		/// After a save that changed the code or the period: closes each other dated version that
		/// starts before this setup and runs into it on the day before this setup starts, and closes
		/// this setup on the day before the next later version starts.
		/// </summary>
		private Result FitOtherVersions()
		{
			Result l_r = Result.Success;
			if (!BillingData.IsUnset(m_EffectiveDate))
			{
				DateTime l_Start = m_EffectiveDate.Date;
				bool l_Closed = false;
				foreach (DataRow l_Row in LoadOtherVersions().Rows)
				{
					DateTime l_Effective = BillingData.ToDate(l_Row["EFFECTIVEDATE"]);
					DateTime l_Expire = BillingData.ToDate(l_Row["EXPIREDATE"]);
					if (BillingData.IsUnset(l_Effective))
					{
						continue;
					}
					if (l_Effective.Date < l_Start && (BillingData.IsUnset(l_Expire) || l_Expire.Date >= l_Start))
					{
						Database.Execute("UPDATE LINEITEMSETUP SET EXPIREDATE = @p0 WHERE LINEITEMSETUPKEY = @p1",
							l_Start.AddDays(-1), BillingData.ToInt(l_Row["LINEITEMSETUPKEY"]));
					}
					else if (l_Effective.Date > l_Start && (BillingData.IsUnset(m_ExpireDate) || m_ExpireDate.Date >= l_Effective.Date))
					{
						m_ExpireDate = l_Effective.Date.AddDays(-1);
						l_Closed = true;
					}
				}
				if (l_Closed)
				{
					Database.Execute("UPDATE LINEITEMSETUP SET EXPIREDATE = @p0 WHERE LINEITEMSETUPKEY = @p1", m_ExpireDate, m_LineItemSetupKey);
				}
			}
			return l_r;
		}

		/// <summary>True when another setup names the setup with this key as its default adjustment.</summary>
		private static bool IsDefaultAdjustmentOfOthers(int p_LineItemSetupKey)
		{
			return BillingData.FirstInt(Database.Query(
				"SELECT COUNT(*) FROM LINEITEMSETUP WHERE DEFAULTADJUSTMENTSETUPKEY = @p0 AND LINEITEMSETUPKEY <> @p0", p_LineItemSetupKey)) > 0;
		}

		/// <summary>A clash failure with the applet's result code.</summary>
		private Result Clash(ManageLineItemApplet.ResultsApplet p_Code, string p_Message)
		{
			return new Result(this, (long)p_Code, ResultSeverity.Failure, p_Message);
		}

		/// <summary>A referenced setup that holds only its key and code.</summary>
		private static LineItemSetup NewReference(int p_Key, string p_Code)
		{
			LineItemSetup l_Setup = new LineItemSetup();
			l_Setup.m_LineItemSetupKey = p_Key;
			l_Setup.m_Code = p_Code;
			return l_Setup;
		}
		#endregion

		#region Nested types
		/// <summary>The rate code a setup holds (key and code).</summary>
		private class RateCodeValue : IRateCode
		{
			private int m_RateCodeKey;
			private string m_RateCode = NullDefault.StringDefault;

			/// <summary>Key of the rate code; 0 when none.</summary>
			public int RateCodeKey
			{
				get { return m_RateCodeKey; }
				set { m_RateCodeKey = value; }
			}

			/// <summary>The rate code.</summary>
			public string RateCode
			{
				get { return m_RateCode; }
				set { m_RateCode = value ?? NullDefault.StringDefault; }
			}
		}
		#endregion
	}

	/// <summary>
	/// Makes the platform's formula components (IEventHandler) for the billing objects, which store
	/// only a formula's key.
	/// </summary>
	internal static class Formula
	{
		/// <summary>
		/// A new formula; with a key above 0 it is loaded, so its display name is known. A formula
		/// that cannot be loaded keeps its key and shows no name.
		/// </summary>
		internal static IEventHandler New(int p_Key)
		{
			IEventHandler l_Formula = ServerApplication.NewComponent<IEventHandler>();
			if (l_Formula != null && p_Key > NullDefault.IntDefault)
			{
				l_Formula.HandlerKey = p_Key;
				l_Formula.Load();
			}
			return l_Formula;
		}

		/// <summary>The key to store: the formula's when it was made, else the loaded key.</summary>
		internal static int Key(IEventHandler p_Formula, int p_StoredKey)
		{
			return p_Formula != null ? p_Formula.HandlerKey : p_StoredKey;
		}
	}
}
