/*
 * Drives a modal popup that lists the event handlers attached to one named event of a business
 * object and lets the user add, edit or delete them. InitView stores the owner moniker, the event
 * name and the grid access ids in applet state, then opens the popup page. InitialLoad and the
 * child-applet close callback both rebuild the grid from that state through
 * LoadGridForFormulaPopUp. Adding and editing are handed to a separate code-event applet, while
 * deleting works directly on a loaded handler inside a transaction. Selecting or double-clicking
 * closes the popup with the grid state, and CleanUpStateSettings clears the stored keys.
 */
using System;
using System.Web.UI;
using System.Data;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.Billing
{
	public class LineItemFormulaPopupApplet : Welririx.UI.Web.ChildVisualApplet
    {
        /// <summary>
        /// Monikers passed to NewComponent to create the event component read in
        /// LoadGridForFormulaPopUp and the handler component deleted in OnClickDeleteFormula.
        /// </summary>
        public const string m_HANSENEVENTMoniker = "Welririx.Core.WelririxEvent";
        public const string m_EVENTHANDLERMoniker= "Welririx.Core.EventHandler";

        /// <summary>
        /// Child applet that creates or edits a handler; OnCloseFormulaManipulationWindow is
        /// registered as its close callback.
        /// </summary>
        public const string m_CODEEVENTApplet = "Welririx.EventMaintenance.CodeEventApplet";
        public const string m_PAGEURL = "LineItemConditionFormulaPopup.aspx";
        /// <summary>
        /// Popup size in the units OpenModalWindow expects, passed by InitView.
        /// </summary>
        private const int m_PAGE_WIDTH = 600;
        private const int m_PAGE_HIGHT = 437;

        /// <summary>
        /// Id of the formula grid; it is looked up both as a page control and as a control value
        /// holding a GridState.
        /// </summary>
        public const string m_GRIDFORMULA = "grdFormula";
        /// <summary>
        /// State keys for the grid's add, edit and delete access ids, saved as ints in InitView and
        /// read back with type code "i".
        /// </summary>
        public const string m_ADDACCESS = "AddAccess";
        public const string m_UPDATEACCESS = "UpdAccess";
        public const string m_DELETEACCESS = "DeleteAccess";

        /// <summary>
        /// State keys for the owner moniker and event name; every grid load, add and edit reads
        /// both.
        /// </summary>
        public const string m_OWNER = "Owner";
        public const string m_EVTNAME = "EvtName";

        /// <summary>
        /// Codes attached to the error Results this applet builds.
        /// </summary>
        public struct ResultCodesApplet
        {
            public const long FAILOperation = 1;
            public const long FAILLoad = 2;
            /// <summary>
            /// Unlike the two constants above, this is a mutable static field; it is the code used
            /// when a component or handler collection comes back null.
            /// </summary>
            public static long NULLComponent;
        }

        /// <summary>
        /// Built from the base PagePath, e.g. a PagePath of "Billing" gives
        /// "Billing/LineItemConditionFormulaPopup.aspx".
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return PagePath + "/" + m_PAGEURL;
            }
        }

		/// <summary>
		/// Adds nothing of its own; the base result is combined into a success Result so any base
		/// failure still reaches the caller.
		/// </summary>
		protected override Welririx.Core.Result SetDefaultValues()
		{
			Result oResult = Result.Success;
            oResult = oResult + base.SetDefaultValues();
			return oResult;
		}

		/// <summary>
		/// Clears all five keys that InitView saved before the base class cleans up its own state.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
            ClearStateValue(m_OWNER);
            ClearStateValue(m_EVTNAME);
            ClearStateValue(m_ADDACCESS);
            ClearStateValue(m_UPDATEACCESS);
            ClearStateValue(m_DELETEACCESS);

            base.CleanUpStateSettings();
		}

        /// <summary>
        /// Access ids are stored as ints and owner and event name as strings, matching the type
        /// codes later given to GetSessionStateValue.
        /// </summary>
        public Welririx.Core.Result InitView(string p_Owner, string p_EvtName, string p_PopupTitle, int p_AddAccess, int p_UpdateAccess, int p_DeleteAccess)
        {
            Result oResult = Result.Success;

            //Save states

            SaveStateValue(m_ADDACCESS, p_AddAccess);
            SaveStateValue(m_UPDATEACCESS, p_UpdateAccess);
            SaveStateValue(m_DELETEACCESS, p_DeleteAccess);

            // State is saved before the window opens because the popup's grid load reads these
            // values.
            SaveStateValue(m_OWNER, p_Owner);
            SaveStateValue(m_EVTNAME, p_EvtName);

            //Open modal window
            if (!p_PopupTitle.Equals(NullDefault.StringDefault))
                oResult = OpenModalWindow(PageUrl, m_PAGE_WIDTH, m_PAGE_HIGHT, p_PopupTitle);
            else
                oResult = OpenModalWindow(PageUrl, m_PAGE_WIDTH, m_PAGE_HIGHT, "Formula Popup");

            // The Result from OpenModalWindow replaces the initial success. A null p_PopupTitle
            // throws, because Equals is called on it, and a title equal to
            // NullDefault.StringDefault is shown as "Formula Popup".
            return oResult;
        }

        /// <summary>
        /// Uses the same grid load as the close callback, so the first display and every refresh
        /// share one path.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result oResult = Result.Success;
 
            oResult += LoadGridForFormulaPopUp();

            return oResult;
        }

        /// <summary>
        /// p_Key is the handler key of the row to edit; it goes as the fifth argument, after owner,
        /// event name, the literal "component" and an empty string.
        /// </summary>
        public Welririx.Core.Result OnClickEditFormula(string p_Key)
        {
            Result oResult = Result.Success;
            object oStateValue = null;

            //Get States
            GetSessionStateValue(m_OWNER, "str", out oStateValue);
            string sOwner = Converter.CastToString(oStateValue);

            GetSessionStateValue(m_EVTNAME, "str", out oStateValue);
            string sEvtName = Converter.CastToString(oStateValue);
            
            // When the child applet closes, OnCloseFormulaManipulationWindow rebuilds the grid so
            // the edit is shown.
            oResult += CallChildApplet(m_CODEEVENTApplet,
                new EventDelegate(OnCloseFormulaManipulationWindow),
                new object[]{sOwner, sEvtName, "component", "", p_Key}
                );

            return oResult;
        }

        /// <summary>
        /// Same call as OnClickEditFormula but with only three arguments, so the child applet
        /// receives no handler key and starts a new handler.
        /// </summary>
        public Welririx.Core.Result OnClickNewFormula()
        {
            Result oResult = Result.Success;
            object oStateValue = null;

            //Get States
            GetSessionStateValue(m_OWNER, "str", out oStateValue);
            string sOwner = Converter.CastToString(oStateValue);

            GetSessionStateValue(m_EVTNAME, "str", out oStateValue);
            string sEvtName = Converter.CastToString(oStateValue);

            oResult = CallChildApplet(m_CODEEVENTApplet,
                            new EventDelegate(OnCloseFormulaManipulationWindow),
                            new object[]{sOwner, sEvtName, "component"});

            return oResult;
        }

        /// <summary>
        /// Hands the current grid state back by closing the modal view; with no grid state, the
        /// popup stays open and Success is returned.
        /// </summary>
        public Welririx.Core.Result OnNavigationSelect()
        {
            Result oResult = Result.Success;

            GridState gsFormula = (GridState)GetControlValue(m_GRIDFORMULA);
            if (gsFormula != null)
            {
                oResult += CloseModalView(gsFormula);   
            }

            return oResult;          
        }

        /// <summary>
        /// Same behavior as OnNavigationSelect: closes with the grid state only when one exists.
        /// </summary>
        public Welririx.Core.Result OnDblClickGrid()
        {
            Result oResult = Result.Success;
            GridState gsFormula = (GridState)GetControlValue(m_GRIDFORMULA);
            if (gsFormula != null)
            {
                oResult += CloseModalView(gsFormula);
            }

            return oResult;
        }

        /// <summary>
        /// Deletes only the first entry in the grid state's DeletedKeys; the grid state must exist
        /// and hold at least one deleted key, or the lookup throws.
        /// </summary>
        public Welririx.Core.Result OnClickDeleteFormula()
        {
            Result oResult = Result.Success;

            GridState gsFormula = (GridState)GetControlValue(m_GRIDFORMULA);

            //Get Event key

            int iHandlerKey = Converter.CastToInt(gsFormula.DeletedKeys[0]);

            //Use the key to delete the desired event

            IEventHandler oEventHandler = NewComponent(m_EVENTHANDLERMoniker, CurrentUser) as IEventHandler;

            // A null component or a failed load produces an error Result without any transaction
            // being opened.
            if (oEventHandler != null)
            {
                oEventHandler.HandlerKey = iHandlerKey;
                oResult += oEventHandler.Load();
                
                if (oResult.IsSuccess)
                {
                    // Begin, delete and commit results accumulate; any failure after the
                    // transaction opens rolls it back, and the rollback's own result is not added.
                    oResult = oResult + oEventHandler.BeginTransaction();
                    if (oResult.IsSuccess)
                    {
                        oResult = oResult + oEventHandler.Delete();
                    }

                    if (oResult.IsSuccess)
                        oResult += oEventHandler.CommitTransaction();
                    else
                        oEventHandler.RollBackTransaction();
                }
                else
                {
                    // Added on top of the failed load's Result, so the caller sees both errors.
                    oResult += new Welririx.Core.Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, Welririx.Core.ServerApplication.Strings.LoadLocalString("LineItemFormulaPopupApplet_OnDeleteCalculationLoadFailed"));
                }
            }
            else
            {
                oResult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, Welririx.Core.ServerApplication.Strings.LoadLocalString("LineItemFormulaPopupApplet_OnDeleteCalculationNullComponent"));
            }


            // The grid is not reloaded here after a delete.
            return oResult;
        }

        /// <summary>
        /// Parameters passed back by the child applet are ignored; the grid is simply rebuilt from
        /// stored state.
        /// </summary>
        public Result OnCloseFormulaManipulationWindow(params object[] p_parms)
        {
            Result oResult = Result.Success;

            //Reload Grid
            oResult += LoadGridForFormulaPopUp();

            return oResult;
        }

        /// <summary>
        /// Each row's gcIntName holds the HandlerKey, which is set as the grid's key column, and
        /// gcDispName holds the HandlerDisplayName.
        /// </summary>
        private Result LoadGridForFormulaPopUp()
        {
            Result oResult = Result.Success;
            object oStateValue = null;

            GetSessionStateValue(m_OWNER, "str", out oStateValue);
            string sOwner = Converter.CastToString(oStateValue);

            GetSessionStateValue(m_EVTNAME, "str", out oStateValue);
            string sEvtName = Converter.CastToString(oStateValue);

            //Add data to grid adapter

            DataTable dtForGrid = new DataTable();
            dtForGrid.Columns.Add("gcDispName");
            dtForGrid.Columns.Add("gcIntName");
          
            //Call WelririxEvent load to get eventhandlers
            IWelririxEvent oEvent = NewComponent(m_HANSENEVENTMoniker, CurrentUser) as IWelririxEvent;

            if (oEvent != null)
            {
                // The owner moniker is split into a family name and a component name to identify
                // the business object whose event is loaded.
                oEvent.ProductFamilyName = Moniker.GetFamilyName(sOwner);
                oEvent.BusinessObjectName = Moniker.GetCompName(sOwner);
                oEvent.Name = sEvtName;


                oResult += oEvent.Load();

                if (oResult.IsSuccess)
                {
                    // The event itself must load successfully before its associated handler
                    // collection is loaded.
                    oResult = oResult + oEvent.AssociatedEvents.Load();
                    if (oResult.IsSuccess)
                    {
                        IEventHandlerCollection oCol = oEvent.AssociatedEvents;
                        if (oCol != null)
                        {
                            //Add items  to the gridadapter collection
                            foreach(IEventHandler oEventHandler in oCol)
                            {
                                DataRow drEvtRow = dtForGrid.NewRow();

                                drEvtRow["gcIntName"] = oEventHandler.HandlerKey;
                                drEvtRow["gcDispName"] = oEventHandler.HandlerDisplayName;
                                dtForGrid.Rows.Add(drEvtRow);
                            }
                            //Load Grid. Properties should have been sent from the parent. 
                            //If not found use sessions, then default values

                            Grid oGrid = (Grid)FindControl(m_GRIDFORMULA);

                            // When the grid control is on the page, its key column and access ids
                            // are set from state before the data is added; an id missing from
                            // state becomes NullDefault.IntDefault.
                            if (oGrid != null)
                            {
                                GetSessionStateValue(m_ADDACCESS, "i", out oStateValue);
                                int iAddAccess = Converter.CastToInt(oStateValue);

                                GetSessionStateValue(m_UPDATEACCESS, "i", out oStateValue);
                                int iUpdAccess = Converter.CastToInt(oStateValue);

                                GetSessionStateValue(m_DELETEACCESS, "i", out oStateValue);
                                int iDelAccess = Converter.CastToInt(oStateValue);

                                //1.Set the properties
                                oGrid.KeyColumn = "gcIntName";
                                oGrid.AddAccessID = iAddAccess;
                                oGrid.EditAccessID = iUpdAccess;
                                oGrid.DeleteAccessID = iDelAccess;

                                //Dont append and dont replace properties
                                oGrid.AddData(dtForGrid, false);
                            }
                            else
                            {
                                // Without the control on the page, rows go into the GridState held
                                // as the control's value, and no access ids are set.
                                GridState gsFormula = (GridState)GetControlValue(m_GRIDFORMULA);

                                //Dont append and dont replace properties
                                gsFormula.AddData(dtForGrid, false);
                            }
                        }
                        else
                        {
                            oResult += new Welririx.Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, Welririx.Core.ServerApplication.Strings.LoadLocalString("LineItemFormulaPopupApplet_InitialLoadNullCollection"));                            
                        }
                    }
                    else
                    {
                        oResult += new Welririx.Core.Result(this, ResultCodesApplet.FAILLoad, ResultSeverity.Error, Welririx.Core.ServerApplication.Strings.LoadLocalString("LineItemFormulaPopupApplet_InitialLoadLoadFailed"));
                    }
                }
                else
                {
                    oResult += new Welririx.Core.Result(this, ResultCodesApplet.FAILLoad, ResultSeverity.Error, Welririx.Core.ServerApplication.Strings.LoadLocalString("LineItemFormulaPopupApplet_InitialLoadLoadFailed"));
                }
    
            }

            // If the event component itself comes back null, this returns Success with no rows
            // loaded and no error added.
            return oResult;
        }

        /// <summary>
        /// Starts from a typed default chosen by the code: "dt" gives DateTimeDefault, "str" gives
        /// StringDefault and "i" gives IntDefault, while any other code gives null.
        /// </summary>
        private	void GetSessionStateValue( string p_SessionVarName, string p_DataType, out object p_objValue)
        {
            object objReturn = null;
            object objTemp = null;
            switch(p_DataType)
            {
                case "dt":
                    objReturn = NullDefault.DateTimeDefault;
                    break;
                case "str":
                        objReturn = NullDefault.StringDefault;
                        break;
                case "i":
                    objReturn = NullDefault.IntDefault;
                    break;
            }

            // A non-null stored value replaces the default even if its type does not match the
            // code; e.g. a string stored under "i" is returned as that string and converted only
            // by the caller's CastToInt.
            objTemp = GetStateValue(p_SessionVarName);
            if (objTemp != null)
            {
                objReturn = objTemp;
            }

            p_objValue = objReturn;
        }
    }
}
