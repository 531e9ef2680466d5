using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Web;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Search;
using Welririx.Core.Search.CriterionAttributes;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Billing;
using Welririx.ApplicationServices;
using Welririx.ApplicationServices.Maintenance;

namespace Welririx.Billing
{
    public partial class ManageLineItemApplet : ChildVisualApplet
    {
        #region Methods

        /// <summary>
        /// Adds a Line Item Setup record to the tree
        /// </summary>
        /// <param name="p_LineItemSetup"></param>
        /// <param name="p_ParentNodeId"></param>
        /// <param name="p_struMenuAndImageURI"></param>
        /// <returns></returns>
        private Result AddLineItemSetupNode(ILineItemSetup p_LineItemSetup, string p_ParentNodeId, ContextMenuAndImageURI p_struMenuAndImageURI)
        {
            // Collects the result of the add command and of each menu attachment.
            // LoadChildrenForCurrentStaticNode stops adding records as soon as this comes back
            // unsuccessful.
            Result res = Result.Success;

            // Stays at the string default when the setup carries the null-default date, so the
            // label is then just the setup code.
            string sEffectiveDate = NullDefault.StringDefault;

            if (p_LineItemSetup.EffectiveDate != NullDefault.DateTimeDefault)
            {
                // The suffix carries a space on both sides. For example, code "ADM" with an
                // effective date gives the label "ADM (<short date>) ", with the date formatted by
                // ToShortDateString under the current culture.
                sEffectiveDate = " (" + p_LineItemSetup.EffectiveDate.ToShortDateString() + ") ";
            }
            

            // The node id is the parent id, "_", and the setup key, which keeps ids distinct under
            // one type node. For example, parent "2_5" and key 42 give "2_5_42".
            TreeNodeWeb newNode = new TreeNodeWeb(p_ParentNodeId + "_" +
               Converter.CastToString(p_LineItemSetup.LineItemSetupKey),
               p_LineItemSetup.Code + sEffectiveDate);
            // Setup records are leaves of the tree, so they are never offered for expansion.
            newNode.MightHaveChildren = false;

            // The node is queued under p_ParentNodeId in m_LINEITEMSETUPTree. The icon and all
            // context menus below are applied only if this command succeeded.
            res += Page.AddCommand(new CmdAddTreeNode(m_LINEITEMSETUPTree, p_ParentNodeId, newNode));

            if (res.IsSuccess)
            {
                // Record nodes always use the "page" icon, whatever image the caller placed in the
                // struct.
                newNode.IconUrl = "page";

                //if we have access to update
                if (p_struMenuAndImageURI.sUpdateContextMenu != null)
                {
                    // Users with ModifyLineItem access get the caller's update menu text. Users
                    // who fail that check but pass check 9807 get the fixed text "View Lineitem"
                    // instead. Both texts are bound to OnClickOpenLineItemSetup, so one handler
                    // serves either label.
                    if (CurrentUser.HasAccess((int)AppletAccess.ModifyLineItem))
                    {
                        // Binds the update text to the open event and adds its result to res, so a
                        // failure here blocks the delete menu below.
                        res += AddContextMenuAndEventName(
                            newNode,
                            p_struMenuAndImageURI.sUpdateContextMenu,
                            "OnClickOpenLineItemSetup");
                    }
                    else if (CurrentUser.HasAccess(9807))
                    {
                        // The fixed label is used in place of the caller's text. The menu is only
                        // reached when the caller's update text is not null.
                        res += AddContextMenuAndEventName(
                            newNode,
                                "View Lineitem",
                                "OnClickOpenLineItemSetup");
                    }
                }

                //if we have access to delete
                if (res.IsSuccess &&
                    p_struMenuAndImageURI.sUpdateContextMenu != null &&
                    CurrentUser.HasAccess(9813))
                {
                    // The delete menu is attached only when every step so far succeeded, the
                    // caller's update text is set, and access check 9813 passes. It uses
                    // sDeleteContextMenu bound to OnClickDeleteLineItemSetup.
                    res += AddContextMenuAndEventName(
                        newNode,
                        p_struMenuAndImageURI.sDeleteContextMenu,
                        "OnClickDeleteLineItemSetup");
                }
            }

            // Returns success when nothing was queued beyond the node itself, for example when the
            // user passes none of the access checks.
            return res;
        }


