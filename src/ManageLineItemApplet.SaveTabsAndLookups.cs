/*
 * Handles the save button, the tab clicks and the lookup popups of the line-item setup editor.
 * Every handler works on the ILineItemSetup component that it fetches from CompList under the
 * m_LINEITEMSETUP id. OnClickSave runs a chain of validations and then saves the setup and its
 * dependents. It turns a fixed list of validation result codes back into Success. Tab handlers
 * load a user control with FillTab and then swap sub-views or hide controls according to the
 * setup's type, billing family, one-off option and feature switches. Popup openers call
 * CallChildApplet with a close callback, and each callback copies the first selected grid row back
 * onto the setup or into edit boxes. The deposit tab stores the "LineItemSetupServiceDefinitions"
 * DataTable in page state, and OnClickSave later reads it.
 */
using CheckBox = Welririx.UI.Web.Controls.CheckBox;
#region Using Directives
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Querying;
using Welririx.Core.Scripting;
using Welririx.Core.Security;
using Welririx.Core.Services;
using Welririx.Core.Services.BusinessServices;
using Welririx.Core.Services.BusinessServices.Interfaces;
using Welririx.UI.Event;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Behaviors;
using Welririx.UI.Web.Events;
using Welririx.Resources;
using Welririx.Resources.RateTable;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
#endregion

