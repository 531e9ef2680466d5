/*
 * Handles events on a line item setup screen by reading and changing the ILineItemSetup component
 * that each handler fetches from CompList under m_LINEITEMSETUP. Popups for the penalty code,
 * service definition, value formula and rebate group are opened with a close delegate. Each close
 * handler reads the first selected row or the returned values back into the component, the
 * controls or state. Type, designation and checkbox changes swap user controls with SwapView and
 * queue enable or visibility commands on Page. The services grid is mirrored in a DataTable kept
 * in state under "LineItemSetupServiceDefinitions"; the add, edit and delete handlers update that
 * table, rebind the grid from it and save it back. Two state values link handlers in order: the
 * penalty code saved by the penalty popup is read later by the designation and transfer-balance
 * handlers, and a formula key parked by the formula popup is used once by the next add or edit.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Configuration;
using Welririx.Core.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Attributes;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Collections.Generic;
using System.Data;

namespace Welririx.Billing
{
    public partial class ManageLineItemApplet : ChildVisualApplet
    {
        /// <summary>
        /// Opens the penalty code popup with the current penalty edit box value as its only
        /// argument; the popup's return comes back through OnPenaltyCodePopupClosed, the delegate
        /// passed here.
        /// </summary>
        public Result OnPenaltyCodePopup()
        {
            Result res = Result.Success;
            object objCode = GetControlValueContaining(m_PENALTYEditBox);
            // Only a null control value stops here, with a Fatal result and no popup; an empty but
            // non-null value still opens the popup.
            if (objCode != null)
            {
                res += CallChildApplet(m_PenaltyCode_POPUPApplet, new EventDelegate(OnPenaltyCodePopupClosed), new object[] { objCode });
            }
            else
            {
                res += new Result(this, ResultCodesApplet.FAILEDOperation, Result.Severity.Fatal,
                    LoadLocalString("OnPenaltyCodePopupUnabletoReadValue"));
            }
            return res;
        }

        /// <summary>
        /// Callback for the penalty popup: it expects a GridState as the first argument and copies
        /// the code and key of the first selected row into the component's PenaltyCode.
        /// </summary>
        public Result OnPenaltyCodePopupClosed(params object[] p_Return)
        {
            Result res = Result.Success;
            GridState gsPenalty;
            object objPenaltyCode;
            object objPenaltyCodeKey;
            // A null or empty argument list, a first argument that is not a GridState, or a grid
            // with no selected rows all return Success and change nothing, so cancelling the popup
            // is silent.
            if (p_Return != null && p_Return.Length > 0)
            {
                gsPenalty = p_Return[0] as GridState;
                if (gsPenalty != null && gsPenalty.SelectedRows.Count > 0)
                {
                    GridState.GridRow gsrPenalty = gsPenalty.SelectedRows[0];
                    objPenaltyCode = gsrPenalty.Cells["PenaltyCode.Code"].Value;
                    objPenaltyCodeKey = gsrPenalty.Cells["PenaltyCode.PenaltyCodeKey"].Value;
                    // The code is also kept in state under m_SVLINEITEMSETUPPENALTYCODE, where
                    // OnChangeDesignator and OnSelectUseForTransferBalance read it to reload
                    // PenaltyCode; it is saved even when the component lookup below fails.
                    SaveStateValue(m_SVLINEITEMSETUPPENALTYCODE, gsrPenalty.Cells["PenaltyCode.Code"].Value);

                    ILineItemSetup comLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                    if (comLineItemSetup != null)
                    {
                        // The code is stored as a string and the key as an int, both read from the
                        // named cells of the same selected row.
                        comLineItemSetup.PenaltyCode.Code = Converter.CastToString(objPenaltyCode);
                        comLineItemSetup.PenaltyCode.PenaltyCodeKey = Converter.CastToInt(objPenaltyCodeKey);
                    }
                    else
                    {
                        res += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                            LoadLocalString("OnPenaltyCodePopupClosedNullComponent"));
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Runs when the one-off type changes: it first refills the associated tab, then picks the
        /// delinquency checkbox visibility and the views from OneOffTypeIndicator.
        /// </summary>
        public Result OnSelectedOneOffTypeChange()
        {
            Result result = Result.Success;
            // If refilling the tab fails, nothing else runs and the failed result is returned.
            result += FillTab("tpOneoffCharge", "tpAssociated", PagePath + m_OneoffChargeASSOCIATEDLineItemAscx);
            if (result.IsSuccess)
            {
                ILineItemSetup comLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                if (comLineItemSetup != null)
                {
                    object objDORSession = null;
                    // The discount-or-surcharge choice saved in session is read here but used only
                    // by the final else branch.
                    GetSessionStateValue(m_DISCOUNTOrSurcharge, "str", out objDORSession);
                    string sOption = Converter.CastToString(objDORSession);
                    // The delinquency exempt checkbox is shown only for None and
                    // Quantity_Based_and_Value_Based and is hidden for every other indicator.
                    if (comLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.None ||
                        comLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Quantity_Based_and_Value_Based)
                    {
                        result += ShowDelinquencyExemptCheckBox(true);
                    }
                    else
                    {
                        result += ShowDelinquencyExemptCheckBox(false);
                    }
                    // None clears ConditionFormula and loads the none-based and
                    // quantity/value-based views; Value_Based and Bill_Summary_Excl_PTP blank the
                    // one-off slot and load the quantity-based view; every other indicator goes to
                    // OnChangeSurchargeDiscountOption with the session option.
                    if (comLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.None)
                    {
                        comLineItemSetup.ConditionFormula.Clear();

                        result += SwapView(GetDecoratedName("uccOneOffType"), PagePath + m_NONEBASEDONEOFFAscx);
                        result += SwapView(GetDecoratedName("uccQuantityValueBased"), PagePath + m_QUANTITYVALUEBASEDONEOFFAscx);
                    }
                    else if (comLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Value_Based ||
                        comLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Bill_Summary_Excl_PTP)
                    {
                        result += SwapView(GetDecoratedName("uccOneOffType"), PagePath + m_LINEITEMSETUPBLANKAscx);
                        // In this branch the second view is swapped only when blanking the first
                        // succeeded; the None branch above runs both swaps one after the other
                        // without a check between them.
                        if (result.IsSuccess)
                        {
                            result += SwapView(GetDecoratedName("uccQuantityValueBased"), PagePath + m_QUANTITYBASEDONEOFFAscx);
                        }
                    }
                    else
                    {
                        result += OnChangeSurchargeDiscountOption(comLineItemSetup, sOption);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs when the service-based type changes. It refills the associated tab first and, only
        /// if that succeeds, chooses the calculation view and the rate change algorithm field.
        /// </summary>
        public Result OnSelectedServiceBasedTypeChange()
        {
            Result result = Result.Success;

            result += FillTab("tpLineItem", "tpAssociated", PagePath + m_ASSOCIATEDINFORMATIONLineItemAscx);
            if (result.IsSuccess)
            {
                ILineItemSetup comLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                if (comLineItemSetup != null)
                {
                    // Fixed_Charge clears ValueFormula before loading the fixed-charge view; any
                    // other indicator loads the reading-based view and leaves ValueFormula as it
                    // is.
                    if (comLineItemSetup.ServiceBasedTypeIndicator == LineItemSetupSrvBasedOption.Fixed_Charge)
                    {
                        comLineItemSetup.ValueFormula.Clear();
                        result += SwapView(GetDecoratedName("uccServicebasedCalculation"),
                            PagePath + m_FIXEDCHARGEBASEDSERVICEAscx);
                    }
                    else
                    {
                        result += SwapView(GetDecoratedName("uccServicebasedCalculation"),
                            PagePath + m_READINGBASEDSERVICEAscx);
                    }

                    //to display or hide rate change algorithm field for base service types
                    result += ShowRateChangeAlgorithmDropDown(comLineItemSetup);
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the generic search window with OnServiceDefinitionPopUpClose as the delegate that
        /// receives the selection.
        /// </summary>
        public Result OnServiceDefinitionPopUp()
        {
            Result result = Result.Success;
            result += OpenGenericSearchWindow(new EventDelegate(OnServiceDefinitionPopUpClose), true, true);
            return result;
        }

        public Result OnServiceDefinitionPopUpClose(params object[] p_objGridState)
        {
            Result result = Result.Success;
            // A null or empty argument list returns Success. A first argument that is not a
            // GridState gives an Error, while a GridState with no selected row returns Success and
            // leaves the values unchanged.
            if (p_objGridState != null && p_objGridState.Length > 0)
            {
                GridState gsServiceDefinitions = p_objGridState[0] as GridState;
                if (gsServiceDefinitions != null && gsServiceDefinitions.SelectedRows.Count > 0)
                {
                    // Cell 1 of the first selected row fills the source control and cell 0 is the
                    // service definition key. Without a selected row the values stay unchanged.
                    SetControlValueContaining(VContext.SourceID, gsServiceDefinitions.SelectedRows[0].Cells[1].Value);

                    if (result.IsSuccess)
                    {
                        // The key cell is cast to int before it is passed to
                        // SetServiceDefinitionKey.
                        result += SetServiceDefinitionKey(Converter.CastToInt(gsServiceDefinitions.SelectedRows[0].Cells[0].Value));
                    }
                }
                else if (gsServiceDefinitions == null)
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                        "NULL GridState in OnServiceDefinitionPopUpClose().");
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the formula popup applet by its full name with eight positional arguments: true,
        /// the service definitions moniker, m_EVTNAME, -1, a title text and three zeros. Changing
        /// their order or count changes what the popup receives; its result comes back in
        /// OnLineItemServiceDefinitionsValueFormulaPopupClose.
        /// </summary>
        public Result OnClickLineItemServiceDefinitionsValueFormulaPopup()
        {
            Result result = Result.Success;

            result += CallChildApplet("Welririx.EventMaintenance.FormulaPopupApplet",
                new EventDelegate(OnLineItemServiceDefinitionsValueFormulaPopupClose),
                new object[] { true, m_LINEITEMSETUPSERVICEDEFINITIONSMoniker, m_EVTNAME, -1, "Line Item Setup Formula Popup", 0, 0, 0 });
            return result;
        }

        public Result OnLineItemServiceDefinitionsValueFormulaPopupClose(params object[] p_objSelectedFormula)
        {
            Result result = Result.Success;
            // Only a two-item return is handled: an int key at index 0 and a string code at index
            // 1, both taken with direct casts. A return with any other item count leaves the state
            // and the grid unchanged and still returns Success.
            if (p_objSelectedFormula.Length == 2)
            {
                int iKey = (int)p_objSelectedFormula[0];
                string sCode = (string)p_objSelectedFormula[1];

                // The key is parked in state under "gcValueFormulaKey" so that the next
                // OnAddServices or OnEditServices writes it into the services table and then
                // clears it; the grid's code and key cells are also set.
                SaveStateValue("gcValueFormulaKey", iKey);
                SetControlValueContaining("gdServices!gcValueFormulaCode", sCode);
                SetControlValueContaining("gdServices!gcValueFormulaKey", iKey);
            }
            return result;
        }

        /// <summary>
        /// Receives a Yes/No answer as its first argument and either deletes the line item setup
        /// service definitions or restores the initial deposit charge flag.
        /// </summary>
        public Result OnContinueDelLineItemSetupSrvDefns(params object[] objYesNo)
        {
            Result result = Result.Success;
            // Only the exact, case-sensitive text "Yes" counts; an empty argument array or any
            // other text goes to the No branch.
            if (objYesNo.Length > 0
                && Converter.CastToString(objYesNo[0]).Equals("Yes"))
            {
                result += DeleteLineItemSetupServiceDefinitions();
                if (result.IsSuccess)
                {
                    // Dependent controls are hidden through ShowHideControls(false) only after the
                    // delete succeeded.
                    result += ShowHideControls(false);
                }
            }
            else  //No 
            {
                ILineItemSetup comLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                if (comLineItemSetup != null)
                {
                    // On No, IsInitialDepositCharge is set back to true. This is the opposite of
                    // the unchecked state that OnSelectInitialDepositCharge handles by calling
                    // DisplayDeleteLineItemSetupServiceDefns.
                    comLineItemSetup.IsInitialDepositCharge = true;
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                        "Null object LineItemSetup in CompList in OnContinueDelLineItemSetupSrvDefns().");
                }
            }
            return result;
        }

        /// <summary>
        /// Reacts to a designation change. It sets which deposit and delinquency checkboxes are
        /// enabled, then either applies the transfer balance rule or handles the penalty code.
        /// </summary>
        public Result OnChangeDesignator()
        {
            Result res = Result.Success;

            ILineItemSetup comLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            if (comLineItemSetup != null)
            {
                // Designation is compared upper-cased, so "dr" matches DR. DR enables delinquency
                // exempt, disables deposit adjustment and resets IsDepositApplicable; CR does the
                // reverse and resets IsDelinquencyExempt; any other value disables both checkboxes
                // and resets both flags.
                if (comLineItemSetup.Designation.ToUpper().Equals("DR"))
                {
                    res += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_DELINQUENCYEXEMPTCheckBox),
                        "enabled", true));
                    res += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_APPLYDEPOSITADJCheckBox),
                        "enabled", false));
                    comLineItemSetup.IsDepositApplicable = false;
                }
                else if (comLineItemSetup.Designation.ToUpper().Equals("CR"))
                {
                    comLineItemSetup.IsDelinquencyExempt = false;
                    res += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_DELINQUENCYEXEMPTCheckBox),
                        "enabled", false));
                    res += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_APPLYDEPOSITADJCheckBox),
                        "enabled", true));
                }
                else
                {
                    comLineItemSetup.IsDelinquencyExempt = false;
                    comLineItemSetup.IsDepositApplicable = false;
                    res += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_DELINQUENCYEXEMPTCheckBox),
                        "enabled", false));
                    res += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_APPLYDEPOSITADJCheckBox),
                        "enabled", false));
                }

                // While transfer balance is set, any designation other than
                // NullDefault.StringDefault is refused: a message is shown, the designation
                // control is reloaded, and Designation is reset before PopulateDesignations runs.
                if (comLineItemSetup.IsForTransferBalance)
                {
                    if (!comLineItemSetup.Designation.ToUpper().Equals(NullDefault.StringDefault))
                    {
                        res += DisplayMessage(m_USEFORTRANSFERBALANCE, NullDefault.StringDefault);
                        if (res.IsSuccess)
                        {
                            res += SwapView(m_DESIGNATIONUcc, PagePath + m_LINEITEMDESIGNATIONCONTROLAscx);
                        }

                        if (res.IsSuccess)
                        {
                            // Designation is reset only when the combo box is found after the
                            // swap; if it is not found, the message and the swap have still
                            // happened but the value stays.
                            DropDownBox ddDesignation = FindControl(m_DESIGNATIONComboBox) as DropDownBox;
                            if (ddDesignation != null)
                            {
                                comLineItemSetup.Designation = NullDefault.StringDefault;
                                res += PopulateDesignations(comLineItemSetup.Designation);
                            }
                        }
                    }
                }
                else /*Case when user hasn't selected 'Use for Transfer Balance' option*/
                {
                    // Without transfer balance, CR clears PenaltyCode and disables the penalty
                    // box. Any other designation enables the box and, when the penalty popup saved
                    // a code in state, reloads PenaltyCode from it with LoadByID.
                    bool bIsPenaltyEnabled = true;
                    if (comLineItemSetup.Designation.ToUpper().Equals("CR"))
                    {
                        bIsPenaltyEnabled = false;
                        res += comLineItemSetup.PenaltyCode.Clear();
                    }
                    else if (GetStateValue(m_SVLINEITEMSETUPPENALTYCODE) != null)
                    {
                        comLineItemSetup.PenaltyCode.Code = Converter.CastToString(GetStateValue(m_SVLINEITEMSETUPPENALTYCODE));
                        res += comLineItemSetup.PenaltyCode.LoadByID();
                    }

                    // The enable command is queued only when clearing or reloading succeeded, so
                    // on failure the box keeps its previous enabled state.
                    if (res.IsSuccess)
                    {
                        res += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_PENALTYEditBox),
                            "enabled", bIsPenaltyEnabled));
                    }
                }
            }
            else
            {
                res += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                    "Could not retrieve LineItem Setup component in OnChangeDesignator().");
            }
            return res;
        }

        /// <summary>
        /// Handles the 'Use for Transfer Balance' checkbox. It always reloads the designation
        /// control first, and it does nothing more when the designation combo box is then not
        /// found.
        /// </summary>
        public Result OnSelectUseForTransferBalance()
        {
            Result result = Result.Success;

            result += SwapView(m_DESIGNATIONUcc, PagePath + m_LINEITEMDESIGNATIONCONTROLAscx);
            if (result.IsSuccess)
            {
                // A missing combo box returns the swap result with no error added and no change to
                // the component.
                DropDownBox ddDesignation = FindControl(m_DESIGNATIONComboBox) as DropDownBox;

                if (ddDesignation != null)
                {
                    ILineItemSetup comLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                    if (comLineItemSetup != null)
                    {
                        // The checkbox value is read as text and turned into a bool by
                        // Converter.StringToBoolean; only a checked box resets Designation and
                        // restores the penalty code.
                        if (Converter.StringToBoolean(
                            Converter.CastToString(GetControlValueContaining(m_USEFORTRANSFERBALANCECheckBox))))
                        {
                            comLineItemSetup.Designation = NullDefault.StringDefault;

                            //to make sure that the penalty code is not empty in case user previously pressed
                            //'Use for Transfer Balance' and then unchecked it
                            if (GetStateValue(m_SVLINEITEMSETUPPENALTYCODE) != null)
                            {
                                comLineItemSetup.PenaltyCode.Code = Converter.CastToString(GetStateValue(m_SVLINEITEMSETUPPENALTYCODE));
                                result += comLineItemSetup.PenaltyCode.LoadByID();

                                if (result.IsSuccess)
                                {
                                    // The penalty box is first enabled and then filled with the
                                    // reloaded code, each step only when everything before it
                                    // succeeded.
                                    result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_PENALTYEditBox),
                                        "enabled", true));
                                }

                                if (result.IsSuccess)
                                {
                                    result += Page.AddCommand(new CmdSetControlValue
                                        (GetDecoratedName(m_PENALTYEditBox), comLineItemSetup.PenaltyCode.Code));
                                }
                            }
                        }

                        // When the box is unchecked, Designation keeps its current value and the
                        // list is repopulated around it.
                        if (result.IsSuccess)
                        {
                            result += PopulateDesignations(comLineItemSetup.Designation);
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                            "Could not retrieve LineItem Setup component in OnSelectUseForTransferBalance().");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Shows or hides the prompt-paid bills and months edit boxes and their two labels to match
        /// the apply-deposit checkbox, which is read again for each of the four commands.
        /// </summary>
        public Result OnSelectApplyDeposit()
        {
            Result result = Result.Success;

            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_PROMPTPAIDBILLSEditBox), "Visible", Converter.StringToBoolean(Converter.CastToString(GetControlValueContaining(m_APPLYDEPOSITCheckBox)))));
            if (result.IsSuccess)
            {
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_PROMPTPAIDBILLMONTHSEditBox), "Visible", Converter.StringToBoolean(Converter.CastToString(GetControlValueContaining(m_APPLYDEPOSITCheckBox)))));
            }
            if (result.IsSuccess)
            {
                // The labels are addressed by their names as they stand, while the edit boxes go
                // through GetDecoratedName; each command is skipped once an earlier one has
                // failed.
                result += Page.AddCommand(new CmdSetControlAttribute(m_PROMPTPAIDBILLSLabel, "Visible", Converter.StringToBoolean(Converter.CastToString(GetControlValueContaining(m_APPLYDEPOSITCheckBox)))));
            }
            if (result.IsSuccess)
            {
                result += Page.AddCommand(new CmdSetControlAttribute(m_PROMPTPAIDBILLMONTHLabel, "Visible", Converter.StringToBoolean(Converter.CastToString(GetControlValueContaining(m_APPLYDEPOSITCheckBox)))));
            }
            return result;

        }

        /// <summary>
        /// Opens the rebate group popup with the component's current RebateGroup as its argument;
        /// the choice comes back in OnCloseSetRebateGroupCode.
        /// </summary>
        public Result OnClickPopupRebateGroup()
        {
            Result result = Result.Success;

            ILineItemSetup comLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            if (comLineItemSetup != null)
            {
                result += CallChildApplet(m_REBATEGROUPPOPUPAPPLETMoniker, new EventDelegate(OnCloseSetRebateGroupCode),
                                                new object[] { comLineItemSetup.RebateGroup });
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                    "Null object LineItemSetup in CompList in OnClickPopupRebateGroup().");
            }
            return result;
        }

        public Result OnCloseSetRebateGroupCode(params object[] p_objRebateGroupCodeGridState)
        {
            Result result = Result.Success;
            // An empty argument list, a first argument that is not a GridState, or no selected row
            // return Success and leave RebateGroup unchanged. Otherwise only the gcRebateGroupCode
            // cell of the first selected row is used.
            if (p_objRebateGroupCodeGridState.Length > 0)
            {
                GridState gsRebateGroupPopup = p_objRebateGroupCodeGridState[0] as GridState;
                if (gsRebateGroupPopup != null)
                {
                    if (gsRebateGroupPopup.SelectedRows.Count > 0)
                    {
                        ILineItemSetup comLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                        if (comLineItemSetup != null)
                        {
                            GridState.GridRow gsrRebateGroupPopup = gsRebateGroupPopup.SelectedRows[0];
                            comLineItemSetup.RebateGroup = Converter.CastToString(gsrRebateGroupPopup.Cells["gcRebateGroupCode"].Value);
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                                "Null object LineItemSetup in CompList in OnCloseSetRebateGroupCode().");
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checking initial deposit charge calls ShowHideControls(true). Unchecking it does not
        /// hide the controls here; it calls DisplayDeleteLineItemSetupServiceDefns instead.
        /// </summary>
        public Result OnSelectInitialDepositCharge()
        {
            Result result = Result.Success;
            bool bIsInitDepCharge = Converter.StringToBoolean(Converter.CastToString(GetControlValueContaining(m_INITIALEPOSITCHAREGECheckBox)));
            if (bIsInitDepCharge)
            {
                result += ShowHideControls(Converter.StringToBoolean(Converter.CastToString(GetControlValueContaining(m_INITIALEPOSITCHAREGECheckBox))));
            }
            else
            {
                result += DisplayDeleteLineItemSetupServiceDefns();
            }

            return result;
        }

        /// <summary>
        /// Copies the grid's first added row into the session DataTable
        /// "LineItemSetupServiceDefinitions", rebinds the grid from the whole table and saves the
        /// table back. Only AddedRows[0] is read, and no added rows means Success with no change.
        /// </summary>
        public Result OnAddServices()
        {
            Result result = Result.Success;
            GridState gsLISrvDefs = GetControlValueContaining(m_SERVICESSGrid) as GridState;
            if (gsLISrvDefs != null)
            {
                if (gsLISrvDefs.AddedRows.Count > 0)
                {
                    // A table missing from state is an Error; the null state check and the null
                    // cast check report the same message.
                    if (GetStateValue("LineItemSetupServiceDefinitions") != null)
                    {
                        DataTable dtLISrvDefns = (DataTable)GetStateValue("LineItemSetupServiceDefinitions");
                        if (dtLISrvDefns != null)
                        {
                            DataRow drLISrvDefns = dtLISrvDefns.NewRow();
                            drLISrvDefns["gcServiceDefinition"] = Converter.CastToString(gsLISrvDefs.AddedRows[0].Cells["gcServiceDefinition"].Value);
                            drLISrvDefns["gcIsPrimary"] = Converter.StringToBoolean(Converter.CastToString(gsLISrvDefs.AddedRows[0].Cells["gcIsPrimary"].Value));
                            // A formula key parked by the formula popup is written into the row
                            // and then cleared from state, so it applies to this row only and not
                            // to the next added or edited one.
                            if (GetStateValue("gcValueFormulaKey") != null)
                            {
                                int iFormulaKey = Converter.CastToInt(GetStateValue("gcValueFormulaKey"));
                                drLISrvDefns["gcValueFormulaKey"] = iFormulaKey;
                                SaveStateValue("gcValueFormulaKey", null);
                            }
                            // A null formula code cell is stored as NullDefault.StringDefault
                            // rather than null.
                            string sFormulaCode = NullDefault.StringDefault;

                            if (gsLISrvDefs.AddedRows[0].Cells["gcValueFormulaCode"].Value != null)
                            {
                                sFormulaCode = Converter.CastToString(gsLISrvDefs.AddedRows[0].Cells["gcValueFormulaCode"].Value);
                            }
                            drLISrvDefns["gcValueFormulaCode"] = sFormulaCode;

                            drLISrvDefns["gcValueUOM"] = Converter.CastToString(gsLISrvDefs.AddedRows[0].Cells["gcValueUOM"].Value);
                            // gcServiceDefinitionCode is stored as an int and gcServiceDefinition
                            // as a string, so the table's columns must accept those types.
                            drLISrvDefns["gcServiceDefinitionCode"] = Converter.CastToInt(gsLISrvDefs.AddedRows[0].Cells["gcServiceDefinitionCode"].Value);

                            dtLISrvDefns.Rows.Add(drLISrvDefns);
                            // The table is saved back to state only when the grid accepts it
                            // through AddData.
                            result += gsLISrvDefs.AddData(dtLISrvDefns);
                            if (result.IsSuccess)
                            {
                                SaveStateValue("LineItemSetupServiceDefinitions", dtLISrvDefns);
                            }
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                                "DataTable LineItemSetupServiceDefinitions is null in Session in OnAddServices().");
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                            "DataTable LineItemSetupServiceDefinitions is null in Session in OnAddServices().");
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                    "GridState gsServices is null in OnAddServices().");
            }
            return result;
        }

        /// <summary>
        /// Works like OnAddServices for the first updated row, but it changes the existing table
        /// row in place. It finds that row with Rows.Find on the
        /// gcLineItemSetupServiceDefinitionKey cell, so the table needs a primary key.
        /// </summary>
        public Result OnEditServices(object key)
        {
            Result result = Result.Success;

            GridState gsLISrvDefs = GetControlValueContaining(m_SERVICESSGrid) as GridState;
            if (gsLISrvDefs != null)
            {
                if (gsLISrvDefs.UpdatedRows.Count > 0)
                {
                    if (GetStateValue("LineItemSetupServiceDefinitions") != null)
                    {
                        DataTable dtLISrvDefns = (DataTable)GetStateValue("LineItemSetupServiceDefinitions");
                        if (dtLISrvDefns != null)
                        {
                            DataRow drLISrvDefns = dtLISrvDefns.Rows.Find(gsLISrvDefs.UpdatedRows[0].Cells["gcLineItemSetupServiceDefinitionKey"].Value);
                            // When no table row matches the key, an Error is returned and the
                            // table and state are left unchanged.
                            if (drLISrvDefns != null)
                            {
                                drLISrvDefns["gcServiceDefinition"] = Converter.CastToString(gsLISrvDefs.UpdatedRows[0].Cells["gcServiceDefinition"].Value);
                                drLISrvDefns["gcIsPrimary"] = Converter.StringToBoolean(Converter.CastToString(gsLISrvDefs.UpdatedRows[0].Cells["gcIsPrimary"].Value));
                                if (GetStateValue("gcValueFormulaKey") != null)
                                {
                                    int iFormulaKey = Converter.CastToInt(GetStateValue("gcValueFormulaKey"));
                                    drLISrvDefns["gcValueFormulaKey"] = iFormulaKey;
                                    SaveStateValue("gcValueFormulaKey", null);
                                }
                                string sFormulaCode = NullDefault.StringDefault;
                                if (gsLISrvDefs.UpdatedRows[0].Cells["gcValueFormulaCode"].Value != null)
                                {
                                    sFormulaCode = Converter.CastToString(gsLISrvDefs.UpdatedRows[0].Cells["gcValueFormulaCode"].Value);
                                }
                                drLISrvDefns["gcValueFormulaCode"] = sFormulaCode;
                                drLISrvDefns["gcValueUOM"] = Converter.CastToString(gsLISrvDefs.UpdatedRows[0].Cells["gcValueUOM"].Value);
                                drLISrvDefns["gcServiceDefinitionCode"] = Converter.CastToInt(gsLISrvDefs.UpdatedRows[0].Cells["gcServiceDefinitionCode"].Value);

                                // No row is added here; the changed row stays in the same table,
                                // which is rebound to the grid as a whole.
                                result += gsLISrvDefs.AddData(dtLISrvDefns);
                                if (result.IsSuccess)
                                {
                                    SaveStateValue("LineItemSetupServiceDefinitions", dtLISrvDefns);
                                }
                            }
                            else
                            {
                                result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                                    "DataRow drLineItemSetupSrvDefns is null in OnEditServices().");
                            }
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                                "DataTable LineItemSetupServiceDefinitions is null in Session in OnEditServices().");
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                            "DataTable LineItemSetupServiceDefinitions is null in Session in OnEditServices().");
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                     "GridState gsServices is null in OnEditServices().");
            }

            return result;
        }

        /// <summary>
        /// Handles only the first deleted key. It loads the stored definition by that key, deletes
        /// it from the database if it exists, then removes the matching session row and rebinds the
        /// grid.
        /// </summary>
        public Result OnDeleteService(object key)
        {
            Result result = Result.Success;
            GridState gsLISrvDefs = GetControlValueContaining(m_SERVICESSGrid) as GridState;
            if (gsLISrvDefs != null)
            {
                if (gsLISrvDefs.DeletedKeys.Count > 0)
                {
                    ILineItemSetupServiceDefinitions comLISrvDefnns =
                        NewComponent(m_LINEITEMSETUPSERVICEDEFINITIONSMoniker, CurrentUser) as ILineItemSetupServiceDefinitions;

                    if (comLISrvDefnns != null) //Delete configurations from DB
                    {
                        comLISrvDefnns.LineItemSetupServiceDefiniKey = Converter.CastToInt(gsLISrvDefs.DeletedKeys[0]);
                        result += comLISrvDefnns.LoadByKey();
                        if (result.IsSuccess)
                        {
                            // A key with no stored record (IsNoDataFound) skips the database
                            // delete but still removes the session row.
                            if (!result.IsNoDataFound)
                            {
                                result += comLISrvDefnns.Delete();
                                // A failed delete adds a FAILEDOperation error to the result from
                                // Delete, and the session row is then kept.
                                if (!result.IsSuccess)
                                {
                                    result += new Result(this, ResultCodesApplet.FAILEDOperation, Result.Severity.Error,
                                    "Error deleting LineItemSetupServiceDefinitions component in OnDeleteService().");
                                }
                            }
                            if (result.IsSuccess)
                            {
                                // now attempt to delete them from the session
                                if (GetStateValue("LineItemSetupServiceDefinitions") != null)
                                {
                                    DataTable dtServices = (DataTable)GetStateValue("LineItemSetupServiceDefinitions");
                                    if (dtServices != null)
                                    {
                                        DataRow drServices;
                                        // The key is cast to int for Find; when no row matches,
                                        // the table and grid stay as they are and no error is
                                        // added.
                                        drServices = dtServices.Rows.Find(Converter.CastToInt(gsLISrvDefs.DeletedKeys[0]));
                                        if (drServices != null)
                                        {
                                            dtServices.Rows.Remove(drServices);
                                            result += gsLISrvDefs.AddData(dtServices);
                                            if (result.IsSuccess)
                                            {
                                                SaveStateValue("LineItemSetupServiceDefinitions", dtServices);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                                        "DataTable LineItemSetupServiceDefinitions is null in Session in OnDeleteService().");
                                    }
                                }
                                else
                                {
                                    result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                                    "DataTable LineItemSetupServiceDefinitions is null in Session in OnDeleteService().");
                                }
                            }
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.FAILEDLoad, Result.Severity.Error,
                                "Unable to load LineItemSetupServiceDefinitions component in OnDeleteService().");
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                        "LineItemSetupServiceDefinitions component  is null  OnDeleteService().");
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, Result.Severity.Error,
                    "GridState gsServices is null in OnDeleteService().");
            }
            return result;
        }

        /// <summary>
        /// On close, empties the session services table, calls AcceptChanges so no rows remain
        /// marked as added or deleted, saves it and closes the modal view. When no table is in
        /// state, the view is not closed here and Success is returned.
        /// </summary>
        public Result OnCloseManageLineItem()
        {
            Result result = Result.Success;
            if (GetStateValue("LineItemSetupServiceDefinitions") != null)
            {
                DataTable dtLISrvDefns = (DataTable)GetStateValue("LineItemSetupServiceDefinitions");
                if (dtLISrvDefns != null)
                {
                    dtLISrvDefns.Clear();
                    dtLISrvDefns.AcceptChanges();
                    SaveStateValue("LineItemSetupServiceDefinitions", dtLISrvDefns);

                    result += CloseModalView(false, null);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the supplied menu command to the context menu of the TreeNodeWeb.
        /// </summary>
        /// <returns>Result</returns>
        private Result AddContextMenuAndEventName(TreeNodeWeb trNode, string p_MenuText,
            string p_OnClickEventName)
        {
            // Always returns Success; a null node or a menu text equal to
            // NullDefault.StringDefault just skips adding the menu command.
            Result result = Result.Success;
            if (trNode != null && (!p_MenuText.Equals(NullDefault.StringDefault)))
            {
                trNode.ContextMenu.Add(new MenuCommand(p_MenuText, p_OnClickEventName));
            }
            return result;
        }
    }
}
