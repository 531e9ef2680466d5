// The billing business interfaces and enums the module uses.
using System;
using System.Data;
using System.Linq.Expressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources.RateTable;

namespace Welririx.Billing
{
	public enum AppletAccess
	{
		ManageLineItem = 9806, SaveLineItem = 9811, ModifyLineItem = 9812
	}

	/// <summary>
	/// Three names share 0, so NULL, None and NullPlaceHolder compare equal and each is
	/// default(BillingFamily). LineItemSetup saves the family as its int in BILLINGFAMILY and casts
	/// it back on load, so renumbering a member changes what stored rows mean.
	/// </summary>
	public enum BillingFamily
	{
		NULL = 0, None = 0, NullPlaceHolder = 0, CDR = 1, SUNDRY = 2, TAX = 3, UTILITY = 4, StandardCharge = 5, Payment = 6, Adjustment = 7,
		Finance = 8, ClientChar = 9, Electric = 10, Garbage = 11, ColdStorage = 12, Freight = 13, Concessions = 14
	}

	public enum BillingFeatureSwitches
	{
		/// <summary>
		/// No values are given, so the members take 0 to 3 in declaration order. Inserting a member
		/// above another shifts that member's number.
		/// </summary>
		AdvancedApprovalforAdjustments,
		AdvancedApprovalforRebates,
		Settlement,
		UtilityBudgetBilling,
	}

	public interface IAccountActivityCollection : Welririx.Core.Business.IComponent
	{
		Result Load();
		int Count { get; }
		int LineItemSetup { get; set; }
	}

	public interface IAdjustmentCollection : Welririx.Core.Business.IComponent
	{
		Result Load();
		int AdjustmentTypeSetup { get; set; }
		int Count { get; }
	}

	public interface IApprovalGroup : Welririx.Core.Business.IComponent
	{
		Result Load(Expression<Func<IApprovalGroup, bool>> p_Condition);
		int ApprovalGroupKey { get; set; }
		string ApprovalGroupName { get; }
	}

	public interface IApprovalLevelSetup : Welririx.Core.Business.IComponent
	{
		int ApprovalLevelSetupKey { get; set; }
		int Order { get; }
		string Name { get; }
	}

	public interface IApprovalLevelSetupCollection : Welririx.Core.Business.IComponent, System.Collections.IEnumerable
	{
		Result Load();
		Result SetOrderBy(object[] p_OrderBy);
		int Count { get; }
	}

	public interface IApprovalLink : Welririx.Core.Business.IComponent
	{
		IApprovalLevelSetup ApprovalLevel { get; }
		ILineItemSetup LineItemSetup { get; }
		Result LoadByKey();
		bool CoSign { get; set; }
		decimal Amount { get; set; }
	}

	public interface IApprovalLinkCollection : Welririx.Core.Business.IComponent, System.Collections.IEnumerable
	{
		Result Add(IComponent p_Link);
		Result AddApprovalLevels();
		Result Clear();
		Result UpdateApprovalLevels();
		int Count { get; }
		int LineItemSetup { get; set; }
	}

	public interface IApprovalScheme : Welririx.Core.Business.IComponent
	{
		IApprovalGroup ApprovalGroup { get; }
		Result Load(Expression<Func<IApprovalScheme, bool>> p_Condition);
		int ApprovalSchemeKey { get; set; }
		string SchemeName { get; }
	}

	public interface IBillType : Welririx.Core.Business.IComponent
	{
		BillingFamily BillingFamily { get; }
		IBillTypeLineItemSetupCollection BillTypeLineItemSetups { get; }
		bool IsEffective { get; }
		int BillTypeKey { get; }
	}

	public interface IBillTypeCollection : Welririx.Core.Business.IComponent, System.Collections.IEnumerable
	{
		Result Load();
	}

	public interface IBillTypeLineItemSetup : Welririx.Core.Business.IComponent
	{
		IBillType BillType { get; }
		ILineItemSetup LineItemSetup { get; }
		Result AddBillTypeLineItemSetup(object[] p_Entries);
	}

	public interface IBillTypeLineItemSetupCollection : Welririx.Core.Business.IComponent, System.Collections.IEnumerable
	{
		Result Load();
		int Count { get; }
		/// <summary>
		/// LineItemSetup.BillTypeLineItemSetups writes its own key here. It builds a new collection
		/// whenever this value no longer equals that key, so one kept across a key change is
		/// replaced, not reused.
		/// </summary>
		int LineItemSetup { get; set; }
	}

	public interface ILineItemCollection : Welririx.Core.Business.IComponent
	{
		Result Load();
		int Count { get; }
		int LineItemSetup { get; set; }
	}