namespace Welririx.Billing
{
    /// <summary>
    /// Enables users to define valid line items to be used in conjunction with the sewer, stormwater, water, electric,
    /// gas, and client char billing families.
    /// </summary>
    public partial class ManageLineItemApplet : ChildVisualApplet
    {
        /// <summary>
        /// Saves Line Item Code along with validating user inputs at different tabs
        /// Calls SaveLineItemSetupAndDependentObjects to save all abject and it descendents.
        /// </summary>
        /// <returns>
        /// Result from the SaveLineItemSetupAndDependentObjects
        /// </returns>
        public Result OnClickSave()
        {
            // Each step adds its Result to this one with +=, and every later step checks IsSuccess
            // first, so the first failing step stops the rest of the chain.
            Result result = Result.Success;
            bool isServicesGridValid = true;
            bool isValid = false;

            // If the base page-control validation fails, no validation or save runs, and result is
            // still Success when it reaches the return.
            if (base.ValidatePageControls())
            {
                // The formula change check comes first; if it fails, user-input validation and
                // every later step are skipped.
                result += ValidateFormulaChange();

                // First we have to validate user Inputs
                if (result.IsSuccess)
                {
                    // Runs only when the formula check left result successful.
                    result += ValidateUserInput();
                }


                if (result.IsSuccess)
                {
                    // When ValidateRebateGroup is not reached, isValid stays false and
                    // no later step runs.
                    result += ValidateRebateGroup(out isValid);
                }

                // isValid is first set by ValidateRebateGroup, then overwritten by
                // ValidateAdvancedApprovalFields. Nothing is saved unless both report true.
                if (result.IsSuccess && isValid)
                {
                    result += ValidateAdvancedApprovalFields(out isValid);
                }

                // The services grid check runs only after the rebate group and advanced approval
                // steps have both passed.
                if (result.IsSuccess && isValid)
                {
                    result += ValidateServicesGridData(out isServicesGridValid);

                    // isServicesGridValid starts true, but the out parameter always replaces it here.
                    // Only a true value from ValidateServicesGridData lets the save go ahead.
                    if (result.IsSuccess && isServicesGridValid)
                    {
                        // The setup comes from the component list under m_LINEITEMSETUP; the
                        // as-cast yields null when the entry is missing or is another type, and
                        // the else branch below reports that.
                        ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                        if (objLineItemSetup != null)
                        {
                            // When deposits do not apply, both prompt-paid fields are reset to the
                            // integer null default, so values entered earlier are not saved with
                            // the setup.
                            if (!objLineItemSetup.IsDepositApplicable)
                            {
                                objLineItemSetup.NumberOfPromptPaidBills = NullDefault.IntDefault;
                                objLineItemSetup.PromptPaidPeriod = NullDefault.IntDefault;
                            }
                            
                            // The flag passed to the save depends on the effective date. An unset
                            // date or a date after today passes true. Today or an earlier date
                            // passes false. For example, an effective date of tomorrow takes the
                            // first branch, and one equal to DateTime.Today takes the else branch,
                            // because the comparison is strictly greater.
                            if ((objLineItemSetup.EffectiveDate > DateTime.Today) || objLineItemSetup.EffectiveDate == NullDefault.DateTimeDefault)
                            {
                                result += SaveLineItemSetupAndDependentObjects(true);
                            }
                            else
                            {
                                result += SaveLineItemSetupAndDependentObjects(false);
                            }
                            //Adding adjustment type INITD for all the BillTypes chosen while executing balance transfer. 
                            if (result.IsSuccess && objLineItemSetup.BillingFamily == BillingFamily.ClientChar && ((objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Adjustment || objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.DepositAdjustment)))
                            {
                                // Reached only after a successful save of a ClientChar setup whose
                                // type is Adjustment or DepositAdjustment; the adjustment type is
                                // added to bill types only when the setup is marked for balance
                                // transfer.
                                if (objLineItemSetup.IsForTransferBalance)
                                    result += AddAdjustmentTypeToAllBillTypes(objLineItemSetup);
                            }

                            // Initial deposit charges also save the service-definition rows held
                            // in page state. OnClickDepositAssociate creates that table.
                            if (objLineItemSetup.IsInitialDepositCharge)
                            {
                                // When page state has no entry under this key, no service
                                // definitions are saved and no error is added.
                                if (GetStateValue("LineItemSetupServiceDefinitions") != null)
                                {
                                    DataTable objdtLineItemSetupServiceDefinition = (DataTable)GetStateValue("LineItemSetupServiceDefinitions");
                                    if (objdtLineItemSetupServiceDefinition != null)
                                    {
                                        // An empty table is skipped, so SaveServiceDefinitions
                                        // only ever sees at least one row.
                                        if (objdtLineItemSetupServiceDefinition.Rows.Count > 0) //CQ31178
                                        {
                                            // The table and the setup are passed together, and the
                                            // returned Result is added to the save result.
                                            result += SaveServiceDefinitions(objdtLineItemSetupServiceDefinition, objLineItemSetup);
                                        }
                                    }
                                    else
                                    {
                                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                                "DataTable LineItemSetupServiceDefinitions is null in Session in OnClickSave().");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A missing setup component ends the save with an error that carries a
                            // localized message.
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                                                    , LoadLocalString("OnClickSaveNullObj"));
                        }
                    }
                    else
                    {
                        // Reached when an earlier step failed or the services grid was reported
                        // invalid. If the failing code is one of these validation codes, result
                        // becomes Success. The caller then sees success even though nothing was
                        // saved.
                        if (result.Code == ResultCodesApplet.INVALIDAdjustmentkey
                            || result.Code == ResultCodesApplet.INVALIDDate
                            || result.Code == ResultCodes.INVALIDConversion
                            || result.Code == ResultCodesApplet.NUMBROFPROMTPAIDBILLSMANDATORY
                            || result.Code == ResultCodesApplet.PROMTPAIDPERIODMANDATORY
                            || result.Code == ResultCodesApplet.MANDATORYFOROPTION
                            || result.Code == ResultCodesApplet.INVALIDBILLEFFECTIVEDATE
                            || result.Code == ResultCodesApplet.MANDATORYGENERATEDATE
                            || result.Code == ResultCodesApplet.PROMPTPAIDSTATUSCODESMANDATORY
                            || result.Code == ResultCodesApplet.MANDATORYNOTAPPLIED
                            || result.Code == ResultCodesApplet.DEPOSIT_RULE_MANDATORY
                            || result.Code == ResultCodesApplet.NOT_APPLICABLE_FOR_DEPOSIT
                            || result.Code == ResultCodesApplet.INVALID_APPORTION_RULE
                            || result.Code == ResultCodesApplet.INVALID_BILLING_GROUP
                            || result.Code == ResultCodesApplet.INVALIDDELINQUENTPROCESSDATE
                            || result.Code == ResultCodesApplet.MANDATORYDELINQUENTPROCESSDATE
                            || result.Code == ResultCodesApplet.INVALIDCLEARBALANCEDATE
                            || result.Code == ResultCodesApplet.MANDATORYCLEARBALANCEDATE)
                        {
                            result = Result.Success;
                        }
                    }
                }
            }

            // The same code list is checked again on every path. This also covers failures in
            // ValidateFormulaChange, ValidateUserInput, the rebate group and approval steps, and
            // codes produced by the save itself. Those paths never reach the inner check. Any
            // other failing code is returned unchanged.
            if (result.Code == ResultCodesApplet.INVALIDAdjustmentkey
                || result.Code == ResultCodesApplet.INVALIDDate
                || result.Code == ResultCodes.INVALIDConversion
                || result.Code == ResultCodesApplet.NUMBROFPROMTPAIDBILLSMANDATORY
                || result.Code == ResultCodesApplet.PROMTPAIDPERIODMANDATORY
                || result.Code == ResultCodesApplet.MANDATORYFOROPTION
                || result.Code == ResultCodesApplet.INVALIDBILLEFFECTIVEDATE
                || result.Code == ResultCodesApplet.MANDATORYGENERATEDATE
                || result.Code == ResultCodesApplet.PROMPTPAIDSTATUSCODESMANDATORY
                || result.Code == ResultCodesApplet.MANDATORYNOTAPPLIED
                || result.Code == ResultCodesApplet.DEPOSIT_RULE_MANDATORY
                || result.Code == ResultCodesApplet.NOT_APPLICABLE_FOR_DEPOSIT
                || result.Code == ResultCodesApplet.INVALID_APPORTION_RULE
                || result.Code == ResultCodesApplet.INVALID_BILLING_GROUP
                || result.Code == ResultCodesApplet.INVALIDDELINQUENTPROCESSDATE
                || result.Code == ResultCodesApplet.MANDATORYDELINQUENTPROCESSDATE
                || result.Code == ResultCodesApplet.INVALIDCLEARBALANCEDATE
                || result.Code == ResultCodesApplet.MANDATORYCLEARBALANCEDATE)
            {
                result = Result.Success;
            }

            // Success is returned when page validation fails, when a listed code was filtered out,
            // or when every step passed.
            return result;
        }

        /// <summary>
        /// Bind Line Item Adjustment grid	 with line associated to adusmtent lineitem setup
        /// </summary>
        /// <param name="keys">Hypeer link Parameters</param>
        /// <returns>Result</returns>
        public Result OnClickAdjustmentAssociate(params object[] keys)
        {
            // Starts successful; FillTab's result decides whether the approval control swap and
            // the later steps run.
            Result result = Result.Success;

            // keys must hold at least one element. keys[0] is converted to a string and passed as
            // the record id, along with the source id and the path of the adjustment tab control.
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_ADJUSTMENTASSOCIATEDLineItemAscx);

            if (result.IsSuccess)
            {
                //swap Approval Levels usercontrol
                if (IsAdvancedApproval())
                {
                    result += this.SwapView(GetDecoratedName("uccApprovalLevel"),
                                                        PagePath + "/AdvancedAdjustmentApproval.ascx");
                }
                else
                {
                    result += this.SwapView(GetDecoratedName("uccApprovalLevel"),
                                                            PagePath + "/LineItemAdjustmentApprovalLevel.ascx");
                }


                if (result.IsSuccess)
                {
                    // The setup is needed only to decide whether the property-based checkbox
                    // should be hidden.
                    ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                    if (objLineItemSetup != null)
                    {
                        // Electric adjustments hide the property-based checkbox, and only when the
                        // control is found on the page.
                        if (objLineItemSetup.BillingFamily == BillingFamily.Electric)
                        {
                            CheckBox chkPropertyBased = FindControl(m_PROPERTYBASEDCheckBox) as CheckBox;
                            if (chkPropertyBased != null)
                            {
                                chkPropertyBased.Visible = false;
                            }
                        }
                    }
                    else
                    {
                        // A missing setup adds an error, but approval-level controls are still
                        // loaded below because that call does not check result.
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL LineItemSetup object in the OnClickAdjustmentAssociate().");
                    }
                }

                // Loads the approval-level controls into whichever view was swapped in above; this
                // runs whenever FillTab succeeded.
                result += LoadApprovalLevelsControls();
            }

            if (result.IsSuccess)
            {
                // The designator handler runs only when the tab load, swap, setup lookup and
                // approval-level load all succeeded.
                result += OnChangeDesignator();
            }


            return result;
        }

