using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Welririx.Billing;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Configuration;
using Welririx.UI;
using Welririx.UI.Configuration.Mapping;
using Welririx.UI.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{ 
	public partial class ManageLineItemApplet : ChildVisualApplet
	{
		/// <summary>
		/// Result codes reported by this applet; each value is distinct so a caller can tell the
		/// failure apart.
		/// </summary>
		public struct ResultCodesApplet
		{     
			public static long NULLComponent = 0;
			public static long FAILEDLoad = 1;		
			public static long INVALIDDate = 2;	
			public static long FAILEDOperation = 3;
			public static long EXISTInServiceDefinitionKey = 4;
			public static long INVALIDAdjustmentkey = 5;
			public static long UNABLEToReadResource = 6;
			public const long NOTreeState = 7;
			public const long NOControlFound = 8;
			public const long EXISTInAccountActivity = 9;
			public const long EXISTInLineItem = 10;
			public const long FUTUREAdjustmentLinked = 11;
			public const long INVALIDLineItemCode = 12;
			public const long INVALIDLineItemTypeSelection = 13;
			public const long INVALIDTypeIndicator = 14;
			public const long INVALIDRebateGroup = 15;
			public const long INVALIDScheme = 16;
			public const long INVALIDGroup = 17;
			public const long NOApprovalLevelsDefined = 18;
			public const long NUMBROFPROMTPAIDBILLSMANDATORY = 19, PROMTPAIDPERIODMANDATORY = 20, MANDATORYFOROPTION = 21, INVALIDBILLEFFECTIVEDATE = 22, MANDATORYGENERATEDATE = 23, PROMPTPAIDSTATUSCODESMANDATORY = 24, MANDATORYNOTAPPLIED = 25, DEPOSIT_RULE_MANDATORY = 26,
				NOT_APPLICABLE_FOR_DEPOSIT = 27, INVALID_APPORTION_RULE = 28, INVALID_BILLING_GROUP = 29, INVALIDDELINQUENTPROCESSDATE = 30, MANDATORYDELINQUENTPROCESSDATE = 31, INVALIDCLEARBALANCEDATE = 32, MANDATORYCLEARBALANCEDATE = 33, InvalidArgument = 34;
		}

		/// <summary>
		/// Result codes of the validation and delete checks; ALREADYEXIST and ALREADYEXIST2 are the
		/// codes the reference check raises (account activity 9, line items 10).
		/// </summary>
		public enum ResultsApplet : long
		{
			ALREADYEXIST = 9, ALREADYEXIST2 = 10, UNABLETOGET = 40, ADJLINKEXIST, LINKEXISTFORCURRENT, LINKEXISTFORFUTURE, RECORDEXISTFORFUTURE, LINKEXISTFORCURRENTINCURRENT, RECORDEXISTFORCURRENTINCURRENT,
			LINEITEMEXISTSFORPERIODINFUTURE, LINEITEMEXISTSFORSINGLERECORDINFUTURE, LINEITEMEXISTSFORPERIODCURRENT, LINEITEMEXISTSFORSINGLERECORDINCURRENT, INVALIDLINEITEM, DUPLICATEDEFAULTRECORD
		}

		/// <summary>Message codes of this applet.</summary>
		public enum MessagesApplet : long { EXECUTION_FAILED = 60 }

		/// <summary>Caption of the applet's plain message boxes.</summary>
		protected const string MSGBOX_BILLINGSETUP = "BillingSetup";

		public struct ContextMenuAndImageURI
		{
			public string sUpdateContextMenu;
			public string sDeleteContextMenu;
			public string sImageURI;
		}

		/// <summary>
		/// Numbered from 1, so a zero value matches no option.
		/// </summary>
		private enum enumShowOption
		{
			FUTURE_Only = 1,
			EXPIRED_Only = 2,
			CURRENT_Only = 3
		}
        
        /// <summary>
        /// Splits the approval links of the current line item into links that already exist
        /// (update) and new ones (add), reading each level's amount and co-sign flag from the form.
        /// Amounts must not rise from one level to the next; the first level may hold any amount.
        /// </summary>
        private Result SetApprovalLinkCollection(out IApprovalLinkCollection p_objApprovalLinksAddModeRecords,
                                                 out IApprovalLinkCollection p_objApprovalLinksUpdateModeRecords, 
                                                 out bool p_IsNotCorrectLevelOrderAmount)
        {
            Result result = Result.Success;
            bool blnIsNotCorrectLevelOrderAmount = false;
            // Set before any early exit so the out flag is always assigned, even when advanced
            // approval skips the whole check.
            p_IsNotCorrectLevelOrderAmount = blnIsNotCorrectLevelOrderAmount;
            p_objApprovalLinksUpdateModeRecords = CompList.GetByID(m_APPROVALLINKS) as IApprovalLinkCollection;
            p_objApprovalLinksAddModeRecords = NewComponent(m_APPROVALLINKSMoniker, CurrentUser) as IApprovalLinkCollection;
            // With advanced approval both collections are handed back as loaded and no form values
            // are read.
            if (!IsAdvancedApproval())
            {
                if (p_objApprovalLinksUpdateModeRecords != null)
                {
                    ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                    if (objLineItemSetup != null)
                    {
                        // Starts at the null default, which marks that no level has been read yet.
                        decimal decPreviousValue = NullDefault.DecimalDefault;
                        IApprovalLevelSetupCollection objApprovalLevelSetupCollection =
                            CompList.GetByID(m_APPROVALLEVELS) as IApprovalLevelSetupCollection;
                        if (objApprovalLevelSetupCollection != null)
                        {
                            foreach (IApprovalLevelSetup objApprovalLevelSetup in objApprovalLevelSetupCollection)
                            {
                                int iApprovalLevelSetupKey = NullDefault.IntDefault;
                                // Reset for each level, so a level with no edit box value counts
                                // as zero.
                                decimal decAmount = NullDefault.DecimalDefault;
                                bool blnCoSign = false;
                                iApprovalLevelSetupKey = objApprovalLevelSetup.ApprovalLevelSetupKey;
                                bool blnIsAdded = false;
                                //Iterate against Update mode collection
                                foreach (IApprovalLink objApprovalLink in p_objApprovalLinksUpdateModeRecords)
                                {
                                    if (objApprovalLink.ApprovalLevel.ApprovalLevelSetupKey ==
                                        objApprovalLevelSetup.ApprovalLevelSetupKey)
                                    {
                                        // Edit boxes are named by level key, e.g. level key 7
                                        // reads "ebID_7" and "cbID_7".
                                        object objValue = GetControlValueContaining("ebID_" + iApprovalLevelSetupKey);
                                        if (objValue != null)
                                        {
                                            decAmount = (decimal)objValue;
                                        }
                                        objApprovalLink.Amount = decAmount;
                                        // The co-sign flag is applied only while the accumulated
                                        // result is still a success; an earlier failure leaves the
                                        // old flag in place.
                                        result += GetFormControlValue("cbID_" + iApprovalLevelSetupKey, ref blnCoSign);
                                        if (result.IsSuccess)
                                        {
                                            objApprovalLink.CoSign = blnCoSign;
                                        }
                                        blnIsAdded = true;
                                        // A level key matches at most one existing link, so the
                                        // search stops at the first hit.
                                        break;
                                    }
                                }
                                //If the ApprovalLevelSetup object is not in the collection for UPDATE mode data,
                                //then it should be added to the collection for ADD mode.
                                if (!blnIsAdded)
                                {
                                    //Create a new Approval Link object for ADD mode
                                    IApprovalLink objApprovalLink = NewComponent(m_APPROVALLINKMoniker, CurrentUser) as IApprovalLink;
                                    if (objApprovalLink != null)
                                    {
                                        object objValue = GetControlValueContaining("ebID_" + iApprovalLevelSetupKey);
                                        if (objValue != null)
                                        {
                                            decAmount = (decimal)objValue;
                                        }
                                        result += GetFormControlValue("cbID_" + iApprovalLevelSetupKey, ref blnCoSign);
                                        if (result.IsSuccess)
                                        {
                                            objApprovalLink.LineItemSetup.LineItemSetupKey = objLineItemSetup.LineItemSetupKey;
                                            objApprovalLink.ApprovalLevel.ApprovalLevelSetupKey = iApprovalLevelSetupKey;
                                            objApprovalLink.Amount = decAmount;
                                            objApprovalLink.CoSign = blnCoSign;
                                            // A new link is queued only when its amount keeps the
                                            // order; otherwise the check below rejects the whole
                                            // set.
                                            if ((decPreviousValue == NullDefault.DecimalDefault && objApprovalLevelSetup.Order == 1) || (decAmount <= decPreviousValue))
                                            {
                                                result += p_objApprovalLinksAddModeRecords.Add(objApprovalLink);
                                            }
                                        }
                                    }
                                }
                                // Order check: the first level sets the base, then each amount
                                // must be no greater than the one before, e.g. 500, 300, 300
                                // passes but 500, 600 fails at the second level. Levels are taken
                                // in collection order, so that order must follow the level order.
                                if ((decPreviousValue == NullDefault.DecimalDefault && objApprovalLevelSetup.Order == 1) || (decAmount <= decPreviousValue))
                                {
                                    decPreviousValue = decAmount;
                                }
                                else
                                {
                                    // On a break in order no new link is saved at all, and only
                                    // the first offending edit box is reported.
                                    p_objApprovalLinksAddModeRecords.Clear();
                                    blnIsNotCorrectLevelOrderAmount = true;
                                    result += DisplayMessage("INCORRECTApprovalLevel", "ebID_" + iApprovalLevelSetupKey);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                                 LoadLocalString("SetApprovalLinkCollectionNullCollection"));
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                             LoadLocalString("SetApprovalLinkCollectionNullLineItemComponent"));
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                         LoadLocalString("SetApprovalLinkCollectionNullApprovalLinkCollection"));
                }
                // Copied back only here, after the loop has decided.
                p_IsNotCorrectLevelOrderAmount = blnIsNotCorrectLevelOrderAmount;
            }
            return result;
        }

		/// <summary>
		/// Saves the LineItemSetup object and the dependent objects:
		///		Also, updates/saves the ApprovalLink Collection.
		/// </summary>
		/// <param name="p_FlagCheckFuture">bool flag</param>
		/// <returns>Result object with the status of the save operation</returns>
		private Result SaveLineItemSetupAndDependentObjects(bool p_FlagCheckFuture)
		{
			Result result = Result.Success;
			object objLineItemActionType = null;
			GetSessionStateValue(m_ACTION, "str", out objLineItemActionType);
			string strLineItemActionType = Converter.CastToString(objLineItemActionType);
			ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
			bool blnIsNotCorrectLevelOrderAmount = false;
			if (objLineItemSetup != null)
			{
				//First check whether to save ApprovalLevels or not
				IApprovalLinkCollection objApprovalLinksUpdateModeRecords = CompList.GetByID(m_APPROVALLINKS) as IApprovalLinkCollection;
				IApprovalLinkCollection objApprovalLinksAddModeRecords = null;
				if (!IsAdvancedApproval())
				{
					if ((objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCharge) ||
					    (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCredit) ||
					    (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCredit_NoDisplay))
					{
						// Both collections are replaced here; with advanced approval or other type
						// indicators the add collection stays null, which is fine because the
						// approval link save below then never runs.
						result += SetApprovalLinkCollection(out objApprovalLinksAddModeRecords,
						                                    out objApprovalLinksUpdateModeRecords,
						                                    out blnIsNotCorrectLevelOrderAmount);
					}
				}
				// An out-of-order amount blocks the whole save, so the line item and its approval
				// links are never left half saved.
				if (!blnIsNotCorrectLevelOrderAmount)
				{
					if (strLineItemActionType.Equals(m_ADD))
					{
						// A new line item has no original code or period, so it never counts as
						// unchanged and the save fits the other versions of the code around it.
						bool blnIsCodeAndPeriodUnchanged = false;
						if (result.IsSuccess)
							result += objLineItemSetup.SaveLineItemSetupType(blnIsCodeAndPeriodUnchanged, p_FlagCheckFuture);
						//Update/Save the ApprovalLink dependent objects...
						if (result.IsSuccess && ((objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCharge) ||
						                         (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCredit) ||
						                         (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCredit_NoDisplay)))
						{
							// Approval links are saved only after the line item save succeeds,
							// since new links point to its key.
							result += UpdateApprovalLevelInApprovalLink(objApprovalLinksUpdateModeRecords, objApprovalLinksAddModeRecords);
						}
					}
					else if (strLineItemActionType.Equals(m_MODIFY))
					{
						if (result.IsSuccess)
						{
							// On modify the save is told whether the code and period are unchanged.
							result += objLineItemSetup.SaveLineItemSetupType(IsCodeAndPeriodUnchanged(objLineItemSetup), p_FlagCheckFuture);

							//Update/Save the ApprovalLink dependent objects...
							if (result.IsSuccess && ((objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCharge) ||
							                         (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCredit) ||
							                         (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCredit_NoDisplay)))
							{
								result += UpdateApprovalLevelInApprovalLink(objApprovalLinksUpdateModeRecords, objApprovalLinksAddModeRecords);
							}
						}
					}
					if (result.IsSuccess)
					{
						if ((objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCharge) ||
						    (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCredit) ||
						    (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCredit_NoDisplay))
						{
							//Reset all the approval link objects
							result += objApprovalLinksUpdateModeRecords.Clear();
						}
						//Close the modal/ modeless view
						//depending on the page from which this page is called.
						object paramCalledFromBillType = GetStateValue(m_CALLEDFROMBillType) ?? false;
						bool valCalledFromBillType = false;
						if (paramCalledFromBillType != null)
						{
							valCalledFromBillType = (Boolean)paramCalledFromBillType;					
							if (valCalledFromBillType == true)
							{
								result += CloseModalView(true, new object[] { "Save" });
							}
							else
							{
								result += base.CloseModalView("ReloadTree");
							}
						}
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
									 LoadLocalString("OnClickSaveNullComponent"));
			}
			return result;
		}

		/// <summary>
		/// Calls AddApprovalLevels() for the new ApprovalLink records and
		/// UpdateApprovalLevels() for the existing ApprovalLink records.
		/// </summary>
		/// <param name="p_objApprovalLinksUpdateRecords">Existing approval link records</param>
		/// <param name="p_objApprovalLinksAddRecords">New approval link records</param>
		/// <returns>Result object with the status of the save</returns>
		private Result UpdateApprovalLevelInApprovalLink(IApprovalLinkCollection p_objApprovalLinksUpdateRecords, IApprovalLinkCollection p_objApprovalLinksAddRecords)
		{
			Result result = Result.Success;
			if (!IsAdvancedApproval())
			{
				if (p_objApprovalLinksAddRecords.Count > 0)
				{
					ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
					if (objLineItemSetup != null)
					{
						// New links are stamped with the line item key at save time, because on
						// add the key may only exist after the line item save.
						p_objApprovalLinksAddRecords.LineItemSetup = objLineItemSetup.LineItemSetupKey;
						result += p_objApprovalLinksAddRecords.AddApprovalLevels();
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
						                     LoadLocalString("AddOrUpdateApprovalLevelInApprovalLinkNullLineItem"));
					}
				}
				if (p_objApprovalLinksUpdateRecords.Count > 0)
				{
					result += p_objApprovalLinksUpdateRecords.UpdateApprovalLevels();
				}
			}
			return result;
		}

		/// <summary>
		/// When flag bill based line item is being created, following code is added to automatically
		/// cause this flag bill based line item being applied to all bill types.
		/// </summary>
		/// <param name="p_objLineItemSetup"></param>
		private Result AddAdjustmentTypeToAllBillTypes(ILineItemSetup p_objLineItemSetup)
		{
			Result result = Result.Success;
			IBillTypeCollection objBillTypeCollection = 
				NewComponent("Welririx.Billing.BillTypeCollection", CurrentUser) as IBillTypeCollection;
			if (objBillTypeCollection != null)
			{
				result += objBillTypeCollection.Load();
				if (result.IsSuccess)
				{
					ArrayList objList = new ArrayList();
					// Account bill type flag sent with every pair; "N" for all of them.
					string strAccountBillType = "N";
					foreach (IBillType objBillType in objBillTypeCollection)
					{
						bool blnFound = NullDefault.BoolDefault;
						if (objBillType.IsEffective && objBillType.BillingFamily == BillingFamily.Adjustment)
						{
							result += objBillType.BillTypeLineItemSetups.Load();
							if (result.IsSuccess)
							{
								//Check if there is pair of (BillType key X LineItem key)
								foreach (IBillTypeLineItemSetup objExistingBillTypeLineItemSetup in objBillType.BillTypeLineItemSetups)
								{
									if (objExistingBillTypeLineItemSetup.LineItemSetup.
										LineItemSetupKey == p_objLineItemSetup.LineItemSetupKey)
									{
										blnFound = true;
										break;
									}
								}
								if (!blnFound)
								{
									// Each entry is "billTypeKey,lineItemKey,flag", e.g.
									// "12,345,N"; pairs that already exist are skipped, so running
									// this again adds no duplicates.
									objList.Add(objBillType.BillTypeKey + "," + 
										p_objLineItemSetup.LineItemSetupKey + "," +
										strAccountBillType);
								}
							}
						}
					}
					// The batch call is made even when the list is empty.
					object[] objArray = new object[objList.Count];
					objList.CopyTo(objArray);
					IBillTypeLineItemSetup objBillTypeLineItemSetup = 
						NewComponent("Welririx.Billing.BillTypeLineItemSetup", CurrentUser) as IBillTypeLineItemSetup;
					if (objBillTypeLineItemSetup != null)
					{
						result += objBillTypeLineItemSetup.AddBillTypeLineItemSetup(objArray);
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
							"NULL BillTypeLineItemSetup object in the AddAdjustmentTypeToAllBillTypes().");
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"NULL BillTypeCollection object in the AddAdjustmentTypeToAllBillTypes().");
			}
			return result;
		}

		/// <summary>
		/// validates the rebate group reference value.
		/// </summary>
		private Result ValidateRebateGroup(out bool isValid)
		{
			Result result = Result.Success;
			isValid = true;

			ILineItemSetup objLineItemSetup =
				CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

			if(objLineItemSetup != null)
			{
				if(objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.TransactionCharge ||
					objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.OneOffCharge)
				{
					if(objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.QuantityAndValueBased ||
						objLineItemSetup.OneOffTypeIndicator ==LineItemSetupOneOffOption.QuantityBased)
					{
						// do not save the rebate group code
						objLineItemSetup.RebateGroup = NullDefault.StringDefault;
					}
					
					if(objLineItemSetup.RebateGroup.Length > 0)
					{
						DataTable dtRebateGroup = null;													
						result += DefineDataTableForRebateGroup(ref dtRebateGroup);
						
						if(result.IsSuccess)
						{
							IRebateGroupCollection objRebateGroupCollection = 
								NewComponent(m_REBATEGROUPCOLLECTIONMoniker, CurrentUser) as IRebateGroupCollection;
						

							if(objRebateGroupCollection != null)
							{
								result += objRebateGroupCollection.GetLatestRebateGroups(objLineItemSetup.RebateGroup, NullDefault.StringDefault, ref dtRebateGroup);

								if(result.IsSuccess)
								{
									if(dtRebateGroup.Rows.Count<=0)
									{
										isValid = false;

										result += DisplayMessage(m_INVALIDREBATEGROUP, m_REBATEGROUPEditBox);

										if(result.IsSuccess)
										{
											result += new Result(this, ResultCodesApplet.INVALIDRebateGroup, ResultSeverity.Error, "Invalid Rebate Group");
										}
									}						
									else
									{
										// set the effective rebate group value (ie. if rebate group is 'abc' and effective
										// rebate group is 'abc_v2' then store 'abc_v2' value not the 'abc' value.
										objLineItemSetup.RebateGroup = Convert.ToString(dtRebateGroup.Rows[0]["gcRebateGroupCode"]);
									}
								}
							}
							else
							{
								result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
									"Null object RebateGroupCollection in ValidateRebateGroup().");
							}
						}
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Null object LineItemSetup in CompList in ValidateRebateGroup().");
			}

			return result;
		}

		/// <summary>
		/// Populates the rate changed algorithm drop down.
		/// </summary>
		/// <param name="objLineItemSetup">A complete Line Item setup</param>
		/// <returns>Result of the Operation</returns>
		private Result ShowRateChangeAlgorithmDropDown(ILineItemSetup objLineItemSetup)
		{
			// we display charge to uses object if the service based indcator is service based type indicator.
			Result result = Result.Success;
			bool blnIsChagetoUsage = false;
			// if service base type indiacator is Based upon service the charge 
			// to usage object will be displayed.
			if (objLineItemSetup.ServiceBasedTypeIndicator == LineItemSetupSrvBasedOption.ServiceBased)
				blnIsChagetoUsage = true;
			else
				blnIsChagetoUsage = false;

			//Get the handle to drop down box control.
			DropDownBox ddRateChangeAlgorithm = FindControl(GetDecoratedName
				("ddRateChangeAlgorithm")) as DropDownBox;
			EnumerationUtil objEnumerationUtil =
				ServerApplication.EnumerationsConfig.GetEnumerationUtil(typeof(RateChangeAlgorithm));
			//populate the drop down box based on the execution path.			
			if (ddRateChangeAlgorithm != null)
			{
				ddRateChangeAlgorithm.Items.Clear();
				foreach (Enum enumObject in objEnumerationUtil)
				{
					if (blnIsChagetoUsage == true || ((RateChangeAlgorithm)enumObject) != RateChangeAlgorithm.ChargeToUsage)
						ddRateChangeAlgorithm.Items.Add(new DropDownItem(
							objEnumerationUtil.GetDisplayText(enumObject),
							enumObject.ToString()));
				}
				ddRateChangeAlgorithm.SelectedItem = objLineItemSetup.RateChangeAlgorithm.ToString();
			}
			else
			{
				// populate the drop down box using command object.
				result += Page.AddCommand(new CmdClearDropDownBox(GetDecoratedName
					("ddRateChangeAlgorithm")));
				foreach (Enum enumObject in objEnumerationUtil)
				{
					if (blnIsChagetoUsage == true || ((RateChangeAlgorithm)enumObject) != RateChangeAlgorithm.ChargeToUsage)
						result += Page.AddCommand(new CmdAddDropDownSelection
							(GetDecoratedName("ddRateChangeAlgorithm"),
							objEnumerationUtil.GetDisplayText(enumObject), enumObject.ToString()));
				}
				result += Page.AddCommand(new CmdSetDropDownBoxSelectedValue
					(GetDecoratedName("ddRateChangeAlgorithm"), objLineItemSetup.RateChangeAlgorithm.ToString()));
			}
			return result;
		}

		/// <summary>
		/// Define the DataTable structure. This is a temporary DataTable to store the arguments
		/// before calling any services. The reason for defining this DataTable is that service
		/// layer assumes the return DataTable structure or definition to be outlined as follows. This
		/// is build up into a common collection that all services use.
		/// And, hence, we have to define this data table through code for later being passed
		/// along with service invocation.
		/// </summary>
		/// <param name="p_dtRebateGroup">Result data table</param>
		/// <returns>Result object</returns>
		private Result DefineDataTableForRebateGroup(ref DataTable p_dtRebateGroup)
		{
			Result result = Result.Success;

			try 
			{
				p_dtRebateGroup = new DataTable();

				p_dtRebateGroup.Columns.Add(new DataColumn("gcRebateGroupKey", typeof(Int32)));
				p_dtRebateGroup.Columns.Add(new DataColumn("gcRebateGroupCode", typeof(string)));
				p_dtRebateGroup.Columns.Add(new DataColumn("gcDescription", typeof(string)));
				p_dtRebateGroup.Columns.Add(new DataColumn("gcEffectiveDate", typeof(DateTime)));
			}
			catch(Exception exp)
			{
				result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
					exp.Message + " in DefineDataTableForRebateGroup().");
			}

			return result;
		}
		
		/// <summary>
		/// Populates the one off charge type drop down box based on the billing feature switches
		/// </summary>
		private Result PopulateOneOffChargeTypeDropDownBox()
		{
			Result result = Result.Success;

			ILineItemSetup objLineItemSetup = CompList.GetById<ILineItemSetup>(m_LINEITEMSETUP);
			try
			{
				IFeatureSwitchesCollection objFeatureSwitchesCollection = 
					ServerApplication.NewComponent<IFeatureSwitchesCollection>();

				bool blnSettlementFeatureSwitch = objFeatureSwitchesCollection.IsActivated(BillingFeatureSwitches.Settlement);
				
				DropDownBox ddOneOffType = FindControl<DropDownBox>("ddOneOffType");
				if(ddOneOffType!=null)
				{							
					Array oneOffType = Enum.GetValues(typeof(LineItemSetupOneOffOption));
					string strDisplayText = string.Empty;
					string strValue = string.Empty;

					for (int i = 0; i < oneOffType.Length; i++)
					{
						bool blnDisplay = true;
						strDisplayText = Enum.GetName(typeof(LineItemSetupOneOffOption), oneOffType.GetValue(i));						
						strValue = Converter.CastToString((int)oneOffType.GetValue(i));

						if(strDisplayText == "Settlement")
						{
							if(!blnSettlementFeatureSwitch)
							{
								blnDisplay = false;
							}
						}
						
						// Aliases share a value and come next to each other: each value is listed once.
						if (blnDisplay && (i == 0 || !oneOffType.GetValue(i).Equals(oneOffType.GetValue(i - 1))))
						{
							ddOneOffType.Items.Add(new DropDownItem(strDisplayText,strValue,""));
						}
					}
					// Selects by numeric value to match the item values added above; if the line
					// item is missing, the exception is caught and returned as a failed result.
					ddOneOffType.SelectedValue = Convert.ToString((int)objLineItemSetup.OneOffTypeIndicator);
				}
			}
			catch(Exception e)
			{
				result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
					"PopulateOneOffChargeTypeDropDownBox() " + e.Message, e);
			}
			return result;
		}        
	}
}
