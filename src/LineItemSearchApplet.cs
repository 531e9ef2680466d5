using System;
using System.Text;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Search;

namespace Welririx.Billing
{
    /// <summary>
    /// This class is used for Lookup search popup
    /// </summary>
    public class LineItemSearchApplet : SearchApplet
    {
        #region ResultCodes Struct

        public struct ResultCodesApplet
        {
            public static Int64 NULLComponent;
        }
        #endregion

        #region PageURL

        private const string m_PAGEURL = "/LineItemSearchPopup.ascx";

        #region Properties

        protected override string PageUrl
        {
            get
            {
                return PagePath + m_PAGEURL;
            }
        }

        #endregion Properties

        #endregion

        #region Constants

        private const string m_sProductFamily = "Billing";
        private const string m_DEFAULTGridName = "grdLineItemSetup";

        #endregion

        #region State

        private const string m_STATE_LineItemSetupType = "LineItemSetupTypeIndicator";
        private const string m_STATE_LineItemSetup = "LineItemSetup";
        private const string m_STATE_LineItemSetupEffectiveOnly = "LineItemSetupNullEffectiveDate";
        private const string m_STATE_BillingFamily = "BillingFamily";
        private const string m_STATE_ParentLineItemSetup = "ParentLineItemSetup";
        // Get Lookup available Adjustments when context is a Line Item Setup
        private const string m_ADJUSTMENTType = "AdjustmentType";

        private const string m_STATE_OneOffOptions = "OneOffOptions";
        private const string m_STATE_InClause = "InClause";
        private const string m_STATE_LineItemSetupsIds = "Exclude_LineItemSetups";
        private const string m_ADJUSTMENTTYPESetup = "AdjustmentTypeSetup";
        #endregion

        #region PRIVATE: Lookup Table

