/*
 * Validates a line item setup before it is saved and decides which message to show before one is
 * deleted. ValidateUserInput runs, in order, a character check on the code, resolution of the
 * default adjustment setup, a deposit check, the expiry-against-effective-date check and a
 * duplicate check. Only when all of those pass does it call ValidateLineItemSetupForSave, which
 * validates a fresh copy of the setup according to the action and display mode held in session
 * state. ValidateDelete looks for records that still point at the setup and then either shows a
 * blocking message or the delete prompt. Every method builds up a Result with +=, and several
 * failure codes are turned into an on-screen message paired with a single failure that keeps the
 * same code.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    public partial class ManageLineItemApplet : Welririx.UI.Web.ChildVisualApplet
    {
        /// <summary>
        /// This method is used to Check Expiry with effective date 
        /// </summary>
        /// <returns>control flow messages</returns>
        // Done for issue number :264 in Gemini_Deployment_Issue_Tracking
        private Welririx.Core.Result CheckExpireDate()
        {
            // The accumulator starts as success. Each failure is merged into it with +=, and
            // callers read IsSuccess and Code from the combined value.
            Welririx.Core.Result objResult = Welririx.Core.Result.Success;
            // Both values are read as raw objects. A null from either edit box is reported as
            // UNABLETOGET with that box named, and is never converted.
            object oExpireDate = this.GetControlValueContaining(m_EXPIREDATEEditBox);
            object oEffectiveDate = this.GetControlValueContaining(m_EFFECTIVEDATEEditBox);
            if (oExpireDate != null)
            {
                // If the control holds a string that cannot be parsed as a date,
                // Convert.ToDateTime throws a FormatException instead of adding a failure to the
                // result.
                DateTime dtExpireDate = System.Convert.ToDateTime(oExpireDate);
                if (oEffectiveDate != null)
                {
                    // The first check rejects an expiry date on or before the effective date. For
                    // example, an expiry equal to the effective date fails, while an expiry one
                    // day later passes. An expiry left at DateTimeDefault is exempt, so an unset
                    // expiry never fails this check.
                    DateTime dtEffectiveDate = System.Convert.ToDateTime(oEffectiveDate);
                    //Refer Issue 167822 Raised in Bug Tracking System.
                    if ((dtExpireDate <= dtEffectiveDate) && (dtExpireDate != Welririx.Core.Business.NullDefault.DateTimeDefault))
                    {
                        // The DisplayMessage result is merged first. The INVALIDDate failure is
                        // added only if the merged result is still successful, so this case
                        // returns a failure either way.
                        objResult += DisplayMessage("INVALIDExpireDate", m_EXPIREDATEEditBox);
                        if (objResult.IsSuccess)
                        {
                            objResult += new Welririx.Core.Result(this, ResultCodesApplet.INVALIDDate, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("CheckExpireDateInvalidDate"));
                        }
                    }
                    // The second check catches an expiry that has been entered while the effective
                    // date is still DateTimeDefault. It uses the same message and failure code as
                    // the first check.
                    if ((dtExpireDate != Core.Business.NullDefault.DateTimeDefault) && (dtEffectiveDate == Core.Business.NullDefault.DateTimeDefault))
                    {
                        objResult += DisplayMessage("INVALIDExpireDate", m_EXPIREDATEEditBox);
                        if (objResult.IsSuccess)
                        {
                            objResult += new Welririx.Core.Result(this, ResultCodesApplet.INVALIDDate, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("CheckExpireDateInvalidDate"));
                        }
                    }
                }
                else
                {
                    // Reached when the expiry box returned a value but the effective date box
                    // returned null.
                    objResult += new Welririx.Core.Result(this, (long)ResultsApplet.UNABLETOGET, ResultSeverity.Failure,
                       this.LoadLocalString("CheckExpireDateUnabletoGetEditBox", m_EFFECTIVEDATEEditBox));
                }
            }
            else
            {
                // Reached when the expiry box returned null. In that case the effective date value
                // is never examined.
                objResult += new Welririx.Core.Result(this, (long)ResultsApplet.UNABLETOGET, ResultSeverity.Failure,
                       this.LoadLocalString("CheckExpireDateUnabletoGetEditBox", m_EXPIREDATEEditBox));
            }
            return objResult;
        }
        /// <summary>
        /// This method is used to check Link For Original LineItemSetup 
        /// </summary>
        /// <param name="p_dtEffectivedate">Effective Date</param>
        /// <param name="p_LineItemSetupKey">Line Item setup key</param>
        /// <param name="p_TypeIndicator">Line Item typeindicator</param>
        /// <returns>Control flow messages</returns>
        //Added for issue number :264 in Gemini_Deployment_Issue_Tracking
        private Welririx.Core.Result CheckLinkForOriginalLineItemSeup(DateTime p_dtEffectivedate, int p_LineItemSetupKey, LineItemSetupTypeIndicator p_TypeIndicator)
        {
            // Returns success unless an adjustment-type setup that is not yet in effect is already
            // named as the default adjustment of some other setup.
            Welririx.Core.Result objResult = Welririx.Core.Result.Success;
            //refer issue 167822
            if (((p_dtEffectivedate > System.DateTime.Today)) || (p_dtEffectivedate == Welririx.Core.Business.NullDefault.DateTimeDefault))
            {
                // The link lookup runs only for an effective date after today or one still at
                // DateTimeDefault, and only for the Adjustment and DecisionFactorAdjustment types.
                // For example, a setup effective tomorrow is checked, but one effective today
                // skips the lookup and returns success.
                if ((p_TypeIndicator == LineItemSetupTypeIndicator.Adjustment || p_TypeIndicator == LineItemSetupTypeIndicator.DecisionFactorAdjustment))
                {
                    bool bLinkAvailable = false;
                    // GetLinkedLineItemSetupForAdjustment leaves the flag false on every failure
                    // path, so the flag is read only after a successful result.
                    objResult += GetLinkedLineItemSetupForAdjustment(p_LineItemSetupKey, out bLinkAvailable);
                    if (objResult.IsSuccess)
                    {
                        if (bLinkAvailable)
                        {
                            // When ValidateLineItemSetupForSave sees this ADJLINKEXIST code, it
                            // skips its collection validation, and ValidateUserInput later turns
                            // the code into the LINKEDAdjustment message.
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.ADJLINKEXIST, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("AdjustmentLinkwithLineItemSetup"));
                        }
                    }
                }

            }
            return objResult;
        }
        /// <summary>
        /// Used to get linked line item setup for Adjustment.
        /// </summary>
        /// <param name="p_LineItemSetupKey">Line item setup key</param>
        /// <param name="p_LinkAvailable">Out Parameter-returns whether Link is available or not for this line item setup.</param>
        /// <returns>Control flow messages</returns>
        //Added for issue number :264 in Gemini_Deployment_Issue_Tracking
        private Welririx.Core.Result GetLinkedLineItemSetupForAdjustment(int p_LineItemSetupKey, out bool p_LinkAvailable)
        {
            // The local flag lets the out parameter be assigned exactly once, at the end, on every
            // path, including the load-failure and null-component paths, where it stays false.
            Welririx.Core.Result objresult = Welririx.Core.Result.Success;
            bool bLinkAvailable = false;
            // The as cast yields null if the created component does not implement
            // ILineItemSetupCollection, and that case takes the NULLComponent branch.
            ILineItemSetupCollection objLineItemSetupCol = this.NewComponent(m_LINEITEMSETUPSMoniker, this.CurrentUser) as ILineItemSetupCollection;
            if (objLineItemSetupCol != null)
            {
                // The filter selects setups whose default adjustment setup is this key, which
                // means setups that point at the adjustment setup being checked.
                objLineItemSetupCol.DefaultAdjustmentSetup = p_LineItemSetupKey;
                objresult += objLineItemSetupCol.Load();
                if (objresult.IsSuccess)
                {
                    // A single loaded row is enough to count as a link.
                    if (objLineItemSetupCol.Count > 0)
                    {
                        bLinkAvailable = true;
                    }
                }
                else
                {
                    // A load failure adds FAILEDLoad to the result and leaves the link flag false.
                    objresult += new Welririx.Core.Result(this, ResultCodesApplet.FAILEDLoad, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("GetLinkedLineItemSetupForAdjustmentFailedtoLoadObj"));
                }
            }
            else
            {
                objresult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("GetLinkedLineItemSetupForAdjustmentNullCollection"));
            }
            // The out value is set only here, after every branch has finished.
            p_LinkAvailable = bLinkAvailable;

            return objresult;
        }
        /// <summary>
        /// This Method is used to validate Adjustment For Deletion 
        /// </summary>
        /// <param name="p_LineItemSetupKey">Line Item Setup Key</param>
        /// <returns></returns>
        //Added for issue number :264 in Gemini_Deployment_Issue_Tracking
        private Welririx.Core.Result ValidateAdjustmentForDelete(int p_LineItemSetupKey)
        {
            Welririx.Core.Result objResult = Welririx.Core.Result.Success;
            // The delete message is chosen in up to two stages: existing adjustments first, then
            // setups that link to this one.
            IAdjustmentCollection objAdjColl = this.NewComponent(m_ADJUSTMENTSMoniker, this.CurrentUser) as IAdjustmentCollection;
            if (objAdjColl != null)
            {
                // Loads the adjustments whose AdjustmentTypeSetup is this key. Any loaded row
                // blocks the deletion.
                objAdjColl.AdjustmentTypeSetup = p_LineItemSetupKey;
                objResult += objAdjColl.Load();
                if (objResult.IsSuccess)
                {
                    if (objAdjColl.Count > 0)
                    {
                        // When adjustments exist, the blocking message is shown and the link
                        // lookup below is skipped.
                        objResult += DisplayMessage("RECORDPresentForLineItemSetup", Welririx.Core.Business.NullDefault.StringDefault);
                    }
                    else
                    {
                        bool bLinkAvailable = false;
                        // This second gate also blocks deletion when another setup names this one
                        // as its default adjustment, even if no adjustments exist.
                        objResult += GetLinkedLineItemSetupForAdjustment(p_LineItemSetupKey, out bLinkAvailable);
                        if (objResult.IsSuccess)
                        {
                            if (bLinkAvailable)
                            {
                                objResult += DisplayMessage("RECORDPresentForLineItemSetup", Welririx.Core.Business.NullDefault.StringDefault);
                            }
                            else
                            {
                                // The delete prompt is reached only when there are no adjustments
                                // and no linking setup.
                                objResult += DisplayMessage("DELETELineItemSetup", Welririx.Core.Business.NullDefault.StringDefault);
                            }
                        }

                    }
                }
                else
                {
                    // A load failure shows no message and returns FAILEDLoad.
                    objResult += new Welririx.Core.Result(this, ResultCodesApplet.FAILEDLoad, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("ValidateAdjustmentForDeleteFailtoLoadCollcetion"));
                }
            }
            else
            {
                objResult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("ValidateAdjustmentForDeleteNullCollection"));
            }
            return objResult;
        }
        /// <summary>
        /// Used to check existance of records in Bill Type Line Item setup and Show the Corresponding message
        /// </summary>
        /// <returns></returns>
        private Welririx.Core.Result ValidateDelete(ILineItemSetup p_objLineItemSetup, IBillTypeLineItemSetupCollection p_objBillTypeLineItemSetups)
        {
            Welririx.Core.Result objResult = Welririx.Core.Result.Success;
            // The caller supplies the collection. Its LineItemSetup filter is overwritten with the
            // key of the setup being deleted before Load is called.
            p_objBillTypeLineItemSetups.LineItemSetup = p_objLineItemSetup.LineItemSetupKey;
            objResult += p_objBillTypeLineItemSetups.Load();
            if (objResult.IsSuccess)
            {
                // Bill type rows that reference this setup take priority: the blocking message is
                // shown and none of the checks below run.
                if (p_objBillTypeLineItemSetups.Count > 0)
                {
                    objResult += DisplayMessage("RECORDPresentForLineItemSetup", Welririx.Core.Business.NullDefault.StringDefault);
                }
                else
                {
                    //Added for issue number :264 in Gemini_Deployment_Issue_Tracking
                    objResult += CheckAllDependentReferencesForLineItemSetup();
                    // CheckAllDependentReferencesForLineItemSetup runs only when no bill type rows
                    // exist. Its success decides whether the type-specific check runs.
                    if (objResult.IsSuccess)
                    {
                        // The check depends on the type. OneOff checks one-off charges, Adjustment
                        // and DecisionFactorAdjustment check adjustments and links, and every
                        // other type goes straight to the delete prompt.
                        if (p_objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.OneOff)
                        {
                            objResult += ValidateOneoffChargeForDelete(p_objLineItemSetup.LineItemSetupKey);
                        }
                        else if (p_objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Adjustment || p_objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.DecisionFactorAdjustment)
                        {
                            objResult += ValidateAdjustmentForDelete(p_objLineItemSetup.LineItemSetupKey);

                        }
                        else
                        {
                            objResult += DisplayMessage("DELETELineItemSetup", Welririx.Core.Business.NullDefault.StringDefault);
                        }
                    }
                    else
                    {
                        // Any other failure code from the reference check is returned unchanged.
                        // For these three codes the result is replaced by Success, and this method
                        // adds no delete prompt or blocking message.
                        if (objResult.Code == ResultCodesApplet.EXISTInServiceDefinitionKey ||
                            objResult.Code == (long)ResultsApplet.ALREADYEXIST ||
                            objResult.Code == (long)ResultsApplet.ALREADYEXIST2
                            )
                        {
                            //Reset the result as it must have been generated because of the references checks which we suppress
                            objResult = Result.Success;
                        }
                    }
                }
            }
            else
            {
                // Only a failed load of the bill type collection reaches this branch.
                objResult += new Welririx.Core.Result(this, ResultCodesApplet.FAILEDLoad, Welririx.Core.ResultSeverity.Failure,
                    this.LoadLocalString("OnClickDeleteLineItemSetupFailLoadBillTypeCollection"));
            }
            return objResult;
        }

        /// <summary>
        /// Used to Validate the Linetem Setup authorization rules while calling the save.Added CheckForDuplicate rules for avoiding duplicate records
        /// </summary>
        /// <returns>Result</returns>
        private Welririx.Core.Result ValidateLineItemSetupForSave()
        {
            Welririx.Core.Result objResult = Welririx.Core.Result.Success;
            // The setup being edited comes from CompList. A separate fresh component receives
            // copies of five of its fields, so the validation calls below run on that copy rather
            // than on the edited object.
            ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            ILineItemSetup objValidationLineItemSetup = this.NewComponent(m_LINEITEMSETUPMoniker, this.CurrentUser) as ILineItemSetup;
            if (objLineItemSetup != null)
            {
                if (objValidationLineItemSetup != null)
                {
                    object objAction = null;
                    // The m_ACTION session value selects the path. Any value other than m_ADD or
                    // m_MODIFY runs no validation, and the method returns success.
                    this.GetSessionStateValue(m_ACTION, "str", out objAction);
                    string strAction = Welririx.Core.Converter.CastToString(objAction);
                    // Only the type, effective date, key, code and billing family are copied, so
                    // ValidateLineItemSetup sees just these values of the edited setup.
                    objValidationLineItemSetup.TypeIndicator = objLineItemSetup.TypeIndicator;
                    objValidationLineItemSetup.EffectiveDate = objLineItemSetup.EffectiveDate;
                    objValidationLineItemSetup.LineItemSetupKey = objLineItemSetup.LineItemSetupKey;

                    objValidationLineItemSetup.Code = objLineItemSetup.Code;
                    objValidationLineItemSetup.BillingFamily = objLineItemSetup.BillingFamily;
                    //When In Add Mode the ILineItemSetupCollection.ValidateLineItemSetup calls
                    //ILineItemSetupCollection.CheckLink and ILineItemSetupCollection.CheckDuplicateLineItemSetup with some specified set of paramters
                    //When In Modify Mode the ILineItemSetupCollection.ValidateLineItemSetup calls
                    // ILineItemSetupCollection.CheckLink and ILineItemSetupCollection.CheckDuplicateLineItemSetup with some specified set of paramters
                    if (strAction.Equals(m_ADD))
                    {
                        // Add mode always passes the literal "Create" as the validation mode.
                        objResult += objValidationLineItemSetup.ValidateLineItemSetup("Create");
                    }
                    else if (strAction.Equals(m_MODIFY))
                    {
                        object objMode = null;
                        // In modify mode the m_DISPLAYMode session string is passed unchanged as
                        // the validation mode, and IsCodeAndPeriodUnchanged reads the same session
                        // value.
                        this.GetSessionStateValue(m_DISPLAYMode, "str", out objMode);
                        string strMode = Welririx.Core.Converter.CastToString(objMode);
                        // IsCodeAndPeriodUnchanged returns true only when the code still equals the
                        // original value kept in session and the effective or expiry date still fits
                        // the display mode. Only when it returns false do the link check and the
                        // collection validation run. Otherwise the modify path adds nothing here.
                        if (!IsCodeAndPeriodUnchanged(objLineItemSetup))
                        {
                            //Added for issue number :264 in Gemini_Deployment_Issue_Tracking
                            objResult += CheckLinkForOriginalLineItemSeup(objLineItemSetup.EffectiveDate, objLineItemSetup.LineItemSetupKey, objLineItemSetup.TypeIndicator);

                            // ValidateLineItemSetup runs only after the link check has succeeded.
                            if (objResult.IsSuccess)
                            {
                                objResult += objValidationLineItemSetup.ValidateLineItemSetup(strMode);
                            }
                            else if (objResult.Code == (long)ResultsApplet.ADJLINKEXIST)
                            {
                                // The ADJLINKEXIST failure remains in objResult and
                                // ValidateLineItemSetup is skipped. No branch below tests that
                                // code, so it is returned for ValidateUserInput to turn into the
                                // LINKEDAdjustment message.
                                objResult += Welririx.Core.Result.Success;

                            }
                        }
                    }
                    // Each recognised code is handled the same way: the result is reset, a message
                    // is shown, and one failure carrying the same code is added back. The caller
                    // still sees the original code, but only one failure. Codes not listed below
                    // pass through unchanged.
                    if (!objResult.IsSuccess)
                    {
                        // The link check found an existing link for the current setup.
                        if (objResult.Code == (long)ResultsApplet.LINKEXISTFORCURRENT)
                        {
                            //This error is because of the ILineItemSetupCollection.CheckLink trying to see if a link exist for the suggested line item setup
                            objResult = Welririx.Core.Result.Success;
                            objResult += this.DisplayMessage("LINKEDAdjustment", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.LINKEXISTFORCURRENT,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LinkeExist"));
                        }
                        else if (objResult.Code == (long)ResultsApplet.LINKEXISTFORFUTURE)
                        {
                            // The future-link and future-record codes both show the same message.
                            objResult = Welririx.Core.Result.Success;
                            objResult += this.DisplayMessage("DUPLICATEInFutureRecordInAddMode", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.LINKEXISTFORFUTURE,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LinkeExist"));
                        }
                        else if (objResult.Code == (long)ResultsApplet.RECORDEXISTFORFUTURE)
                        {
                            objResult = Welririx.Core.Result.Success;
                            objResult += this.DisplayMessage("DUPLICATEInFutureRecordInAddMode", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.RECORDEXISTFORFUTURE,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LinkeExist"));
                        }
                        else if (objResult.Code == (long)ResultsApplet.LINKEXISTFORCURRENTINCURRENT)
                        {
                            // The two current-in-current codes both show
                            // DUPLICATEInCurrentRecordInAddMode.
                            objResult = Welririx.Core.Result.Success;
                            objResult += DisplayMessage("DUPLICATEInCurrentRecordInAddMode", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.LINKEXISTFORCURRENTINCURRENT,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LinkeExist"));
                        }
                        else if (objResult.Code == (long)ResultsApplet.RECORDEXISTFORCURRENTINCURRENT)
                        {
                            objResult = Welririx.Core.Result.Success;
                            objResult += DisplayMessage("DUPLICATEInCurrentRecordInAddMode", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.RECORDEXISTFORCURRENTINCURRENT,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LinkeExist"));
                        }
                        else if (objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORPERIODINFUTURE &&
                                objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINFUTURE &&
                                objResult.Code == (long)ResultsApplet.LINEITEMEXISTSFORPERIODCURRENT &&
                            objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINCURRENT)
                        {
                            // Of the four LINEITEMEXISTS codes, this branch is reached when the
                            // code equals LINEITEMEXISTSFORPERIODCURRENT.
                            objResult = Welririx.Core.Result.Success;
                            objResult += this.DisplayMessage("DUPLICATERecordsInCurrent", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.LINEITEMEXISTSFORPERIODCURRENT,
                                      Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LineItemSetupExistinCurrent"));
                        }
                        else if (objResult.Code == (long)ResultsApplet.LINEITEMEXISTSFORPERIODINFUTURE &&
                                 objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINFUTURE &&
                                 objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORPERIODCURRENT &&
                                 objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINCURRENT)
                        {
                            // This branch is reached when the code equals
                            // LINEITEMEXISTSFORPERIODINFUTURE and shows the future-period
                            // duplicate message.
                            objResult = Welririx.Core.Result.Success;
                            objResult += this.DisplayMessage("DUPLICATERecordsInFuture", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.LINEITEMEXISTSFORPERIODINFUTURE,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LineItemSetupExistFuture"));
                        }
                        else if (objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORPERIODINFUTURE &&
                                 objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINFUTURE &&
                                 objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORPERIODCURRENT
                            && objResult.Code == (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINCURRENT)
                        {
                            // This branch is reached when the code equals
                            // LINEITEMEXISTSFORSINGLERECORDINCURRENT.
                            objResult = Welririx.Core.Result.Success;
                            objResult += this.DisplayMessage("DUPLICATESingleRecordInCurrent", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINCURRENT,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LineItemSetupExistinCurrent"));
                        }
                        else if (objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORPERIODINFUTURE &&
                                 objResult.Code == (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINFUTURE &&
                                 objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORPERIODCURRENT &&
                                 objResult.Code != (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINCURRENT)
                        {
                            // This branch is reached when the code equals
                            // LINEITEMEXISTSFORSINGLERECORDINFUTURE.
                            objResult = Welririx.Core.Result.Success;
                            objResult += this.DisplayMessage("DUPLICATESingleRecordInFuture", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.LINEITEMEXISTSFORSINGLERECORDINFUTURE,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("LineItemSetupExistFuture"));
                        }

                    }

                }
                else
                {
                    // The fresh validation component could not be created.
                    objResult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, Welririx.Core.ResultSeverity.Failure,
                        this.LoadLocalString("CheckDuplicateRecordNullObj"));

                }
            }
            else
            {
                // The CompList lookup is checked first, so a missing edited setup is reported even
                // if the fresh component also failed.
                objResult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, Welririx.Core.ResultSeverity.Failure,
                     this.LoadLocalString("CheckDuplicateRecordNullObjinComplist"));
            }
            return objResult;
        }
        /// <summary>
        /// This method is used to Validate entered User Input
        /// </summary>
        /// <returns>control flow messages</returns>
        private Welririx.Core.Result ValidateUserInput()
        {
            // Runs every input check and merges their results. Some later steps are skipped once
            // an earlier step has failed.
            Welririx.Core.Result objResult = Welririx.Core.Result.Success;
            ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
            // The collection for the default adjustment lookup is created before the setup is
            // checked, and it is used only inside the code-character branch.
            ILineItemSetupCollection objAdjustmentSetups = this.NewComponent(m_LINEITEMSETUPSMoniker, this.CurrentUser) as ILineItemSetupCollection;

            if (objLineItemSetup != null)
            {
                string strlineitemSetupCode = objLineItemSetup.Code;
                // The code is rejected if it contains any of these four characters.
                char[] chrLikeWildcards = new char[] { '%', '_', '[', ']' };

                // For example, the code "AB_1" gives index 2 and is rejected with
                // INVALIDLineItemCode, while "AB1" gives -1 and passes. A rejected code also skips
                // the whole default adjustment check.
                int iWildcardIndex = strlineitemSetupCode.IndexOfAny(chrLikeWildcards);
                if (iWildcardIndex < 0)
                {
                    if (objAdjustmentSetups != null)
                    {
                        // Only these six types carry a default adjustment setup. Any other type
                        // skips straight to the deposit check.
                        if ((objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.BulkCharge) ||
                            (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.OneOff) ||
                            (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Transfer) ||
                            (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Finance) ||
                            (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.DecisionFactorAdjustment) ||
                            (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.BalanceTransfer))
                        {
                            // A default adjustment code longer than NullDefault.IntDefault
                            // characters triggers a lookup. Otherwise the else branch stores a
                            // fixed key.
                            if (objLineItemSetup.DefaultAdjustmentSetup.Code.Length > NullDefault.IntDefault)
                            {
                                //Refer Issue 167822 Raised in Bug Tracking System.
                                if (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Finance || objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.DecisionFactorAdjustment || objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.BalanceTransfer)
                                {
                                    // Finance, DecisionFactorAdjustment and BalanceTransfer look
                                    // up DecisionFactorAdjustment setups. BulkCharge, OneOff and
                                    // Transfer look up Adjustment setups. Both lookups match on
                                    // the entered code and the billing family.
                                    objResult += objAdjustmentSetups.LoadLineItemSetupForDefaultAdjustment(LineItemSetupTypeIndicator.DecisionFactorAdjustment, objLineItemSetup.DefaultAdjustmentSetup.Code, objLineItemSetup.BillingFamily);
                                }
                                else
                                {
                                    objResult += objAdjustmentSetups.LoadLineItemSetupForDefaultAdjustment(LineItemSetupTypeIndicator.Adjustment, objLineItemSetup.DefaultAdjustmentSetup.Code, objLineItemSetup.BillingFamily);
                                }

                                if (objResult.IsSuccess)
                                {
                                    // When no setup matches the code, the message is attached to
                                    // the default adjustment box.
                                    if (objAdjustmentSetups.Count == Welririx.Core.Business.NullDefault.IntDefault)
                                    {
                                        //Displays the invalid Adjustment key error message in the Default Adjustment and displays the result
                                        objResult += DisplayMessage("INVALIDAdjustmentType", m_DEFAULTAdjsutmentEditbox);
                                        if (objResult.IsSuccess)
                                        {
                                            // Added only if DisplayMessage left the result
                                            // successful, so an unknown code always ends in
                                            // INVALIDAdjustmentkey.
                                            objResult += new Welririx.Core.Result(this, ResultCodesApplet.INVALIDAdjustmentkey, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("DefaultAdjustmentSetupKeyIsNotValid"));
                                        }
                                    }
                                    else
                                    {
                                        bool bValidAdjustmentKey = false;

                                        // A match counts as active when its expiry is unset or not
                                        // before today, and its effective date is set and not
                                        // after today. For example, with three matches, where one
                                        // expired yesterday and two took effect last month with no
                                        // expiry, the first of the two supplies the key and the
                                        // second triggers MoreThanOneAdjustmentType.
                                        foreach (ILineItemSetup objAdjustmentSetup in objAdjustmentSetups)
                                        {
                                            if (!(objAdjustmentSetup.ExpireDate < System.DateTime.Today &&
                                                objAdjustmentSetup.ExpireDate != Welririx.Core.Business.NullDefault.DateTimeDefault)
                                                && !(objAdjustmentSetup.EffectiveDate > System.DateTime.Today
                                                    || objAdjustmentSetup.EffectiveDate == Welririx.Core.Business.NullDefault.DateTimeDefault))
                                            {
                                                if (!bValidAdjustmentKey)
                                                {
                                                    // The key of the first active match is copied onto
                                                    // the edited setup's default adjustment, so the
                                                    // collection order decides which key is kept.
                                                    objLineItemSetup.DefaultAdjustmentSetup.LineItemSetupKey = objAdjustmentSetup.LineItemSetupKey;
                                                    bValidAdjustmentKey = true;
                                                }
                                                else
                                                {
                                                    // Each further active match adds this message again.
                                                    objResult += DisplayMessage("MoreThanOneAdjustmentType", m_DEFAULTAdjsutmentEditbox);
                                                    if (objResult.IsSuccess)
                                                    {
                                                        objResult += new Welririx.Core.Result(this, ResultCodesApplet.INVALIDAdjustmentkey, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("DefaultAdjustmentSetupKeyIsNotValid"));
                                                    }
                                                }
                                            }
                                        }
                                        if (!bValidAdjustmentKey)
                                        {
                                            // Matches were found for the code, but none is active
                                            // today.
                                            objResult += DisplayMessage("INVALIDEffectiveAdjustmentType", m_DEFAULTAdjsutmentEditbox);
                                            if (objResult.IsSuccess)
                                            {
                                                objResult += new Welririx.Core.Result(this, ResultCodesApplet.INVALIDAdjustmentkey, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("DefaultAdjustmentSetupKeyIsNotValid"));
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // When no default adjustment code is entered, the key is set to
                                // the fixed value 1 instead of a looked-up key.
                                objLineItemSetup.DefaultAdjustmentSetup.LineItemSetupKey = 1;
                            }
                        }
                    }
                    else
                    {
                        objResult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("ValidateUserInputNullObj"));
                    }
                }

                else
                {
                    // Unlike most checks here, the INVALIDLINEITEM failure is added whatever
                    // DisplayMessage returns.
                    objResult += this.DisplayMessage("INVALIDLineItemCode", m_LINEITEMEditBox);
                    objResult += new Welririx.Core.Result(this, (long)ResultsApplet.INVALIDLINEITEM, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("INVALIDLineItemCode"));
                }

                // The deposit check applies only to Finance setups that have a deposit applicable.
                // It fails when either the prompt paid period or the number of prompt paid bills
                // is at or below NullDefault.IntDefault.
                if (objLineItemSetup.IsDepositApplicable && objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Finance)
                {
                    if (objLineItemSetup.PromptPaidPeriod <= NullDefault.IntDefault || objLineItemSetup.NumberOfPromptPaidBills <= NullDefault.IntDefault)
                    {
                        // This failure uses Error severity with EXECUTION_FAILED, and unlike the
                        // other failures in this method it is not built with this.
                        objResult += new Result((long)MessagesApplet.EXECUTION_FAILED, ResultSeverity.Error, this.LoadLocalString(m_INVALIDINPUTPROMPTPAIDBills));
                    }
                }

            }

            else
            {
                objResult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("ValidateUserInputNullLineItemObj"));
            }
            // The penalty key is defaulted only when every earlier check has passed.
            if (objResult.IsSuccess)
            {
                //This check is to avoid exceptions because at mandatory checks.
                if (objLineItemSetup.PenaltyCode.Code.Equals(Welririx.Core.Business.NullDefault.StringDefault))
                {
                    // A penalty code equal to StringDefault gets the fixed key 1.
                    objLineItemSetup.PenaltyCode.PenaltyCodeKey = 1;
                }
            }

            //Added for issue number :264 in Gemini_Deployment_Issue_Tracking
            objResult += CheckExpireDate();
            //Added To validate No Duplicate default records exist for Basic Information Limited Set Up.Refer Issue 167822 Raised in Bug Tracking System.
            if (objResult.IsSuccess)
            {
                // CheckExpireDate has just run even after earlier failures, but this duplicate
                // check runs only if everything so far succeeded. It covers Transfer setups,
                // OneOff setups applied to all, and Finance-family adjustment or
                // DecisionFactorAdjustment setups marked IsForTransferBalance.
                if (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Transfer ||
                    (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.OneOff && objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.ApplyToAll) ||
                    (objLineItemSetup.BillingFamily == BillingFamily.Finance && (objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Adjustment || objLineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.DecisionFactorAdjustment) && objLineItemSetup.IsForTransferBalance))
                {
                    // The duplicate check runs on the edited setup itself, not on a copy.
                    objResult += objLineItemSetup.ValidateDuplicateLineItemSetup();
                    if (objResult.Code == (long)ResultsApplet.DUPLICATEDEFAULTRECORD)
                    {
                        // The message is added to the duplicate failure, so such a setup is not saved.
                        objResult += this.DisplayMessage("DUPLICATELineItemSetupForThePeriod", Welririx.Core.Business.NullDefault.StringDefault);
                    }
                }
            }
            //if all the control flows are cool then Validate against the Objects he Authrozation rules
            if (objResult.IsSuccess)
            {
                if (objResult.IsSuccess)
                {
                    // The save validation is reached only when every earlier step succeeded.
                    // ADJLINKEXIST from the modify path is replaced by the LINKEDAdjustment
                    // message plus a single failure that keeps that code.
                    objResult += ValidateLineItemSetupForSave();
                    if (!objResult.IsSuccess)
                    {
                        if (objResult.Code == (long)ResultsApplet.ADJLINKEXIST)
                        {
                            objResult = Welririx.Core.Result.Success;
                            objResult += this.DisplayMessage("LINKEDAdjustment", Welririx.Core.Business.NullDefault.StringDefault);
                            objResult += new Welririx.Core.Result(this, (long)ResultsApplet.ADJLINKEXIST,
                                 Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("ThisLineItemSetupLink"));
                        }

                    }
                }
            }
                //When Some Error Occurs
            else
            {
                //This code need not be required as we are handling this code while performing the savedate implementations in onclickSavedate in cs file
                if ((objResult.Code == ResultCodesApplet.INVALIDAdjustmentkey || objResult.Code == ResultCodesApplet.INVALIDDate ||
                    objResult.Code == (long)ResultsApplet.INVALIDLINEITEM))
                {
                    // Success is merged into a result that already carries one of the codes this
                    // method's own checks produce: INVALIDAdjustmentkey, INVALIDDate from
                    // CheckExpireDate, or INVALIDLINEITEM.
                    objResult += Welririx.Core.Result.Success;
                }

            }
            // The combined result holds any failure or message added above.
            return objResult;

        }

        /// <summary>
        /// This method is used to Validate One-off Charge For Delete 
        /// </summary>
        /// <param name="p_LineItemSetupKey">Line Item Setup Key</param>
        /// <returns>Control flow messages</returns>
        //Added for issue number :264 in Gemini_Deployment_Issue_Tracking
        private Welririx.Core.Result ValidateOneoffChargeForDelete(int p_LineItemSetupKey)
        {
            Welririx.Core.Result objResult = Welririx.Core.Result.Success;
            // The as cast yields null if the component does not implement IOneoffChargeCollection,
            // and that case takes the NULLComponent branch.
            IOneoffChargeCollection objColl = this.NewComponent(m_OneoffChargeSMoniker, this.CurrentUser) as IOneoffChargeCollection;
            if (objColl != null)
            {
                // Loads the one-off charges filtered by this setup key. Any loaded row blocks the
                // deletion.
                objColl.LineItemSetup = p_LineItemSetupKey;
                objResult += objColl.Load();
                if (objResult.IsSuccess)
                {
                    if (objColl.Count > 0)
                    {
                        objResult += DisplayMessage("RECORDPresentForLineItemSetup", Welririx.Core.Business.NullDefault.StringDefault);
                    }
                    else
                    {
                        // The delete prompt is shown only when no one-off charge references the
                        // setup.
                        objResult += DisplayMessage("DELETELineItemSetup", Welririx.Core.Business.NullDefault.StringDefault);
                    }
                }
                else
                {
                    objResult += new Welririx.Core.Result(this, ResultCodesApplet.FAILEDLoad, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("ValidateOneoffChargeForDeleteFailedLoadCollction"));
                }
            }
            else
            {
                objResult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, Welririx.Core.ResultSeverity.Failure, this.LoadLocalString("ValidateOneoffChargeForDeleteNullCollection"));

            }
            return objResult;
        }

        /// <summary>
        /// This Method is used to Validate the LucidLogic Formula's while save by calling 
        /// onCondtionFormulaChange and OnValueFornulaChange.
        /// </summary>
        /// <returns></returns>
        private Welririx.Core.Result ValidateFormulaChange()
        {
            Welririx.Core.Result objResult = Welririx.Core.Result.Success;
            // The condition formula is checked first. The value formula check is skipped when the
            // condition formula fails.
            objResult += OnConditionFormulaChange();
            if (objResult.IsSuccess)
            {
                objResult += OnValueFormulaChange();
            }
            return objResult;
        }

        /// <summary>
        /// Returns true when the code still equals the original code kept in session and the
        /// effective or expiry date still fits the display mode.
        /// </summary>
        /// <param name="p_LineItemSetup"></param>
        /// <returns></returns>
        private bool IsCodeAndPeriodUnchanged(ILineItemSetup p_LineItemSetup)
        {
            // Starts false and becomes true only when the codes match. The mode checks below can
            // then set it back to false.
            bool bIsUnchanged = false;
            object objOriginalCode = null;
            this.GetSessionStateValue(m_LINEITEMSETUPOriginalValue, "str", out objOriginalCode);
            // Both sides are upper-cased before comparing, so the code "abc" against the session
            // value "ABC" counts as unchanged.
            string strOriginalCode = Welririx.Core.Converter.CastToString(objOriginalCode).ToUpper();

            if (p_LineItemSetup.Code.ToUpper().CompareTo(strOriginalCode) == 0)
            {
                bIsUnchanged = true;
            }
            // The date checks run only when the code matches. A changed code returns false at
            // once.
            if (bIsUnchanged)
            {
                object objMode = null;
                this.GetSessionStateValue(m_DISPLAYMode, "str", out objMode);
                string strMode = Welririx.Core.Converter.CastToString(objMode);
                // In FUTURE mode, an effective date that is set and falls on or before today makes
                // the result false. For example, an effective date of yesterday returns false,
                // while tomorrow keeps it true.
                if (strMode.Equals("FUTURE"))
                {
                    if (p_LineItemSetup.EffectiveDate <= System.DateTime.Today &&
                        p_LineItemSetup.EffectiveDate != Welririx.Core.Business.NullDefault.DateTimeDefault)
                    {
                        bIsUnchanged = false;
                    }
                }
                else if (strMode.Equals("CURRENT"))
                {
                    // In CURRENT mode, an effective date after today, or one still unset, makes
                    // the result false.
                    if (p_LineItemSetup.EffectiveDate > System.DateTime.Today ||
                        p_LineItemSetup.EffectiveDate == Welririx.Core.Business.NullDefault.DateTimeDefault)
                    {
                        bIsUnchanged = false;
                    }
                }
                else if (strMode.Equals("EXPIRED"))
                {
                    // In EXPIRED mode, an expiry after today, or one still unset, makes the result
                    // false. An expiry equal to today keeps the result true.
                    if (p_LineItemSetup.ExpireDate > System.DateTime.Today ||
                        p_LineItemSetup.ExpireDate == Welririx.Core.Business.NullDefault.DateTimeDefault)
                    {
                        bIsUnchanged = false;
                    }
                }
            }
            // For any other mode string, a matching code alone returns true.
            return bIsUnchanged;
        }
    }
}
