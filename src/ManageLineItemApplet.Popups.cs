/*
 * Handles the popup, lookup and confirmation callbacks of the line item setup editor. Methods that
 * open a popup call CallChildApplet and name the method that receives the popup's answer, usually
 * a GridState or a plain value in the first params slot. Most callbacks and change handlers fetch
 * the same ILineItemSetup from CompList by m_LINEITEMSETUP and write keys and display names into
 * its nested approval, formula and service option objects, so that component must be registered
 * before any of them runs. Errors are added to a Result with += rather than thrown, and bad input
 * is reported to the page as a CmdSetValidationMsg on the matching edit box. The approval scheme
 * lookup relies on the group key already stored on the setup, and the confirmation callbacks act
 * only when their first argument's string form is "Yes".
 */
using Welririx.Core;
using Welririx.Core.SystemAdministration.InternalMetadata;
using Welririx.Core.Business;
using Welririx.Core.Integration;
using Welririx.Core.Search;
using Welririx.UI.Web.Applet;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using System;
using Welririx.Core.Integration.Translator.Configuration;
using System.Collections.Generic;
using Welririx.Core.Integration.Scripting;
using Welririx.Core.Microsoft.Security;
using Welririx.Core.SystemAdministration.Security;
using Welririx.Core.Services;

namespace Welririx.Billing
{
    #region Veranda 1.0
    /// <summary>
    /// LineItemApplet is the class definition of LineItemApplet
    /// </summary>
    public partial class ManageLineItemApplet : ChildVisualApplet
    {
        /// <summary>
        /// To close the Scheme browse applet
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result SchemePopupClosed(params object[] info)
        {
            // Each later step adds to this Result with +=, so one failure does not stop later
            // steps and the caller gets the combined outcome.
            Result result = Result.Success;
            // The popup returns its grid state in the first slot; a null or empty array, or any
            // other first value, returns success and changes nothing.
            if((info != null) && (info.Length > 0) && (info[0] is GridState))
            {
                GridState selectedRecord = info[0] as GridState;
                // Only exactly one selected row is applied; zero or several selected rows leave
                // the edit boxes and the component untouched.
                if((selectedRecord != null) && (selectedRecord.SelectedRows.Count == 1))
                {
                    // An exception while reading cells or setting values goes to OpenErrorBox and
                    // is not added to the result, so the method can still return success.
                    try
                    {
                        string approvalGroupName = selectedRecord.SelectedRows[0].Cells["ApprovalScheme.ApprovalGroup.ApprovalGroupName"].Value.ToString();
                        // The names are written to the edit boxes before the keys are stored, so
                        // the boxes show the selection even when the component lookup below fails.
                        result += this.SetControlValue(this.GetDecoratedName(m_APPROVALGROUPEditBox), approvalGroupName);

                        string schemeName = selectedRecord.SelectedRows[0].Cells["ApprovalScheme.SchemeName"].Value.ToString();
                        result += this.SetControlValue(this.GetDecoratedName(m_APPROVALSCHEMEEditBox), schemeName);
                        
                        // The key falls back to 1 when the cell's string form is empty. For
                        // example, an empty cell gives 1 and a cell holding 27 gives 27.
                        int approvalSchemeKey = 1;
                        if (Converter.CastToString(selectedRecord.SelectedRows[0].Cells["ApprovalScheme.ApprovalSchemeKey"].Value).Length > 0)
                            approvalSchemeKey = Converter.CastToInt(selectedRecord.SelectedRows[0].Cells["ApprovalScheme.ApprovalSchemeKey"].Value);

                        int approvalGroupKey = 1;
                        if (Converter.CastToString(selectedRecord.SelectedRows[0].Cells["ApprovalScheme.ApprovalGroup.ApprovalGroupKey"].Value).Length > 0)
                            approvalGroupKey = Converter.CastToInt(selectedRecord.SelectedRows[0].Cells["ApprovalScheme.ApprovalGroup.ApprovalGroupKey"].Value);

                        // These keys land on the setup's nested ApprovalGroup and ApprovalScheme;
                        // GetApprovalSchemeByName later reads the group key stored here.
                        ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                        if (objLineItemSetup != null)
                        {
                            objLineItemSetup.ApprovalGroup.ApprovalGroupKey = approvalGroupKey;
                            objLineItemSetup.ApprovalScheme.ApprovalSchemeKey = approvalSchemeKey;
                        }
                        else
                        {
                            // A missing component gives an error result, but the edit boxes
                            // already hold the selected names.
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, Core.ServerApplication.Strings.LoadLocalString("SchemePopupClosedNullComponent"));
                        }
                    }
                    catch (Exception fe)
                    {
                        this.OpenErrorBox(fe);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This method retrieves Approval Group key using the name. 
        /// </summary>
        /// <param name="groupKey">approval group Key output parameter</param>
        /// <param name="isValid">flag indicating if group name is valid</param>
        /// <returns></returns>
        public Result GetApprovalGroupByName(out int groupKey, out bool isValid)
        {
            Result result = Result.Success;
            // The out values start at key 1 and valid. They keep those values when the group box
            // is blank and when the component can't be created.
            groupKey = 1;
            isValid = true;

            // A new component is created on each call, so nothing carries over from an earlier
            // lookup.
            IApprovalGroup approvalGroup = NewComponent<IApprovalGroup>();
            if (approvalGroup != null)
            {
                string groupName = Converter.CastToString(this.GetControlValue(this.GetDecoratedName(m_APPROVALGROUPEditBox)));
                // A blank or whitespace-only name skips the lookup and returns success with key 1
                // and isValid true.
                if (!groupName.IsNullOrWhitespace())
                {
                    // The load result replaces the success value rather than being added to it.
                    // The predicate matches the typed name exactly.
                    result = approvalGroup.Load(x => x.ApprovalGroupName == groupName);

                    // A failed load and a load that finds no row are both treated as an unknown
                    // group name.
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        groupKey = approvalGroup.ApprovalGroupKey;
                    }
                    else
                    {
                        isValid = false;
                        // The message is attached to the group edit box, and the early return
                        // leaves groupKey at 1.
                        result += this.Page.AddCommand(new CmdSetValidationMsg(this.GetDecoratedName(m_APPROVALGROUPEditBox), this.LoadLocalString("INVALIDGroupName")));
                        return result;
                    }
                }
            }
            else
            {
                // Here isValid stays true even though the result carries an error, so callers
                // should check the result as well as the flag.
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, Welririx.Core.ServerApplication.Strings.LoadLocalString("GetApprovalGroupByNameNullGroupComponent"));
            }

            return result;
        }

        /// <summary>
        /// Validate the advanced approval fields
        /// </summary>
        /// <param name="isValid"></param>
        /// <returns></returns>
        public Result ValidateAdvancedApprovalFields(out bool isValid)
        {
            Result result = Result.Success;
            isValid = true;
            // Outside advanced approval, nothing is checked and the output is valid with a success
            // result.
            if (IsAdvancedApproval())
            {
                isValid = false;
                //Validate Approval group name
                result += ValidateApprovalGroup(out isValid);
                // The scheme is checked only after the group check succeeds and reports valid, so
                // an invalid group shows a single message on the group box.
                if (result.IsSuccess)
                {
                    if (isValid)
                    {
                        //Validate Approval Scheme Name
                        result += ValidateApprovalScheme(out isValid);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This method retrieves Approval Scheme Key using the Schem Name.
        /// </summary>
        /// <param name="schemeKey"></param>
        /// <returns></returns>
        public Result GetApprovalSchemeByName(out int schemeKey, out bool isValid)
        {
            Result result = Result.Success;
            // The defaults match GetApprovalGroupByName: key 1 and valid, kept when the box is
            // blank, the setup is missing or the component can't be created.
            schemeKey = 1;
            isValid = true;

            IApprovalScheme approvalScheme = NewComponent<IApprovalScheme>();
            if (approvalScheme != null)
            {
                string schemeName = Converter.CastToString(this.GetControlValue(this.GetDecoratedName(m_APPROVALSCHEMEEditBox)));
                if (!schemeName.IsNullOrWhitespace())
                {
                    // The scheme name is resolved within the group key already on the setup, which
                    // SchemePopupClosed or an earlier group lookup must have stored.
                    var objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                    if (objLineItemSetup != null)
                    {
                        // A group key of 1 or less counts as no group chosen. The error then goes
                        // to the group box, not the scheme box, and the scheme is not looked up.
                        if (objLineItemSetup.ApprovalGroup.ApprovalGroupKey > 1)
                        {
                            // Both the name and the group key must match, so a scheme with the
                            // same name under a different group is not picked.
                            result = approvalScheme.Load(x => x.SchemeName == schemeName && x.ApprovalGroup.ApprovalGroupKey == objLineItemSetup.ApprovalGroup.ApprovalGroupKey);

                            if (result.IsSuccess && !result.IsNoDataFound)
                            {
                                schemeKey = approvalScheme.ApprovalSchemeKey;
                            }
                            else
                            {
                                isValid = false;
                                // A failed load or no data marks the scheme name invalid. The
                                // message goes on the scheme box, and schemeKey stays 1.
                                result += this.Page.AddCommand(new CmdSetValidationMsg(this.GetDecoratedName(m_APPROVALSCHEMEEditBox), this.LoadLocalString("INVALIDSchemeName")));
                                return result;
                            }
                        }
                        else
                        {
                            isValid = false;
                            result += this.Page.AddCommand(new CmdSetValidationMsg(this.GetDecoratedName(m_APPROVALGROUPEditBox), this.LoadLocalString("INVALIDGroupName")));
                            return result;
                        }
                    }
                }
            }
            else
            {
                // Here the out values stay at key 1 and valid alongside the error result.
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, Welririx.Core.ServerApplication.Strings.LoadLocalString("OnApprovalSchemeTextChangeNullSchemeComponent"));
            }

            return result;
        }

        #region Formula Events/Methods

        //Called when the Formula popup is closed, sets the selected condition formula.
        public Result OnLanguageTranslatorPopupClosed(params Object[] p_SelectedRecord)
        {
            Result result = Result.Success;
            // Only a GridState in the first slot is handled; any other input returns success with
            // no change.
            if ((p_SelectedRecord != null) && (p_SelectedRecord.Length > 0) && (p_SelectedRecord[0] is GridState))
            {
                GridState selectedRecord = (GridState)p_SelectedRecord[0];
                if (selectedRecord != null)
                {
                    // A null SelectedKey means nothing was chosen, so the method returns success
                    // without touching the formula.
                    if (selectedRecord.SelectedKey != null)
                    {
                        // The key comes from the grid's SelectedKey, and the display name comes
                        // from the gcDispName cell of the first selected row.
                        int intKey = selectedRecord.SelectedKey.CastToInt();
                        ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
               
                        if(objLineItemSetup != null)
                        {
                            // Both values are written into ConditionFormula, the same pair that
                            // OnConditionFormulaPopupClosed sets.
                            objLineItemSetup.ConditionFormula.HandlerKey = intKey;
                            objLineItemSetup.ConditionFormula.HandlerDisplayName = selectedRecord.SelectedRows[0].Cells["gcDispName"].Value.CastToString();           
                        }
                    
                        else
                        {
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConditionFormulaPopupClosedNullComponent"));
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConditionFormulaPopupClosedNullGridState"));
                }
            }
            return result;
        }

        /// <summary>
        /// To find the value of the HandlerKey and HandlerDisplayName when TransformationKey changes
        /// </summary>
        /// <returns></returns>
        public Result OnOnLanguageTranslatorChange()
        {
            Result result = Result.Success;
            // This uses a direct cast rather than as, so a component of another type throws
            // instead of reaching the null branch below.
            ILineItemSetup objLineItemSetup = (ILineItemSetup)this.CompList.GetByID(m_LINEITEMSETUP);
            if (objLineItemSetup != null)
            {
                // A name that is empty after trimming clears the condition formula; any other name
                // is resolved through ValidateFormula.
                if (objLineItemSetup.ConditionFormula.HandlerDisplayName.Trim().Length > 0)
                {
                    int intKey = NullDefault.IntDefault;
                    string strName = NullDefault.StringDefault;
                    AppletUtilities appletUtilities = new AppletUtilities();
                    // ValidateFormula resolves the typed name against the setup moniker and the
                    // condition event name, and returns the key and canonical name through out
                    // parameters.
                    result += appletUtilities.ValidateFormula(CurrentUser, m_LINEITEMSETUPMoniker,
                                        m_EVTNAMECondition, objLineItemSetup.ConditionFormula.HandlerDisplayName, out intKey, out strName);
                    if (result.IsSuccess)
                    {
                        // Only a key above 1 is accepted, and the typed name is then replaced by
                        // the name that ValidateFormula returned. A key of 1 or less leaves the
                        // typed name in place and shows a validation message.
                        if (intKey > 1)
                        {
                            objLineItemSetup.ConditionFormula.HandlerKey = intKey;
                            objLineItemSetup.ConditionFormula.HandlerDisplayName = strName;
                        }

                        else
                        {
                            result += this.Page.AddCommand(new CmdSetValidationMsg(this.GetDecoratedName(m_ConditionFORMULAEditBox), this.LoadLocalString("InvalidConditinFormula")));
                        }
                    }
                    else
                    {
                        // A failed validation call is reported as an error result rather than as a
                        // field message.
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConditionFormulaChangeCouldNotValidateFormulaName"));
                    }
                }
                else
                {
                    // A blank name resets the whole ConditionFormula through its Clear method
                    // instead of looking anything up.
                    result += objLineItemSetup.ConditionFormula.Clear();
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConditionFormulaChangeNullComponent"));
            }
            return result;
        }
        public Result OnClickUOMPopUp()
        {
            Result result = Result.Success;
            // The unit of measure applet is opened by its full type name with no extra arguments,
            // and its answer goes to OnUOMPopUpClosed.
            result += CallChildApplet("Welririx.Billing.LineItemUnitOfMeasureApplet", OnUOMPopUpClosed, null);
            return result;
        }

        public Result OnUOMPopUpClosed(params object[] p_SelectedRecord)
        {
            Result result = Result.Success;
            if ((p_SelectedRecord != null) && (p_SelectedRecord.Length > 0))
            {
                // The first returned value, converted to a string, is written to the control whose
                // name contains the services grid value-UOM column. An empty or null argument
                // array changes nothing.
                SetControlValueContaining("gdServices!gcValueUOM", Converter.CastToString(p_SelectedRecord[0]));
            }
            return result;
        }

        //To open the popup that will generate a list of Condition Formulas
        public Result OnConditionFormulaPopup()
        {
            Result result = Result.Success;
            // The setup moniker and condition event name are passed so the formula editor works on
            // condition formulas, and the answer goes to OnConditionFormulaPopupClosed.
            result += CallChildApplet(m_FORMULAEDITORPOPUPApplet, OnConditionFormulaPopupClosed, m_LINEITEMSETUPMoniker, m_EVTNAMECondition, "Formula Popup", 0, 0, 0);
            return result;
        }

        /// <summary>
        /// OnFormulaPopupClosed
        /// </summary>
        /// <param name="p_SelectedRecord"></param>
        /// <returns></returns>
        public Result OnConditionFormulaPopupClosed(params object[] p_SelectedRecord)
        {
            Result result = Result.Success;
            // Like OnLanguageTranslatorPopupClosed, only a GridState in the first slot with a
            // non-null SelectedKey changes anything.
            if ((p_SelectedRecord != null) && (p_SelectedRecord.Length > 0) && (p_SelectedRecord[0] is GridState))
            {
                GridState selectedRecord = (GridState)p_SelectedRecord[0];
                if (selectedRecord != null)
                {
                    if (selectedRecord.SelectedKey != null)
                    {
                        // The key comes from SelectedKey and the display name from the first
                        // selected row's gcDispName cell.
                        int intKey = selectedRecord.SelectedKey.CastToInt();
                        ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                        if (objLineItemSetup != null)
                        {
                            objLineItemSetup.ConditionFormula.HandlerKey = intKey;
                            objLineItemSetup.ConditionFormula.HandlerDisplayName = selectedRecord.SelectedRows[0].Cells["gcDispName"].Value.CastToString();
                        }

                        else
                        {
                            // A missing setup component gives an error result, and the formula is
                            // not changed.
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConditionFormulaPopupClosedNullComponent"));
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConditionFormulaPopupClosedNullGridState"));
                }
            }
            return result;
        }


        /// <summary>
        /// To find the value of the HandlerKey and HandlerDisplayName when ConditionFormulaKey changes
        /// </summary>
        /// <returns></returns>
        public Result OnConditionFormulaChange()
        {
            Result result = Result.Success;
            // Direct cast: a component of another type throws rather than giving the
            // null-component error.
            ILineItemSetup objLineItemSetup = (ILineItemSetup)this.CompList.GetByID(m_LINEITEMSETUP);
            if (objLineItemSetup != null)
            {
                // A name that is blank after trimming clears ConditionFormula; any other name is
                // validated against the condition event.
                if (objLineItemSetup.ConditionFormula.HandlerDisplayName.Trim().Length > 0)
                {
                    int intKey = NullDefault.IntDefault;
                    string strName = NullDefault.StringDefault;
                    AppletUtilities appletUtilities = new AppletUtilities();
                    // ValidateFormula uses the same moniker and condition event name as the popup,
                    // so typed and picked formulas are checked the same way.
                    result += appletUtilities.ValidateFormula(CurrentUser, m_LINEITEMSETUPMoniker,
                                         m_EVTNAMECondition, objLineItemSetup.ConditionFormula.HandlerDisplayName, out intKey, out strName);
                    if (result.IsSuccess)
                    {
                        // A key above 1 stores both the key and the canonical name; otherwise the
                        // condition formula box gets a message and the typed name stays on the
                        // component.
                        if (intKey > 1)
                        {
                            objLineItemSetup.ConditionFormula.HandlerKey = intKey;
                            objLineItemSetup.ConditionFormula.HandlerDisplayName = strName;
                        }

                        else
                        {
                            result += this.Page.AddCommand(new CmdSetValidationMsg(this.GetDecoratedName(m_ConditionFORMULAEditBox), this.LoadLocalString("InvalidConditinFormula")));
                        }
                    }
                    else
                    {
                        // An unsuccessful validation call adds an error result instead of a field
                        // message.
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConditionFormulaChangeCouldNotValidateFormulaName"));
                    }
                }
                else
                {
                    result += objLineItemSetup.ConditionFormula.Clear();
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConditionFormulaChangeNullComponent"));
            }
            return result;
        }

        // To open the popup for Value Formula
        public Result OnValueFormulaPopup()
        {
            Result result = Result.Success;
            // This opens the same formula editor as the condition popup, but with the value event
            // name, and its answer goes to OnValueFormulaPopupClosed.
            result += CallChildApplet(m_FORMULAEDITORPOPUPApplet, OnValueFormulaPopupClosed, m_LINEITEMSETUPMoniker, m_EVTNAMEValue, "Formula Popup", 0, 0, 0);
            return result;
        }

        /// <summary>
        /// OnValueFormulaPopupClosed
        /// </summary>
        /// <param name="p_SelectedRecord"></param>
        /// <returns></returns>
        public Result OnValueFormulaPopupClosed(params object[] p_SelectedRecord)
        {
            Result result = Result.Success;
            // Only a GridState in the first slot with a non-null SelectedKey is applied; other
            // input returns success with no change.
            if ((p_SelectedRecord != null) && (p_SelectedRecord.Length > 0) && (p_SelectedRecord[0] is GridState))
            {
                GridState selectedRecord = (GridState)p_SelectedRecord[0];
                if (selectedRecord != null)
                {
                    if (selectedRecord.SelectedKey != null)
                    {
                        int intKey = selectedRecord.SelectedKey.CastToInt();
                        ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

                        if (objLineItemSetup != null)
                        {
                            // Only ValueFormula is written, so the condition formula is left as it
                            // was.
                            objLineItemSetup.ValueFormula.HandlerKey = intKey;
                            objLineItemSetup.ValueFormula.HandlerDisplayName = selectedRecord.SelectedRows[0].Cells["gcDispName"].Value.CastToString();
                        }

                        else
                        {
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnValueFormulaPopupClosedNullComponent"));
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnValueFormulaPopupClosedNullGridState"));
                }
            }
            return result;
        }

        /// <summary>
        /// To find the value of the HandlerKey and HandlerDisplayName when ValueFormulaKey changes
        /// </summary>
        /// <returns></returns>
        public Result OnValueFormulaChange()
        {
            Result result = Result.Success;
            // Direct cast, as in the condition handler: a component of another type throws before
            // the null check.
            ILineItemSetup objLineItemSetup = (ILineItemSetup)this.CompList.GetByID(m_LINEITEMSETUP);
            if (objLineItemSetup != null)
            {
                // A name that is empty after trimming clears ValueFormula; otherwise the name is
                // resolved under the value event name.
                if (objLineItemSetup.ValueFormula.HandlerDisplayName.Trim().Length > 0)
                {
                    int intKey = NullDefault.IntDefault;
                    string strName = NullDefault.StringDefault;
                    AppletUtilities appletUtilities = new AppletUtilities();
                    result += appletUtilities.ValidateFormula(CurrentUser, m_LINEITEMSETUPMoniker,
                                        m_EVTNAMEValue, objLineItemSetup.ValueFormula.HandlerDisplayName, out intKey, out strName);
                    if (result.IsSuccess)
                    {
                        // A key above 1 stores the key and the returned name; otherwise the value
                        // formula box gets a message and the typed name is kept.
                        if (intKey > 1)
                        {
                            objLineItemSetup.ValueFormula.HandlerKey = intKey;
                            objLineItemSetup.ValueFormula.HandlerDisplayName = strName;
                        }

                        else
                        {
                            result += this.Page.AddCommand(new CmdSetValidationMsg(this.GetDecoratedName(m_ValueFORMULAEditBox), this.LoadLocalString("InvalidValueFormula")));
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnValueFormulaChangeCouldnotValidateFormulaName"));
                    }
                }
                else
                {
                    // A blank name resets the whole ValueFormula through its Clear method.
                    result += objLineItemSetup.ValueFormula.Clear();
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnValueFormulaChangeNullComponent"));
            }
            return result;
        }
        
        #endregion

        /// <summary>
        /// Event invoked to open ServiceOption applet.
        /// </summary>
        /// <returns>Result of Operation</returns>
        public Result OnClickPopupServiceOption()
        {
            Result result = Result.Success;
            // This opens the service definition lookup with the "Service" argument, and the chosen
            // option comes back through OnSelectServiceOption.
            result += this.CallChildApplet(m_SERVICEDEFINITIONMoniker, this.OnSelectServiceOption, "Service");
            // If the child applet can't be opened, a second error result is added to the one
            // already returned.
            if (!result.IsSuccess)
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
                    "Unable to perform operation in OnClickPopupServiceDefinition().");
            return result;
        }

        /// <summary>
        /// Event invoked when a ServiceOption is returned from the ServiceOption
        /// lookup applet
        /// </summary>
        /// <param name="p_objServiceOption">selected ServiceOption</param>
        /// <returns>Result of Operation</returns>
        public Result OnSelectServiceOption(params object[] p_objServiceOption)
        {
            Result result = Result.Success;

            // A null or empty argument array returns success with no change.
            if (p_objServiceOption != null && p_objServiceOption.Length > 0)
            {
                ILineItemSetup LineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                if (LineItemSetup != null)
                {
                    // The first value is converted to int as the option key, and LoadByKey then
                    // fills the option's nested definition, district and class objects.
                    LineItemSetup.ServiceOption.ServiceOptionsKey = Converter.CastToInt(p_objServiceOption[0]);
                    result += LineItemSetup.ServiceOption.LoadByKey();
                    if (!result.IsSuccess)
                        result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
                            "Unable to load ServiceOption in OnSelectServiceOption().");
                    else
                        result += this.SetControlValueContaining(this.GetDecoratedName(m_SERVICEEditBox),
                            LineItemSetup.ServiceOption.ServiceDefinition.Service.Trim() + ' ' +
                            LineItemSetup.ServiceOption.ServiceDistrict.Code.Trim() + ' ' +
                            LineItemSetup.ServiceOption.Class.Code.Trim());
                }
                else
                {
                    // A missing setup gives an error result, and the service box is not updated.
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "Null object LineItemSetup in Complist in OnSelectServiceOption().");
                }
            }
            return result;
        }

        /// <summary>
        /// To call the Save method on LineItemSetup when it wants to save some edits made to
        /// already existing LineItemSetup and the user selects 'Yes' on the checkDuplicateRecord window
        /// </summary>
        /// <param name="obj">List of arguments passed</param>
        /// <returns>Result object</returns>
        public Result OnClosedCheckDuplicateRecordIncurrent(params object[] obj)
        {
            Result result = Result.Success;
            // Only the exact, case-sensitive text "Yes" in the first argument triggers a save; any
            // other answer returns success.
            if (obj.Length > 0 && Converter.CastToString(obj[0]).Equals("Yes"))
            {
                // This passes false, where the set-date callback passes true; the rest of the save
                // path is the same.
                result += SaveLineItemSetupAndDependentObjects(false);
            }

            return result;
        }

        /// <summary>
        /// To call the Save method on LineItemSetup when it wants to save some edits made to
        /// already existing LineItemSetup and the user selects 'Set Date' on the checkDuplicateRecord window
        /// </summary>
        /// <param name="obj">List of arguments passed</param>
        /// <returns>Result object</returns>
        public Result OnClosedCheckDuplicateRecordInFuture(params object[] obj)
        {
            Result result = Result.Success;
            // Same "Yes" check as the current-record callback.
            if (obj.Length > 0 && Converter.CastToString(obj[0]).Equals("Yes"))
            {
                // This passes true, which is the only difference from the current-record callback.
                result += SaveLineItemSetupAndDependentObjects(true);
            }

            return result;
        }

        /// <summary>
        /// To call the Delete method on LineItemSetup when user selects 'yes' on the confirm delete LineItemSetup window
        /// </summary>
        /// <param name="obj">List of arguments passed</param>
        /// <returns>Result object</returns>
        public Result OnConfirmDeleteLineItem(params object[] obj)
        {
            Result result = Result.Success;
            // Only an exact "Yes" answer deletes; any other answer leaves the record unchanged.
            if (obj.Length > 0 && Converter.CastToString(obj[0]).Equals("Yes"))
            {
                ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                if (objLineItemSetup != null)
                {
                    // The steps run in order: delete details, clear the component, then reload the
                    // tree. Their results are summed, so the clear and reload still run if the
                    // delete reports an error.
                    result += objLineItemSetup.DeleteLineItemSetupDetails();
                    result += objLineItemSetup.Clear();
                    result += ReloadTree();
                }
                else
                {
                    // Without the setup component, nothing is deleted and an error result is
                    // returned.
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnConfirmDeleteLineItemNullComponent"));
                }
            }
            return result;
        }

        /// <summary>
        /// For Deleting the Selected Service Setup Information.
        /// </summary>
        /// <returns></returns>
        public Result OnClickDeleteLineItemSetup()
        {
            Result result = Result.Success;

            // The tree state gives the node the user acted on, and its id holds the setup key.
            TreeSelectionState treeControl = this.GetControlValue(m_LINEITEMSETUPTree) as TreeSelectionState;
            ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            // The collection is created before any checks and is only passed on to ValidateDelete.
            IBillTypeLineItemSetupCollection objBillTypeLineItemSetups = this.NewComponent(m_BILLTYPELINEITEMSETUPSMoniker, CurrentUser) as IBillTypeLineItemSetupCollection;
            if (treeControl != null)
            {
                if (objLineItemSetup != null)
                {
                    // The node id is split on underscores. It must have exactly three parts, and
                    // the third is the key; for example, "a_b_42" gives key 42.
                    string[] lstIds = treeControl.ActionNodeId.Split('_');
                    if (lstIds.Length == 3)
                    {
                        objLineItemSetup.LineItemSetupKey = Converter.CastToInt(lstIds[2]);
                        // The key is loaded into the shared component. If the load fails or finds
                        // no data, the method returns that load result without adding an error of
                        // its own.
                        result += objLineItemSetup.LoadByKey();
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            if (objBillTypeLineItemSetups != null)
                            {
                                // ValidateDelete receives the loaded setup and the collection and
                                // decides what happens next.
                                result += this.ValidateDelete(objLineItemSetup, objBillTypeLineItemSetups);
                            }
                            else
                            {
                                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnClickDeleteLineItemSetupNullCollection"));
                            }
                        }
                    }
                    else
                    {
                        // An id without exactly three parts gives a failed-load error, and nothing
                        // is loaded.
                        result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, this.LoadLocalString("OnClickDeleteLineItemSetupFailLoadOperation"));
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnClickDeleteLineItemSetupNullObj")); 
                }
            }
            else
            {
                // Without a tree selection state, no lookup happens and an error result is
                // returned.
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, this.LoadLocalString("OnClickDeleteLineItemSetupNullTreeState")); 
            }
            return result;
        }
    }
    #endregion
}
