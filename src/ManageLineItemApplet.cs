/*
 * Drives the line item setup screen. It registers the setup component and its collections under
 * fixed names, keeps action and mode values in state between requests, and on initial load adjusts
 * the edit page to the loaded setup's billing family and type indicator. The action saved in state
 * ("ADD" or "MODIFY") decides whether the line item box offers a lookup popup, which access right
 * guards the Save button, and whether group areas become read-only. A tree on the main page lists
 * setups: its root and static nodes are filled through LoadLineItemSetupNodes and
 * LoadChildrenForCurrentStaticNode, and the show-expired and show-future check boxes, which
 * uncheck each other, reset and reload it. Print text translation and approval scheme selection
 * open child applets whose close handlers receive the results.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Globalization;
using Welririx.Core.Security;
using Welririx.Core.Xml;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Billing.IntegrationServices;

namespace Welririx.Billing
{
	public partial class ManageLineItemApplet : ChildVisualApplet
	{
		#region Constants
		// Component Name Constants
		private const string m_LINEITEMSETUP = "LineItemSetup";
		/// <summary>
		/// Names under which components sit in CompList. SetDefaultValues registers the setup, its
		/// collection, the approval levels and the approval links under these names, and
		/// InitialLoad fetches the setup back by m_LINEITEMSETUP.
		/// </summary>
		private const string m_LINEITEMSETUPS = "LineItemSetupCollection";
		private const string m_APPROVALLINKS = "APPROVALLINKCollection";
		private const string m_APPROVALLEVELS = "APPROVALLEVELCollection";
		private const string m_LINEITEMSETUPSERVICEDEFINITIONSS = "LineItemSetupServiceDefinitionsCollection";
		private const string m_LINEITEMSETUPSERVICEDEFINITIONS = "LineItemSetupServiceDefinitions";

		// Moniker Constants
		private const string m_LINEITEMSETUPMoniker = "Welririx.Billing.LineItemSetup";
		/// <summary>
		/// Monikers passed to NewComponent or set on lookup edit boxes; in modify mode,
		/// m_LINEITEMSETUPMoniker also makes the line item box a lookup over setups.
		/// </summary>
		private const string m_LINEITEMSETUPSMoniker = "Welririx.Billing.LineItemSetupCollection";
		private const string m_APPROVALLINKMoniker = "Welririx.Billing.ApprovalLink";
		private const string m_APPROVALLINKSMoniker = "Welririx.Billing.ApprovalLinkCollection";
		private const string m_APPROVALGROUPMoniker = "Welririx.Billing.ApprovalGroup";
		private const string m_APPROVALGROUPSMoniker = "Welririx.Billing.ApprovalGroupCollection";
		private const string m_APPROVALSCHEMEMoniker = "Welririx.Billing.ApprovalScheme";
		private const string m_APPROVALSCHEMESMoniker = "Welririx.Billing.ApprovalSchemeCollection";
		private const string m_BILLTYPELINEITEMSETUPSMoniker = "Welririx.Billing.BillTypeLineItemSetupCollection";
		private const string m_APPROVALLEVELSETUPSMoniker = "Welririx.Billing.ApprovalLevelSetupCollection";
		private const string m_ACCOUNTACTIVITYSMoniker = "Welririx.Billing.AccountActivityCollection";
		private const string m_LINEITEMSMoniker = "Welririx.Billing.LineItemCollection";
		private const string m_OneoffChargeSMoniker = "Welririx.Billing.OneoffChargeCollection";
		private const string m_ADJUSTMENTSMoniker = "Welririx.Billing.AdjustmentCollection";
		private const string m_REBATEGROUPCOLLECTIONMoniker = "Welririx.Billing.RebateGroupCollection";
		private const string m_LINEITEMSearchAppletMoniker = "Welririx.Billing.LineItemSearchApplet";

		/// <summary>
		/// Child applet names handed to CallChildApplet; the language translator one is what
		/// OnLanguageTranslatorPopup opens.
		/// </summary>
		private const string m_FORMULAEDITORPOPUPApplet		= "Welririx.Billing.LineItemFormulaPopupApplet";
		private const string m_LANGUAGETRANSLATORPOPUPApplet	= "Welririx.Core.LangTranslationApplet";
		private const string m_RATECODEPopupApplet				= "Welririx.Resources.RateTable.RateCodePopupApplet";
		private const string m_PenaltyCode_POPUPApplet			= "Welririx.Billing.ManagePenaltyCodePopupApplet";

		private const string m_LANGUAGETRANSLATORPOPUPMoniker		= "Welririx.Core.CoreObjects.LanguageTranslation";
		private const string m_SERVICEDEFINITIONMoniker				= "Welririx.Billing.ManageServiceDefinitionApplet";
		private const string m_REBATEGROUPPOPUPAPPLETMoniker		= "Welririx.Billing.RebateGroupPopupApplet";
		private const string m_LINEITEMSETUPSERVICEDEFINITIONSSMoniker = "Welririx.Billing.LineItemSetupServiceDefinitionsCollection";
		private const string m_LINEITEMSETUPSERVICEDEFINITIONSMoniker = "Welririx.Billing.LineItemSetupServiceDefinitions";

		// Event Popup Applet Constants
		private const string m_LINEITEMSERVICEDEFINITIONSFORMULAPOPUPApplet = "Welririx.Billing.LineItemServiceDefinitionsValueFormulaPopupApplet";

		// AscxPath Constants
		private const string m_ASSOCIATEDINFORMATIONLineItemAscx = "/LineItemAssociatedInformation.ascx";
		/// <summary>
		/// User control paths, each starting with a slash so they append to PagePath; InitialLoad
		/// swaps the designation control path into the uccDesignation placeholder.
		/// </summary>
		private const string m_COMMENTSINFORMATIONLineItemAscx					= "/LineItemCommentsInformation.ascx";			
		private const string m_LINEITEMAPPLICATIONINFORMATIONAscx					= "/LineItemApplicationInformation.ascx";		
		private const string m_ADJUSTMENTASSOCIATEDLineItemAscx					= "/LineItemAdjustmentAssociated.ascx";			
		private const string m_OneoffChargeASSOCIATEDLineItemAscx				= "/LineItemOneoffChargeAssociated.ascx";		
		private const string m_NSFASSOCIATEDLineItemAscx							= "/LineItemNSFAssociated.ascx";
		private const string m_DEPOSITASSOCIATEDLineItemAscx						= "/LineItemDepositAssociated.ascx";			
		private const string m_DEPOSITADJUSTMENTASSOCIATEDLineItemAscx			= "/LineItemDepositAdjustmentAssociated.ascx";
		private const string m_FEEANDRECURRINGASSOCIATEDTABAscx					= "/LineItemFeeandRecurringAssociated.ascx";
		private const string m_REFUNDANDINITIALDEPOSITASSOCIATEDTABAscx			= "/LineItemRefundAndCDRDepositAssociated.ascx";
		
		private const string m_SERVICESTABPAGEAscx								= "/LineItemServices.ascx";
		private const string m_SERVICESTABBLANKPAGEAscx							= "/LineItemServicesBlank.ascx";
		private const string m_FIXEDCHARGEBASEDSERVICEAscx						= "/FixedChargeBasedService.ascx";
		private const string m_READINGBASEDSERVICEAscx							= "/ReadingBasedService.ascx";
		private const string m_NONEBASEDONEOFFAscx								= "/NoneBasedOneOff.ascx";
		private const string m_QUANTITYVALUEBASEDONEOFFAscx						= "/QuantityValueBasedOneOff.ascx";
		private const string m_DISCOUNTSURCHARGEBASEDONEOFFAscx					= "/DiscountSurchargeBasedOneOff.ascx";
		private const string m_LINEITEMSETUPBLANKAscx							= "/LineitemsetupBlank.ascx";
		private const string m_QUANTITYBASEDONEOFFAscx							= "/QuantityBasedOneOff.ascx";
		private const string m_LINEITEMDESIGNATIONCONTROLAscx					= "/LineItemDesignationControl.ascx";

		/// <summary>
		/// Page and config paths, also slash-prefixed for joining to PagePath.
		/// </summary>
		private const string m_LINEITEMSETUPINFORMATIONAspx = "/LineItemInformation.aspx";
		private const string m_OneoffChargeINFORMATIONLineItemAspx = "/LineItemOneoffChargeInformation.aspx";
		private const string m_NSFINFORMATIONLineItemAspx = "/LineItemNSFInformation.aspx";
		private const string m_LINEITEMADJUSTMENTSETUPINFORMATIONAspx = "/LineItemAdjustmentInformation.aspx";
		private const string m_PAGEURL = "ManageLineItem.aspx";
		private const string m_LINEITEMDEPOSITADJUSTMENTINFORMATIONAspx = "/LineItemDepositAdjustmentInformation.aspx";
		private const string m_DEPOSITINFORMATIONLineItemAspx = "/LineItemDepositInformation.aspx";
		private const string m_LINEITEMSETUPTYPESConfig = "/LineItemSetupType.config";
		private const string m_ATCOSTFEESETUPINFORMATIONAspx = "/LineItemCDRAtCostFeeInformation.aspx";
		private const string m_CDRDEPOSITSETUPINFORMATIONAspx = "/LineItemCDRDepositInformation.aspx";
		private const string m_CDRSTANDARDFEESETUPINFORMATIONAspx = "/LineItemCDRStandardFee.aspx";
		private const string m_PAYMENTSETUPINFORMATIONAspx = "/LineItemPaymentInformation.aspx";
		private const string m_PAYMENTREVERSALSETUPINFORMATIONAspx = "/LineItemPaymentReversalInformation.aspx";
		private const string m_PENALTYSETUPINFORMATIONAspx = "/LineItemPenaltyInformation.aspx";
		private const string m_REFUNDSETUPINFORMATIONAspx = "/LineItemRefundInformation.aspx";

		// Key Name Constants
		private const string m_ACTION				= "Action";
		/// <summary>
		/// State keys: each value saved under one of these is removed again in
		/// CleanUpStateSettings.
		/// </summary>
		private const string m_LINEITEMSETUPOriginalValue	= "LineItemSetupOriginalValue";
		private const string m_CALLEDFROMBillType	= "CalledFromBillType";
		private const string m_DISCOUNTOrSurcharge	= "DiscountOrSurcharge";
		private const string m_DISPLAYMode			= "DisplayMode";
		/// <summary>
		/// Same text as the component name m_LINEITEMSETUPSERVICEDEFINITIONS, but this constant
		/// serves as a state key.
		/// </summary>
		private const string m_SVLINEITEMSETUPSERVICEDEFNSDATATable = "LineItemSetupServiceDefinitions";
		private const string m_SVLINEITEMSETUPPENALTYCODE = "LineItemSetupPenaltyCode";

		// Tree ID Constants
		private const string m_LINEITEMSETUPTree	                         = "trLineItemSetup";
		/// <summary>
		/// Control IDs on the main page. The tree is reset and reloaded by the search and check box
		/// handlers, and the two check boxes and the search box feed those handlers.
		/// </summary>
		private const string m_NOTDISCOUNTEDLineItemSetupGrid	             = "grdNonDiscountedLineItem";
		private const string m_DISCOUNTEDLineItemSetupGrid                   = "grdDiscounted";
		private const string m_EXPIREDATEEditBox                             = "ebExpireDate";
		private const string m_DESIGNATIONComboBox                           = "ddDesignation";
		private const string m_REFUNDDESIGNATORComboBox                      = "ddRefundDesignator";
		private const string m_SEARCHKeyword                                 = "ebSearch";
		private const string m_EFFECTIVEDATEEditBox                          = "ebeffectiveDate";
		private const string m_SHOWExpireCheckBox                            = "cbShowExpire";
		private const string m_SHOWFutureCheckBox					         = "cbShowFuture";

		// Button ID Constants
		private const string m_DELINQUENCYEXEMPTCheckBox					= "cbDelinquencyExempt";
		/// <summary>
		/// Control IDs on the information pages, found with FindControl or GetDecoratedName; the
		/// prompt-paid boxes and labels are shown only for setups where a deposit applies.
		/// </summary>
		private const string m_LINEITEMEditBox								= "ebLineItem";
		private const string m_DEFAULTAdjsutmentEditbox						= "ebDefaultAdj";
		private const string m_RATECODEEditBox								= "ebRateCode";
		private const string m_SERVICEEditBox								= "ebService";
		private const string m_ConditionFORMULAEditBox						= "ebCondition";       //Trigger
		private const string m_ValueFORMULAEditBox							= "ebValue";            //Value
		private const string m_EVTNAMECondition								= "LineItemConditionFormula";
		private const string m_EVTNAMEValue									= "LineItemValueFormula";
		private const string m_EVTNAMEPenalty								= "LineItemPenaltyFormula";
		private const string m_PENALTYEditBox								= "ebPenaltyCode";
		private const string m_PRINTTEXTEditBox								= "ebPrintText";
		private const string m_APPROVALGROUPEditBox							= "ebApprovalGroup";
		private const string m_APPROVALSCHEMEEditBox						= "ebApprovalScheme";
		private const string m_APPLYDEPOSITCheckBox							= "cbApplyDeposit";
		private const string m_APPLYDEPOSITADJCheckBox						= "cbApplyAdjDeposit";
		private const string m_PROMPTPAIDBILLSEditBox						= "ebPromptPaidBills";
		private const string m_PROMPTPAIDBILLMONTHSEditBox					= "ebPromptPaidBillMonths";
		private const string m_PROMPTPAIDBILLSLabel							= "lblPromptPaidBills";
		private const string m_PROMPTPAIDBILLMONTHLabel						= "lblPromptPaidBillMonth";
		private const string m_REBATEGROUPEditBox							= "ebRebateGroup";

		private const string m_PROPERTYBASEDCheckBox						= "cbPropertyBased";
		private const string m_USEFORTRANSFERBALANCECheckBox				= "cbUseForTransferBalance";
		private const string m_DESIGNATIONUcc								= "uccDesignation";
		private const string m_INITIALEPOSITCHAREGECheckBox					= "cbInitialDepositCharge";
		private const string m_QUANTITYBASEDCheckBox						= "cbQuantityBased";
		private const string m_VALUEBASEDCheckBox							= "cbValueBased";
		private const string m_SERVICESSGrid								= "gdServices";
		private const string m_QUANTITYEditBox								= "ebQuantity";
		private const string m_ROUNDTOEditBox								= "ebRoundTo";
		private const string m_OneoffChargeType									= "OneoffCharge";
		private const string m_ADJUSTMENTType								= "Adjustment";
		private const string m_DEPOSITType									= "Deposit";
		private const string m_DEPOSITADJUSTMENTType						= "DepositAdjustment";

		// Action Constants
		private const string m_ADD					= "ADD";
		/// <summary>
		/// Values saved under m_ACTION. InitialLoad compares against m_ADD to pick add behaviour,
		/// and InitialLoad(string) compares against m_MODIFY to decide on read-only tabs.
		/// </summary>
		private const string m_MODIFY				= "MODIFY";
		/// <summary>
		/// Node id of the tree root. OnExpandedStaticNodes treats it as a request for the top-level
		/// nodes; every other static node id has the form BillingFamily_TypeIndicator.
		/// </summary>
		private const string m_ROOT					= "Root";

		// View Size Constants
		private const int m_WIDTH					= 660;
		private const int m_HEIGHTAdjustment		= 620;
		private const int m_HEIGHTDepositAdjustment	= 600;
		private const int m_HEIGHTLineItemAdd		= 800;
		private const int m_HEIGHTCDRFee	        = 555;
		private const int m_HEIGHTOneoffCharge	    = 565;
		private const int m_HEIGHTDeposit           = 530;
		private const int m_HEIGHTRefund            = 567;

		// Image Control ID Constants
		private const string m_IMAGELanguageTranslator = "Core/Globalization/TextButton_Translate.gif";
		private const string m_IMAGELanguageTranslatorMouseOver = "Core/Globalization/TextButton_Translate_mouseover.gif";
		private const string m_IMAGELanguageTranslatorPressed = "Core/Globalization/TextButton_Translate_pressed.gif";

		/// <summary>
		/// Message and state keys; m_CDRRecordExists is a state key cleared in
		/// CleanUpStateSettings.
		/// </summary>
		private const string m_CDRRecordExists	= "CDRRecordExists";
		private const string m_USEFORTRANSFERBALANCE = "UseForTransferBalance";
		private const string m_INVALIDINPUTPROMPTPAIDBills = "InvalidInputPromptPaidBills";
		private const string m_INVALIDREBATEGROUP = "INVALIDRebateGroup";
		private const string m_PRIMARYSERVICEDEFINITIONMUSTEXISTS = "PrimaryServiceDefinitionMustExists";
		private const string m_ONLYONEPRIMARYSERVICEDEFINITIONSHOULDEXISTS = "OnlyOnePrimaryServiceDefinitionShouldExists";
		private const string m_SERVICEDEFINITIONSUNIQUE = "ServiceDefinitionsUnique";
		private const string m_DELETEEXISTINGSERVICEDEFINITIONRECORDS = "DeleteExistingServiceDefinitionsRecords";
		private const string m_DELETEEXISTINGSERVICEWINDOWtitle = "DeleteExistingServiceDefinitionsWindowTitle";
		private const int m_DELETESERVICEWINDOWWIDTH = 600;
		private const int m_DELETESERVICEWINDOWHEIGHT = 200;

		private const string m_EVTNAME = "LineItemSetupServiceDefinitionsValueFormula";
		private const string m_gaBudgetBilling = "gaBudgetBilling";

		private const string m_cbIncludeInBudgetedAmount = "cbIncludeInBudgetedAmount";
		private const string m_cbAllowsVariance = "cbAllowsVariance";
        private const string m_ebSettleLineItem = "ebSettleLineItem";
	
		#endregion

		

		#region Private Data Members
		#endregion

		/// <summary>
		/// Built from PagePath on each read. It names the same page as m_PAGEURL but carries a
		/// leading slash so it joins PagePath as a path.
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ManageLineItem.aspx"; }
		}
		#region Constructors
        /// <summary>
        /// A field initializer, so the collection is created once per applet instance, for the user
        /// who is current when the applet is constructed.
        /// </summary>
        IFeatureSwitchesCollection _featureSwitchCollection = ServerApplication.NewComponent<IFeatureSwitchesCollection>(UserSecurityService.CurrentUser);

		#endregion

		/// <summary>
		/// Removes this applet's saved state before the base class cleans up its own. Among the
		/// keys cleared are the action, the bill-type flag and the penalty code written in this
		/// class; "gcValueFormulaKey" is cleared by its literal name.
		/// </summary>
		protected override void CleanUpStateSettings()
		{


			ClearStateValue(m_ACTION);
			ClearStateValue(m_LINEITEMSETUPOriginalValue);
			ClearStateValue(m_CALLEDFROMBillType);
			ClearStateValue(m_DISCOUNTOrSurcharge);
			ClearStateValue(m_DISPLAYMode);
			ClearStateValue(m_CDRRecordExists);
			ClearStateValue(m_SVLINEITEMSETUPSERVICEDEFNSDATATable);
			ClearStateValue(m_SVLINEITEMSETUPPENALTYCODE);
			ClearStateValue("gcValueFormulaKey");


			base.CleanUpStateSettings();
		}
		
		/// <summary>
		/// Runs the base defaults first, and only on success creates the setup, the setup
		/// collection, the approval level setups and the approval links for the current user. Each
		/// is registered in CompList under the name that later lookups such as
		/// CompList.GetByID(m_LINEITEMSETUP) use. A NewComponent result that does not cast to the
		/// expected interface is not registered, and no failure is added to the result.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result l_r = Result.Success;
		
			l_r += base.SetDefaultValues();
	
			if(l_r.IsSuccess)
			{
				ILineItemSetup l_LineItemSetup = NewComponent(m_LINEITEMSETUPMoniker, CurrentUser) as ILineItemSetup;
			if(l_LineItemSetup != null)
				{
			  CompList.Add(l_LineItemSetup, m_LINEITEMSETUP);
				}

				ILineItemSetupCollection l_LineItemSetups = NewComponent(m_LINEITEMSETUPSMoniker, CurrentUser) as ILineItemSetupCollection;
                if (l_LineItemSetups != null)
                { 
					
					CompList.Add(l_LineItemSetups, m_LINEITEMSETUPS); 
				}
				
				IApprovalLevelSetupCollection l_ApprovalLevels = NewComponent(m_APPROVALLEVELSETUPSMoniker, CurrentUser) as IApprovalLevelSetupCollection;
				if(l_ApprovalLevels != null)
				{ CompList.Add(l_ApprovalLevels,m_APPROVALLEVELS);}
				
				IApprovalLinkCollection l_ApprovalLinks = NewComponent(m_APPROVALLINKSMoniker, CurrentUser) as IApprovalLinkCollection;
				if(l_ApprovalLinks != null)
				{ CompList.Add(l_ApprovalLinks,m_APPROVALLINKS);}
				
			}
			
			return l_r;
		}
		
		// SetDefaultView
		public override Result InitView()
		{
			Result l_r = Result.Success;
			
			if(CurrentUser.HasAccess( (int)AppletAccess.ManageLineItem) && l_r.IsSuccess)
			{
				SaveStateValue(m_CALLEDFROMBillType, false);
				
				// open the blank information page, if the the action is not set or modified succssesfully
				l_r += SetViewPage(PageUrl);
			}
			
			return l_r;
		}

		
		// SetDefaultView
		public Result InitView(object p_LineItemSetupKey)
		{
			Result l_r = Result.Success;

			if(CurrentUser.HasAccess( (int)AppletAccess.ManageLineItem) && p_LineItemSetupKey != null)
			{
				SaveStateValue(m_ACTION, m_MODIFY);
				SaveStateValue(m_CALLEDFROMBillType, true);

				l_r += LoadAndRenderSpecifiedLineItemSetupInformation(Converter.CastToInt(p_LineItemSetupKey));
				
			}

			return l_r;
		}

		/// <summary>
		/// After the base load and the tab title, configures the page for the setup held in
		/// CompList. When an action is in session state, the loaded page is an edit page:
		/// designations, the line item box, the Save button's access id, the service text and the
		/// deposit-dependent prompt-paid fields are all set from the setup. With no action, the
		/// tree's top-level nodes are loaded instead.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result l_r = Result.Success;
			
			l_r += base.InitialLoad();
			if ( l_r.IsSuccess ) 
			{
				l_r += SetViewTabTitle("Line Item");
			}

            if (l_r.IsSuccess)
            {
                ILineItemSetup l_LineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
                if (l_LineItemSetup != null)
                {
                    // Saved on every load, whether or not an action is in progress.
                    SaveStateValue(m_SVLINEITEMSETUPPENALTYCODE, l_LineItemSetup.PenaltyCode.Code);
                    object l_action = null;
                    // Read with the "str" type hint; a value equal to NullDefault.StringDefault
                    // means no add or modify is in progress.
                    GetSessionStateValue(m_ACTION, "str", out l_action);
                    string l_SessionAction = Converter.CastToString(l_action);
                    if (l_SessionAction != NullDefault.StringDefault)
                    {
                        EditBox l_LineItemEditBox = FindControl(m_LINEITEMEditBox) as EditBox;
                        if (l_LineItemEditBox != null)
                        {
                            // Only standard charge or payment setups of adjustment or deposit
                            // adjustment type get the designation control swapped in. Designations
                            // are filled only when the swap succeeded and the combo box is found.
                            // For example, a Payment family Adjustment setup gets the control,
                            // while an Adjustment setup of any other family does not.
                            if (l_LineItemSetup.BillingFamily == BillingFamily.StandardCharge || l_LineItemSetup.BillingFamily == BillingFamily.Payment)
                            {
                                if (l_LineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Adjustment || l_LineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.DepositAdjustment)
                                {
                                    l_r += SwapView(m_DESIGNATIONUcc, PagePath + m_LINEITEMDESIGNATIONCONTROLAscx);
                                    DropDownBox l_DesignationDropDownBox = null;
                                    if (l_r.IsSuccess)
                                    {
                                        l_DesignationDropDownBox = FindControl(m_DESIGNATIONComboBox) as DropDownBox;
                                        if (l_DesignationDropDownBox != null)
                                        {
                                            l_r += PopulateDesignations(l_LineItemSetup.Designation);
                                        }
                                    }
                                }
                            }
                            // The refund page's designator offers the same designations.
                            if (l_LineItemSetup.TypeIndicator == LineItemSetupTypeIndicator.Refund)
                            {
                                l_r += PopulateDesignations(l_LineItemSetup.Designation);
                            }
                            // Setups outside the standard charge family limit the name to 15
                            // characters. Their box is also widened to 259 pixels, except for
                            // deposit adjustment and payment adjustment types, which keep the
                            // page's own width.
                            if (l_LineItemSetup.BillingFamily != BillingFamily.StandardCharge)
                            {
                                l_LineItemEditBox.MaxLength = 15;
                                if (l_LineItemSetup.TypeIndicator != LineItemSetupTypeIndicator.DepositAdjustment && l_LineItemSetup.TypeIndicator != LineItemSetupTypeIndicator.PaymentAdjustment)
                                {
                                    l_LineItemEditBox.Width = new System.Web.UI.WebControls.Unit(259);
                                }
                            }
                            // Looked up by its literal ID; if the button is not on the page, the
                            // access id is simply not set.
                            Button l_saveButton = FindControl("btnSave") as Button;
                            // ADD makes the line item box plain text with no lookup popup, and
                            // saving then needs SaveLineItem. Any other action, such as MODIFY,
                            // turns the box into a lookup over line item setups, and saving then
                            // needs ModifyLineItem.
                            if (l_SessionAction.Equals(m_ADD))
                            {
                                l_LineItemEditBox.HasPopupButton = false;
                                l_LineItemEditBox.Moniker = NullDefault.StringDefault;
                                if (l_saveButton != null)
                                {
                                    l_saveButton.ViewAccessId = (int)AppletAccess.SaveLineItem;
                                }
                            }
                            else
                            {
                                l_LineItemEditBox.HasPopupButton = true;
                                l_LineItemEditBox.Moniker = m_LINEITEMSETUPMoniker;
                                if (l_saveButton != null)
                                {
                                    l_saveButton.ViewAccessId = (int)AppletAccess.ModifyLineItem;
                                }
                                // Without the right to change it the setup opens in View mode, read-only.
                                if (!CurrentUser.HasAccess((int)AppletAccess.ModifyLineItem))
                                    l_r += DisableGroupAreaControls(Page);
                            }
                            EditBox l_ServiceEditBox = FindControl(m_SERVICEEditBox) as EditBox;
                            if (l_ServiceEditBox != null)
                            {
                                // Service, district code and class code joined by single spaces;
                                // for example, service "W", district "D1" and class "RES" give "W
                                // D1 RES".
                                l_ServiceEditBox.Text = l_LineItemSetup.ServiceOption.ServiceDefinition.Service + " " + l_LineItemSetup.ServiceOption.ServiceDistrict.Code + " " + l_LineItemSetup.ServiceOption.Class.Code;
                            }
                            // The prompt-paid fields are handled only when the apply-deposit check
                            // box is on the page. The edit boxes are hidden directly, while the
                            // labels are toggled through client commands; both follow
                            // IsDepositApplicable.
                            CheckBox l_DepositCheckBox = FindControl(m_APPLYDEPOSITCheckBox) as CheckBox;
                            if (l_DepositCheckBox != null)
                            {
                                EditBox l_PromptPaidBillsEditBox = FindControl(m_PROMPTPAIDBILLSEditBox) as EditBox;
                                EditBox l_PromptPaidMonthsEditBox = FindControl(m_PROMPTPAIDBILLMONTHSEditBox) as EditBox;
                                Label l_PromptPaidBillsLabel = FindControl(m_PROMPTPAIDBILLSLabel) as Label;
                                Label l_PromptPaidBillMonthLabel = FindControl(m_PROMPTPAIDBILLMONTHLabel) as Label;
                                if (l_PromptPaidBillsEditBox != null)
                                {
                                    l_PromptPaidBillsEditBox.Visible = l_LineItemSetup.IsDepositApplicable;
                                }
                                if (l_PromptPaidMonthsEditBox != null)
                                {
                                    l_PromptPaidMonthsEditBox.Visible = l_LineItemSetup.IsDepositApplicable;
                                }
                                if (l_PromptPaidBillsLabel != null)
                                {
                                    l_r += base.Page.AddCommand(new CmdSetControlAttribute(m_PROMPTPAIDBILLSLabel, "Visible", l_LineItemSetup.IsDepositApplicable));
                                }
                                if (l_PromptPaidBillMonthLabel != null)
                                {
                                    l_r += base.Page.AddCommand(new CmdSetControlAttribute(m_PROMPTPAIDBILLMONTHLabel, "Visible", l_LineItemSetup.IsDepositApplicable));
                                }
                            }
                        }
                    }
                    else
                    {
                        // No action in session: fill the tree's top-level nodes with no keyword
                        // filter.
                        l_r += LoadLineItemSetupNodes(NullDefault.StringDefault);
                    }
                }
            }
			return l_r;
		}
	
		/// <summary>
		/// Runs for each tab by its id. The one-off charge tab fills its charge type drop-down, and
		/// the same access rule as InitialLoad then decides whether the tab is disabled.
		/// </summary>
		protected override Result InitialLoad(string id)
		{
			Result l_r = Result.Success;
			
			l_r += base.InitialLoad( id );
			if(id == "tpOneoffCharge")
			{
				l_r += PopulateOneOffChargeTypeDropDownBox();
			}
			// A tab loaded in View mode is read-only as well.
			if (m_MODIFY.Equals(GetStateValue(m_ACTION)) && !CurrentUser.HasAccess((int)AppletAccess.ModifyLineItem))
				l_r += DisableGroupAreaControls(Page);
			
			return l_r;
		}
		
		/// <summary>
		/// Returns Success when p_Parent is null. Once l_r fails, the remaining children are
		/// skipped and left as they were. A group area nested inside another group area needs no
		/// separate pass, because Descendants already yields its contents.
		/// </summary>
		private Result DisableGroupAreaControls(System.Web.UI.Control p_Parent)
		{
			Result l_r = Result.Success;
			
			// This walks the control tree depth first. Every control inside a GroupArea is
			// disabled, however deep; any other control is searched recursively, so group areas
			// are reached wherever they sit.
			if(l_r.IsSuccess && p_Parent != null)
			{
				foreach(System.Web.UI.Control l_Child in p_Parent.Controls)
				{
					if(l_r.IsSuccess)
					{
						//if this is the 'VisibleGroupArea' or 'HiddenGroupArea', call DisableControls,
						if(l_Child is GroupArea)
						{
							// The enumerator itself is passed rather than the control, so
							// DisableControls reads Current; Current is valid only because
							// MoveNext has just returned true.
							IEnumerator l_enum = Descendants(l_Child).GetEnumerator();
							while(l_enum.MoveNext())
							{
								if(l_r.IsSuccess)
								{
									
										l_r += DisableControls(l_enum);
								}
							}
						}
							//else call recursively
	
						else l_r += DisableGroupAreaControls(l_Child);
					}
				}
			}
			
			return l_r;
		}
		
		/// <summary>The controls under p_Parent, at any depth.</summary>
		private static System.Collections.Generic.IEnumerable<System.Web.UI.Control> Descendants(System.Web.UI.Control p_Parent)
		{
			foreach (System.Web.UI.Control l_Child in p_Parent.Controls)
			{
				// Pre-order: a control is yielded before its children, so a panel holding a box
				// yields the panel and then the box.
				yield return l_Child;
				foreach (System.Web.UI.Control l_Grandchild in Descendants(l_Child))
					yield return l_Grandchild;
			}
		}

		/// <summary>
		/// Only EditBox, DropDownBox, CheckBox and HTMLComments are disabled; other control types
		/// are left as they are. An exception while disabling becomes an error Result carrying the
		/// exception message, and that failed Result stops DisableGroupAreaControls from going
		/// further.
		/// </summary>
		private Result DisableControls(IEnumerator p_ControlEnum)
		{
			Result l_Result = Result.Success;
			
			try
			{
				if (p_ControlEnum.Current  is EditBox)
				{
					((EditBox)p_ControlEnum.Current).Enabled = false;
				}
				else if (p_ControlEnum.Current  is DropDownBox)
				{
					((DropDownBox)p_ControlEnum.Current).Enabled = false;
				}
				else if (p_ControlEnum.Current  is CheckBox)
				{
					((CheckBox)p_ControlEnum.Current).Enabled = false;
				}
				else if (p_ControlEnum.Current  is HTMLComments)
				{
					((HTMLComments)p_ControlEnum.Current).Enabled = false;
				}
			}
			catch (Exception ex)
			{
				l_Result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, ex.Message);
			}
			
			return l_Result;
		}
		
		/// <summary>
		/// Both tree buttons share LoadSelectedLineItemSetupNode and differ only in the mode string
		/// they pass, "CREATE" here and "OPEN" below.
		/// </summary>
		public Result OnClickCreateLineItemSetup()
		{
			Result l_r = Result.Success;
			
			l_r += LoadSelectedLineItemSetupNode("CREATE");
			
			return l_r;
		}
		
		public Result OnClickOpenLineItemSetup()
		{
			Result l_r = Result.Success;
			
			l_r += LoadSelectedLineItemSetupNode("OPEN");
			
			return l_r;
		}

	
		/// <summary>
		/// Root loads the top-level nodes. Any other id is split on '_' and needs exactly two
		/// parts, naming a BillingFamily and a LineItemSetupTypeIndicator, such as
		/// "StandardCharge_Adjustment". Ids with any other number of parts are ignored. Enum.Parse
		/// throws on a name that is not in the enum, and nothing here catches it. A missing tree
		/// state gives an error Result with a localized message.
		/// </summary>
		public Result OnExpandedStaticNodes()
		{
			Result l_r = Result.Success;

			TreeSelectionState l_SelectionState = base.GetControlValue(m_LINEITEMSETUPTree) as TreeSelectionState;
			
			if(l_SelectionState != null)
			{
				string l_CurrentNode = l_SelectionState.ActionNodeId;
				if(l_CurrentNode.Equals(m_ROOT))
				{
					l_r += LoadLineItemSetupNodes(NullDefault.StringDefault);
				}
				else
				{
					string[] l_Fields = l_CurrentNode.Split('_');
								
					if(l_Fields.Length == 2)
					{
						BillingFamily l_billingFamily = (BillingFamily)Enum.Parse(typeof(BillingFamily), l_Fields[0]);
						LineItemSetupTypeIndicator l_lineItemSetupTypeInd = (LineItemSetupTypeIndicator)Enum.Parse(typeof(LineItemSetupTypeIndicator), l_Fields[1]);

						l_r += LoadChildrenForCurrentStaticNode(l_CurrentNode, NullDefault.StringDefault, l_billingFamily, l_lineItemSetupTypeInd);
					}
				}
			}
			else
			{
				l_r += new Result(this, ResultCodesApplet.NOTreeState, ResultSeverity.Error, LoadLocalString("OnExpandedStaticNodesNullObj"));
			}

			return l_r;
		}
		
		/// <summary>
		/// Checking show-expired unchecks show-future, clears the keyword and reloads the tree.
		/// Unchecking reloads only when show-future is also off. For example, with expired turned
		/// off while future is on, the tree is left as it is.
		/// </summary>
		public Result OnClickShowExpire()
		{
			Result l_r = Result.Success;
			
			bool l_bShowExpire = false;

            l_r += GetFormControlValue(m_SHOWExpireCheckBox, ref l_bShowExpire);

			if(l_r.IsSuccess)
			{
				if(l_bShowExpire)
				{
					l_r += base.SetControlValueContaining(m_SHOWFutureCheckBox, false);
					l_r += base.SetControlValueContaining(m_SEARCHKeyword, NullDefault.StringDefault);
					l_r += ReloadTree();
				}
				else
				{
					bool l_bShowFuture = false;
                    l_r += GetFormControlValue(m_SHOWFutureCheckBox, ref l_bShowFuture);

					if(l_r.IsSuccess && !l_bShowFuture)
					{
						l_r += base.SetControlValueContaining(m_SEARCHKeyword, NullDefault.StringDefault);
						l_r += ReloadTree();
					}
				}
			}

			return l_r;
		}
		
		/// <summary>
		/// Mirror image of OnClickShowExpire with the two boxes swapped, so after either handler
		/// checks its own box, the other box is off.
		/// </summary>
		public Result OnClickShowFuture()
		{
			Result l_r = Result.Success;
			
			bool l_bShowFuture = false;

			l_r += GetFormControlValue(m_SHOWFutureCheckBox, ref l_bShowFuture);

			if(l_r.IsSuccess)
			{
				if(l_bShowFuture)
				{
					l_r += base.SetControlValueContaining(m_SHOWExpireCheckBox, false);
					l_r += base.SetControlValueContaining(m_SEARCHKeyword, NullDefault.StringDefault);
					l_r += ReloadTree();

				}
				else
				{
					bool l_bShowExpire = false;
					l_r += GetFormControlValue(m_SHOWExpireCheckBox, ref l_bShowExpire);

					if(l_r.IsSuccess && !l_bShowExpire)
					{
						l_r += base.SetControlValueContaining(m_SEARCHKeyword, NullDefault.StringDefault);
						l_r += ReloadTree();
					}
				}
			}
			return l_r;
		}
		
		/// <summary>
		/// Resets the tree at its root and, when the search box yields a value, loads the top-level
		/// nodes filtered by it. A null value leaves the tree reset with no reload. Unlike
		/// ReloadTree, the load does not wait on the reset command's result.
		/// </summary>
		public Result OnLineItemSetupKeywordSearch()
		{
			Result l_r = Result.Success;
			
			l_r += base.Page.AddCommand(new CmdResetNode(m_LINEITEMSETUPTree, m_ROOT));

			object l_KeywordValue = base.GetControlValue(m_SEARCHKeyword);
			if(l_KeywordValue != null)
			{
				string l_keyword = Converter.CastToString(l_KeywordValue);
				
				l_r += LoadLineItemSetupNodes(l_keyword);
			}
			
			return l_r;
		}
		
		/// <summary>
		/// Reset, then reload with no keyword; the load runs only when queueing the reset command
		/// succeeded, otherwise an informational failure is added. The keyword box is not read
		/// here, so both check box handlers clear it before calling.
		/// </summary>
		public Result ReloadTree()
		{
			Result l_r = Result.Success;
			l_r += base.Page.AddCommand(new CmdResetNode(m_LINEITEMSETUPTree, m_ROOT));
			
			if(l_r.IsSuccess)
			{
				l_r += LoadLineItemSetupNodes(NullDefault.StringDefault);
			}
			else
			{
				l_r += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Informational, LoadLocalString("ReloadTreeUnabletoGenerateLineitemSetup"));
			}


			return l_r;
		}

		/// <summary>
		/// Opens the translator only when the print text is non-null and differs from
		/// NullDefault.StringDefault. It passes the string "Welririx.Billing.LineItem.PrintText"
		/// and the current text, and OnLanguageTranslatorPopupClosed receives the outcome.
		/// Otherwise a localized message box is shown.
		/// </summary>
		public Result OnLanguageTranslatorPopup()
		{
			Result l_Result = Result.Success;
			
			object l_ControlValue = GetControlValueContaining(m_PRINTTEXTEditBox);
			
			if(l_ControlValue != null && Converter.CastToString(l_ControlValue) != NullDefault.StringDefault)
			{
				
				l_Result += CallChildApplet(m_LANGUAGETRANSLATORPOPUPApplet, new EventDelegate(OnLanguageTranslatorPopupClosed), 
					new object[] { "Welririx.Billing.LineItem.PrintText", l_ControlValue } );
			}
			else
			{
				l_Result += OpenMessageBox(GlobalizationHelper.GetLocalString("InvalidInputLanguagePrintText", GlobalizationPageCategories.LineItem, "Core"));
			}
			
			return l_Result;
		}

		
		/// <summary>
		/// Reads the group and scheme boxes by decorated name, converts each to a string, and opens
		/// the approval scheme popup with both values and a title; SchemePopupClosed handles the
		/// close. Any exception, including the one ToString throws on a null control value, goes to
		/// OpenErrorBox rather than into the returned Result.
		/// </summary>
		public Result OnApprovalSchemePopup()
		{
			Result l_result = Result.Success;
			try
			{
				string l_ApprovalGroup = (GetControlValue(GetDecoratedName(m_APPROVALGROUPEditBox))).ToString();
				string l_ApprovalScheme = (GetControlValue(GetDecoratedName(m_APPROVALSCHEMEEditBox))).ToString();     
				 // Assigned, not accumulated, so l_result holds only the popup call's outcome.
				 l_result = base.CallChildApplet("Welririx.Billing.ApprovalSchemePopupApplet", 
					 new EventDelegate(SchemePopupClosed), l_ApprovalGroup,l_ApprovalScheme,"Approval Scheme Popup");
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return l_result;
		}
	}
}