        /// <summary>
        /// Add the billing family static node to the tree.
        /// </summary>
        /// <param name="p_NodeId"></param>
        /// <param name="p_NodeName"></param>
        /// <param name="p_BillingFamily"></param>
        /// <param name="p_ImagePath"></param>
        /// <returns></returns>
        private Result AddProductFamilyStaticNode(
    string p_NodeId,
    string p_NodeName,
    BillingFamily p_BillingFamily,
    string p_ImagePath)
        {
            // Family nodes sit directly under m_ROOT. Their id is the family's numeric value as a
            // string, and the type nodes below are added with that same id as their parent.
            Result res = Result.Success;

            TreeNodeWeb newNode = new TreeNodeWeb(p_NodeId, p_NodeName);
            
            // When check 9807 fails, nothing is queued and success is still returned, so the
            // caller carries on with the type nodes for this family.
            if (CurrentUser.HasAccess(9807))
            {
                newNode.IconUrl = "none";
                // Queued with no icon ("none"), the same as the type nodes below it.
                res += Page.AddCommand(new CmdAddTreeNode(m_LINEITEMSETUPTree, m_ROOT, newNode));
            }
            return res;
        }

        /// <summary>
        /// Add the BillingLineItemSetup static node to the tree.
        /// </summary>
        /// <param name="p_NodeId"></param>
        /// <param name="p_NodeName"></param>
        /// <param name="p_CodeKeyword"></param>
        /// <param name="p_ContextMenu"></param>
        /// <param name="p_ImagePath"></param>
        /// <param name="p_TypeIndicator"></param>
        /// <returns></returns>
        private Result AddLineItemSetupTypeStaticNode(
            string p_ParentNodeId, 
            string p_NodeId, 
            string p_NodeName,
            string p_CodeKeyword,
            string p_ContextMenu, 
            string p_ImagePath, 
            LineItemSetupTypeIndicator p_TypeIndicator,
            BillingFamily p_FamilyTypeIndicator)
        {
            // The result starts as success. A failed add command or menu attachment stops the
            // child-loading step below, but not the menu attachment.
            Result res = Result.Success;

            // The caller builds p_NodeId as family id, "_", and the type's numeric value, for
            // example "2_5". Record nodes later append their own key to this id.
            TreeNodeWeb newNode = new TreeNodeWeb(p_NodeId, p_NodeName);
            // The same access check as the family node. If it fails, this node and its create menu
            // are skipped, but the child load or probe below still runs while res is success.
            if (CurrentUser.HasAccess(9807))
            {
                newNode.IconUrl = "none";

                if (res.IsSuccess)
                {
                    // Queued under the family node whose id is p_ParentNodeId.
                    res += Page.AddCommand(new CmdAddTreeNode(m_LINEITEMSETUPTree, p_ParentNodeId, newNode));
                }

                // A create menu is attached only with SaveLineItem access and a menu text other
                // than the string default. The caller passes the default for the CDR types Radio
                // Reoccurring, Surcharge and Yellow Page, so those nodes get no create menu.
                if (CurrentUser.HasAccess((int)AppletAccess.SaveLineItem) &&
                    !p_ContextMenu.Equals(NullDefault.StringDefault))
                {
                    res += AddContextMenuAndEventName(newNode, p_ContextMenu, "OnClickCreateLineItemSetup");
                }
            }

            if (res.IsSuccess)
            {
                // A non-empty code keyword means a filtered load: matching records are added now
                // under this node. Without a keyword only a probe runs, and it decides whether the
                // node shows as expandable.
                if (p_CodeKeyword.Length > 0)
                {
                    // The children are being added in this same call, so the node is not flagged
                    // as having more to fetch.
                    newNode.MightHaveChildren = false;
                    res += LoadChildrenForCurrentStaticNode(p_NodeId, p_CodeKeyword, p_FamilyTypeIndicator, p_TypeIndicator);
                }
                else
                {
                    bool bHasChildren = false;
                    // The probe runs a full load for this family and type with the checkbox
                    // filters applied. It only reports whether any record came back.
                    res += CheckforChildrenForLineItemSetupType(p_TypeIndicator, p_FamilyTypeIndicator, out bHasChildren);

                    

                    if (res.IsSuccess)
                    {
                        if (bHasChildren)
                        {
                            // For the CDR family, any type with records flips m_CDRRecordExists to
                            // true. LoadLineItemSetupStaticNodes set it to false before adding the
                            // CDR types and clears it afterwards only if it is still false.
                            if (p_FamilyTypeIndicator == BillingFamily.CDR)
                                SaveStateValue(m_CDRRecordExists, true);
                            // Marks the node as expandable so its records can be fetched when it
                            // is opened.
                            newNode.MightHaveChildren = true;
                        }
                        else
                        {
                            // No records under the current filters, so the node is shown without
                            // an expansion arrow.
                            newNode.MightHaveChildren = false;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Loads the LineItemSetup for the given context and load criterias
        /// </summary>
        /// <param name="p_objLineitemSetups"></param>
        /// <param name="p_FamilyTypeIndicator"></param>
        /// <param name="p_TypeIndicator"></param>
        /// <param name="p_LineItemCode"></param>
        /// <returns></returns>
        private Result LoadLineItemSetup(ILineItemSetupCollection p_objLineitemSetups, string p_LineItemCode, BillingFamily p_FamilyTypeIndicator, LineItemSetupTypeIndicator p_TypeIndicator)
        {
            // Starts as success and then collects the two checkbox reads and the collection load.
            Result oResult = Result.Success;

            // Both flags default to false, so a failed read leaves that filter treated as
            // unchecked.
            bool bShowExpire = false;
            bool bShowFuture = false;

            //Get the show Expire and future check box values
            oResult += GetFormControlValue(m_SHOWExpireCheckBox, ref bShowExpire);

            // The future checkbox is read only if the expired checkbox read succeeded. Otherwise
            // bShowFuture stays false.
            if (oResult.IsSuccess)
            {
                oResult += GetFormControlValue(m_SHOWFutureCheckBox, ref bShowFuture);
            }

            // With a null collection nothing is loaded, and the result reflects only the checkbox
            // reads.
            if (p_objLineitemSetups != null)
            {
                // The checkbox flags map to load options as follows. Neither checked loads Both.
                // Expired, alone or with Future, loads Expired. Future only loads Applicable.
                if (!bShowExpire && !bShowFuture)
                {
                    // The ShowOption value is passed to the collection as an int, together with
                    // the family, type and code.
                    oResult += p_objLineitemSetups.LoadLineItemSetup(p_FamilyTypeIndicator, p_TypeIndicator, p_LineItemCode, (int)ShowOption.Both);
                }
                else if (bShowExpire)
                {
                    // This branch wins whenever the expired box is checked, so the future box is
                    // ignored in that case.
                    oResult += p_objLineitemSetups.LoadLineItemSetup(p_FamilyTypeIndicator, p_TypeIndicator, p_LineItemCode, (int)ShowOption.Expired);
                }
                else if (!bShowExpire)
                {
                    if (bShowFuture)
                    {
                        oResult += p_objLineitemSetups.LoadLineItemSetup(p_FamilyTypeIndicator, p_TypeIndicator, p_LineItemCode, (int)ShowOption.Applicable);
                    }
                }
            }

            // A load that finds no records still comes back as success. Callers check Count or
            // IsNoDataFound to tell that case apart.
            return oResult;
        }

        /// <summary>
        /// Determines whether the given line item setup contains a line item setup
        /// </summary>
        /// <param name="p_TypeIndicator"></param>
        /// <param name="p_HasChildren"></param>
        /// <returns></returns>
        private Result CheckforChildrenForLineItemSetupType(LineItemSetupTypeIndicator p_TypeIndicator, BillingFamily p_FamilyTypeIndicator, out bool p_HasChildren)
        {
            // Holds the load result. A load failure or a null component adds a severe result on
            // top of it.
            Result oResult = Result.Success;

            // Stays false on every failure path, so callers never see records reported after a
            // failed load.
            bool bHasChildren = false;
            // A new collection is created for each probe through NewComponent with the setups
            // moniker. The "as" cast yields null when the component does not implement
            // ILineItemSetupCollection.
            ILineItemSetupCollection objLineItemSetups =
                NewComponent(m_LINEITEMSETUPSMoniker, CurrentUser) as
                ILineItemSetupCollection;

            if (objLineItemSetups != null)
            {
                // Passes the string default as the code, so this probe applies no code keyword,
                // only the family, type and checkbox filters.
                oResult += LoadLineItemSetup(objLineItemSetups, NullDefault.StringDefault, p_FamilyTypeIndicator, p_TypeIndicator);

                if (oResult.IsSuccess)
                {
                    // One record is enough. For example, a Count of 3 sets the flag just as a
                    // Count of 1 does.
                    if (objLineItemSetups.Count > 0)
                    {
                        bHasChildren = true;
                    }
                }
                else
                {
                    // The severe FAILEDLoad result is added to the original failure, so the caller
                    // receives both.
                    oResult += new Result(this,
                    ResultCodesApplet.FAILEDLoad, ResultSeverity.Severe,
                    LoadLocalString("CheckforChildrenForLineItemSetupTypeFailedtoLoad"));
                }
            }
            else
            {
                // Reported as a severe NULLComponent with its own localized message, and no load
                // is attempted.
                oResult += new Result(this,
                            ResultCodesApplet.NULLComponent, ResultSeverity.Severe,
                            LoadLocalString("CheckforChildrenForLineItemSetupTypeNullObj"));
            }

            // The out parameter is assigned on every path before returning, as C# requires.
            p_HasChildren = bHasChildren;
            return oResult;
        }

        /// <summary>
        /// Prepares the Billing LineItemSetup Nodes
        /// </summary>
        /// <param name="p_CodeKeyword"></param>
        /// <returns></returns>
        private Result LoadLineItemSetupNodes(string p_CodeKeyword)
        {
            // Collects the root menu command and then the whole static-node build.
            Result res = Result.Success;

            // An empty command collection: it registers a context menu on m_ROOT that has no
            // entries.
            MenuCommandCollection objMenuCommandCollection = new MenuCommandCollection();

            // Queued before any node is added. Its result gates the static-node build below.
            res += Page.AddCommand(new CmdAddTreeContextMenuCommands(
                            m_LINEITEMSETUPTree,
                            m_ROOT,
                            true,
                            objMenuCommandCollection));

            if (res.IsSuccess)
            {
                // Family and type nodes are built only after the root menu command succeeded. The
                // code keyword is passed through to every type node.
                res += LoadLineItemSetupStaticNodes(p_CodeKeyword);
            }

            return res;
        }

        /// <summary>
        /// Loads the static nodes of Billing LineItemSetup
        /// </summary>
        /// <param name="p_CodeKeyword"></param>
        /// <returns></returns>
        private Result LoadLineItemSetupStaticNodes(string p_CodeKeyword)
        {
            // Every family and type node call below adds its result here without checking success
            // first. One failure does not stop later nodes from being queued, but the final result
            // still reports it.
            Result res = Result.Success;

            string sProductFamilyName = NullDefault.StringDefault;
            string sProductFamilyID = NullDefault.StringDefault;

            string sFamilyImagePath = NullDefault.StringDefault;
            BillingFamily billFamily = BillingFamily.NULL;

            // Filled by PopulateImagePaths with the true flag. Entries are looked up below by
            // BillingFamily values for family nodes and by LineItemSetupTypeIndicator values for
            // type nodes.
            Hashtable hashImagePath = new Hashtable(16);

            res += PopulateImagePaths(hashImagePath, true);

            if (res.IsSuccess)
            {
                // Enum.GetValues returns the values sorted by their numeric size, so family nodes
                // are queued in ascending numeric order.
                Array arrBillingFamilies = Enum.GetValues(typeof(BillingFamily));

                for (int i = 0; i < arrBillingFamilies.Length; i++)
                {
                    // The enum member name becomes the family node's label.
                    sProductFamilyName = Enum.GetName(typeof(BillingFamily), (BillingFamily)arrBillingFamilies.GetValue(i));
                    // The numeric value as a string becomes the family node id. For example, a
                    // value of 2 gives id "2" and type ids such as "2_5".
                    sProductFamilyID = Converter.CastToString((int)arrBillingFamilies.GetValue(i));

                    // Parsing the numeric string gives back the same enum value that GetValue(i)
                    // returned, and that value drives the switch and the image lookup.
                    billFamily = (BillingFamily)Enum.Parse(typeof(BillingFamily), sProductFamilyID);
                    // A family with no entry in the table gets null from the Hashtable indexer
                    // before the conversion.
                    sFamilyImagePath = Converter.CastToString(hashImagePath[billFamily]);

                    // The switch has no default case, so BillingFamily.NULL and any other member
                    // not listed here add no nodes.
                    switch (billFamily)
                    {
                        // CDR gets the widest set of types: eleven of them, three of which have no
                        // create menu.
                        case BillingFamily.CDR:
                            
                            // Check if customer has purchased the product.
                            if (!CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                                continue; 
                            
                            // Resets the CDR flag before its type nodes are probed. Any type node
                            // that finds records sets it back to true.
                            SaveStateValue(m_CDRRecordExists, false);
                            // The family node is queued before its type nodes, because each type
                            // node is added under this family's id.
                            res += AddProductFamilyStaticNode(
                            sProductFamilyID,
                            sProductFamilyName,
                            billFamily,
                            sFamilyImagePath);

    
                            // Every type node follows one pattern. The id is the family id, "_",
                            // and the type's numeric value. The label is the enum name. The menu
                            // text is built from that name, for example "Create FxLevyType Setup".
                            // The image comes from the table keyed by the type.
                            res += AddLineItemSetupTypeStaticNode(// fxLevy
                                sProductFamilyID,
                                sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.FxLevyType),
                                Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.FxLevyType),
                                p_CodeKeyword,
                                String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.FxLevyType)),
                                Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.FxLevyType]),
                                LineItemSetupTypeIndicator.FxLevyType,
                                billFamily);

                            // The string default as the menu text means no create menu for this
                            // type under CDR.
                            res += AddLineItemSetupTypeStaticNode(// Radio Reoccurring
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.RadioReoccurringType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.RadioReoccurringType),
                            p_CodeKeyword,
                            NullDefault.StringDefault,
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.RadioReoccurringType]),
                            LineItemSetupTypeIndicator.RadioReoccurringType,
                            billFamily);
                           
                            // As above, Surcharge under CDR gets no create menu.
                            res += AddLineItemSetupTypeStaticNode(// Surcharge
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.SurchargeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SurchargeType),
                            p_CodeKeyword,
                            NullDefault.StringDefault,
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.SurchargeType]),
                            LineItemSetupTypeIndicator.SurchargeType,
                            billFamily);

                            // Line Option appears under CDR and UTILITY only.
                            res += AddLineItemSetupTypeStaticNode(// Line Option
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.LineOptionType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.LineOptionType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.LineOptionType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.LineOptionType]),
                            LineItemSetupTypeIndicator.LineOptionType,
                            billFamily);

                            // Yellow Page is added only under CDR, and with no create menu.
                            res += AddLineItemSetupTypeStaticNode(// Yellow Page
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.YellowPageType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.YellowPageType),
                            p_CodeKeyword,
                            NullDefault.StringDefault,
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.YellowPageType]),
                            LineItemSetupTypeIndicator.YellowPageType,
                            billFamily);

                            // Peak Usage appears under CDR and UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Peak Usage
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.PeakUsageType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.PeakUsageType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.PeakUsageType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.PeakUsageType]),
                            LineItemSetupTypeIndicator.PeakUsageType,
                            billFamily);

                            // Seizure Charge appears under CDR, SUNDRY and UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Seizure Charge
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.SeizureChargeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SeizureChargeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SeizureChargeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.SeizureChargeType]),
                            LineItemSetupTypeIndicator.SeizureChargeType,
                            billFamily);

                            // Rental Charge appears under every licensed family.
                            res += AddLineItemSetupTypeStaticNode(// Rental Charge
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.RentalChargeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.RentalChargeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.RentalChargeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.RentalChargeType]),
                            LineItemSetupTypeIndicator.RentalChargeType,
                            billFamily);

                            // Beat Directory appears under CDR and UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Beat Directory
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.BeatDirectoryType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.BeatDirectoryType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.BeatDirectoryType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.BeatDirectoryType]),
                            LineItemSetupTypeIndicator.BeatDirectoryType,
                            billFamily);

                            // Sales Promotion appears under every licensed family.
                            res += AddLineItemSetupTypeStaticNode(// Sales Promotion
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.SalesPromotionType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SalesPromotionType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SalesPromotionType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.SalesPromotionType]),
                            LineItemSetupTypeIndicator.SalesPromotionType,
                            billFamily);

                            // Admin Fee appears under every licensed family. Under CDR it is the
                            // last type node added.
                            res += AddLineItemSetupTypeStaticNode(// Admin Fee
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.AdminFeeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.AdminFeeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.AdminFeeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.AdminFeeType]),
                            LineItemSetupTypeIndicator.AdminFeeType,
                            billFamily);
                            // Ends the CDR case. The state flag is checked once, after the whole
                            // walk.
                            break;

                        // SUNDRY gets five types, each with a create menu. A missing license skips
                        // the family through continue, with no nodes added.
                        case BillingFamily.SUNDRY:
                            // Check if customer has purchased the product.
                            if (!CurrentUser.HasPurchasedServerLicense("Sundry"))
                                continue; 
                            // The SUNDRY family node, added under m_ROOT.
                            res += AddProductFamilyStaticNode(
                            sProductFamilyID,
                            sProductFamilyName,
                            billFamily,
                            sFamilyImagePath);

                            // Fx Levy is the first type under every licensed family.
                            res += AddLineItemSetupTypeStaticNode(// Fx Levy
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.FxLevyType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.FxLevyType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.FxLevyType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.FxLevyType]),
                            LineItemSetupTypeIndicator.FxLevyType,
                            billFamily);

                            // Seizure Charge under SUNDRY uses the same id and menu scheme as
                            // under CDR.
                            res += AddLineItemSetupTypeStaticNode(// Seizure Charge
                            sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.SeizureChargeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SeizureChargeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SeizureChargeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.SeizureChargeType]),
                            LineItemSetupTypeIndicator.SeizureChargeType,
                            billFamily);

                            // Rental Charge under SUNDRY.
                            res += AddLineItemSetupTypeStaticNode(// Rental Charge
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.RentalChargeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.RentalChargeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.RentalChargeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.RentalChargeType]),
                            LineItemSetupTypeIndicator.RentalChargeType,
                            billFamily);

                            // Sales Promotion under SUNDRY.
                            res += AddLineItemSetupTypeStaticNode(// Sales Promotion
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.SalesPromotionType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SalesPromotionType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SalesPromotionType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.SalesPromotionType]),
                            LineItemSetupTypeIndicator.SalesPromotionType,
                            billFamily);

                            // Admin Fee closes the SUNDRY set.
                            res += AddLineItemSetupTypeStaticNode(// Admin Fee
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.AdminFeeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.AdminFeeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.AdminFeeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.AdminFeeType]),
                            LineItemSetupTypeIndicator.AdminFeeType,
                            billFamily);
                            // Ends the SUNDRY case.
                            break;

                        // TAX gets four types: Fx Levy, Rental Charge, Sales Promotion and Admin
                        // Fee. It is skipped without the "Tax" license.
                        case BillingFamily.TAX:
                            // Check if customer has purchased the product.
                            if (!CurrentUser.HasPurchasedServerLicense("Tax"))
                                continue; 
                            // The TAX family node, added under m_ROOT.
                            res += AddProductFamilyStaticNode(
                            sProductFamilyID,
                            sProductFamilyName,
                            billFamily,
                            sFamilyImagePath);

                            // Fx Levy under TAX.
                            res += AddLineItemSetupTypeStaticNode(// Fx Levy
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.FxLevyType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.FxLevyType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.FxLevyType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.FxLevyType]),
                            LineItemSetupTypeIndicator.FxLevyType,
                            billFamily);

                            // Rental Charge under TAX.
                            res += AddLineItemSetupTypeStaticNode(// Rental Charge
                            sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.RentalChargeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator),LineItemSetupTypeIndicator.RentalChargeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.RentalChargeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.RentalChargeType]),
                            LineItemSetupTypeIndicator.RentalChargeType,
                            billFamily);

                            // Sales Promotion under TAX.
                            res += AddLineItemSetupTypeStaticNode(// Sales Promotion
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.SalesPromotionType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SalesPromotionType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SalesPromotionType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.SalesPromotionType]),
                            LineItemSetupTypeIndicator.SalesPromotionType,
                            billFamily);

                            // Admin Fee under TAX.
                            res += AddLineItemSetupTypeStaticNode(// Admin Fee
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.AdminFeeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.AdminFeeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.AdminFeeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.AdminFeeType]),
                            LineItemSetupTypeIndicator.AdminFeeType,
                            billFamily);
                            // Ends the TAX case.
                            break;

                        // UTILITY gets ten types, each with a create menu, and is skipped without
                        // the "Utility Billing" license.
                        case BillingFamily.UTILITY:
                            // Check if customer has purchased the product.
                            if (!CurrentUser.HasPurchasedServerLicense("Utility Billing"))
                                continue; 
                            // The UTILITY family node, added under m_ROOT.
                            res += AddProductFamilyStaticNode(
                            sProductFamilyID,
                            sProductFamilyName,
                            billFamily,
                            sFamilyImagePath);

                            // Fx Levy under UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Fx Levy
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.FxLevyType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.FxLevyType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.FxLevyType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.FxLevyType]),
                            LineItemSetupTypeIndicator.FxLevyType,
                            billFamily);

                            // Line Allowance is added only under UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Line Allowance
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.LineAllowanceType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.LineAllowanceType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.LineAllowanceType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.LineAllowanceType]),
                            LineItemSetupTypeIndicator.LineAllowanceType,
                            billFamily);

                            // Line Option under UTILITY has a create menu, as it does under CDR.
                            res += AddLineItemSetupTypeStaticNode(// Line Option
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.LineOptionType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.LineOptionType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.LineOptionType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.LineOptionType]),
                            LineItemSetupTypeIndicator.LineOptionType,
                            billFamily);

                            // Peak Usage under UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Peak Usage
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.PeakUsageType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.PeakUsageType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.PeakUsageType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.PeakUsageType]),
                            LineItemSetupTypeIndicator.PeakUsageType,
                            billFamily);

                            // Seizure Charge under UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Seizure Charge
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.SeizureChargeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SeizureChargeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SeizureChargeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.SeizureChargeType]),
                            LineItemSetupTypeIndicator.SeizureChargeType,
                            billFamily);

                            // Rental Charge under UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Rental Charge
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.RentalChargeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.RentalChargeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.RentalChargeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.RentalChargeType]),
                            LineItemSetupTypeIndicator.RentalChargeType,
                            billFamily);

                            // Beat Directory under UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Beat Directory
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.BeatDirectoryType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.BeatDirectoryType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.BeatDirectoryType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.BeatDirectoryType]),
                            LineItemSetupTypeIndicator.BeatDirectoryType,
                            billFamily);

                            // Sales Promotion under UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Sales Promotion
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.SalesPromotionType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SalesPromotionType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.SalesPromotionType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.SalesPromotionType]),
                            LineItemSetupTypeIndicator.SalesPromotionType,
                            billFamily);

                            // Admin Fee under UTILITY.
                            res += AddLineItemSetupTypeStaticNode(// Admin Fee
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.AdminFeeType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.AdminFeeType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.AdminFeeType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.AdminFeeType]),
                            LineItemSetupTypeIndicator.AdminFeeType,
                            billFamily);

                            // CallBack is added only under UTILITY and is the last type node of
                            // the walk.
                            res += AddLineItemSetupTypeStaticNode(// CallBack
                                sProductFamilyID,
                            sProductFamilyID + "_" + Converter.CastToString((int)LineItemSetupTypeIndicator.CallBackType),
                            Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.CallBackType),
                            p_CodeKeyword,
                            String.Format("Create {0} Setup", Enum.GetName(typeof(LineItemSetupTypeIndicator), LineItemSetupTypeIndicator.CallBackType)),
                            Converter.CastToString(hashImagePath[LineItemSetupTypeIndicator.CallBackType]),
                            LineItemSetupTypeIndicator.CallBackType,
                            billFamily);
                            // Ends the UTILITY case and the last family handled by the switch.
                            break;
                    }
                }

                // After the walk the CDR flag is either kept as true or cleared. GetStateValue
                // returns null when nothing is stored, and then nothing is done.
                object objCDRRecordExists = GetStateValue(m_CDRRecordExists);
                if (objCDRRecordExists != null)
                {
                    // A stored value is cast straight to bool; this method always stores a bool
                    // here.
                    bool bCDRRecordExists = (bool)objCDRRecordExists;
                    // Clearing the false value means only a true flag remains in state for later
                    // code to read.
                    if (!bCDRRecordExists)
                        ClearStateValue(m_CDRRecordExists);
                }
            }
            // Carries every accumulated failure from the image load and the node calls.
            return res;
        }

        /// <summary>
        /// Loads the children for the given node in the tree
        /// This procedure should be called if we have an instance
        /// properties box
        /// </summary>
        /// <param name="p_ParentID"></param>
        /// <param name="p_FamilyTypeIndicator"></param>
        /// <param name="p_TypeIndicator"></param>
        /// <param name="p_LineItemCode"></param>
        /// <returns></returns>
        private Result LoadChildrenForCurrentStaticNode(
            string p_ParentID,
            string p_LineItemCode,
            BillingFamily p_FamilyTypeIndicator,
            LineItemSetupTypeIndicator p_TypeIndicator)
        {
            // Collects the load, the image lookup and each record node. The loop below stops at
            // the first failure.
            Result res = Result.Success;

            // A new collection per call, created the same way as in
            // CheckforChildrenForLineItemSetupType.
            ILineItemSetupCollection objLineItemSetups =
                NewComponent(m_LINEITEMSETUPSMoniker, CurrentUser) as ILineItemSetupCollection;

            if (objLineItemSetups != null)
            {
                // Loads records for this family and type, filtered by the given code and by the
                // checkbox options.
                res += LoadLineItemSetup(
                                objLineItemSetups,
                                p_LineItemCode,
                                p_FamilyTypeIndicator,
                                p_TypeIndicator);

                //if we need to load
                if (res.IsSuccess)
                {
                    // A successful load that found no data adds no nodes and returns success.
                    if (!res.IsNoDataFound)
                    {
                        // Carries the image and the update and delete menu texts, and is handed
                        // unchanged to every record node.
                        ContextMenuAndImageURI struMenuAndImageURI = new ContextMenuAndImageURI();

                        //Load all the images for Managing LineItemSetup
                        Hashtable hashImagePath = new Hashtable(12);

                        // The false flag selects the image set for record level. The entry is
                        // looked up by the type indicator.
                        res += PopulateImagePaths(hashImagePath, false);

                        if (res.IsSuccess)
                        {
                            // A type with no entry in the table gets null from the Hashtable
                            // indexer before the conversion.
                            struMenuAndImageURI.sImageURI = Converter.CastToString(hashImagePath[p_TypeIndicator]);
                            // The enum member name is used inside the menu texts.
                            string sTypeIndicatorName = Enum.GetName(typeof(LineItemSetupTypeIndicator), p_TypeIndicator);

                            if (res.IsSuccess)
                            {
                                if (!p_FamilyTypeIndicator.Equals(BillingFamily.CDR))
                                {
                                    // The texts are built from the type name. For example,
                                    // AdminFeeType gives "Update AdminFeeType Setup" and "Delete
                                    // AdminFeeType Setup".
                                    struMenuAndImageURI.sUpdateContextMenu = String.Format("Update {0} Setup", sTypeIndicatorName);
                                    struMenuAndImageURI.sDeleteContextMenu = String.Format("Delete {0} Setup", sTypeIndicatorName);
                                }
                                    
                                else
                                { 
                                    // The CDR branch builds the same two texts as the branch
                                    // above.
                                    struMenuAndImageURI.sUpdateContextMenu = String.Format("Update {0} Setup", sTypeIndicatorName);
                                    struMenuAndImageURI.sDeleteContextMenu = String.Format("Delete {0} Setup", sTypeIndicatorName);
                                }
                            }
                        }

                        //load the line item setup nodes
                        if (res.IsSuccess)
                        {
                            // Each record is added under p_ParentID, in the order the collection
                            // yields them.
                            foreach (ILineItemSetup objlineItemSetup in objLineItemSetups)
                            {
                                res += AddLineItemSetupNode(
                                    objlineItemSetup,
                                    p_ParentID,
                                    struMenuAndImageURI);

                                // Stops at the first failed record, so later records are left out
                                // and the failure is returned.
                                if (!res.IsSuccess)
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // A failed load adds a severe FAILEDLoad result on top of the load's own
                    // failure.
                    res += new Result(this,
                        ResultCodesApplet.FAILEDLoad, ResultSeverity.Severe,
                        LoadLocalString("LoadChildrenForCurrentStaticNodeFailedLoad"));
                }
            }
            else
            {
                // A null component adds a severe NULLComponent result, and no load is attempted.
                res += new Result(this,
                            ResultCodesApplet.NULLComponent, ResultSeverity.Severe,
                            LoadLocalString("LoadChildrenForLineItemStaticNodeNullObj"));
            }

            // Returns success even when no records matched, because IsNoDataFound only skips the
            // node building.
            return res;
        }


        #endregion Methods
    }
}