        /// <summary>
        /// OnClickComments
        /// </summary>
        /// <param name="keys">Record id for comment tab</param>
        /// <returns>Result</returns>
        public Result OnClickComments(params object[] keys)
        {
            Result result = Result.Success;

            // Loads the comments tab control for the record id in keys[0]. No other controls are
            // adjusted.
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_COMMENTSINFORMATIONLineItemAscx);

            return result;
        }

        /// <summary>
        /// Determines whether this instance is advanced approval.
        /// </summary>
        /// <returns></returns>
        private bool IsAdvancedApproval()
        {
            // Stays false when the setup is missing or its type is not one of the three cases
            // below.
            Boolean retvalue = false;

            ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            if (objLineItemSetup != null)
            {
                // Adjustment and DepositAdjustment share the adjustments feature switch. Rebate
                // uses its own switch. Every other type indicator leaves the value false.
                switch (objLineItemSetup.TypeIndicator)
                {
                    case LineItemSetupTypeIndicator.Adjustment:
                        retvalue = _featureSwitchCollection.IsActivated(BillingFeatureSwitches.AdvancedApprovalforAdjustments);
                        break;
                    case LineItemSetupTypeIndicator.DepositAdjustment:
                        retvalue = _featureSwitchCollection.IsActivated(BillingFeatureSwitches.AdvancedApprovalforAdjustments);
                        break;
                    case LineItemSetupTypeIndicator.Rebate:
                        retvalue = _featureSwitchCollection.IsActivated(BillingFeatureSwitches.AdvancedApprovalforRebates);
                        break;

                }
            }

            return retvalue;
        }

        /// <summary>
        /// Bind Line Item Adjustment grid	 with line associated to adusmtent lineitem setup
        /// </summary>
        /// <param name="keys">Hypeer link Parameters</param>
        /// <returns>Result</returns>
        public Result OnClickDepositAdjustmentAssociate(params object[] keys)
        {
            Result result = Result.Success;

            // Loads the deposit adjustment tab for the record id in keys[0].
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_DEPOSITADJUSTMENTASSOCIATEDLineItemAscx);

            if (result.IsSuccess)
            {
                //swap Approval Levels usercontrol
                if (IsAdvancedApproval())
                {
                    result += this.SwapView(GetDecoratedName("uccApprovalLevel"),
                                                        PagePath + "/AdvancedAdjustmentApproval.ascx");
                }
                else
                {
                    result += this.SwapView(GetDecoratedName("uccApprovalLevel"),
                                                           PagePath + "/LineItemAdjustmentApprovalLevel.ascx");
                }

                // Approval-level controls are loaded whenever FillTab succeeded, whatever the swap
                // returned.
                result += LoadApprovalLevelsControls();
            }

