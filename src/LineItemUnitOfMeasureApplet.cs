/*
 * Child applet that lets the user pick a unit of measurement from a grid in a modal window.
 * SetDefaultValues creates the line item setup service component and registers it in CompList.
 * InitialLoad later fetches it by the same key, asks it for the unit list as a DataTable and loads
 * that into the gdUOM grid. InitView opens the page in a 300 by 300 modal window. OnSelectUOM
 * closes the modal view, handing back the id of the first selected row. Each step reports problems
 * by adding error Results to the Result it returns.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.State;
using Welririx.Core.Configuration;
using Welririx.Core.Security;
using Welririx.Core.Security.IDPasswordProvider;
using Welririx.Core.WorkState;
using Welririx.Core.Business;
using Welririx.Core.Business.Query;
using Welririx.Core.DAO;
using Welririx.Utility;
using Welririx.Utility.Cache;
using Welririx.Utility.Data;
using Welririx.Utility.DateTime;
using Welririx.Utility.Security;
using Welririx.Utility.Validation;
using Welririx.Application;
using Welririx.Application.TextConstants;
using Welririx.Application.Security.Licenses;
using Welririx.Application.Modules;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Messages;

namespace Welririx.Billing
{
    /// <summary>
    /// Summary description for LineItemUnitOfMeasureApplet.
    /// </summary>
    public class LineItemUnitOfMeasureApplet : ChildVisualApplet
    {

        #region ResultCodesApplet

        /// <summary>
        /// Codes passed into the error Results this applet builds. They are static fields rather
        /// than constants, so code can reassign them at run time.
        /// </summary>
        public struct ResultCodesApplet
        {
            public static long NULLComponent = 0;
            public static long FAILEDLoad = 1;
            public static long NOTFOUNDControl = 2;
        }

        #endregion ResultCodesApplet

        #region CONSTANTS

        //Components
        private const string m_LINEITEMSETUPSERVICEDEFINITIONS = "LineItemSetupServiceDefinitions";
        /// <summary>
        /// Moniker handed to NewComponent to create the service. The plain name above is only the
        /// key it is stored under in CompList.
        /// </summary>
        private const string m_LINEITEMSETUPSERVICEDEFINITIONSMoniker = "Welririx.Billing.LineItemSetupServiceDefinitions";
        //WebPage
        private const string m_PAGEURL = "LineItemUnitOfMeasurement.aspx";
        //Control Names
        private const string m_UNITOFMEASUREGrid = "gdUOM";
        //Attributes
        private const int m_WIDTH = 300;
        /// <summary>
        /// Width and height handed to OpenModalWindow in InitView.
        /// </summary>
        private const int m_HEIGHT = 300;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Joins PagePath and the page file with a slash. For example, a PagePath of "/Billing"
        /// gives "/Billing/LineItemUnitOfMeasurement.aspx".
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return this.PagePath + "/" + m_PAGEURL;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// No own setup; all initialisation is left to the base constructor and the override
        /// methods.
        /// </summary>
        public LineItemUnitOfMeasureApplet(): base() { }

        #endregion

        #region METHODS

        //Clean up memmory
        protected override void CleanUpStateSettings()
        {
            // Holds no state of its own to release, so cleanup is wholly the base class's.
            base.CleanUpStateSettings();
        }

        /// <summary>
        /// Runs base defaults first and creates the service only if they succeeded. InitialLoad
        /// depends on this registration and reports a null component if it did not happen.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            result = result + base.SetDefaultValues();

            if (result.IsSuccess)
            {
                // Application Module Component
                ILineItemSetupServiceDefinitions objLineItemSetupServiceDefinitions = this.NewComponent(m_LINEITEMSETUPSERVICEDEFINITIONSMoniker, this.CurrentUser) as ILineItemSetupServiceDefinitions;
                if (objLineItemSetupServiceDefinitions != null)
                {
                    // Stored under the key InitialLoad uses with CompList.GetByID; both sides must
                    // use the same constant.
                    this.CompList.Add(objLineItemSetupServiceDefinitions, m_LINEITEMSETUPSERVICEDEFINITIONS);
                }
                else
                {
                    // A null result covers both NewComponent returning null and a created object
                    // that does not implement ILineItemSetupServiceDefinitions, since the "as"
                    // cast yields null.
                    result = result + new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "Null Component ILineItemSetupServiceDefinitions in SetDefaultValues()");
                }
            }

            return result;
        }
    
        /// <summary>
        /// Opens PageUrl in a 300 by 300 modal window titled "Unit Of Measurement". The loading of
        /// the grid happens in InitialLoad.
        /// </summary>
        public override Result InitView()
        {
            Result result = Result.Success;

            if (result.IsSuccess)
            {
                result = result + this.OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, "Unit Of Measurement");
            }

            return result;
        }

        /// <summary>
        /// Runs in order: base load, tab title, component lookup, grid lookup, then data fill. Each
        /// stage runs only if every earlier one succeeded, and each missing piece adds its own
        /// error code.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            result = result + base.InitialLoad();

            if (result.IsSuccess)
            {
                result = result + this.SetViewTabTitle("Unit Of Measurement");
            }

            if (result.IsSuccess)
            {
                ILineItemSetupServiceDefinitions objLineItemSetupServiceDefinitions = CompList.GetByID(m_LINEITEMSETUPSERVICEDEFINITIONS) as ILineItemSetupServiceDefinitions; 

                if (objLineItemSetupServiceDefinitions != null)
                {
                    // Load the grid for Unit of Measurement
                    Grid grdUnitOfMeasurement = this.FindControl(m_UNITOFMEASUREGrid) as Grid;

                    if (grdUnitOfMeasurement != null)
                    {
						// An empty table is passed by ref, so the service can fill it or replace
						// it with its own table.
						DataTable dtUnitOfMeasurement = new DataTable();

						result = result + objLineItemSetupServiceDefinitions.GetUnitOFMeasurementList(ref dtUnitOfMeasurement);
                        
						//if result is a success then load the data
						if (result.IsSuccess)
						{
							// Grid data is added only when the fetch succeeded, so a failed fetch
							// never leaves a partial table in the grid.
							result = result + grdUnitOfMeasurement.AddData(dtUnitOfMeasurement);
						}
						else
						{
							// The failed Result from the service is already in result; this adds
							// FAILEDLoad on top of it.
							result = result + new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                                                    "Unable to load UnitOfMeasurement records in InitialLoad()");
						}   
                    } 
                    else 
                    {
                        // Raised when FindControl returns null or the control found is not a Grid.
                        result = result + new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                                                "Unable to find Grid control gdUOM in InitialLoad()");
                    }

                }
                else
                {
                    result = result + new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "Null Component objLineItemSetupServiceDefinitions in Complist in InitialLoad()");
                }
            }

            return result;
        }

        /// <summary>
        /// Event handler for picking a unit. With no selected row it returns Success and leaves the
        /// modal view open.
        /// </summary>
        public Result OnSelectUOM() 
        {
            Result result = Result.Success;

            GridState grdState = this.GetControlValueContaining(m_UNITOFMEASUREGrid) as GridState;

            if (grdState != null) 
            {
                if (grdState.SelectedRows.Count > 0)
                {
                    // Only the first selected row is used, read from its "id" cell and converted
                    // to a string.
                    string strSelected = Converter.CastToString(grdState.SelectedRows[0].Cells["id"].Value);

                    // Closing the modal view with the id is how the selection reaches the caller
                    // of the modal window.
                    result = result + this.CloseModalView(strSelected);
                }
            }
            else 
            {
                result = result + new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                                "Unable to find Grid control gdUOM in InitialLoad()");
            }
                
            return result;
        }
    
        #endregion
    }
}
