/*
 * Handles the services tab, approval levels and type switching of a line-item setup editor, all
 * working on the setup held in CompList under m_LINEITEMSETUP. The service definitions shown in
 * the grid live in a DataTable kept in applet state under "LineItemSetupServiceDefinitions".
 * FillServicesTab binds that table and reloads it from the database through LoadServices when it
 * is empty, ValidateServicesGridData checks it, and DeleteLineItemSetupServiceDefinitions empties
 * it after deleting the stored rows. Approval levels are built into paired edit boxes and
 * checkboxes, with any loaded approval links gathered in the shared m_APPROVALLINKS collection.
 * Results are combined with +=, and most later steps run only while IsSuccess still holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Billing;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Reporting;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Utility;

namespace Welririx.Billing
{
	/// <summary>
	/// Manage LineItemSetup record.
	/// </summary>
	public partial class ManageLineItemApplet : Welririx.UI.Web.ChildVisualApplet
	{
		/// <summary>
		/// Builds a table with the schema from CreateServicesDataTable, then adds one row for each
		/// stored service definition of the current setup. The out table is always assigned before
		/// anything else runs, so on failure callers get an empty table rather than null.
		/// </summary>
		private Result LoadServices(out DataTable p_dtServices)
		{
			Result objResult = Result.Success;
			p_dtServices = new System.Data.DataTable();
			objResult += CreateServicesDataTable(ref p_dtServices);
			if (objResult.IsSuccess)
			{
				// The collection is created fresh from its moniker rather than taken from
				// CompList, so every call queries the stored definitions again.
				ILineItemSetupServiceDefinitionsCollection objLineItemSetupSrvDefns =
				this.NewComponent(m_LINEITEMSETUPSERVICEDEFINITIONSSMoniker, this.CurrentUser) as ILineItemSetupServiceDefinitionsCollection;

				if (objLineItemSetupSrvDefns != null)
				{
					ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
					if (objLineItemSetup != null)
					{
						// Definitions are selected by the key of the setup held in CompList, so
						// that setup must be loaded before this method is called.
						objResult += objLineItemSetupSrvDefns.GetAllLineItemSetupServiceDefinitions(objLineItemSetup.LineItemSetupKey);
						if (objResult.IsSuccess)
						{
							foreach (Welririx.Billing.ILineItemSetupServiceDefinitions objLineItemSetupSrvDefn in objLineItemSetupSrvDefns)
							{
								// The values are positional: their order must match the columns
								// that CreateServicesDataTable defines. Changing one side without
								// the other puts values under the wrong columns.
								p_dtServices.Rows.Add
								(
									objLineItemSetupSrvDefn.LineItemSetupServiceDefiniKey,
									objLineItemSetupSrvDefn.ServiceDefinition.Service,
									objLineItemSetupSrvDefn.IsPrimary,
									objLineItemSetupSrvDefn.ValueFormula.HandlerKey, 
									objLineItemSetupSrvDefn.ValueFormula.HandlerDisplayName,
									objLineItemSetupSrvDefn.UnitOfMeasure,
									objLineItemSetupSrvDefn.ServiceDefinition.ServiceDefinitionKey
								);
							}
							// AcceptChanges marks the loaded rows as Unchanged, so later row-state
							// checks see only edits made after loading.
							p_dtServices.AcceptChanges();
						}
						else
						{
							objResult += new Result(this,
								ResultCodesApplet.FAILEDLoad,
								ResultSeverity.Severe,
								"Unable to load LineItemSetupServiceDefinitionsCollection in LoadServices().");
						}
					}
					else
					{
						objResult += new Result(this,
							ResultCodesApplet.NULLComponent,
							ResultSeverity.Severe,
							"Null object LineItemSetup in CompList in LoadServices().");
					}
				}
				else
				{
					objResult += new Result(this,
						ResultCodesApplet.NULLComponent,
						ResultSeverity.Severe,
						"Null object LineItemSetupServiceDefinitionsCollection in CompList in LoadServices().");
				}
			}
			return objResult;
		}


		/// <summary>
		/// Show/Hide controls on change of line item setup type.
		/// </summary>
		/// <param name="p_isDepositCharge"> IsDepositCharge flag</param>
		private Result ShowHideControls(bool p_isDepositCharge)
		{
			Result objResult = Result.Success;
			// When the setup is a deposit charge, value-based becomes checked and disabled,
			// quantity-based is shown, checked and disabled, and the formula box is disabled.
			// Otherwise the reverse is queued. Each command is added only if the earlier ones
			// succeeded, so a failure stops later commands but leaves earlier ones queued.
			if (p_isDepositCharge == true)
			{
				//Select value-based checkbox and make it disabled.
				objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_VALUEBASEDCheckBox), "checked", true));
				if (objResult.IsSuccess)
					objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_VALUEBASEDCheckBox), "enabled", false));

				//Also, show quantity-based checkbox and make it checked and disabled.
				if (objResult.IsSuccess)
				{
				objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_QUANTITYBASEDCheckBox), "visible", true));
				if (objResult.IsSuccess)
				{
					objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_QUANTITYBASEDCheckBox), "checked", true));
					if (objResult.IsSuccess)
						objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_QUANTITYBASEDCheckBox), "enabled", false));
				}
				}
				//Disable ValueFormula editbox.
				if (objResult.IsSuccess)
					objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_ValueFORMULAEditBox), "enabled", false));
			}
			else	//Uncheck value-based checkbox and make it enabled;
			{		//Due to this, quantity-based checkbox becomes visible, uncheck it and hide it.
					//Also, enable Value Formula Editbox.

				objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_VALUEBASEDCheckBox), "enabled", true));
				if (objResult.IsSuccess)
				{
					objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_QUANTITYBASEDCheckBox), "enabled", true));
					if (objResult.IsSuccess)
					{	
						objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_QUANTITYBASEDCheckBox), "checked", false));
						if (objResult.IsSuccess)
							objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_QUANTITYBASEDCheckBox), "visible", false));
					}
				}
				if (objResult.IsSuccess)
					objResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_ValueFORMULAEditBox), "enabled", true));
			}
			// Runs on both branches even after a failed command, and its returned Result is not
			// merged into objResult, so errors from the tab do not reach the caller.
			FillServicesTab();
			return objResult;
		}
		/// <summary>
		/// Picks the tab page from the setup's IsInitialDepositCharge flag. Deposit setups get the
		/// services page, field defaults and a bound grid, while other setups get a blank page and
		/// an emptied state table. The state table must already exist in state; the deposit path
		/// reports a severe error when it is missing.
		/// </summary>
		private Result FillServicesTab()
		{
			Result objResult = Result.Success;
			ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
			if (objLineItemSetup != null)
			{
				if (objLineItemSetup.IsInitialDepositCharge == true)
				{
					objResult += this.FillTab("tpDeposit", "tpServices", this.PagePath + m_SERVICESTABPAGEAscx);
					if (objResult.IsSuccess)
					{
						// Fills in the default quantity only when the stored value is below 1, for
						// example 0 becomes "1"; a stored 3 is left as it is.
						if (objLineItemSetup.DefaultQuantity < 1)
							objResult += Page.AddCommand(new CmdSetControlValue(GetDecoratedName(m_QUANTITYEditBox), "1"));
						if (objResult.IsSuccess)
						{
							// A round-to of zero or less is replaced on screen with "100";
							// positive values stay untouched.
							if (objLineItemSetup.RoundTo <= 0)
								objResult += Page.AddCommand(new CmdSetControlValue(GetDecoratedName(m_ROUNDTOEditBox), "100"));

							Welririx.UI.Web.Controls.Grid objServicesGrid = this.FindControl(m_SERVICESSGrid) as Welririx.UI.Web.Controls.Grid;
							if(objServicesGrid != null)
							{
								DataTable objData = null;
								if(this.GetStateValue("LineItemSetupServiceDefinitions") != null)
								{
									objData = (System.Data.DataTable)this.GetStateValue("LineItemSetupServiceDefinitions");
									// An empty state table means nothing is cached, for example
									// after a non-deposit setup cleared it. The stored definitions
									// are then reloaded, and LoadServices replaces objData with
									// the new table.
									if(objData.Rows.Count <= 0)
									{
										objResult += LoadServices(out objData);
									}
								}
								else
								{
									objResult += new Result(this,
										ResultCodesApplet.NULLComponent,
										ResultSeverity.Severe,
										"Null DataTable LineItemSetupServiceDefinitions in FillServicesTab()");
								}
								if (objResult.IsSuccess)
								{
									objResult += objServicesGrid.AddData(objData);
									// The bound table is written back to state so that validation
									// and deletion work on the same rows the grid shows.
									this.SaveStateValue("LineItemSetupServiceDefinitions", objData);
								}
							}
							else
							{
								objResult += new Result(this,
									ResultCodesApplet.NOControlFound,
									ResultSeverity.Severe,
									"Unable to find Grid control gdServices in FillServicesTab()");

							}
						}
					}
				}
				else
				{
					objResult += this.FillTab("tpDeposit", "tpServices", this.PagePath + m_SERVICESTABBLANKPAGEAscx);
					// The direct cast needs the state value to have been stored already. Only this
					// non-deposit branch reads it without checking for null.
					DataTable objDataTable = (System.Data.DataTable)this.GetStateValue("LineItemSetupServiceDefinitions");

					// Clearing the rows keeps deposit-only services from remaining in state after
					// the setup stops being a deposit charge.
					if (objDataTable.Rows.Count > 0)
					{
						objDataTable.Rows.Clear();
						SaveStateValue("LineItemSetupServiceDefinitions", objDataTable);
					}
				}
			}
			else
			{
				objResult += new Result(this,
					ResultCodesApplet.NULLComponent,
					ResultSeverity.Severe,
					"LineItemSetup component is null in complist in FillServicesTab().");
			}
			return objResult;
		}
		/// <summary>
		/// Reports through p_bIsValidRecord whether the grid rows are acceptable. An empty table or
		/// a missing state value leaves the record valid. When there are rows, it fails if no row
		/// is primary or if service definitions repeat, and it shows the matching message.
		/// </summary>
		private Result ValidateServicesGridData(out bool p_bIsValidRecord)
		{
			Result objResult = Result.Success;
			int iPrimaryCount = NullDefault.IntDefault;
			bool bIsDistinctRecords = NullDefault.BoolDefault;

			bool bIsValid = true;

			ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
			if (objLineItemSetup != null)
			{
				if (this.GetStateValue("LineItemSetupServiceDefinitions") != null)
				{
					DataTable objData = (System.Data.DataTable)this.GetStateValue("LineItemSetupServiceDefinitions");
					if (objData != null)
					{
						if (objData.Rows.Count > 0)
						{
							objResult += CountPrimaryServiceDefinitions(objData, out iPrimaryCount);
							if (objResult.IsSuccess)
							{
								// The duplicate check below runs only when a primary row exists,
								// so the user sees one validation message at a time, with the
								// primary rule first.
								if (iPrimaryCount <= NullDefault.IntDefault)
								{
									bIsValid = false;
									objResult += DisplayMessage(m_PRIMARYSERVICEDEFINITIONMUSTEXISTS, NullDefault.StringDefault);
								}
								if (objResult.IsSuccess)
								{
									if (bIsValid)
									{
										objResult += IsUniqueServiceDefinitions(objData, out bIsDistinctRecords);
										if (objResult.IsSuccess)
										{
											if (bIsDistinctRecords == false)
											{
												bIsValid = false;
												objResult += DisplayMessage(m_SERVICEDEFINITIONSUNIQUE, NullDefault.StringDefault);
											}
										}
									}
								}
							}
						}
					}
					else//Session DataTable is null, hence, program logic is wrong.
					{
						objResult += new Result(this,
							ResultCodesApplet.NULLComponent,
							ResultSeverity.Severe,
							"DataTable LineItemSetupServiceDefinitions is null in Session in ValidateServicesGridData().");
					}
				}
			}
			else
			{
				objResult += new Result(this,
					ResultCodesApplet.NULLComponent,
					ResultSeverity.Severe,
					"NULL LineItemSetup object in the ValidateServicesGridData().");
			}
			// bIsValid is assigned on every path, including the null-setup failure, where it stays
			// true; callers should check the Result before trusting the flag.
			p_bIsValidRecord = bIsValid;
			return objResult;
		}
		/// <summary>
		/// Loads the confirmation text and window title from local strings and requires both to be
		/// non-empty. It then opens an OK/Cancel question box with
		/// OnContinueDelLineItemSetupSrvDefns registered as its event handler. Nothing is deleted
		/// here.
		/// </summary>
		private Result DisplayDeleteLineItemSetupServiceDefns()
		{
			Result objResult = Result.Success;
			string sMsg = NullDefault.StringDefault;

			objResult += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sMsg, this, m_DELETEEXISTINGSERVICEDEFINITIONRECORDS);
			if (objResult.IsSuccess)
			{
				//Check whether message retrieved from local string is correct.
				if (sMsg != null && sMsg.Length > NullDefault.IntDefault)
				{
					string sWindowTitle = NullDefault.StringDefault;
					objResult += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sWindowTitle, this, m_DELETEEXISTINGSERVICEWINDOWtitle);
					if (objResult.IsSuccess)
					{
						//Check whether title retrieved from local string is correct.
						if (sWindowTitle != null && sWindowTitle.Length > NullDefault.IntDefault)
						{
							// The empty string and the width and height constants are passed
							// positionally, and the true flag comes before the handler delegate,
							// so the argument order must match the OpenMessageBox signature.
							objResult += this.OpenMessageBox(
								sMsg,
								CmdShowMessageBox.MessageBoxType.Question,
								sWindowTitle,			//Window title
								"",
								m_DELETESERVICEWINDOWWIDTH,
								m_DELETESERVICEWINDOWHEIGHT,
								true,
								new EventDelegate(OnContinueDelLineItemSetupSrvDefns),
								CmdShowMessageBox.MessageBoxButton.OKCancel);
						}
						else//Title not retrieved correctly from local string.
						{
							objResult += new Result(this, ResultCodesApplet.FAILEDOperation,
								ResultSeverity.Severe,
								"Unable to load message title in DisplayDeleteLineItemSetupServiceDefns().");
						}
					}
				}
				else//Message not retrieved correctly from local string.
				{
					objResult += new Result(this, ResultCodesApplet.FAILEDOperation,
						ResultSeverity.Severe,
						"Unable to load message string in DisplayDeleteLineItemSetupServiceDefns().");
				}
			}
			return objResult;
		}

		
		/// <summary>
		/// Loads every stored service definition for the current setup and deletes them in one
		/// Delete call. A setup with no stored definitions counts as success and deletes nothing.
		/// </summary>
		private Result DeleteLineItemSetupServiceDefinitions()
		{
			Result objResult = Result.Success;
			ILineItemSetupServiceDefinitionsCollection objLineItemSetupServiceDefinitions =
			this.NewComponent(m_LINEITEMSETUPSERVICEDEFINITIONSSMoniker, this.CurrentUser)
				as ILineItemSetupServiceDefinitionsCollection;

			if (objLineItemSetupServiceDefinitions != null)
			{
				ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
				if (objLineItemSetup != null)
				{
					objResult += objLineItemSetupServiceDefinitions.GetAllLineItemSetupServiceDefinitions(objLineItemSetup.LineItemSetupKey);
					if (objResult.IsSuccess)
					{
						if (objLineItemSetupServiceDefinitions.Count > 0)
						{
							objResult += objLineItemSetupServiceDefinitions.Delete();
							if (!objResult.IsSuccess)
							{
								objResult += new Result(this,
									ResultCodesApplet.FAILEDOperation,
									ResultSeverity.Severe,
									"Unable to delete LineItemSetupServiceDefinitionss records in DeleteLineItemSetupServiceDefinitions().");
							}
						}
					}
					else
					{
						objResult += new Result(this,
							ResultCodesApplet.FAILEDLoad,
							ResultSeverity.Severe,
							"Unable to load LineItemSetupServiceDefinitionsCollection in DeleteLineItemSetupServiceDefinitions().");
					}
				}
				else
				{
					objResult += new Result(this,
						ResultCodesApplet.NULLComponent,
						ResultSeverity.Severe,
						"Null object LineItemSetup in CompList in DeleteLineItemSetupServiceDefinitions().");
				}
			}
			else
			{
				objResult += new Result(this,
					ResultCodesApplet.NULLComponent,
					ResultSeverity.Severe,
					"Null object LineItemSetupServiceDefinitionsCollection in DeleteLineItemSetupServiceDefinitions().");
			}
			// The cached rows are cleared only after every earlier step succeeded, so a failed
			// delete leaves the grid data as it was. Like FillServicesTab's blank branch, this
			// reads the state table without a null check.
			if (objResult.IsSuccess)
			{
				DataTable objDataTable = (System.Data.DataTable)this.GetStateValue("LineItemSetupServiceDefinitions");
				if (objDataTable.Rows.Count > 0)
				{
					objDataTable.Rows.Clear();
					SaveStateValue("LineItemSetupServiceDefinitions", objDataTable);
				}
			}
			return objResult;
		}


		/// <summary>
		/// Loads the approval link identified by the pair of approval level key and setup key, both
		/// set on the link's sub-objects before LoadByKey. When no data is found, the outputs keep
		/// their NullDefault values and the result stays successful. When a link is found, its
		/// amount and co-sign flag are returned and the link is also added to the shared
		/// m_APPROVALLINKS collection.
		/// </summary>
		private Result GetApprovalLinkDataForLineItemSetup(
			int p_ApprovalLevelSetupKey,
			int p_LineItemSetupKey,
			out decimal p_Amount,
			out bool p_CoSign)
		{
			Result objResult = Result.Success;
			decimal dAmount = NullDefault.DecimalDefault;
			bool bCoSign = NullDefault.BoolDefault;

			IApprovalLink objApprovalLink = this.NewComponent(m_APPROVALLINKMoniker, this.CurrentUser) as IApprovalLink;
			if (objApprovalLink != null)
			{
				objApprovalLink.ApprovalLevel.ApprovalLevelSetupKey = p_ApprovalLevelSetupKey;
				objApprovalLink.LineItemSetup.LineItemSetupKey = p_LineItemSetupKey;

				objResult += objApprovalLink.LoadByKey();
				if (objResult.IsSuccess)
				{
					if (!(objResult.IsNoDataFound))
					{
						dAmount = objApprovalLink.Amount;
						bCoSign = objApprovalLink.CoSign;

						IApprovalLinkCollection objExistLinks = this.CompList.GetByID(m_APPROVALLINKS) as IApprovalLinkCollection;
						if (objExistLinks != null)
						{
							// The add is skipped without error when the collection is not in
							// CompList.
							objResult += objExistLinks.Add(objApprovalLink as IComponent);
						}
					}
				}
				else
				{
					objResult += new Result(this,
						ResultCodesApplet.FAILEDLoad,
						ResultSeverity.Severe,
						base.LoadLocalString("GetApprovalLinkDataFailLoadOperation"));
				}
			}
			else
			{
				objResult += new Result(this,
					ResultCodesApplet.NULLComponent,
					ResultSeverity.Severe,
					base.LoadLocalString("GetApprovalLinkDataNullComponent"));
			}

			p_Amount = dAmount;
			p_CoSign = bCoSign;
			return objResult;
		}

		
		/// <summary>
		/// To load Multiple Approval Levels Controls dynamically.
		/// </summary>
		private Result LoadApprovalLevelsControls()
		{
			Result objResult = Result.Success;

			// Advanced approval setups get no per-level controls; the method then returns success
			// without doing anything.
			if (!IsAdvancedApproval())
			{
				IApprovalLevelSetupCollection objApprovalLevelSetupCollection = this.CompList.GetByID(m_APPROVALLEVELS) as IApprovalLevelSetupCollection;
				ILineItemSetup objLineItemSetup = this.CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;

				if (objApprovalLevelSetupCollection != null)
				{
					// Sorting by Order before Load makes the rows, and so the controls' vertical
					// positions, follow the configured level order.
					objResult += objApprovalLevelSetupCollection.SetOrderBy(new object[] { "Order", OrderByDirection.Ascending });

					if (objResult.IsSuccess)
						objResult += objApprovalLevelSetupCollection.Load();


					if (objResult.IsSuccess)
					{
						GroupArea objApprovalLevelArea = this.FindControl("gaApprovalLevel") as Welririx.UI.Web.Controls.GroupArea;

						IApprovalLinkCollection objExistLinks = this.CompList.GetByID(m_APPROVALLINKS) as IApprovalLinkCollection;
						if (objExistLinks != null)
						{
							// The shared link collection is emptied first, so that the
							// GetApprovalLinkDataForLineItemSetup calls below refill it with only
							// the links for this setup.
							objResult += objExistLinks.Clear();
						}

						int iCount = 1;		//To set the vertical position of edit box and checkbox.

						string strMessage = NullDefault.StringDefault;
						Welririx.Core.ServerApplication.Strings.LoadLocalString(ref strMessage, this, "IndicateApproval");
						// The localized text gets the setup's type indicator text lowercased with
						// "s" appended. For example, an indicator whose text is Fee becomes
						// "fees". objLineItemSetup is dereferenced here before the null check
						// inside the loop.
						strMessage = string.Format(strMessage, objLineItemSetup.TypeIndicator.ToString().ToLower() + "s");

						if(objApprovalLevelSetupCollection.Count > 0)
						{
							foreach (IApprovalLevelSetup objApprovalLevelSetup in objApprovalLevelSetupCollection)
							{
								int iApprovalLevelSetupKey =
									objApprovalLevelSetup.ApprovalLevelSetupKey;

								decimal dAmount = NullDefault.DecimalDefault;
								bool bCoSign = false;

								object objAction = null;
								// The action is read from session on each pass. Only the modify
								// action loads existing link values; any other action leaves the
								// defaults.
								GetSessionStateValue(m_ACTION, "str", out objAction);
								string strAction = Converter.CastToString(objAction);
								//If Modify, get values, else equal to 0.0 and false initially.
								if (strAction.Equals(m_MODIFY) && objLineItemSetup != null)
								{
									objResult += GetApprovalLinkDataForLineItemSetup(
										iApprovalLevelSetupKey,
										objLineItemSetup.LineItemSetupKey,
										out dAmount,
										out bCoSign);
								}

								// Stops at the first level whose link failed to load. Controls for
								// earlier levels remain added.
								if (!(objResult.IsSuccess))
									break;


								//Format the string appropriate to the display size.
								string strApprovalLevelSetup = NullDefault.StringDefault;
								// Long names are shortened for display. For example "Regional
								// Manager Level" has 23 characters, so Remove(12, 11) leaves
								// "Regional Man" and the label becomes "Regional Man...". A name
								// of exactly 15 characters is kept whole. The full name is still
								// used in the tooltip text below.
								if (objApprovalLevelSetup.Name.Length > 15)
								{
									strApprovalLevelSetup = objApprovalLevelSetup.Name.Remove(12, objApprovalLevelSetup.Name.Length - 12);
									strApprovalLevelSetup = strApprovalLevelSetup + "...";
								}
								else
								{
									strApprovalLevelSetup = objApprovalLevelSetup.Name;
								}
								string strUpto = Welririx.Core.ServerApplication.Strings.LoadLocalString("Upto", this);
								strApprovalLevelSetup = strApprovalLevelSetup + " " + strUpto;

								// Control IDs embed the level key, for example key 7 gives
								// "ebID_7" and "cbID_7", so code that reads the values back can
								// map each control to its level.
								Welririx.UI.Web.Controls.EditBox objEditBox = CreateEditBox("ebID_" + iApprovalLevelSetupKey, strApprovalLevelSetup,
									Converter.CastToString(dAmount), objApprovalLevelSetup.Name + strMessage);

								Welririx.UI.Web.Controls.CheckBox objCheckBox = CreateCheckBox("cbID_" + iApprovalLevelSetupKey, bCoSign, objLineItemSetup);

								if (objApprovalLevelArea != null)
								{
									// Edit boxes go in column 0 and checkboxes in column 2 of row
									// iCount. With two levels, rows 1 and 2 are used.
									objApprovalLevelArea.PositionedControls.AddAtPosition(objEditBox, 0, iCount);
									objApprovalLevelArea.PositionedControls.AddAtPosition(objCheckBox, 2, iCount);
								}

								iCount++;
							}
						}
						else
						{
							// if no approval levels are defined raise a warning and don't stop the save of the line item setup
							objResult += OpenMessageBox(
								this.LoadLocalString("LoadApprovalLevelsNoneDefined"),
								CmdShowMessageBox.MessageBoxType.Warning);
						}
					}
					else
					{
						objResult += new Result(this,
							ResultCodesApplet.FAILEDLoad,
							ResultSeverity.Severe,
							base.LoadLocalString("LoadApprovalLevelsControlsFailLoadOperation"));
					}
				}
				else
				{
					objResult += new Result(this,
						ResultCodesApplet.NULLComponent,
						ResultSeverity.Severe,
						base.LoadLocalString("LoadApprovalLevelsControlsNullComponent"));
				}
			}
			return objResult;
		}


		/// <summary>
		/// To show or hide delinquency exempt checkbox based on passed parameter.
		/// </summary>
		/// <param name="isvisible">indicates whether the checkbox is visible or not.</param>
		private Result ShowDelinquencyExemptCheckBox(bool isvisible)
		{
			Result objResult = Result.Success;
			// The direct cast requires any control found under this name to be a CheckBox; only a
			// missing control falls through to the client-side branch.
			Welririx.UI.Web.Controls.CheckBox chkDelinquencyExempt = (Welririx.UI.Web.Controls.CheckBox) this.FindControl(m_DELINQUENCYEXEMPTCheckBox);
			if (chkDelinquencyExempt != null)
			{
				chkDelinquencyExempt.IsVisible = isvisible;
				if (!isvisible)
				{//In case checkbox is no longer visible so it's not frozen
					chkDelinquencyExempt.Checked = false;
				}
			}
			else
			{//This is a little inefficient - when the control doesn't exist it needs to be built in the client side,
				//this is slow, but it only occurs in legacy customer applets.
				objResult += this.SetControlAttribute(m_DELINQUENCYEXEMPTCheckBox, "IsVisible", isvisible);
			}
			return objResult;
		}



		/// <summary>
		///		Get the Surcharge or Discount option in Edit mode.
		/// </summary>
		/// <param name="p_objLineItemSetup">Discount or Surcharge record.</param>
		/// <param name="p_sDiscountOrSurcharge">D or S: the option the setup was loaded with.</param>
		private Result OnChangeSurchargeDiscountOption(
			ILineItemSetup p_objLineItemSetup,
			string p_sDiscountOrSurcharge)
		{
			Result objResult = Result.Success;

			bool bIsTypeChangeAllowed = false;
			// The temporary component is used only to run the type-change check for an existing
			// setup; it is not saved here.
			ILineItemSetup objLineItemSetup = this.NewComponent(m_LINEITEMSETUPMoniker, this.CurrentUser) as ILineItemSetup;
			if (objLineItemSetup != null)
			{
				//if only the type is to be changed.
				if (p_objLineItemSetup.LineItemSetupKey > 1)
				{
					//Converting a surcharge to discount.
					if (p_objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Discount &&
						p_sDiscountOrSurcharge.ToUpper().Equals("S"))
					{
						// The temporary component carries only the key; the check call reports
						// through bIsTypeChangeAllowed whether the type of this setup may change.
						objLineItemSetup.LineItemSetupKey = p_objLineItemSetup.LineItemSetupKey;
						objResult += objLineItemSetup.DeleteLineItemSetupToValidateLineItemType(
							ref bIsTypeChangeAllowed);

						// When the type may not change, any failure the check returned is
						// discarded by resetting the result, the user is told the type cannot
						// change, and the indicator is forced back to Surcharge.
						if (!bIsTypeChangeAllowed)
						{
							objResult = Result.Success;
							objResult += DisplayMessage(
								"NOTAllowToChangeType",
								NullDefault.StringDefault);
							p_objLineItemSetup.OneOffTypeIndicator = LineItemSetupOneOffOption.Surcharge;
						}
					}
						//Converting a discount to surcharge.
					else if (p_objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Surcharge &&
						p_sDiscountOrSurcharge.ToUpper().Equals("D"))
					{
						objLineItemSetup.LineItemSetupKey = p_objLineItemSetup.LineItemSetupKey;
						objResult += objLineItemSetup.DeleteLineItemSetupToValidateLineItemType(
							ref bIsTypeChangeAllowed);

						// Same handling as the surcharge-to-discount branch: the result is reset,
						// the message is shown and the indicator is forced back to Discount.
						if (!bIsTypeChangeAllowed)
						{
							objResult = Result.Success;
							objResult += DisplayMessage(
								"NOTAllowToChangeType",
								NullDefault.StringDefault);
							p_objLineItemSetup.OneOffTypeIndicator = LineItemSetupOneOffOption.Discount;
						}
					}
					else
					{
						// This branch runs when the indicator still matches the loaded option, or
						// when the option is neither S nor D. Value and quantity flags are cleared
						// and both views are swapped back to their one-off pages.
						p_objLineItemSetup.IsValueBased  = false;
						p_objLineItemSetup.IsQuantityBased = false;
						objResult += this.SwapView(base.GetDecoratedName("uccOneOffType"),
							this.PagePath + m_DISCOUNTSURCHARGEBASEDONEOFFAscx);
						if (p_objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Discount)
						{
							// Discounts hide the rebate group box and blank its value, so a rebate
							// group entered earlier is not kept on a discount.
							objResult += Page.AddCommand(new CmdSetControlAttribute(
								base.GetDecoratedName(m_REBATEGROUPEditBox),"Visible",false));
							p_objLineItemSetup.RebateGroup = Welririx.Core.Business.NullDefault.StringDefault;
						}

						objResult += this.SwapView(GetDecoratedName("uccQuantityValueBased"),
							this.PagePath + "/PropertyBasedOneOff.ascx");
					}
				}
				else//Record not valid
				{
					p_objLineItemSetup.IsValueBased  = false;
					p_objLineItemSetup.IsQuantityBased = false;
					objResult += this.SwapView(base.GetDecoratedName("uccOneOffType"),
						this.PagePath + m_DISCOUNTSURCHARGEBASEDONEOFFAscx);
					if (p_objLineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Discount)
					{
						objResult += Page.AddCommand(new CmdSetControlAttribute(
							base.GetDecoratedName(m_REBATEGROUPEditBox),"Visible",false));
						p_objLineItemSetup.RebateGroup = Welririx.Core.Business.NullDefault.StringDefault;
					}

					objResult += this.SwapView(GetDecoratedName("uccQuantityValueBased"),
						this.PagePath + "/PropertyBasedOneOff.ascx");
				}
			}
			return objResult;
		}


		/// <summary>
		/// The approval group is a required field and this method validates whether A) It is null B) If a
		/// valid approval group is specified
		/// </summary>
		private Result ValidateApprovalGroup(out bool isValid)
		{
			Result objResult = Result.Success;
			const int iKeyToLoadByName = 1;

			int iApprovalGroupKey = iKeyToLoadByName;

			isValid = false;
			ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
			if (objLineItemSetup != null)
			{
				// The key is set to the constant before the lookup, and it is replaced only when
				// the lookup reports a valid group, so an invalid name leaves the key at 1.
				objLineItemSetup.ApprovalGroup.ApprovalGroupKey = iKeyToLoadByName;
				// Plain assignment replaces the result instead of combining it, which is harmless
				// here because objResult is still Success at this point.
				objResult = GetApprovalGroupByName(out iApprovalGroupKey, out isValid);
				if (objResult.IsSuccess)
				{
					if (isValid)
					{
						objLineItemSetup.ApprovalGroup.ApprovalGroupKey = iApprovalGroupKey;
					}
				}
			}
			else
			{
				objResult += new Result(this, ResultCodesApplet.NULLComponent,
					ResultSeverity.Severe, Welririx.Core.ServerApplication.Strings.LoadLocalString("ValidateApprovalGroupNullComponent"));
			}

			return objResult;
		}


		/// <summary>
		/// The Approval Scheme is a required field and this method validates whether A) It is null B) If a 
		/// valid Approval Scheme is specified 
		/// </summary>
		/// <param name="isValid"></param>
		private Result ValidateApprovalScheme(out bool isValid)
		{
			// Uses the same pattern as ValidateApprovalGroup. The scheme key is set to the
			// constant first and replaced by the looked-up key only when GetApprovalSchemeByName
			// reports the name valid; isValid stays false when the setup is missing.
			Result objResult = Result.Success;
			isValid = false;
			ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
			if (objLineItemSetup != null)
			{
				const int iKeyToLoadByName = 1;
				objLineItemSetup.ApprovalScheme.ApprovalSchemeKey = iKeyToLoadByName;
				int iApprovalSchemeKey = iKeyToLoadByName;

				objResult = GetApprovalSchemeByName(out iApprovalSchemeKey, out isValid);

				if (objResult.IsSuccess)
				{
					if (isValid)
					{
						objLineItemSetup.ApprovalScheme.ApprovalSchemeKey = iApprovalSchemeKey;
					}
				}
			}
			else
			{
				objResult += new Result(this, ResultCodesApplet.NULLComponent,
					ResultSeverity.Severe, Welririx.Core.ServerApplication.Strings.LoadLocalString("OnApprovalSchemeTextChangeNullComponent"));
			}
			return objResult;
		}

		/// <summary>
		/// Checks whether any account activity or line item refers to the current setup. Line items
		/// are checked only when no account activity was found. A match shows the shared message
		/// and appends a severe result whose code, EXISTInAccountActivity or EXISTInLineItem, tells
		/// which check found references. No references leaves the result successful.
		/// </summary>
		private Result CheckAllDependentReferencesForLineItemSetup()
		{
			Result objResult = Result.Success;
			ILineItemSetup objLineItemSetup = CompList.GetByID(m_LINEITEMSETUP) as ILineItemSetup;
			if (objLineItemSetup != null)
			{
				IAccountActivityCollection objAccountActivityCollection = ServerApplication.NewComponent<IAccountActivityCollection>();
				// The collection is filtered by the setup key assigned before Load, so Count
				// reflects only rows that refer to this setup.
				objAccountActivityCollection.LineItemSetup = objLineItemSetup.LineItemSetupKey;
				objResult += objAccountActivityCollection.Load();
				if (objResult.IsSuccess)
				{
					if (objAccountActivityCollection.Count > 0)
					{
						objResult += DisplayMessage("RECORDPresentForLineItemSetup", NullDefault.StringDefault);
						objResult += new Result(this, ResultCodesApplet.EXISTInAccountActivity,
							ResultSeverity.Severe, LoadLocalString("CheckAllDependentReferencesForLineItemSetupRecordPresentInAccountActivity"));
					}
					else
					{
						ILineItemCollection objLineItemCollection = ServerApplication.NewComponent<ILineItemCollection>();
						objLineItemCollection.LineItemSetup = objLineItemSetup.LineItemSetupKey;
						objResult += objLineItemCollection.Load();
						if (objResult.IsSuccess)
						{
							if (objLineItemCollection.Count > 0)
							{
								objResult += DisplayMessage("RECORDPresentForLineItemSetup", NullDefault.StringDefault);
								objResult += new Result(this, ResultCodesApplet.EXISTInLineItem,
									ResultSeverity.Severe, LoadLocalString("CheckAllDependentReferencesForLineItemSetupRecordPresentLineItemSetup"));
							}
						}
						else
						{
							objResult += new Result(this, ResultCodesApplet.FAILEDLoad,
								ResultSeverity.Severe, LoadLocalString("CheckAllDependentReferencesForLineItemSetupLoadOperationFail"));
						}
					}
				}
				else
				{
					objResult += new Result(this, ResultCodesApplet.FAILEDLoad,
						ResultSeverity.Severe, LoadLocalString("CheckAllDependentReferencesForLineItemSetupLoadAccActCollectionFailed"));
				}
			}
			else
			{
				objResult += new Result(this, ResultCodesApplet.NULLComponent,
					ResultSeverity.Severe, LoadLocalString("CheckAllDependentReferencesForLineItemSetupNullLineItemSetupObj"));
			}
			return objResult;
		}
	}
}