            return result;
        }

        /// <summary>
        /// Onclicks the deposit associate.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <returns></returns>
        public Result OnClickDepositAssociate(params object[] keys)
        {
            Result result = Result.Success;

            // Loads the deposit tab; the delinquency and line item code values are set only after
            // it succeeds.
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_DEPOSITASSOCIATEDLineItemAscx);

            if (result.IsSuccess)
            {
                //To set the value of Delinquency code,delinquency process override,
                //force transfer from collection
                //and line item code in the Deposit tab

                result += SetDelinquencyAndLineItemCodeValue();
                // The setup lookup and service-definition table setup run only when setting the
                // delinquency values succeeded.
                if (result.IsSuccess)
                {
                    ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                    if (objLineItemSetup != null)
                    {
                        // The services table is created only the first time. Later visits to this
                        // tab keep the rows already in page state, and OnClickSave reads those
                        // rows when it saves an initial deposit charge.
                        if (GetStateValue("LineItemSetupServiceDefinitions") == null)
                        {
                            DataTable objdtLineItemSetupServiceDefinition = new DataTable();
                            // The table is passed by ref, so CreateServicesDataTable can fill or
                            // replace it before it is stored in page state.
                            result += CreateServicesDataTable(ref objdtLineItemSetupServiceDefinition);
                            this.SaveStateValue("LineItemSetupServiceDefinitions", objdtLineItemSetupServiceDefinition);
                        }
                        // Controls are shown or hidden according to whether the setup is an
                        // initial deposit charge.
                        result += ShowHideControls(objLineItemSetup.IsInitialDepositCharge);
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                                                        , "LineItemSetup component is null in Complist in OnClickDepositAssociate()");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// OnClickLineItemAssociate
        /// </summary>
        /// <param name="keys">Hypeer Link Key</param>
        /// <returns></returns>
        public Result OnClickLineItemAssociate(params object[] keys)
        {
            Result result = Result.Success;

            // Loads the associated-information tab for the record id in keys[0].
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_ASSOCIATEDINFORMATIONLineItemAscx);

            if (result.IsSuccess)
            {
                ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                if (objLineItemSetup != null)
                {
                    // Hide or Show the ReadingBased or the FixChargeBaseService
                    if (objLineItemSetup.ServiceBasedTypeIndicator == LineItemSetupSrvBasedOption.FixedCharge)
                    {
                        // A fixed-charge setup drops any value formula before the fixed-charge
                        // control is shown, so a formula built for the reading-based view is not
                        // kept.
                        objLineItemSetup.ValueFormula.Clear();
                        result += this.SwapView(GetDecoratedName("uccServicebasedCalculation"),
                                              PagePath + m_FIXEDCHARGEBASEDSERVICEAscx);

                    }
                    else
                    {
                        // Every option other than FixedCharge gets the reading-based service
                        // control.
                        result += this.SwapView(GetDecoratedName("uccServicebasedCalculation"),
                                              PagePath + m_READINGBASEDSERVICEAscx);
                    }

                    // CQ# 18598 : Hiding the Budget Billing tab option based on the FeatureSwitch setting
                    if (!_featureSwitchCollection.IsActivated(BillingFeatureSwitches.UtilityBudgetBilling))
                    {
                        // With the budget billing switch off, the whole budget billing group is
                        // hidden when it is found. The direct cast throws if the control under
                        // that id is not a GroupArea.
                        GroupArea gaBb = (GroupArea)FindControl(m_gaBudgetBilling);
                        if (gaBb != null)
                        {
                            gaBb.Visible = false;
                        }
                    }
                    else
                    {
                        // With the switch on, the variance checkbox is enabled only for setups
                        // included in the budgeted amount. The settle line item box is enabled
                        // only when the setup is also a budget-billing variant. Both controls must
                        // be found for either change to be made.
                        CheckBox cbAllowsVariance = (CheckBox)FindControl(m_cbAllowsVariance);
                        EditBox ebSettleLineItem = (EditBox)FindControl(m_ebSettleLineItem);
                        if (cbAllowsVariance != null && ebSettleLineItem != null && objLineItemSetup.IncludeInBudgetedAmount)
                        {
                            cbAllowsVariance.Enabled = true;
                            ebSettleLineItem.Enabled = objLineItemSetup.IsBudgetBillingVariant;
                        }
                    }

                    // The rate change algorithm dropdown is adjusted for this setup after the
                    // service view has been chosen.
                    result += ShowRateChangeAlgorithmDropDown(objLineItemSetup);
                }

                // Runs whenever FillTab succeeded, even when the setup was missing.
                result += SetDelinquencyAndLineItemCodeValue();
            }


            return result;
        }

        /// <summary>
        ///  OnSelectionChangeInCludeBudgetedAmount when user clicks on the include in budject amount then enable/disable the  allows variances
        /// </summary>
        /// <returns>Result</returns>
        public Result OnSelectionChangeInCludeBudgetedAmount()
        {
            Result result = Result.Success;

            //fetch the include in budgeted amount object and decide 
            // The checkbox value is cast straight to bool, so the control must return a bool.
            bool inludebudgt = (bool)GetControlValueContaining(GetDecoratedName(m_cbIncludeInBudgetedAmount));

            // Page commands change the client-side controls: the variance checkbox is enabled
            // exactly when include-in-budgeted-amount is checked.
            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_cbAllowsVariance), "enabled", inludebudgt));

            // Unchecking include-in-budgeted-amount also unchecks the variance box, makes the
            // settle line item optional and disables it. This keeps the dependent controls
            // consistent on the client.
            if (!inludebudgt)
            {
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_cbAllowsVariance), "checked", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_ebSettleLineItem), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_ebSettleLineItem), "enabled", false));
            }

            ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

            // The server-side settlement line item is cleared to match the cleared client
            // controls. Checking the box leaves it unchanged.
            if (!inludebudgt)
            {
                objLineItemSetup.SettlementLineItemSetup.Clear();
            }


            return result;
        }

        /// <summary>
        /// OnSelectionChangeAllowsVariance when uses clicks on the allows variance then the settle line item mandadatory
        /// </summary>
        /// <returns></returns>
        public Result OnSelectionChangeAllowsVariance()
        {
            Result result = Result.Success;

            // The checkbox value is cast directly to bool.
            bool allowVariance = (bool)GetControlValueContaining(GetDecoratedName(m_cbAllowsVariance));

            // The settle line item box becomes required and enabled together with the variance
            // checkbox, and both are turned off when the box is unchecked.
            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_ebSettleLineItem), "Required", allowVariance));
            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_ebSettleLineItem), "enabled", allowVariance));

            ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

            // Unchecking variance clears the stored settlement line item, so a value chosen
            // earlier is not saved.
            if (!allowVariance)
            {
                objLineItemSetup.SettlementLineItemSetup.Clear();
            }

            return result;
        }

        /// <summary>
        /// OnClickSettlementLineItemSetupPopup() for Settle Line Item if user clicks on the magnifying glass
        /// </summary>
        /// <returns></returns>
        public Result OnClickSettlementLineItemSetupPopup()
        {
            Result result = Result.Success;
            // The current settlement code is passed so the search opens with it.
            ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

            // Opens the line item search limited to the Adjustment type and ClientChar family,
            // with the one-off option NotApplicable. OnLineItemSetupPopupClose receives the
            // selection.
            result += CallChildApplet(m_LINEITEMSearchAppletMoniker
                                    , new EventDelegate(OnLineItemSetupPopupClose)
                                    , LineItemSetupTypeIndicator.Adjustment
                                    , objLineItemSetup.SettlementLineItemSetup.Code
                                    , true
                                    , BillingFamily.ClientChar
                                    , objLineItemSetup
                                    , new object[] { LineItemSetupOneOffOption.NotApplicable });

            return result;
        }

        /// <summary>
        /// OnLineItemSetupPopupClose
        /// </summary>
        /// <param name="p_Return">GridState param</param>
        /// <returns>Result</returns>
        public Result OnLineItemSetupPopupClose(params object[] p_Return)
        {
            Result result = Result.Success;
            // Anything other than a GridState in the first slot is ignored, and the method returns
            // Success with no change.
            if (p_Return != null && p_Return.Length > 0 && p_Return[0] is GridState)
            {

                GridState objGridState = p_Return[0] as GridState;

                // With no selected row, the settlement line item stays as it was.
                if (objGridState.SelectedRows.Count > 0)
                {
                    // Key and code are read from the first selected row only; other selected rows
                    // are ignored.
                    int LineItemSetupKey = Converter.CastToInt(objGridState.SelectedRows[0].Cells["LineItemSetup.LineItemSetupKey"].Value);
                    string strCode = Converter.CastToString(objGridState.SelectedRows[0].Cells["LineItemSetup.Code"].Value);

                    ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                    if (objLineItemSetup != null)
                    {
                        // Key and code are written onto the settlement line item of the setup
                        // being edited.
                        objLineItemSetup.SettlementLineItemSetup.LineItemSetupKey = LineItemSetupKey;
                        objLineItemSetup.SettlementLineItemSetup.Code = strCode;
                    }
                    else
                    {
                        // The error for a missing setup carries an empty message.
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "");
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// OnClickOneoffChargeAssociate
        /// </summary>
        /// <param name="keys">Record key</param>
        /// <returns>Result</returns>
        public Result OnClickOneoffChargeAssociate(params object[] keys)
        {
            Result result = Result.Success;

            // Loads the one-off charge tab for the record id in keys[0].
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_OneoffChargeASSOCIATEDLineItemAscx);

            if (result.IsSuccess)
            {
                ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                if (objLineItemSetup != null)
                {
                    //CQ# 64806 Fixing the Delinquency Exempt check box displaying issue for non-electric and non-client char lineitem.
                    if (objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.NotApplicable || objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Status_Change)
                    {
                        // The delinquency exempt checkbox is shown only for the NotApplicable and
                        // Status_Change options and hidden for every other option.
                        result += ShowDelinquencyExemptCheckBox(true);
                    }
                    else
                    {
                        result += ShowDelinquencyExemptCheckBox(false);
                    }

                    // Three layouts follow. NotApplicable clears the condition formula and shows
                    // the none-based and quantity/value controls. One_Off_Quantity and
                    // Both_Quantity_Other show a blank one-off control and the quantity-based
                    // control. Every other option clears both flags and shows the
                    // discount/surcharge control.
                    if (objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.NotApplicable)
                    {
                        // Clearing here keeps a condition formula from a previous option from
                        // being saved with a NotApplicable setup.
                        objLineItemSetup.ConditionFormula.Clear();
                        result += this.SwapView(GetDecoratedName("uccOneOffType"),
                                               PagePath + m_NONEBASEDONEOFFAscx);



                        result += this.SwapView(GetDecoratedName("uccQuantityValueBased"),
                                            PagePath + m_QUANTITYVALUEBASEDONEOFFAscx);
                    }
                    else if (objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.One_Off_Quantity || objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Both_Quantity_Other)
                    {

                        // The one-off type area is blanked first; the quantity-based control is
                        // swapped in only if that swap succeeded.
                        result += this.SwapView(GetDecoratedName("uccOneOffType"),
                                              PagePath + m_LINEITEMSETUPBLANKAscx);

                        if (result.IsSuccess)
                        {
                            //CQ#29203 / 32154 Fix for disappearing popup when 'Quantity base' selected
                            result += this.SwapView(GetDecoratedName("uccQuantityValueBased"),
                                                PagePath + m_QUANTITYBASEDONEOFFAscx);
                        }
                    }
                    else
                    {
                        // Both the value-based and quantity-based flags are cleared, because this
                        // layout shows neither control and the blank view replaces them.
                        objLineItemSetup.IsValueBased = false;
                        objLineItemSetup.IsQuantityBased = false;
                        result += this.SwapView(GetDecoratedName("uccOneOffType"),
                                            PagePath + m_DISCOUNTSURCHARGEBASEDONEOFFAscx);
                        result += this.SwapView(GetDecoratedName("uccQuantityValueBased"),
                                             PagePath + m_LINEITEMSETUPBLANKAscx);
                    }

                    // Electric one-off charges hide the delinquency exempt checkbox and the
                    // one-off type dropdown. This overrides the
                    // ShowDelinquencyExemptCheckBox(true) call above.
                    if (objLineItemSetup.BillingFamily == BillingFamily.Electric && objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.OneOffCharge)
                    {
                        CheckBox cbDelinquencyExempt = FindControl(GetDecoratedName(m_DELINQUENCYEXEMPTCheckBox)) as CheckBox;
                        if (cbDelinquencyExempt != null)
                        {
                            cbDelinquencyExempt.Visible = false;
                        }
                        else
                        {
                            // When the checkbox is not in the server control tree, a page command
                            // hides it on the client instead.
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_DELINQUENCYEXEMPTCheckBox), "Visible", false));
                        }

                        DropDownBox ddOneOffType = FindControl(GetDecoratedName("ddOneOffType")) as DropDownBox;
                        if (ddOneOffType != null)
                        {
                            ddOneOffType.Visible = false;
                        }
                        else
                        {
                            // Same fallback for the one-off type dropdown.
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddOneOffType"), "Visible", false));
                        }
                    }  // If condition ends here
                }
            }


            if (result.IsSuccess)
            {
                // Delinquency and line item code values are set only when everything above
                // succeeded.
                result += SetDelinquencyAndLineItemCodeValue();
            }

            return result;
        }

        /// <summary>
        /// OnClickNSFAssociate
        /// </summary>
        /// <param name="keys">Hypeer Link key</param>
        /// <returns>Result</returns>
        /// 
        public Result OnClickNSFAssociate(params object[] keys)
        {
            Result result = Result.Success;

            // Loads the NSF tab for the record id in keys[0]; the delinquency values are set only
            // if that load succeeded.
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_NSFASSOCIATEDLineItemAscx);

            if (result.IsSuccess)
            {
                result += SetDelinquencyAndLineItemCodeValue();
            }

            return result;
        }

        /// <summary>
        /// OnClickFeeAssociate
        /// </summary>
        /// <param name="keys">Hypeer link keys</param>
        /// <returns>Result</returns>
        /// 
        public Result OnClickFeeAssociate(params object[] keys)
        {
            Result result = Result.Success;

            // Loads the fee and recurring tab. The penalty handling below runs even when this load
            // fails.
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_FEEANDRECURRINGASSOCIATEDTABAscx);

            //For CQ# 64869 : Based upon the lineitem code made the field(Penalty) invisible.
            ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            if (objLineItemSetup != null)
            {
                // Every type except LateFee hides the penalty box and empties its text, so a stale
                // penalty value is not posted back.
                if (objLineItemSetup.TypeIndicator != LineItemSetupTypeIndicator.LateFee)
                {
                    EditBox ebPenalty = FindControl(m_PENALTYEditBox) as EditBox;
                    if (ebPenalty != null)
                    {
                        ebPenalty.Visible = false;
                        ebPenalty.Text = "";
                    }
                }
            }
            //CQ# 64869 ends here

            if (result.IsSuccess)
            {
                // Runs only when FillTab succeeded.
                result += SetDelinquencyAndLineItemCodeValue();
            }

            return result;
        }

        /// <summary>
        /// OnClickRefundAssociate
        /// </summary>
        /// <param name="keys">Record id.</param>
        /// <returns>Result</returns>
        public Result OnClickRefundAssociate(params object[] keys)
        {
            Result result = Result.Success;

            // Refund and initial deposit share one tab control, so this handler and
            // OnClickInitialDepositAssociate load the same path.
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_REFUNDANDINITIALDEPOSITASSOCIATEDTABAscx);

            return result;
        }

        /// <summary>
        /// Onclicks the initial deposit associate.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <returns></returns>
        public Result OnClickInitialDepositAssociate(params object[] keys)
        {
            Result result = Result.Success;

            // Same control path as OnClickRefundAssociate.
            result += FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + m_REFUNDANDINITIALDEPOSITASSOCIATEDTABAscx);

            return result;
        }


        /// <summary>
        /// OnDefaultAdjustmentTypePopup
        /// </summary>
        /// <returns>
        /// Result
        /// </returns>
        public Result OnDefaultAdjustmentTypePopup()
        {
            Result result = Result.Success;
            ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            if (objLineItemSetup != null)
            {
                // DepositAdjustment, DepositRefund and Refund setups search with the deposit
                // adjustment type. Every other type searches with the plain adjustment type. Both
                // searches pass the current default adjustment code and the setup's billing
                // family.
                if (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.DepositAdjustment || objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.DepositRefund || objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Refund)
                {
                    result += CallChildApplet(m_LINEITEMSearchAppletMoniker
                                            , new EventDelegate(OnDefaultAdjustmentTypePopupClosed)
                                            , m_DEPOSITADJUSTMENTType
                                            , objLineItemSetup.DefaultAdjustmentSetup.Code
                                            , true
                                            , objLineItemSetup.BillingFamily);
                }
                else
                {
                    result += CallChildApplet(m_LINEITEMSearchAppletMoniker
                                            , new EventDelegate(OnDefaultAdjustmentTypePopupClosed)
                                            , m_ADJUSTMENTType
                                            , objLineItemSetup.DefaultAdjustmentSetup.Code
                                            , true
                                            , objLineItemSetup.BillingFamily);
                }
            }
            else
            {
                // A missing setup adds an error, and no popup opens.
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                                                    , LoadLocalString("OnDefaultAdjustmentTypePopupNullObj"));
            }
            return result;
        }

        /// <summary>
        /// //  Method to Pass the Event as a Callback for the Event To the
        /// //  LineItemSetsearch Applet from the This applet
        /// //  Method It Returns after the User has made a Selection
        /// //  In This Case this Method will get called when User Selects
        /// //  a Row In the LineItemSetsearch Applet.Grid<!--  -->
        /// </summary>
        /// <param name="p_Return">List of Params</param>
        /// <returns></returns>
        public Result OnDefaultAdjustmentTypePopupClosed(params object[] p_Return)
        {
            Result result = Result.Success;
            // A null return array produces a warning. An empty array, a first element that is not
            // a GridState, or no selected row leaves the default adjustment unchanged and returns
            // Success.
            if (p_Return != null)
            {
                if (p_Return.Length > 0)
                {
                    //Grid State is here to keep track of the UI 
                    //passing back the proper information
                    GridState State = (p_Return[0] as GridState);
                    if (State != null && State.SelectedRows.Count > 0)
                    {
                        // Only the first selected row is read.
                        GridState.GridRow r = State.SelectedRows[0];
                        object key = r.Cells["LineItemSetup.LineItemSetupKey"].Value;
                        object code = r.Cells["LineItemSetup.Code"].Value;
                        // The key and code cells are converted before the setup is looked up, so
                        // the conversion runs even when the setup turns out to be missing.
                        int LineItemSetupKey = Converter.CastToInt(key);
                        string strCode = Converter.CastToString(code);


                        ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                        if (objLineItemSetup != null)
                        {
                            // The chosen code and key are written onto the default adjustment of
                            // the setup being edited.
                            objLineItemSetup.DefaultAdjustmentSetup.Code = strCode;
                            objLineItemSetup.DefaultAdjustmentSetup.LineItemSetupKey = LineItemSetupKey;

                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, LoadLocalString("OnDefaultAdjustmentTypePopupClosedNullComponent"));
                        }
                    }
                }
            }
            else
            {
                // The warning carries a localized message.
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Warning, LoadLocalString("OnDefaultAdjustmentTypePopupClosedNullReturnValue"));
            }

            return result;

        }


        /// <summary>
        /// Opens the LineItemSetupSearch Applet from the This applet 
        /// with OnLineItemSetupPopUpClosed as the callback that is called
        /// when the user makes a Selection.
        /// </summary>
        /// <returns></returns> 
        public Result OnLineItemPopUp()
        {
            Result result = Result.Success;

            // The setup's type indicator, converted to its name, and its code prefill the search.
            ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

            if (objLineItemSetup != null)
            {
                // CQ:19456 - Prepopulating The Settings parameter when the Line item being searched is expired, now we will only allow the user
                // to search based on criteria
                if (objLineItemSetup.ExpireDate != NullDefault.DateTimeDefault && objLineItemSetup.ExpireDate < System.DateTime.Today)
                {
                    result += CallChildApplet(m_LINEITEMSearchAppletMoniker
                                                , new EventDelegate(OnLineItemSetupPopUpClosed), objLineItemSetup.TypeIndicator.ToString(), objLineItemSetup.Code, false);
                }
                else
                {
                    result += CallChildApplet(m_LINEITEMSearchAppletMoniker
                                                , new EventDelegate(OnLineItemSetupPopUpClosed), objLineItemSetup.TypeIndicator.ToString(), objLineItemSetup.Code, true);
                }
            }
            else
            {
                // A missing setup adds an error, and no search opens.
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, LoadLocalString("OnLineItemPopUpNullLObj"));
            }

            return result;
        }

        /// <summary>
        /// //  Method to Pass the Event as a Callback for the Event To the
        /// //  LineItemSetsearch Applet from the This applet
        /// //  Method It Returns after the User has made a Selection
        /// //  In This Case this Method will get called when User Selects
        /// //  a Row In the LineItemSetupSearch Applet.Grid<!--  -->
        /// </summary>
        /// <param name="p_Return">List of Params</param>
        /// <returns></returns>
        public Result OnLineItemSetupPopUpClosed(params object[] p_Return)
        {
            Result result = Result.Success;
            // A null return array produces a warning. An empty array or no selection changes
            // nothing.
            if (p_Return != null)
            {
                if (p_Return.Length > 0)
                {
                    //Grid State is here to keep track of the UI 
                    //passing back the proper information
                    GridState State = (p_Return[0] as GridState);
                    if (State != null && State.SelectedRows.Count > 0)
                    {
                        // Only the first selected row is used; its code and description are
                        // converted to strings.
                        GridState.GridRow r = State.SelectedRows[0];
                        object code = r.Cells["LineItemSetup.Code"].Value;
                        object description = r.Cells["LineItemSetup.Description"].Value;

                        string strCode = Converter.CastToString(code);
                        string strDescription = Converter.CastToString(description);

                        // The chosen code and description go into edit boxes on the page, not onto
                        // the setup component.
                        result += base.SetControlValueContaining(m_LINEITEMEditBox, strCode);
                        result += base.SetControlValueContaining("ebLineItemdescription", strDescription);
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Warning, LoadLocalString("OnLineItemPopUpClosedNullReturnValue"));
            }


            return result;
        }

        /// <summary>
        /// Method to Pass the Event as a Callback for the Event To the
        /// RateCodePopupApplet from the This applet
        /// Method It Returns after the User has made a Selection
        /// In This Case this Method will get called when User Selects
        /// a Row In the RatecodePopupApplet.Grid
        /// </summary>
        /// <returns></returns>
        public Result OnRateCodePopup()
        {
            Result result = Result.Success;
            ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            RateCodeType ratecodeType = RateCodeType.AllRateCodeType;
            // The value currently typed in the rate code box is read and passed to the popup.
            object RateCode = base.GetControlValueContaining(m_RATECODEEditBox);
            // Only a non-null value opens the popup; otherwise a warning is added and nothing
            // opens.
            if (RateCode != null)
            {
                // WaterRate setups search water service rate codes. Every other type searches
                // water band rate codes.
                if (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.WaterRate)
                {
                    ratecodeType = RateCodeType.WaterServiceRateCode;
                }
                else
                {
                    ratecodeType = RateCodeType.WaterBandRateCode;
                }
                //return null will indicate that the user clicks cancel button
                result += CallChildApplet(m_RATECODEPopupApplet
                                          , new EventDelegate(OnRateCodePopupClosed)
                                          , RateCode, ratecodeType);
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Warning,
                                                            LoadLocalString("OnRateCodePopupUnabletoReadValue"));
            }

            return result;
        }

        /// <summary>
        /// Method to Pass the Event as a Callback for the Event To the
        /// RateTable search Applet from the This applet 
        /// Method It Returns after the User has made a Selection
        /// In This Case this Method will get called when User Selects
        /// a Row In the RatetableSetupSearch Applet.Grid
        /// </summary>
        /// <param name="p_SelectedRecord">Place holder for List of Params</param>
        /// <returns></returns>
        public Result OnRateCodePopupClosed(params object[] p_SelectedRecord)
        {
            Result result = Result.Success;

            // A null array produces a warning. An empty array or no selection leaves the rate code
            // unchanged and returns Success.
            if (p_SelectedRecord != null)
            {
                if (p_SelectedRecord.Length > 0)
                {
                    GridState SelGridState = (p_SelectedRecord[0] as GridState);
                    if (SelGridState != null && SelGridState.SelectedRows.Count > 0)
                    {
                        // The rate code and its key are read from the first selected row.
                        GridState.GridRow r = SelGridState.SelectedRows[0];
                        object rateCode = r.Cells["RateCode.RateCode"].Value;
                        object ratecodeKey = r.Cells["RateCode.RateCodeKey"].Value;
                        ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                        if (objLineItemSetup != null)
                        {
                            // Both values are written onto the setup's RateCode object, code as a
                            // string and key as an int.
                            objLineItemSetup.RateCode.RateCode = Converter.CastToString(rateCode);
                            objLineItemSetup.RateCode.RateCodeKey = Converter.CastToInt(ratecodeKey);
                        }
                        else
                        {
                            // A missing setup adds an error, and the selection is dropped.
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                                                         , LoadLocalString("OnRateTableSetupPopupClosedNullComponent"));
                        }
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Warning, LoadLocalString("OnLineItemPopUpClosedNullReturnValue"));
            }

            return result;
        }
    }
}