        /// <summary>
        /// Initializes view for Line Item Setup lookup with: 
        /// - Parameters specified for Line Item Setup Type Indicator and Line Item Setup ID
        /// - Dispaly of both Effective and Non-Effective LineItemSetups
        /// - Product Family is specified
        /// - Parent Line Item Setups
        /// - Parameters specified for OneOffOption Type
        /// </summary>
        /// <param name="p_enLineItemSetupTypeIndicator">LineItemSetupType</param>
        /// <param name="p_LineItemSetup">LineItemSetup ID (could be wildcard - i.e. ASV%)</param>
        /// <param name="p_EffectiveDateFlag">Effective Line Item Setup flag</param>
        /// <param name="p_enProductFamily">Product Family Type</param>
        /// <param name="parentLineItemSetup">Parent LineItemSetup</param>
        /// <param name="p_eOneOffOption">Type of One Off</param>
        /// <returns>Result</returns>
        public Result InitView(Object p_enLineItemSetupTypeIndicator, Object p_LineItemSetup,
                                Object p_EffectiveDateFlag, BillingFamily p_enProductFamily,
                                ILineItemSetup parentLineItemSetup, Object[] p_eOneOffOption)
        {
            // The first two overloads save the family only when it is not None. With None, no
            // family filter is applied and the family dropdown stays enabled.
            Result rslt = Result.Success;
            try
            {
                // All three values have to be present before state is saved and the grid is shown.
                // If any of them is null, the pop-up opens without the grid and none of the filter
                // state is written.
                if (p_LineItemSetup != null &&
                    p_enLineItemSetupTypeIndicator != null &&
                    p_eOneOffOption != null)
                {
                    // Enum.Parse accepts either the name or the numeric string of the type. Any
                    // other value throws and is reported through the catch below.
                    LineItemSetupTypeIndicator selLineItemSetupTypeIndicator =
                        (LineItemSetupTypeIndicator)System.Enum.Parse(typeof(LineItemSetupTypeIndicator),
                    Converter.CastToString(p_enLineItemSetupTypeIndicator));

                    if (p_enProductFamily != BillingFamily.None)
                    {
                        SaveStateValue(m_STATE_BillingFamily, (int)p_enProductFamily);
                    }

                    SaveStateValue(m_STATE_LineItemSetupType, (int)selLineItemSetupTypeIndicator);
                    SaveStateValue(m_STATE_LineItemSetup, Converter.CastToString(p_LineItemSetup));
                    // A flag that is null or not a bool throws here, and the error comes back as
                    // the "not supported" result.
                    SaveStateValue(m_STATE_LineItemSetupEffectiveOnly, (bool)p_EffectiveDateFlag);
                    SaveStateValue(m_STATE_OneOffOptions, p_eOneOffOption);
                    SaveStateValue(m_STATE_ParentLineItemSetup, parentLineItemSetup);

                    String sTitlePrefix = NullDefault.StringDefault;

                    // A single option picks its own title prefix. Any list of two or more is
                    // labelled "Surcharge Type ", so { Discount, Surcharge } gives "Surcharge Type
                    // Line Item Setups". An empty array, or an option without a case here, gives
                    // the plain "Line Item Setups".
                    if (p_eOneOffOption.Length == 1)
                    {
                        LineItemSetupOneOffOption oneOffOption =
                            (LineItemSetupOneOffOption)System.Enum.Parse(typeof(LineItemSetupOneOffOption),
                                Converter.CastToString(p_eOneOffOption[0]));

                        switch (oneOffOption)
                        {
                            case LineItemSetupOneOffOption.OneOff:
                                sTitlePrefix = "One-Off Type ";
                                break;
                            case LineItemSetupOneOffOption.Discount:
                                sTitlePrefix = "Discount Type ";
                                break;
                            case LineItemSetupOneOffOption.Surcharge:
                                sTitlePrefix = "Surcharge Type ";
                                break;
                            case LineItemSetupOneOffOption.Settlement:
                                sTitlePrefix = "Settlement Type ";
                                break;
                        }
                    }
                    else if (p_eOneOffOption.Length > 1)
                        sTitlePrefix = "Surcharge Type ";

                    this.DefaultTitle = sTitlePrefix + "Line Item Setups";
                    // The second argument true makes the grid show straight away, since the saved
                    // filters are enough to run a search.
                    rslt += base.InitView(true, true, this.PageUrl); //must display Grid 
                }
                else
                {
                    this.DefaultTitle = "Line Item Setups ";
                    rslt += base.InitView(true, false, this.PageUrl);
                }
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109),
                    ResultSeverity.Error,
                    ServerApplication.Strings.LoadLocalString("SuppliedParameterIsNotSupported", this), e);
            }
            return rslt;
        }
        /// <summary>
        /// Initializes view for Line Item Setup lookup with: 
        /// - Parameters specified for Line Item Setup Type Indicator and Line Item Setup ID
        /// - Dispaly of both Effective and Non-Effective LineItemSetups
        /// - Product Family is specified
        /// </summary>
        /// <param name="p_enLineItemSetupTypeIndicator">LineItemSetupType</param>
        /// <param name="p_LineItemSetup">LineItemSetup ID (could be wildcard - i.e. ASV%)</param>
        /// <param name="p_EffectiveDateFlag">Effective Line Item Setup flag</param>
        /// <param name="p_enProductFamily">Product Family Type</param>
        /// <param name="p_eOneOffOption">Type LineItemOffOption</param>
        /// <returns>Result</returns>
        public Result InitView(Object p_enLineItemSetupTypeIndicator, Object p_LineItemSetup,
                                Object p_EffectiveDateFlag, BillingFamily p_enProductFamily,
                                Object[] p_eOneOffOption)
        {
            Result rslt = Result.Success;
            try
            {
                if (p_LineItemSetup != null &&
                    p_enLineItemSetupTypeIndicator != null &&
                    p_eOneOffOption != null)
                {
                    LineItemSetupTypeIndicator selLineItemSetupTypeIndicator =
                        (LineItemSetupTypeIndicator)System.Enum.Parse(typeof(LineItemSetupTypeIndicator),
                    Converter.CastToString(p_enLineItemSetupTypeIndicator));

                    if (p_enProductFamily != BillingFamily.None)
                    {
                        SaveStateValue(m_STATE_BillingFamily, (int)p_enProductFamily);
                    }

                    SaveStateValue(m_STATE_LineItemSetupType, (int)selLineItemSetupTypeIndicator);
                    SaveStateValue(m_STATE_LineItemSetup, Converter.CastToString(p_LineItemSetup));
                    SaveStateValue(m_STATE_LineItemSetupEffectiveOnly, (bool)p_EffectiveDateFlag);
                    SaveStateValue(m_STATE_OneOffOptions, p_eOneOffOption);

                    String sTitlePrefix = NullDefault.StringDefault;

                    // This overload has no Settlement case and saves no parent setup, so a
                    // Settlement option falls back to an empty prefix and PerformSearch does not
                    // restrict the bill types.
                    if (p_eOneOffOption.Length == 1)
                    {
                        LineItemSetupOneOffOption oneOffOption =
                            (LineItemSetupOneOffOption)System.Enum.Parse(typeof(LineItemSetupOneOffOption),
                                Converter.CastToString(p_eOneOffOption[0]));

                        switch (oneOffOption)
                        {
                            case LineItemSetupOneOffOption.OneOff:
                                sTitlePrefix = "One-Off Type ";
                                break;
                            case LineItemSetupOneOffOption.Discount:
                                sTitlePrefix = "Discount Type ";
                                break;
                            case LineItemSetupOneOffOption.Surcharge:
                                sTitlePrefix = "Surcharge Type ";
                                break;
                        }
                    }
                    else if (p_eOneOffOption.Length > 1)
                        sTitlePrefix = "Surcharge Type ";

                    this.DefaultTitle = sTitlePrefix + "Line Item Setups";
                    rslt += base.InitView(true, true, this.PageUrl); //must display Grid 
                }
                else
                {
                    this.DefaultTitle = "Line Item Setups ";
                    rslt += base.InitView(true, false, this.PageUrl);
                }
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109),
                    ResultSeverity.Error,
                    ServerApplication.Strings.LoadLocalString("SuppliedParameterIsNotSupported", this), e);
            }
            return rslt;
        }
        /// <summary>
        /// Initializes view for Line Item Setup lookup with: 
        /// - Parameters specified for Line Item Setup Type Indicator and Line Item Setup ID
        /// - Dispaly of both Effective and Non-Effective LineItemSetups
        /// - Product Family is specified
        /// - Lineitem Setup Parameters specified for LineItemSetups Ids
        /// </summary>
        /// <param name="p_enLineItemSetupTypeIndicator">LineItemSetupType</param>
        /// <param name="p_LineItemSetup">LineItemSetup ID (could be wildcard - i.e. ASV%)</param>
        /// <param name="p_EffectiveDateFlag">Effective Line Item Setup flag</param>
        /// <param name="p_enProductFamily">Product Family Type</param>
        /// <param name="p_alLineItemSetups">LineItemSetup Ids</param>
        /// <param name="p_bIn">Flag to use In or Not In Operator</param>
        /// <returns>Result</returns>
        public Result InitView(Object p_enLineItemSetupTypeIndicator, Object p_LineItemSetup,
                                Object p_EffectiveDateFlag, BillingFamily p_enProductFamily,
                                System.Collections.ArrayList p_alLineItemSetups, Boolean p_bIn)
        {
            Result rslt = Result.Success;
            try
            {
                if (p_LineItemSetup != null &&
                    p_enLineItemSetupTypeIndicator != null &&
                    p_alLineItemSetups != null)
                {
                    LineItemSetupTypeIndicator selLineItemSetupTypeIndicator =
                        (LineItemSetupTypeIndicator)System.Enum.Parse(typeof(LineItemSetupTypeIndicator),
                        Converter.CastToString(p_enLineItemSetupTypeIndicator));

                    // The family is parsed from its name and always saved here, even when it is
                    // None. This differs from the overloads that skip None.
                    BillingFamily selBillingFamily =
                        (BillingFamily)System.Enum.Parse(typeof(BillingFamily), Converter.CastToString(p_enProductFamily));

                    SaveStateValue(m_STATE_BillingFamily, (int)selBillingFamily);
                    SaveStateValue(m_STATE_LineItemSetupType, (int)selLineItemSetupTypeIndicator);
                    SaveStateValue(m_STATE_LineItemSetup, Converter.CastToString(p_LineItemSetup));
                    SaveStateValue(m_STATE_LineItemSetupEffectiveOnly, (bool)p_EffectiveDateFlag);
                    SaveStateValue(m_STATE_LineItemSetupsIds, p_alLineItemSetups);
                    SaveStateValue(m_STATE_InClause, p_bIn);

                    String sTitle = NullDefault.StringDefault;

                    // The localized "Permissible" text is filled with the type name and the family
                    // name, in that order.
                    ServerApplication.Strings.LoadLocalString(ref sTitle, this, "Permissible", new String[] { selLineItemSetupTypeIndicator.ToString(), selBillingFamily.ToString() });
                    this.DefaultTitle = sTitle;
                    rslt += base.InitView(true, true, this.PageUrl);
                }
                else
                {
                    this.DefaultTitle = "Line Item Setup";
                    rslt += base.InitView(true, false, this.PageUrl);
                }
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109),
                    ResultSeverity.Error,
                    ServerApplication.Strings.LoadLocalString("SuppliedParameterTypeIndicatorandIDIsNotSupported", this), e);
            }
            return rslt;
        }
        /// <summary>
        /// Initializes view for Line Item Setup lookup with:
        /// - Parameters specified for Line Item Setup Type Indicator and Line Item Setup ID
        /// - Dispaly of both Effective and Expired LineItemSetups
        /// - ProductFamily is specified
        /// </summary>
        /// <param name="p_enLineItemSetupTypeIndicator">LineItemSetupType</param>
        /// <param name="p_LineItemSetup">LineItemSetup ID (could be wildcard - i.e. ASV%)</param>
        /// <param name="p_enProductFamily">ProductFamily Type</param>
        /// <returns>Result</returns>
        public Result InitView(Object p_enLineItemSetupTypeIndicator, Object p_LineItemSetup, BillingFamily p_enProductFamily)
        {
            Result rslt = Result.Success;
            try
            {
                if (p_LineItemSetup != null && p_enLineItemSetupTypeIndicator != null)
                {
                    LineItemSetupTypeIndicator selLineItemSetupTypeIndicator = (LineItemSetupTypeIndicator)System.Enum.Parse(typeof(LineItemSetupTypeIndicator), Converter.CastToString(p_enLineItemSetupTypeIndicator));
                    // The family is always saved by this overload as well. The title is built from
                    // the enum name, for example Deposit with Billing giving "Deposit Type Line
                    // Item Setup in Billing Family".
                    BillingFamily selBillingFamily = (BillingFamily)System.Enum.Parse(typeof(BillingFamily), Converter.CastToString(p_enProductFamily));
                    SaveStateValue(m_STATE_LineItemSetupType, (int)selLineItemSetupTypeIndicator);
                    SaveStateValue(m_STATE_BillingFamily, (int)selBillingFamily);
                    SaveStateValue(m_STATE_LineItemSetup, Converter.CastToString(p_LineItemSetup));
                    String sProductFamily = System.Enum.GetName(typeof(BillingFamily), (int)p_enProductFamily);
                    this.DefaultTitle = GetSearchPopupTitle(Converter.CastToString(selLineItemSetupTypeIndicator), sProductFamily);
                    rslt += base.InitView(true, true, this.PageUrl); //must display Grid 
                }
                else
                {
                    this.DefaultTitle = "Line Item Setup";
                    rslt += base.InitView(true, false, this.PageUrl);
                }
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109), ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("SuppliedParameterTypeIndicatorProductFamilyIsNotSupported", this), e);
            }
            return rslt;
        }
        /// <summary>
        /// Initializes view for Line Item Setup lookup with:
        /// - Parameters specified for Line Item Setup Type Indicator and Line Item Setup ID
        /// - Dispaly of both Effective and Expired LineItemSetups
        /// - ProductFamily is specified
        /// </summary>
        /// <param name="p_enLineItemSetupTypeIndicator">LineItemSetupType</param>
        /// <param name="p_LineItemSetup">LineItemSetup ID (could be wildcard - i.e. ASV%)</param>
        /// <param name="p_EffectiveDateFlag">Effective Line Item Setup flag</param>
        /// <param name="p_enProductFamily">ProductFamily Type</param>
        /// <returns>Result</returns>
        public Result InitView(Object p_enLineItemSetupTypeIndicator, Object p_LineItemSetup, Object p_EffectiveDateFlag, BillingFamily p_enProductFamily)
        {
            Result rslt = Result.Success;
            try
            {
                if (p_LineItemSetup != null && p_enLineItemSetupTypeIndicator != null)
                {
                    LineItemSetupTypeIndicator selLineItemSetupTypeIndicator = (LineItemSetupTypeIndicator)System.Enum.Parse(typeof(LineItemSetupTypeIndicator), Converter.CastToString(p_enLineItemSetupTypeIndicator));
                    BillingFamily selBillingFamily = (BillingFamily)System.Enum.Parse(typeof(BillingFamily), Converter.CastToString(p_enProductFamily));
                    SaveStateValue(m_STATE_LineItemSetupType, (int)selLineItemSetupTypeIndicator);
                    SaveStateValue(m_STATE_BillingFamily, (int)selBillingFamily);
                    SaveStateValue(m_STATE_LineItemSetupEffectiveOnly, (bool)p_EffectiveDateFlag);
                    SaveStateValue(m_STATE_LineItemSetup, Converter.CastToString(p_LineItemSetup));
                    String sProductFamily = System.Enum.GetName(typeof(BillingFamily), (int)p_enProductFamily);
                    this.DefaultTitle = GetSearchPopupTitle(Converter.CastToString(selLineItemSetupTypeIndicator), sProductFamily);
                    rslt += base.InitView(true, true, this.PageUrl); //must display Grid 
                }
                else
                {
                    this.DefaultTitle = ServerApplication.Strings.LoadLocalString("LineItemSearchApplet_LineItemSetup");
                    rslt += base.InitView(true, false, this.PageUrl);
                }
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109), ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("SuppliedParameterTypeIndicatorProductFamilyIsNotSupported", this), e);
            }
            return rslt;
        }
        /// <summary>
        /// Initializes view for Line Item Setup lookup with:
        /// - Parameters specified for Line Item Setup Type Indicator and Line Item Setup ID
        /// - Dispaly of both Effective and Expired LineItemSetups
        /// </summary>
        /// <param name="p_enLineItemSetupTypeIndicator">LineItemSetupType</param>
        /// <param name="p_LineItemSetup">LineItemSetup ID (could be wildcard - i.e. ASV%)</param>
        /// <param name="p_EffectiveDateFlag">Effective Line Item Setup flag</param>
        /// <returns>Result</returns>
        public Result InitView(Object p_enLineItemSetupTypeIndicator, Object p_LineItemSetup, Object p_EffectiveDateFlag)
        {
            Result rslt = Result.Success;
            try
            {
                this.DefaultTitle = "Line Item Setup";

                // Only the setup code decides whether state is saved. A null type with a non-null
                // code goes into Enum.Parse and is reported through the catch.
                if (p_LineItemSetup != null)
                {
                    LineItemSetupTypeIndicator selLineItemSetupTypeIndicator = (LineItemSetupTypeIndicator)System.Enum.Parse(typeof(LineItemSetupTypeIndicator), Converter.CastToString(p_enLineItemSetupTypeIndicator));
                    SaveStateValue(m_STATE_LineItemSetupType, (int)selLineItemSetupTypeIndicator);
                    SaveStateValue(m_STATE_LineItemSetup, Converter.CastToString(p_LineItemSetup));
                    SaveStateValue(m_STATE_LineItemSetupEffectiveOnly, (bool)p_EffectiveDateFlag);
                    rslt += base.InitView(true, true, this.PageUrl); //must display Grid 
                }
                else
                    rslt += base.InitView(true, false, this.PageUrl);
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109), ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("SuppliedParameterTypeIndicatorisNotSupported", this), e);
            }
            return rslt;
        }

        /// <summary>
        /// Initializes view for Line Item Setup lookup with:
        /// - Parameter specified for Line Item Setup ID
        /// - Dispaly of both Effective and Expired LineItemSetups
        /// </summary>
        /// <param name="p_LineItemSetup">LineItemSetup ID (could be wildcard - i.e. ASV%)</param>
        /// <param name="p_EffectiveDateFlag">Effective Line Item Setup flag</param>
        /// <returns>Result</returns>
        public Result InitView(Object p_LineItemSetup, Object p_EffectiveDateFlag)
        {
            // Without a type or family, the search filters only on code, description and the
            // effective flag, together with whatever other state is still present.
            Result rslt = Result.Success;
            try
            {
                this.DefaultTitle = "Line Item Setup";

                if (p_LineItemSetup != null)
                {
                    SaveStateValue(m_STATE_LineItemSetup, Converter.CastToString(p_LineItemSetup));
                    SaveStateValue(m_STATE_LineItemSetupEffectiveOnly, (bool)p_EffectiveDateFlag);
                    rslt += base.InitView(true, true, this.PageUrl); //must display Grid 
                }
                else
                    rslt += base.InitView(true, false, this.PageUrl);
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109), ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("SuppliedParameterTypeIndicatorisNotSupported", this), e);
            }
            return rslt;
        }

        /// <summary>
        /// Initializes view for Line Item Setup lookup with:
        /// - Parameter specified for Line Item Setup ID
        /// - Dispaly of both Effective and Expired LineItemSetups
        /// - Available Adjustment Types
        /// </summary>
        /// <param name="p_LineItemSetup">LineItemSetup ID (could be wildcard - i.e. ASV%)</param>
        /// <param name="p_EffectiveDateFlag">Effective Line Item Setup flag</param>
        /// <param name="p_sAdjustmentType">Available Adjustment Types according to certain context</param>
        /// <param name="p_enProductFamily">Billing Family type to which the setup itself belongs</param>
        /// <returns>Result</returns>
        // Get Lookup available Adjustments when context is a Line Item Setup

        public Result InitView(Object p_LineItemSetup, Object p_EffectiveDateFlag, String p_sAdjustmentType, BillingFamily p_enProductFamily)
        {
            Result rslt = Result.Success;
            try
            {
                this.DefaultTitle = "Line Item Setup";

                // The designation saved here is later matched strictly by equality, so setups
                // without a designation are left out.
                if (p_LineItemSetup != null)
                {
                    SaveStateValue(m_STATE_LineItemSetup, Converter.CastToString(p_LineItemSetup));
                    SaveStateValue(m_STATE_LineItemSetupEffectiveOnly, (bool)p_EffectiveDateFlag);
                    SaveStateValue(m_ADJUSTMENTType, p_sAdjustmentType);
                    SaveStateValue(m_STATE_BillingFamily, p_enProductFamily);
                    rslt += base.InitView(true, true, this.PageUrl); //must display Grid 
                }
                else
                    rslt += base.InitView(true, false, this.PageUrl);
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109), ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("SuppliedParameterTypeIndicatorisNotSupported", this), e);
            }
            return rslt;
        }

        /// <summary>
        /// Initializes view for Line Item Setup lookup with:
        /// - Parameter specified for Line Item Setup Type Indicator
        /// - Setups with the given Designation or no Designation
        /// - Product Family is specified
        /// </summary>
        /// <param name="p_enLineItemSetupTypeIndicator">LineItemSetupType</param>
        /// <param name="p_sDesignation">Designation of the Line Item Setup</param>
        /// <param name="p_enProductFamily">Product Family Type</param>
        /// <returns>Result</returns>
        public Result InitView(Object p_enLineItemSetupTypeIndicator, String p_sDesignation, BillingFamily p_enProductFamily)
        {
            Result rslt = Result.Success;
            try
            {
                // When the type is null, nothing is saved and the view opens without the grid.
                if (p_enLineItemSetupTypeIndicator != null)
                {
                    LineItemSetupTypeIndicator selLineItemSetupTypeIndicator = (LineItemSetupTypeIndicator)System.Enum.Parse(typeof(LineItemSetupTypeIndicator), Converter.CastToString(p_enLineItemSetupTypeIndicator));
                    // The title uses the fixed family name from the constant, not the family
                    // passed in. For example, Adjustment gives "Adjustment Type Line Item Setup in
                    // Billing Family".
                    this.DefaultTitle = GetSearchPopupTitle(Converter.CastToString(selLineItemSetupTypeIndicator), m_sProductFamily);

                    if (p_enProductFamily != BillingFamily.None)
                    {
                        SaveStateValue(m_STATE_BillingFamily, (int)p_enProductFamily);
                    }

                    SaveStateValue(m_STATE_LineItemSetupType, (int)selLineItemSetupTypeIndicator);
                    // The designation saved under this key is matched in PerformSearch as "equal
                    // or null", unlike the adjustment type key, which is matched by equality only.
                    SaveStateValue(m_ADJUSTMENTTYPESetup, p_sDesignation);
                    rslt += base.InitView(true, true, this.PageUrl); //must display Grid 
                }
                else
                {
                    this.DefaultTitle = "Line Item Setup";
                    rslt += base.InitView(true, false, this.PageUrl);
                }
            }
            catch (Exception e)
            {
                rslt = new Result((ResultCodes.r44109), ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("SuppliedParameterTypeIndicatorisNotSupported", this), e);
            }
            return rslt;
        }

        #endregion

        #region PROTECTED : Overrides

        /// <summary>
        /// Cleans up all the state settings stored in the session
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            ClearStateValue(m_ADJUSTMENTType);
            ClearStateValue(m_STATE_BillingFamily);
            ClearStateValue(m_STATE_LineItemSetup);
            ClearStateValue(m_STATE_LineItemSetupEffectiveOnly);
            ClearStateValue(m_STATE_LineItemSetupType);
            ClearStateValue(m_STATE_OneOffOptions);
            ClearStateValue(m_STATE_LineItemSetupsIds);
            ClearStateValue(m_STATE_InClause);
            ClearStateValue(m_ADJUSTMENTTYPESetup);
            ClearStateValue(m_STATE_ParentLineItemSetup);
            base.CleanUpStateSettings();
        }

        #endregion Protected

        #region INTERFACE : Overrides

        /// <summary>
        /// This method determines what the inital view should be
        /// i.e. setting up defaults etc etc
        /// </summary>
        /// <returns>Result</returns>
        protected override Result InitialLoad()
        {
            Result rslt = Result.Success;
            // The grid is looked up by its fixed control name. If the control cannot be found, the
            // column setup below is skipped, but the checkbox, text box and family are still
            // loaded.
            Grid grdLineItemSetup = (Grid)FindControl(m_DEFAULTGridName);
            if (grdLineItemSetup != null)
            {
                Object objLineItemSetupType = GetStateValue(m_STATE_LineItemSetupType);
                int iLineItemSetupType = NullDefault.IntDefault;
                if (objLineItemSetupType != null)
                {
                    iLineItemSetupType = Converter.CastToInt(objLineItemSetupType);
                    // One-off setups show both the value based and the quantity based column,
                    // deposits show only the value based one, and every other type shows neither.
                    // Without a stored type the columns are left as the control defines them.
                    if (iLineItemSetupType == (int)LineItemSetupTypeIndicator.OneOff)
                    {
                        grdLineItemSetup.Columns["gcValueBased"].HideAlways = false;
                        grdLineItemSetup.Columns["gcQuantityBased"].HideAlways = false;
                    }
                    else if (iLineItemSetupType == (int)LineItemSetupTypeIndicator.Deposit)
                    {
                        grdLineItemSetup.Columns["gcValueBased"].HideAlways = false;
                        grdLineItemSetup.Columns["gcQuantityBased"].HideAlways = true;
                    }
                    else
                    {
                        grdLineItemSetup.Columns["gcValueBased"].HideAlways = true;
                        grdLineItemSetup.Columns["gcQuantityBased"].HideAlways = true;
                    }
                }
            }
            //Let's handle the value of checkbox for retrieve or not effective line item setups
            CheckBox ckEffectiveOnly = (CheckBox)FindControl("SearchCheck_ckEffectiveOnly");
            Object objEffectiveOnly = GetStateValue(m_STATE_LineItemSetupEffectiveOnly);
            // The checkbox is changed only when a flag was stored. Otherwise it keeps the default
            // the page gives it.
            if (objEffectiveOnly != null && ckEffectiveOnly != null)
            {
                bool bEffectiveOnly = (bool)objEffectiveOnly;
                ckEffectiveOnly.Checked = bEffectiveOnly;
            }
            //Load the Line Item Setup from App State
            Object oLineItemSetup = GetStateValue(m_STATE_LineItemSetup);
            String actLineItemSetup = NullDefault.StringDefault;
            if (oLineItemSetup != null)
            {
                //Let's handle the Text Box
                actLineItemSetup = Converter.CastToString(oLineItemSetup);
                EditBox ebLineItemSetup = (EditBox)FindControl("SearchEdit_ebLineItemSetup");
                if (ebLineItemSetup != null)
                    ebLineItemSetup.Text = actLineItemSetup;
            }

            // The family list offers each billing family once (aliases share a value).
            DropDownBox ddBillingFamily = (DropDownBox)FindControl("SearchCombo_ddBillingFamily");
            if (ddBillingFamily != null)
            {
                foreach (int iFamily in Enum.GetValues(typeof(BillingFamily)).Cast<int>().Distinct())
                    ddBillingFamily.Items.Add(new DropDownItem(Enum.GetName(typeof(BillingFamily), iFamily), Converter.CastToString(iFamily)));
            }

            // Load the ProductFamily 
            Object objBillingFamily = GetStateValue(m_STATE_BillingFamily);
            int iBillingFamily = NullDefault.IntDefault;
            if (objBillingFamily != null)
            {
                iBillingFamily = Converter.CastToInt(objBillingFamily);
                DropDownBox ddProductFamily = (DropDownBox)FindControl("SearchCombo_ddBillingFamily");
                if (ddProductFamily != null)
                {
                    ddProductFamily.SelectedValue = Converter.CastToString(iBillingFamily);
                    ddProductFamily.Enabled = false;
                    if (grdLineItemSetup != null)
                    {
                        grdLineItemSetup.Columns["gcBillingFamily"].HideAlways = true;
                    }
                }
            }

            // The base load runs last, after the controls have been set from state, so it sees the
            // restored values.
            rslt += base.InitialLoad();

            return rslt;
        }

        /// <summary>
        /// Peforms the search
        /// </summary>
        /// <param name="wheres">Where operations to be performed on Account</param>
        /// <param name="substitute">Substitute</param>
        /// <returns>Result</returns>
        /// <example>
        ///
        ///	<code>
        ///	protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        ///	</code>
        /// </example>
        protected override Result PerformSearch(Welririx.Core.Data.DBOperativeCollection wheres, bool substitute)
        {
            Result rslt = Result.Success;

            //Implementing the search condition when retrieving only effective ones.
            DBOperativeCollection Condition = new DBOperativeCollection();
            DBOperativeCollection ConditionNest = new DBOperativeCollection();
            // Get Lookup available Adjustments when context is a Line Item Setup
            DBOperativeCollection ConditionAdjDesignator = new DBOperativeCollection();
            //Only EffectiveLineitemSetups
            bool bEffectiveOnly = (bool)GetControlValueContaining("SearchCheck_ckEffectiveOnly");
            // When the checkbox is ticked, the filter becomes (ExpireDate >= today OR ExpireDate
            // is null) AND EffectiveDate is not null. An open-ended expiry counts as still in
            // effect. DateTime.Today has no time part, so a setup that expires today is still
            // listed for the whole of today.
            if (bEffectiveOnly)
            {
                ConditionNest.Add(new IDOperativeByCommonID(m_sProductFamily, "LineItemSetup.ExpireDate",
                                ComparisonOperator.GreaterOrEqual, DateTime.Today));
                ConditionNest.Add(new IDOperativeByCommonID(m_sProductFamily, "LineItemSetup.ExpireDate",
                                ComparisonOperator.Is, "null"));
                // The two expiry tests go into one nested collection joined by Or, and that
                // collection is added with And. This keeps the Or from binding to the
                // EffectiveDate test that follows.
                Condition.Add(new IDOpNestCollection(ConditionNest, Concatinator.Or, Concatinator.And));
                Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LineItemSetup.EffectiveDate",
                                ComparisonOperator.IsNot, "null"));
            }
            else
            {
                Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LineItemSetup.EffectiveDate",
                    ComparisonOperator.IsNot, "null"));
            }

            //Let's handle the Text Boxes
            String actLineItemSetup = Converter.CastToString(GetControlValueContaining("SearchEdit_ebLineItemSetup"));
            // An empty box adds no condition. Text that is present is matched with Contains on the
            // code, so typing "ASV" also finds codes that have "ASV" in the middle.
            if (actLineItemSetup.Length > 0)
                Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LINEITEMSETUP.Code", ComparisonOperator.Contains, actLineItemSetup));
            //Let's handle the description
            String sDescription = Converter.CastToString(GetControlValueContaining("SearchEdit_ebDescription"));
            if (sDescription.Length > 0)
                Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LINEITEMSETUP.Description", ComparisonOperator.Contains, sDescription));

            //Let's handle the TypeIndicator
            Object objLineItemSetupType = GetStateValue(m_STATE_LineItemSetupType);
            int selLineItemSetupTypeIndicator;
            if (objLineItemSetupType != null)
            {
                // The type is unboxed with (int), so InitView has to store it as an int. This is
                // why every overload casts the parsed enum to int before saving it.
                selLineItemSetupTypeIndicator = (int)objLineItemSetupType;
                // The sentinel NullDefault.IntDefault means "no type chosen" and adds no type
                // condition.
                if (selLineItemSetupTypeIndicator != NullDefault.IntDefault)
                    Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LINEITEMSETUP.TypeIndicator",
                                        ComparisonOperator.Equal, selLineItemSetupTypeIndicator));
            }

            //Let's handle the Billing Family
            Object objBillingFamily = GetStateValue(m_STATE_BillingFamily);
            int selBillingFamily;
            if (objBillingFamily != null)
            {
                // The family is unboxed with (int) in the same way as the type.
                // NullDefault.IntDefault skips the family condition.
                selBillingFamily = (int)objBillingFamily;
                if (selBillingFamily != NullDefault.IntDefault)
                    Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LINEITEMSETUP.BillingFamily",
                                        ComparisonOperator.Equal, selBillingFamily));
            }
            //Let's handle the OneOffType
            Object[] oOneOffOption = (Object[])GetStateValue(m_STATE_OneOffOptions);
            if (oOneOffOption != null && oOneOffOption.Length > 0)
            {
                DBOperativeCollection ConditionOneOff = new DBOperativeCollection();
                // Several one-off options are combined as (Option = a OR Option = b ...) in one
                // nested collection, which is then joined by And to the rest. A single option
                // becomes a plain equality.
                if (oOneOffOption.Length > 1)
                {
                    foreach (object oOneOffOptionValue in oOneOffOption)
                    {
                        LineItemSetupOneOffOption oneOffOption =
                            (LineItemSetupOneOffOption)System.Enum.Parse(typeof(LineItemSetupOneOffOption), Converter.CastToString(oOneOffOptionValue));

                        // Each stored value is parsed again from its string form. A value that is
                        // not a LineItemSetupOneOffOption name or number throws here, during the
                        // search, rather than in InitView.
                        ConditionOneOff.Add(new IDOperativeByCommonID(m_sProductFamily, "LINEITEMSETUP.OneOffTypeIndicator", ComparisonOperator.Equal, oneOffOption));
                    }
                    if (ConditionOneOff.Count > 0)
                        Condition.Add(new IDOpNestCollection(ConditionOneOff, Concatinator.Or, Concatinator.And));
                }
                else
                {
                    LineItemSetupOneOffOption oneOffOption =
                        (LineItemSetupOneOffOption)System.Enum.Parse(typeof(LineItemSetupOneOffOption), Converter.CastToString(oOneOffOption[0]));

                    Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LINEITEMSETUP.OneOffTypeIndicator", ComparisonOperator.Equal, oneOffOption));
                }

                //Case that the user wants a settlement for a parent setup
                if ((LineItemSetupOneOffOption)System.Enum.Parse(
                                            typeof(LineItemSetupOneOffOption),
                                            Converter.CastToString(oOneOffOption[0])) ==
                    LineItemSetupOneOffOption.Settlement && GetStateValue(m_STATE_ParentLineItemSetup) != null)
                {
                    // Get the parent (Credit Invoice Line Item Setup)
                    ILineItemSetup lineItemSetup = (ILineItemSetup)GetStateValue(m_STATE_ParentLineItemSetup);
                    System.Collections.ArrayList billTypeList = new System.Collections.ArrayList();

                    // Get the bill types for the parent setup
                    foreach (IBillTypeLineItemSetup billTypeLineItemSetup in lineItemSetup.BillTypeLineItemSetups)
                    {
                        if (!billTypeList.Contains(billTypeLineItemSetup.BillType.BillTypeKey))
                        {
                            billTypeList.Add(billTypeLineItemSetup.BillType.BillTypeKey);
                        }
                    }
                    // Restrict the setups to the bill types of the parent setup
                    if (billTypeList.Count > 0)
                    {
                        Condition.Add(new IDOperativeByCommonID(
                                          m_sProductFamily,
                                          "LINEITEMSETUP.BillTypeLineItemSetups.BillType",
                                          ComparisonOperator.Greater,
                                          1));
                        Condition.Add(new IDOperativeByCommonID(
                                          m_sProductFamily,
                                          "LINEITEMSETUP.BillTypeLineItemSetups.BillType",
                                          ComparisonOperator.In,
                                          billTypeList));
                    }
                    else
                    {
                        // If the bill has no postings it will not be adjustable so return no valid setups
                        Condition.Add(new IDOpFreeForm(" AND 0 > 1 "));
                    }
                }
            }
            //Let's handle the in and NOT IN selected LineItemSetups
            Object objLineItemSetupIds = GetStateValue(m_STATE_LineItemSetupsIds);
            Object objInClause;
            // The key list narrows the search only when it holds at least one entry and the In/Not In
            // flag was also saved. A list saved without the flag adds no condition at all.
            if (objLineItemSetupIds != null)
            {
                System.Collections.ArrayList alLineItemSetups = (System.Collections.ArrayList)objLineItemSetupIds;
                if (alLineItemSetups.Count > 0)
                {
                    objInClause = GetStateValue(m_STATE_InClause);
                    if (objInClause != null)
                    {
                        bool bInCaluse = (bool)objInClause;
                        // True keeps only the listed LineItemSetupKey values. False keeps
                        // everything except them.
                        if (bInCaluse)
                            Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LINEITEMSETUP.LineItemSetupKey", ComparisonOperator.In, alLineItemSetups));
                        else
                            Condition.Add(new IDOperativeByCommonID(m_sProductFamily, "LINEITEMSETUP.LineItemSetupKey", ComparisonOperator.NotIn, alLineItemSetups));
                    }
                }
            }

            // Get Lookup available Adjustments when context is a Line Item Setup
            //Category (adjustment)
            Object oAdjType = GetStateValue(m_ADJUSTMENTType);

            // This designation filter is a strict equality. Unlike the filter below, it leaves out
            // setups whose designation is null.
            if (oAdjType != null)
            {
                String actAdjType = Converter.CastToString(oAdjType);
                Condition.Add(new IDOperativeByCommonID(m_sProductFamily,
                                "LINEITEMSETUP.Designation",
                                ComparisonOperator.Equal,
                                actAdjType));
            }

            // Setting the condition to just Adjustment Type Designator OR no Designator
            Object oAdjTypeDesignator = GetStateValue(m_ADJUSTMENTTYPESetup);
            if (oAdjTypeDesignator != null)
            {
                String actAdjTypeDes = Converter.CastToString(oAdjTypeDesignator);
                ConditionAdjDesignator.Add(new IDOperativeByCommonID(m_sProductFamily,
                    "LINEITEMSETUP.Designation", ComparisonOperator.Equal, actAdjTypeDes));
                ConditionAdjDesignator.Add(new IDOperativeByCommonID(
                    m_sProductFamily, "LINEITEMSETUP.Designation", ComparisonOperator.Is, (String)null));
                Condition.Add(new IDOpNestCollection(ConditionAdjDesignator, Concatinator.Or, Concatinator.And));

            }
            //Let's finalize

            rslt += base.PerformSearch(Condition, false);
            return rslt;
        }

        #endregion INTERFACE: Overrides

        #region LookAndFeel  Handling
        /// <summary>
        /// This builds "&lt;type label&gt; Type Line Item Setup in &lt;family&gt; Family". An empty
        /// value or "None" drops its part, so ("", "None") gives just "Line Item Setup".
        /// </summary>
        private string GetSearchPopupTitle(string p_sLineItemSetupTypeIndicator, string p_sBillingFamily)
        {
            StringBuilder sbForCaption = new StringBuilder();

            // The "None" text is checked before Enum.Parse, so None never gets a type label. Any
            // other text that is not an enum name throws, and the calling InitView catches it.
            if (p_sLineItemSetupTypeIndicator.Length > 0 && !p_sLineItemSetupTypeIndicator.Equals("None"))
            {
                LineItemSetupTypeIndicator indicator = (LineItemSetupTypeIndicator)System.Enum.Parse(typeof(LineItemSetupTypeIndicator), p_sLineItemSetupTypeIndicator);
                switch (indicator)
                {

                    case LineItemSetupTypeIndicator.Adjustment:
                        sbForCaption.Append("Adjustment");
                        break;
                    case LineItemSetupTypeIndicator.CDRAtCostFee:
                        sbForCaption.Append("CDR At Cost Fee");
                        break;
                    case LineItemSetupTypeIndicator.CDRDeposit:
                        sbForCaption.Append("CDR Deposit");
                        break;
                    case LineItemSetupTypeIndicator.CDRStandardFee:
                        sbForCaption.Append("CDR Standard Fee");
                        break;
                    case LineItemSetupTypeIndicator.Deposit:
                        sbForCaption.Append("Deposit");
                        break;
                    case LineItemSetupTypeIndicator.DepositAdjustment:
                        sbForCaption.Append("Deposit Adjustment");
                        break;
                    case LineItemSetupTypeIndicator.DishonouredChequeFee:
                        // A dishonoured cheque fee is shown as "NSF" in the title.
                        sbForCaption.Append("NSF");
                        break;
                    case LineItemSetupTypeIndicator.OneOff:
                        sbForCaption.Append("One Off");
                        break;
                    case LineItemSetupTypeIndicator.Payment:
                        sbForCaption.Append("Payment");
                        break;
                    case LineItemSetupTypeIndicator.PaymentReversal:
                        sbForCaption.Append("Payment Reversal");
                        break;
                    case LineItemSetupTypeIndicator.Penalty:
                        sbForCaption.Append("Penalty");
                        break;
                    case LineItemSetupTypeIndicator.Recurring:
                        sbForCaption.Append("Recurring");
                        break;
                    case LineItemSetupTypeIndicator.Refund:
                        sbForCaption.Append("Refund");
                        break;
                    case LineItemSetupTypeIndicator.ServiceBased:
                        sbForCaption.Append("Service Based");
                        break;
                    // Types without a case of their own are shown by their enum name, such as
                    // "Recurring" if it were removed from the cases above.
                    default:
                        sbForCaption.Append(p_sLineItemSetupTypeIndicator);
                        break;
                }
                sbForCaption.Append(" Type ");
            }
            sbForCaption.Append("Line Item Setup");
            if (p_sBillingFamily.Length > 0 && !p_sBillingFamily.Equals("None"))
            {
                sbForCaption.Append(" in ");
                sbForCaption.Append(p_sBillingFamily);
                sbForCaption.Append(" Family");
            }
            return Converter.CastToString(sbForCaption);
        }
        #endregion
    }
}