	public interface ILineItemSetup : Welririx.Core.Business.IComponent
	{
		BillingFamily BillingFamily { get; set; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; }
		IApprovalGroup ApprovalGroup { get; }
		IApprovalScheme ApprovalScheme { get; }
		/// <summary>
		/// In LineItemSetup this collection follows the current key. It is rebuilt after the key
		/// changes, for example after an insert gives a new setup its key.
		/// </summary>
		IBillTypeLineItemSetupCollection BillTypeLineItemSetups { get; }
		/// <summary>
		/// LineItemSetup creates the formula only on first read. When saving, it writes the
		/// formula's HandlerKey if the formula was created, else the key it loaded.
		/// </summary>
		IEventHandler ConditionFormula { get; }
		IEventHandler ValueFormula { get; }
		/// <summary>
		/// LineItemSetup fills this with a setup holding only a key and a code.
		/// ValidateLineItemSetup counts other setups naming a key here to choose the LINKEXIST
		/// results.
		/// </summary>
		ILineItemSetup DefaultAdjustmentSetup { get; }
		ILineItemSetup SettlementLineItemSetup { get; }
		IPenaltyCode PenaltyCode { get; }
		IRateCode RateCode { get; }
		IServiceOption ServiceOption { get; }
		/// <summary>
		/// ValidateDuplicateLineItemSetup treats a OneOff setup with ApplyToAll as allowed once per
		/// family and period.
		/// </summary>
		LineItemSetupOneOffOption OneOffTypeIndicator { get; set; }
		LineItemSetupSrvBasedOption ServiceBasedTypeIndicator { get; }
		LineItemSetupTypeIndicator TypeIndicator { get; set; }
		RateChangeAlgorithm RateChangeAlgorithm { get; }
		Result Clear();
		Result DeleteLineItemSetupDetails();
		/// <summary>
		/// LineItemSetup deletes nothing here. It first sets the flag false, then sets it true only
		/// when the row exists and ONEOFFCHARGE has no row for its key. On an exception the flag
		/// stays false and the result carries the failure.
		/// </summary>
		Result DeleteLineItemSetupToValidateLineItemType(ref bool p_CanChangeType);
		Result LoadByKey();
		/// <summary>
		/// LineItemSetup updates when a row with its key exists, else inserts and takes the new
		/// key. When the first argument is false it then closes overlapping versions. For example,
		/// an earlier version with no expiry meets a save starting 10 March, so it gets expiry 9
		/// March.
		/// </summary>
		Result SaveLineItemSetupType(bool p_IsCodeAndPeriodUnchanged, bool p_IsFuture);
		Result ValidateDuplicateLineItemSetup();
		/// <summary>
		/// LineItemSetup compares the mode with "Create" ignoring case. Any other string is handled
		/// as a change of a stored setup. Two or more clashes give a plain failure; a single clash
		/// with a different effective date gives a result the user can confirm.
		/// </summary>
		Result ValidateLineItemSetup(string p_Mode);
		bool IncludeInBudgetedAmount { get; }
		bool IsBudgetBillingVariant { get; }
		bool IsDelinquencyExempt { get; set; }
		bool IsDepositApplicable { get; set; }
		bool IsForTransferBalance { get; }
		bool IsInitialDepositCharge { get; set; }
		bool IsQuantityBased { get; set; }
		bool IsValueBased { get; set; }
		int DefaultQuantity { get; }
		/// <summary>
		/// LineItemSetup overwrites this with the new key after an insert. The save looks for an
		/// existing row only when the key is above BillingData.m_NOTSetKey.
		/// </summary>
		int LineItemSetupKey { get; set; }
		int NumberOfPromptPaidBills { get; set; }
		int PromptPaidPeriod { get; set; }
		int RoundTo { get; }
		string Code { get; set; }
		string Designation { get; set; }
		string RebateGroup { get; set; }
	}

	public interface ILineItemSetupCollection : Welririx.Core.Business.IComponent, System.Collections.IEnumerable
	{
		Result GetDesignationList(ref DataTable p_Designations);
		Result Load();
		Result LoadLineItemSetup(BillingFamily p_Family, LineItemSetupTypeIndicator p_Type, string p_CodeKeyword, int p_ShowOption);
		Result LoadLineItemSetupForDefaultAdjustment(LineItemSetupTypeIndicator p_Type, string p_Code, BillingFamily p_Family);
		int Count { get; }
		int DefaultAdjustmentSetup { get; set; }
	}

	public interface ILineItemSetupServiceDefinitions : Welririx.Core.Business.IComponent
	{
		IEventHandler ValueFormula { get; }
		ILineItemSetup LineItemSetup { get; }
		IServiceDefinition ServiceDefinition { get; }
		Result Add();
		Result Delete();
		Result GetUnitOFMeasurementList(ref DataTable p_UnitsOfMeasure);
		Result LoadByKey();
		Result Update();
		bool IsPrimary { get; set; }
		int LineItemSetupServiceDefiniKey { get; set; }
		string UnitOfMeasure { get; set; }
	}

	public interface ILineItemSetupServiceDefinitionsCollection : Welririx.Core.Business.IComponent, System.Collections.IEnumerable
	{
		Result Delete();
		Result GetAllLineItemSetupServiceDefinitions(int p_LineItemSetupKey);
		int Count { get; }
	}

	public interface IOneoffChargeCollection : Welririx.Core.Business.IComponent
	{
		Result Load();
		int Count { get; }
		int LineItemSetup { get; set; }
	}

	public interface IPenaltyCode : Welririx.Core.Business.IComponent
	{
		Result Clear();
		Result LoadByID();
		int PenaltyCodeKey { get; set; }
		string Code { get; set; }
	}

	public interface IRebateGroupCollection : Welririx.Core.Business.IComponent
	{
		Result GetLatestRebateGroups(string p_Code, string p_ReferenceDate, ref DataTable p_Table);
	}

	public interface IServiceClass : Welririx.Core.Business.IComponent
	{
		string Code { get; }
	}

	public interface IServiceDefinition : Welririx.Core.Business.IComponent
	{
		int ServiceDefinitionKey { get; set; }
		string Service { get; }
	}

	public interface IServiceDistrict : Welririx.Core.Business.IComponent
	{
		string Code { get; }
	}

	public interface IServiceOption : Welririx.Core.Business.IComponent
	{
		IServiceClass Class { get; }
		IServiceDefinition ServiceDefinition { get; }
		IServiceDistrict ServiceDistrict { get; }
		Result LoadByKey();
		int ServiceOptionsKey { get; set; }
	}

	public enum LineItemSetupOneOffOption
	{
		/// <summary>
		/// Aliases share numbers: None and NotApplicable are 0, QuantityBased and One_Off_Quantity
		/// are 1, QuantityAndValueBased and Both_Quantity_Other are 2. A switch cannot list two
		/// aliases as separate cases. LineItemSetup stores the int in ONEOFFTYPEINDICATOR.
		/// </summary>
		None = 0, NotApplicable = 0, QuantityBased = 1, One_Off_Quantity = 1, QuantityAndValueBased = 2, Both_Quantity_Other = 2, Value_Based = 3,
		Quantity_Based_and_Value_Based = 4, Bill_Summary_Excl_PTP = 5, Status_Change = 6, Discount = 7, Surcharge = 8, Settlement = 9, ApplyToAll = 10, OneOff = 11
	}

	public enum LineItemSetupSrvBasedOption
	{
		/// <summary>
		/// LineItemSetup.IsReadingBased is true only for ServiceBased. That is 0 and the value
		/// after Clear, so an empty setup reads as reading based; setting the property false gives
		/// FixedCharge.
		/// </summary>
		ServiceBased = 0, FixedCharge = 1, Fixed_Charge = 1
	}

	public enum LineItemSetupTypeIndicator
	{
		/// <summary>
		/// No member is 0, so default(LineItemSetupTypeIndicator) after LineItemSetup.Clear names
		/// no type. Because aliases share numbers, TransactionCredit equals Adjustment (4), and
		/// ValidateDuplicateLineItemSetup applies the transfer-balance rule to both.
		/// </summary>
		ServiceBased = 1, NSF = 2, DishonouredChequeFee = 2, OneOffCharge = 3, OneOff = 3, Adjustment = 4, TransactionCredit = 4, Deposit = 5, DepositAdjustment = 6, TransactionCredit_NoDisplay = 6,
		ATCostFee = 7, CDRAtCostFee = 7, InitialDeposit = 8, CDRDeposit = 8, StandardFee = 9, CDRStandardFee = 9, Payment = 10, PaymentReversal = 11,
		Penalty = 12, Refund = 13, Recurring = 14, BalanceTransfer = 15, BulkCharge = 16, DecisionFactorAdjustment = 17, DepositRefund = 18, Finance = 19,
		/// <summary>
		/// No member uses 24 or 25. Transfer (26) is always one per family and period in
		/// ValidateDuplicateLineItemSetup, with no further column filter.
		/// </summary>
		LateFee = 20, PaymentAdjustment = 21, Rebate = 22, TransactionCharge = 23, Transfer = 26,
		WaterRate = 27, FxLevyType = 28, RadioReoccurringType = 29, SurchargeType = 30, LineOptionType = 31, YellowPageType = 32, PeakUsageType = 33,
		SeizureChargeType = 34, RentalChargeType = 35, BeatDirectoryType = 36, SalesPromotionType = 37, AdminFeeType = 38, LineAllowanceType = 39, CallBackType = 40
	}

	public enum RateChangeAlgorithm
	{
		/// <summary>
		/// The single member is 0, the default after Clear, so every setup holds ChargeToUsage
		/// unless another int is loaded from RATECHANGEALGORITHM.
		/// </summary>
		ChargeToUsage,
	}

	public enum ShowOption
	{
		Both = 0, Expired = 1, Applicable = 2
	}

}
