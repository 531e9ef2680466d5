/*
 * Turns a line item setup tree selection into a modal setup dialog, and provides the helpers that
 * dialog flow uses. A selected node either clears the shared setup component for a blank CREATE
 * entry, or loads a setup by key for OPEN. Before the dialog opens, the action, the original code,
 * a discount/surcharge flag and a display mode are written to applet state, and the dialog page is
 * then chosen by the setup's type indicator. Other helpers build controls, show message boxes or
 * validation messages, read state values, fill a designation drop-down, and create, check and save
 * the service definitions table kept in state. Most failures are added to a returned Result rather
 * than thrown.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Resources;
using System.Collections;
using System.Data;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;
using Welririx.Foundation;
using Welririx.Core;
using Welririx.Core.Authorization;
using Welririx.UI.Web;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.DataHandling;
using Welririx.UI.Web.Events;
using System.Web.UI.WebControls;



namespace Welririx.Billing
{
	#region Class : ManageLineItemApplet
	public partial class ManageLineItemApplet : ChildVisualApplet
	{
		#region SetupTree Node Selection Region

		/// <summary>
		/// Reads the tree's selection state, clears the shared setup component, and then follows
		/// one of two branches. The mode string is matched case-sensitively against "CREATE" or
		/// "OPEN". Any other mode leaves the component cleared and returns only the Clear result.
		/// </summary>
		private Result LoadSelectedLineItemSetupNode(string p_ModeCreateOrOpen)
		{
			Result lrtnResult = Result.Success;
			// A null selection state means the tree control holds no TreeSelectionState value, and
			// it is reported as NOTreeState.
			TreeSelectionState objTreeSelectionState = GetControlValue(m_LINEITEMSETUPTree) as TreeSelectionState;

			if (objTreeSelectionState != null)
			{
				ILineItemSetup lo_ILineItemSetup = CompList.GetByID(m_LINEITEMSETUP)as ILineItemSetup;
				if (lo_ILineItemSetup != null)
				{
					// Clear runs before both branches so fields from an earlier selection do not
					// carry into the new record. In CREATE mode the dialog opens only if Clear
					// succeeded. In OPEN mode loading goes ahead either way.
					lrtnResult = lrtnResult + lo_ILineItemSetup.Clear();
					if (p_ModeCreateOrOpen.Equals("CREATE"))
					{
						//Set Action to Add
						SaveStateValue(m_ACTION, m_ADD);

						//Set original value to string default
						SaveStateValue(m_LINEITEMSETUPOriginalValue, NullDefault.StringDefault);
						//Load up appropriate Pages with blank records for entry
						if (lrtnResult.IsSuccess)
						{
							//Try to Cast ClickActionId to LineItemSetPkeys Struct
							// In CREATE mode the action node id is expected as two parts, billing
							// family then type indicator, split on '_'. For example
							// "Garbage_ServiceBased" gives {"Garbage", "ServiceBased"}. Any other
							// part count opens no dialog, and the result stays successful.
							string[] lKeyFields = objTreeSelectionState.ActionNodeId.Split('_');
							if (lKeyFields.Length == 2)
							{
								// Because the Action Node grid uses Ints to store the LineItemSetupkey and cannot be guranteed to
								// find the respective value in the Enum, the Enum computation is handling differently.
								lo_ILineItemSetup.BillingFamily = (BillingFamily)Enum.Parse(typeof(BillingFamily), lKeyFields[0]);
								// Enum.Parse accepts either a member name or numeric text. Text
								// that matches neither throws, and no try block here catches it.
								// The type indicator set here is the one that picks the dialog
								// page.
								lo_ILineItemSetup.TypeIndicator = (LineItemSetupTypeIndicator)Enum.Parse(typeof(LineItemSetupTypeIndicator), lKeyFields[1]);
								//Open Details Pages based on Indicator
								lrtnResult = lrtnResult + OpenSetupTypePages(lo_ILineItemSetup.TypeIndicator, "Create");
							}
						}

					}
					else if (p_ModeCreateOrOpen.Equals("OPEN"))
					{
						//Set Action to Modify
						SaveStateValue(m_ACTION, m_MODIFY);

						//Load up appropriate Type Indicator Pages with selected record
						//Try to Cast ClickActionId to LineItemSetPkeys Struct

						int lintLineItemSetupKey = NullDefault.IntDefault;

						// A non-empty action node id supplies the key. When the id equals
						// StringDefault, the key comes from the state value instead.
						if (objTreeSelectionState.ActionNodeId != NullDefault.StringDefault)
						{
							//Re Selecting Node in Tree from Mixed LIS Grid
							string[] lKeyFields = objTreeSelectionState.ActionNodeId.Split('_');
							// In OPEN mode the id is expected as three parts, and only the third
							// is used as the key. For example "Garbage_ServiceBased_42" gives key
							// 42. Any other part count leaves the key at IntDefault, which is
							// still passed on to the load below.
							if (lKeyFields.Length == 3)
							{
								// Because the Action Node grid uses Ints to store the LineItemSetupkey and cannot be guranteed to
								// find the respective value in the Enum, the Enum computation is handling differently.

								lintLineItemSetupKey = Converter.CastToInt(lKeyFields[2]);

							}
						}
						else
						{
							////Re Selecting Node is Lis from Mixed LIS Grid that needs to default to CS Reconn for other bill currencies
							//SESSION in DefaultPostFieldWork.aspx was saved as int, therefore must be retrieved as int
							object lobjLineItemSetupKey = null;
							// When nothing is stored under this name, the "int" token makes the
							// helper return IntDefault, so the load is attempted with that key.
							GetSessionStateValue("LineItemSetUpKey", "int", out lobjLineItemSetupKey);
							lintLineItemSetupKey = Converter.CastToInt(lobjLineItemSetupKey);
						}
						// Both ways of getting the key meet here. The key is not checked before it
						// is used, so a bad key only shows up as a failed LoadByKey.
						lrtnResult = lrtnResult + LoadAndRenderSpecifiedLineItemSetupInformation(lintLineItemSetupKey);
					}

				}
				else
				{
					// The setup component was not found in CompList, so neither branch runs.
					lrtnResult = lrtnResult + new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, LoadLocalString("LoadSelectedLineItemSetupNodeNullObj"));
				}
			}
			else
			{
				lrtnResult = lrtnResult + new Result(this, ResultCodesApplet.NOTreeState, ResultSeverity.Error, LoadLocalString("LoadSelectedLineItemSetupNodeNullTreeState"));
			}

			return lrtnResult;
		}

        #region Function : LoadAndRenderSpecifiedLineItemSetupInformation
		/// <summary>
		/// Sets the key on the shared setup component, loads it, records state values, and opens
		/// the dialog for the setup's type. The display mode is worked out in this order. It is
		/// "EXPIRED" when ExpireDate is set and before today. Otherwise it is "FUTURE" when
		/// EffectiveDate is after today or unset. Anything else is "CURRENT". So a record expiring
		/// today is not expired, and a past expiry outranks a future effective date.
		/// </summary>
		private Result LoadAndRenderSpecifiedLineItemSetupInformation(int p_LineItemSetupKey)
		{
			Result lrtnResult = Result.Success;
			ILineItemSetup lo_ILineItemSetup = CompList.GetByID(m_LINEITEMSETUP)as ILineItemSetup;

			if (lo_ILineItemSetup != null)
			{
				//Set LineItemSetUpKey of component to Key of Selected Tree Node
				lo_ILineItemSetup.LineItemSetupKey = p_LineItemSetupKey;

				//Load
				lrtnResult = lrtnResult + lo_ILineItemSetup.LoadByKey();

				//Load Success
				if (lrtnResult.IsSuccess)
				{
					// The loaded Code is kept as the original value. CREATE mode stores
					// StringDefault under the same key instead.
					SaveStateValue(m_LINEITEMSETUPOriginalValue, lo_ILineItemSetup.Code);

					//Indicator of OneOffType -  used to post operation to indicate whether OneOff was Discount or Surchage
					if (lo_ILineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Surcharge)
					{
						// The flag is "S" for a surcharge, "D" for a discount, and StringDefault
						// for any other one-off option.
						SaveStateValue(m_DISCOUNTOrSurcharge, "S");
					}
					else if (lo_ILineItemSetup.OneOffTypeIndicator == LineItemSetupOneOffOption.Discount)
					{
						SaveStateValue(m_DISCOUNTOrSurcharge, "D");
					}
					else
					{
						SaveStateValue(m_DISCOUNTOrSurcharge, NullDefault.StringDefault);
					}

					//Set DisplayMode Indicator
					if ((lo_ILineItemSetup.ExpireDate < DateTime.Today) && (lo_ILineItemSetup.ExpireDate != NullDefault.DateTimeDefault))
					{
						//Record Displayed is an Expired Record
						SaveStateValue(m_DISPLAYMode, "EXPIRED");

					}
					else if ((lo_ILineItemSetup.EffectiveDate > DateTime.Today) || (lo_ILineItemSetup.EffectiveDate == NullDefault.DateTimeDefault))
					{
						//Record Displayed is a Future Record
						SaveStateValue(m_DISPLAYMode, "FUTURE");
					}

					else
					{
						//Record Displayed is a Current Record
						SaveStateValue(m_DISPLAYMode, "CURRENT");
					}

					//Launch and Render Type indicator Information - Both OPEN and VIEW Modes are found in next function

				    if (CurrentUser.HasAccess((int)AppletAccess.ModifyLineItem))
				    {
				        // ModifyLineItem is checked first, so a user holding both rights gets
				        // "Update". A user with neither right gets no dialog, and the result still
				        // reports success.
				        lrtnResult = lrtnResult + OpenSetupTypePages(lo_ILineItemSetup.TypeIndicator, "Update");
				    }

                    else if (CurrentUser.HasAccess(9807))
                    {
                        // The numeric right is passed as it stands. View mode opens the same page
                        // as Update, and only the mode word in the dialog title differs.
                        lrtnResult = lrtnResult + OpenSetupTypePages(lo_ILineItemSetup.TypeIndicator, "View");
                    }

				}
				//Re Load Failed
				else
				{
					// A failed load adds FAILEDLoad on top of the LoadByKey result. No state
					// values are written and no dialog opens.
					lrtnResult = lrtnResult + new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, LoadLocalString("LoadAndRenderSpecifiedLineItemSetupInformationFailedtoLoadOperation"));
				}
			}
			else
			{
				lrtnResult = lrtnResult + new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, LoadLocalString("LoadAndRenderSpecifiedLineItemSetupInformationNullComponent"));
			}
			return lrtnResult;
		}
        #endregion

		#endregion

		#region ActionNode Image Paths
		/// <summary>
		/// Fills the given hashtable with placeholder image entries keyed by enum values. Family
		/// keys are added only when the flag is true, and type indicator keys are added on every
		/// call. Boxed enums of different types are never equal, so family and type keys can share
		/// one table. Hashtable.Add throws on a duplicate key, so calling this twice on the same
		/// table is caught and returns FAILEDOperation, keeping any entries added before the
		/// duplicate.
		/// </summary>
		private Result PopulateImagePaths(Hashtable p_LineItemSetupImages, bool p_PopulateProdcutFamilyImagesPath)
		{
			Result lrtnResult = Result.Success;
			try
			{
				//Product Place Holder Images
				if (p_PopulateProdcutFamilyImagesPath)
				{
					// The null placeholder family maps to StringDefault, while every other entry
					// maps to "none".
					p_LineItemSetupImages.Add(BillingFamily.NullPlaceHolder, NullDefault.StringDefault);
					p_LineItemSetupImages.Add(BillingFamily.Garbage, "none");
					p_LineItemSetupImages.Add(BillingFamily.ColdStorage, "none");
					p_LineItemSetupImages.Add(BillingFamily.Freight, "none");
					p_LineItemSetupImages.Add(BillingFamily.Concessions, "none");
				}
				//Type Place Holder Images

				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.Adjustment, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.ATCostFee, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.Deposit, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.DepositAdjustment, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.InitialDeposit, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.OneOffCharge, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.NSF, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.StandardFee, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.Payment, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.PaymentReversal, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.Penalty, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.Refund, "none");
				p_LineItemSetupImages.Add(LineItemSetupTypeIndicator.ServiceBased, "none");
			}
			//Catch
			catch (Exception loException)
			{
				// The caught exception is attached to the result, and entries added before it stay
				// in the table.
				lrtnResult = lrtnResult + new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, LoadLocalString("PopulateImagePathsFaillPopulate"), loException);
			}
			return lrtnResult;
		}
		#endregion

		#region OpenSetupTypePages Region

		//Function to Launch Dialog Windows for New Type of Setup from Away Team Directory
		private Result OpenSetupTypePages(LineItemSetupTypeIndicator p_SetUpTypeIndicator, string p_Mode)
		{
			// Picks the page path and height by type indicator, and every case uses m_WIDTH. The
			// title is a space, then the mode word, then a localized suffix; for example mode
			// "Update" on a ServiceBased setup gives " Update" followed by the ServiceBasedSetup
			// text. An indicator with no case opens nothing and returns Success.
			Result lrslt = Result.Success;

			switch (p_SetUpTypeIndicator)
			{
				//Open correct page based on selected radio button

				//ServiceBillable
				case LineItemSetupTypeIndicator.ServiceBased:
					// Page paths are relative to base.PagePath, so each page constant holds only
					// the page name part.
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_LINEITEMSETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTLineItemAdd, " " + p_Mode + Strings.LoadLocalString("ServiceBasedSetup", this));
					break;

				//NSFFee
				case LineItemSetupTypeIndicator.NSF:
					// NSF reuses the one-off charge height rather than having its own.
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_NSFINFORMATIONLineItemAspx, m_WIDTH, m_HEIGHTOneoffCharge, " " + p_Mode + Strings.LoadLocalString("NSFSetup", this));
					break;

				//OneOffCharge
				case LineItemSetupTypeIndicator.OneOffCharge:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_OneoffChargeINFORMATIONLineItemAspx, m_WIDTH, m_HEIGHTOneoffCharge, " " + p_Mode + Strings.LoadLocalString("OnOffSetup", this));
					break;

				//Adjustment
				case LineItemSetupTypeIndicator.Adjustment:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_LINEITEMADJUSTMENTSETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTAdjustment, " " + p_Mode + Strings.LoadLocalString("AdjustmentSetup", this));
					break;

				//Deposit
				case LineItemSetupTypeIndicator.Deposit:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_DEPOSITINFORMATIONLineItemAspx, m_WIDTH, m_HEIGHTDeposit, " " + p_Mode + Strings.LoadLocalString("DespositSetup", this));
					break;

				//DepositAdjustment
				case LineItemSetupTypeIndicator.DepositAdjustment:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_LINEITEMDEPOSITADJUSTMENTINFORMATIONAspx, m_WIDTH, m_HEIGHTDepositAdjustment, " " + p_Mode + Strings.LoadLocalString("DespositAdjustmentSetup", this));
					break;

				//AtCostFee
				case LineItemSetupTypeIndicator.ATCostFee:
					// ATCostFee and the remaining cases through Refund all share the
					// m_HEIGHTCDRFee height.
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_ATCOSTFEESETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTCDRFee, " " + p_Mode + Strings.LoadLocalString("AtCostFeeSetup", this));
					break;

				//IDPF
				case LineItemSetupTypeIndicator.InitialDeposit:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_CDRDEPOSITSETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTCDRFee, " " + p_Mode + Strings.LoadLocalString("InitialDespositSetup", this));
					break;

				//Standard Fee
				case LineItemSetupTypeIndicator.StandardFee:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_CDRSTANDARDFEESETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTCDRFee, " " + p_Mode + Strings.LoadLocalString("StandardFeeSetup", this));
					break;


				//CDRPayment
				case LineItemSetupTypeIndicator.Payment:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_PAYMENTSETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTCDRFee, " " + p_Mode + Strings.LoadLocalString("paymentSetup", this));
					break;

				//CDRReversal
				case LineItemSetupTypeIndicator.PaymentReversal:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_PAYMENTREVERSALSETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTCDRFee, " " + p_Mode + Strings.LoadLocalString("PaymentReversalSetup", this));
					break;

				//Penalty
				case LineItemSetupTypeIndicator.Penalty:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_PENALTYSETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTCDRFee, " " + p_Mode + Strings.LoadLocalString("PenaltySetup", this));
					break;

				//Refund
				case LineItemSetupTypeIndicator.Refund:
					lrslt = lrslt + base.OpenModalWindow(base.PagePath + m_REFUNDSETUPINFORMATIONAspx, m_WIDTH, m_HEIGHTCDRFee, " " + p_Mode + Strings.LoadLocalString("RefundSetup", this));
					break;
			}

			return lrslt;
		}
		#endregion

		#region Populate Dynamic Page Layout Controls Region
		//EditBoks & CheckBoks Object Creation
		private Welririx.UI.Web.Controls.CheckBox CreateCheckBox(string p_ID, bool p_IsChecked, ILineItemSetup objLineItemSetup)
		{
			// The localized IndicateCoSign text is a format string, and its {0} gets the
			// lower-cased type name plus "s". For example OneOffCharge gives "oneoffcharges". The
			// checkbox caption is fixed at "Co-Sign" and is not localized.
			string lstrTooltip = NullDefault.StringDefault;
			Strings.LoadLocalString(ref lstrTooltip,this, "IndicateCoSign");
			lstrTooltip = string.Format(lstrTooltip, objLineItemSetup.TypeIndicator.ToString().ToLower() + "s");
			Welririx.UI.Web.Controls.CheckBox lobjCheck = new Welririx.UI.Web.Controls.CheckBox();
			lobjCheck.ID = p_ID;
			lobjCheck.Text = "Co-Sign";
			lobjCheck.Checked = p_IsChecked;
			lobjCheck.ToolTip = lstrTooltip;
			return lobjCheck;
		}


		/// <summary>
		/// Builds a numeric edit box with 2 decimals, at most 12 characters, a minimum of 0, a
		/// popup button and a label offset of 122 pixels. Unit.Parse("211") has no suffix, so the
		/// width is 211 pixels.
		/// </summary>
		private EditBox CreateEditBox(string p_ID, string p_LabelText, string p_Text, string p_LabelTip)
		{
			EditBox lobjEditBox = new EditBox();
			lobjEditBox.ID = p_ID;
			lobjEditBox.FormatType = EditBox.TextFormats.Numeric;
			lobjEditBox.DecimalPlaces = 2;
			lobjEditBox.MaxLength = 12;
			lobjEditBox.HasPopupButton = true;
			lobjEditBox.LabelOffset = Unit.Pixel(122);
			lobjEditBox.LabelText = p_LabelText;
			lobjEditBox.Width = Unit.Parse("211");
			lobjEditBox.Text = p_Text;
            // The left position is set both as a style entry and through the Left property.
            lobjEditBox.Style.Add("LEFT", "0");
			lobjEditBox.RangeMinValid = "0";
			lobjEditBox.LabelTip = p_LabelTip;
			lobjEditBox.Left = "0";
			return lobjEditBox;
		}
		#endregion

		#region MesgBox and SetValidationMessages of controls

		//Displays common Messages
		private Result DisplayMessage(string p_sMsgID, string p_sControlID)
		{
			// Loads the localized message for the id, then shows it in one of two ways. With an
			// empty control id it opens a message box. The delete and duplicate ids get Yes/No
			// boxes that default to No and carry their own callbacks, and every other id gets a
			// plain billing setup box. With a control id, the message is attached to that control
			// as a validation message instead.
			Result rslt = Result.Success;
			string lsMessage = NullDefault.StringDefault;

			rslt = rslt + Strings.LoadLocalString(ref lsMessage, this, p_sMsgID);

			if (rslt.IsSuccess)
			{
				if (p_sControlID.Equals(NullDefault.StringDefault))
				{
					//Delete dialog
					if (p_sMsgID.Equals("DELETELineItemSetup"))
					{
						rslt = rslt + OpenMessageBox(lsMessage, CmdShowMessageBox.MessageBoxType.YesNo, OnConfirmDeleteLineItem,
							CmdShowMessageBox.MessageBoxButton.No);
					}
					//Duplicate dialog
					else if (p_sMsgID.Equals("DUPLICATESingleRecordInFuture") ||
						p_sMsgID.Equals("DUPLICATEInCurrentRecordInAddMode"))
					{
						// Duplicate-in-future and duplicate-in-current-while-adding share one
						// callback. The next branch pairs the other two duplicate ids with a
						// second callback.
						rslt = rslt + OpenMessageBox(lsMessage, CmdShowMessageBox.MessageBoxType.YesNo, OnClosedCheckDuplicateRecordInFuture,
							CmdShowMessageBox.MessageBoxButton.No);
					}
					else if (p_sMsgID.Equals("DUPLICATESingleRecordInCurrent") ||
						p_sMsgID.Equals("DUPLICATEInFutureRecordInAddMode"))
					{
						rslt = rslt + OpenMessageBox(lsMessage, CmdShowMessageBox.MessageBoxType.YesNo, OnClosedCheckDuplicateRecordIncurrent,
							CmdShowMessageBox.MessageBoxButton.No);
					}
					else
					{
						rslt = rslt + OpenMessageBox(MSGBOX_BILLINGSETUP, lsMessage, Page);
					}
				}
				else
				{
					// Returns at once, so a failed validation command is not wrapped with the
					// DisplayMessageFailed result below.
					return rslt + Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_sControlID), lsMessage));
				}
				//If Open or SetValidation Commands failed
				if (!rslt.IsSuccess)
				{
					// This wrap applies only to the message box branches.
					rslt = rslt + new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, LoadLocalString("DisplayMessageFailed"));
				}
			}
			else
			{
				// The message text could not be read, so nothing is shown.
				rslt = rslt + new Result(this, ResultCodesApplet.UNABLEToReadResource, ResultSeverity.Error, LoadLocalString("DisplayMessageUnabletoReadFile"));
			}
			return rslt;
		}
		#endregion

		#region Common Sub
		//Function to Extract Control Values
		private Result GetFormControlValue(string p_strControlName, ref bool p_bControlValue)
		{
			// Writes the ref flag only when the control value is non-empty. An empty string leaves
			// the caller's value unchanged. A missing control value gives InvalidArgument and also
			// leaves the flag unchanged.
			Result lrslt = Result.Success;
			object lobjControlValue = GetControlValue(GetDecoratedName(p_strControlName));

			if (lobjControlValue != null)
			{
				if (Converter.CastToString(lobjControlValue).Length > 0)
				{
					p_bControlValue = Converter.StringToBoolean(Converter.CastToString(lobjControlValue));
				}
			}
			else
			{
				lrslt = lrslt + new Result(this, ResultCodesApplet.InvalidArgument, ResultSeverity.Error, LoadLocalString("GetFormControlValueUnabletoGetControlName", p_strControlName));
			}
			return lrslt;
		}

		//Function to Retrieve Variable from Session State
		private void GetSessionStateValue(string p_SessionVarName, string p_DataType, out object p_objValue)
		{
			// The type token picks a default: "dt" gives DateTimeDefault, "str" gives
			// StringDefault and "int" gives IntDefault. Any other token leaves the default null.
			object lobjValue = null;
			//default to null
			//Valid Types
			switch (p_DataType)
			{
				case "dt":
					lobjValue = NullDefault.DateTimeDefault;
					break;
				case "str":
					lobjValue = NullDefault.StringDefault;

					break;
				case "int":
					lobjValue = NullDefault.IntDefault;
					break;
			}

			// A stored value replaces the default as it stands, without conversion, so its type
			// can differ from the token given.
			object lobjRetrievedStateValue = GetStateValue(p_SessionVarName);

			if (lobjRetrievedStateValue != null)
			{
				lobjValue = lobjRetrievedStateValue;
			}
			p_objValue = lobjValue;
		}
		#endregion

		#region  Subroutines ManageLineItemApplet Designation

		//Function to Populate Designation DropDownBox
		private Result PopulateDesignations(string p_sDesignation)
		{
			// Fills the designation drop-down from the collection's designation list, using the
			// "id" and "value" columns. It looks for the designation combo first and falls back to
			// the refund designator combo. Items are appended without clearing first. The three
			// known failure codes are turned into a shown message, and any other failure is
			// returned unchanged.
			Result rslt = Result.Success;

			DropDownBox lobjDropDownBox = (FindControl(m_DESIGNATIONComboBox) ?? FindControl(m_REFUNDDESIGNATORComboBox))as DropDownBox;

			if (lobjDropDownBox != null)
			{
				//Cast to New Object
				ILineItemSetupCollection lobjNewLineItemSetupCollection = NewComponent(m_LINEITEMSETUPSMoniker, CurrentUser)as ILineItemSetupCollection;

				if (lobjNewLineItemSetupCollection != null)
				{
					//Instantiate DataTable to Hold List of Designations
					DataTable ldtNodeDesignationCodes = new DataTable();
					rslt = rslt + lobjNewLineItemSetupCollection.GetDesignationList(ref ldtNodeDesignationCodes);

					if (rslt.IsSuccess)
					{
						for (int i = 0; i < ldtNodeDesignationCodes.Rows.Count; i++)
						{
							lobjDropDownBox.Items.Add(new Welririx.UI.Web.Controls.DropDownItem(Converter.CastToString(ldtNodeDesignationCodes.Rows[i]["id"]), Converter.CastToString(ldtNodeDesignationCodes.Rows[i]["value"]), string.Empty));
							if (Converter.CastToString(ldtNodeDesignationCodes.Rows[i]["value"]) == p_sDesignation)
							{
								// There is no break, so when several rows match, the last matching
								// row's index is the one selected.
								lobjDropDownBox.SelectedIndex = i;
							}
						}
					}
					//GetDesignationList Failed no files found
					else if (rslt.Code == (long) ResultCodesCommon.APP_NOT_FOUND)
					{
						// Resetting to Success drops the list failure, so the caller sees only the
						// result of showing the message.
						rslt = Result.Success;
						rslt = rslt + DisplayMessage("NOTFOUNDFile", NullDefault.StringDefault);
					}
					//GetDesignationList Failed invalid List
					else if (rslt.Code == (long) ResultCodesCommon.INVALID_ARGUMENT)
					{
						rslt = Result.Success;
						rslt = rslt + DisplayMessage("INVALIDNodeDesignationTypes", NullDefault.StringDefault);
					}
					//GetDesignationList Data Extrraction Failed
					else if (rslt.Code == (long) ResultCodesFoundation.MESSAGE_EXTRACT_FAILED)
					{
						rslt = Result.Success;
						rslt = rslt + DisplayMessage("INVALIDNodeDesignationTypes", NullDefault.StringDefault);
					}

				}
				else
				{
					rslt = rslt + new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, LoadLocalString("PopulateDesignationDropDownBoxNullCollection"));
				}
			}
			else
			{
				rslt = rslt + new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, LoadLocalString("PopulateDesignationDropDownBoxDropDownBoxNotFound"));
			}
			return rslt;
		}
		#endregion

		#region Applet Subroutines For LineItemSetup
		//Set the DelinquencyExempt and LineItemSetUpCode Controls
		private Result SetDelinquencyAndLineItemCodeValue()
		{
			Result lrslt = Result.Success;
			if (lrslt.IsSuccess)
			{
				// Only the delinquency exempt checkbox is set from the component. A missing
				// component gives NULLComponent.
				ILineItemSetup lo_LineItemSetup = CompList.GetByID(m_LINEITEMSETUP)as ILineItemSetup;

				if (lo_LineItemSetup != null)
				{
					//For Delinquency Exempt
					// The checkbox copies the flag from the loaded setup, so it must be called
					// after the setup component is filled.
					lrslt = lrslt + SetControlValue(m_DELINQUENCYEXEMPTCheckBox, lo_LineItemSetup.IsDelinquencyExempt);
				}
				else
				{
					lrslt = lrslt + new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, LoadLocalString("SetDelinquencyAndLineItemCodeValueNullObj"));
				}
			}
			return lrslt;
		}
		#endregion

		#region Service Definitions
		/// <summary>Method saves the data to LineItemSetupServiceDefinitions collection.</summary>
		/// <remarks></remarks>
		/// <param name = "p_dtLineItemSetupServiceDefinitions">Datatable containing the LineItemSetupServiceDefinitions.</param>
		/// <param name = "p_objLineItemSetup">Line Item object.</param>
		/// <returns></returns>
		private Result SaveServiceDefinitions(DataTable p_dtLineItemSetupServiceDefinitions, ILineItemSetup p_objLineItemSetup)
		{
			// Builds a new component for each row. Added rows are inserted through Add. Modified
			// rows are loaded by their key, overwritten with the grid values and then updated.
			// Rows in any other state are skipped. Afterwards the table is emptied and saved back
			// to state whatever the per-row results were, so rows that failed are not kept for
			// another try.
			Result lrslt = Result.Success;
			ILineItemSetupServiceDefinitions lobjLineItemSetupServiceDefini;

			foreach (DataRow ldr_LoadData in p_dtLineItemSetupServiceDefinitions.Rows)
			{
				lobjLineItemSetupServiceDefini = NewComponent(
					m_LINEITEMSETUPSERVICEDEFINITIONSMoniker, CurrentUser) as ILineItemSetupServiceDefinitions;

				if (lobjLineItemSetupServiceDefini != null)
				{
					if (ldr_LoadData.RowState == DataRowState.Added)
					{
						// The parent key is copied from the given setup, so the setup must already
						// carry its key when this is called.
						lobjLineItemSetupServiceDefini.LineItemSetup.LineItemSetupKey = p_objLineItemSetup.LineItemSetupKey;
						lobjLineItemSetupServiceDefini.ServiceDefinition.ServiceDefinitionKey = Converter.CastToInt(ldr_LoadData["gcServiceDefinitionCode"]);
						lobjLineItemSetupServiceDefini.IsPrimary = Converter.StringToBoolean(Converter.CastToString(ldr_LoadData["gcIsPrimary"]));
						lobjLineItemSetupServiceDefini.ValueFormula.HandlerKey = Converter.CastToInt(ldr_LoadData["gcValueFormulaKey"]);
						lobjLineItemSetupServiceDefini.UnitOfMeasure = Converter.CastToString(ldr_LoadData["gcValueUOM"]);

						lrslt = lrslt + lobjLineItemSetupServiceDefini.Add();
					}
					else if (ldr_LoadData.RowState == DataRowState.Modified)
					{
						//Load data
						lobjLineItemSetupServiceDefini.LineItemSetupServiceDefiniKey = Converter.CastToInt(ldr_LoadData["gcLineItemSetupServiceDefinitionKey"]);
						// Loading first means any component fields not set from the grid keep
						// their stored values before Update runs.
						Result lrsltLoad = lobjLineItemSetupServiceDefini.LoadByKey();
						lrslt = lrslt + lrsltLoad;

						if (lrsltLoad.IsSuccess)
						{
							//Update Grid with new values
							lobjLineItemSetupServiceDefini.LineItemSetup.LineItemSetupKey = p_objLineItemSetup.LineItemSetupKey;
							lobjLineItemSetupServiceDefini.ServiceDefinition.ServiceDefinitionKey = Converter.CastToInt(ldr_LoadData["gcServiceDefinitionCode"]);
							lobjLineItemSetupServiceDefini.IsPrimary = Converter.StringToBoolean(Converter.CastToString(ldr_LoadData["gcIsPrimary"]));
							lobjLineItemSetupServiceDefini.ValueFormula.HandlerKey = Converter.CastToInt(ldr_LoadData["gcValueFormulaKey"]);
							lobjLineItemSetupServiceDefini.UnitOfMeasure = Converter.CastToString(ldr_LoadData["gcValueUOM"]);

							lrslt = lrslt + lobjLineItemSetupServiceDefini.Update();
						}
						else
						{
							// The row is skipped and the error is added to the result, while the
							// remaining rows are still processed.
							lrslt = lrslt + new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load " +
								"LineItemSetupServiceDefinitions component is null in SaveServiceDefinitions().");
						}
					}
				}
				else
				{
					lrslt = lrslt + new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "LineItemSetupServiceDefinitions" +
						" component is null in SaveServiceDefinitions().");
				}
			}

			//Clear DataTable and also the SESSTION variable LineItemSetupServiceDefinitions
			p_dtLineItemSetupServiceDefinitions.Clear();
			// Clear followed by AcceptChanges leaves an empty table with no pending changes, and
			// that empty table replaces the state entry.
			p_dtLineItemSetupServiceDefinitions.AcceptChanges();
			this.SaveStateValue("LineItemSetupServiceDefinitions", p_dtLineItemSetupServiceDefinitions);

			return lrslt;
		}

		/// <summary>Method computes the count of primary services defined in Servics grid.</summary>
		/// <remarks></remarks>
		/// <param name = "p_dtLineItemSetupServiceDefinitions">Datatable containing the service definitions.</param>
		/// <param name = "p_iCountOfPrimaryServiceDefns">Count of primary services.</param>
		/// <returns></returns>
		private Result CountPrimaryServiceDefinitions(DataTable p_dtLineItemSetupServiceDefinitions, out int p_iCountOfPrimaryServiceDefns)
		{
			// Counts the rows whose gcIsPrimary is true. For example flags true, false, true give
			// 2. A null table leaves the count at IntDefault and adds an error result.
			Result lrslt = Result.Success;
			int liCountOfPrimary = NullDefault.IntDefault;

			if (p_dtLineItemSetupServiceDefinitions != null)
			{
				liCountOfPrimary = Converter.CastToInt(p_dtLineItemSetupServiceDefinitions.Compute("count(gcIsPrimary)",
					" gcIsPrimary = true"));
			}
			else
			{
				lrslt = lrslt + new Result(this, ResultCodesApplet.NULLComponent,
					ResultSeverity.Error, "DataTable LineItemSetupServiceDefinitions is null in Session in" +
					" CountPrimaryServiceDefinitions().");
			}

			p_iCountOfPrimaryServiceDefns = liCountOfPrimary;

			return lrslt;
		}

		/// <summary>Method validates the Services data table for unique primary services.</summary>
		/// <remarks></remarks>
		/// <param name = "p_dtLineItemSetupServiceDefinitions">Datatable containing the service definitions.</param>
		/// <param name = "p_bIsUniqueServiceDefns">True - Definitions are unique, False - Definitions are duplicate.</param>
		/// <returns></returns>
		private Result IsUniqueServiceDefinitions(DataTable p_dtLineItemSetupServiceDefinitions, out bool p_bIsUniqueServiceDefns)
		{
			// Compares the number of distinct gcServiceDefinition values with the number of rows.
			// For example A, B, A gives 2 distinct against 3 rows, so the result is false. An
			// empty table gives 0 against 0, which is true. A null table gives false plus an
			// error.
			Result lrslt = Result.Success;
			bool lbIsDataTableUnique = NullDefault.BoolDefault;

			if (p_dtLineItemSetupServiceDefinitions != null)
			{
				DataTable ldtUniqueServDefns = p_dtLineItemSetupServiceDefinitions.DefaultView.ToTable(true, "gcServiceDefinition");

				if (ldtUniqueServDefns.Rows.Count == p_dtLineItemSetupServiceDefinitions.Rows.Count)
				{
					lbIsDataTableUnique = true;
				}
			}
			else
			{
				lrslt = lrslt + new Result(this, ResultCodesApplet.NULLComponent,
					ResultSeverity.Error, "DataTable LineItemSetupServiceDefinitions is null in Session in" +
					" IsUniqueServiceDefinitions().");
			}
			p_bIsUniqueServiceDefns = lbIsDataTableUnique;

			return lrslt;
		}

		/// <summary>Method sets the service definition key in ServiceGrid.</summary>
		/// <remarks></remarks>
		/// <param name = "p_iServiceDefinitionKey">Service definition key.</param>
		/// <returns></returns>
		private Result SetServiceDefinitionKey(int p_iServiceDefinitionKey)
		{
			// Scans control values for the first key that contains the services grid name and
			// holds a GridState. It then sets that grid's "_EDITOR_RECORD_" cell in the
			// gcServiceDefinitionCode column. If no such grid is found, nothing is set and Success
			// is returned.
			Result lrslt = Result.Success;
			GridState lobjGridState = null;

			try
			{
				IDictionaryEnumerator lEnumerator = VContext.ControlValues.GetEnumerator();
				while (lEnumerator.MoveNext())
				{
					if ((Converter.CastToString(lEnumerator.Key).Contains(m_SERVICESSGrid)) &&
						(lEnumerator.Value is GridState))
					{
						lobjGridState = (GridState)lEnumerator.Value;
						break;
					}
				}
			}
			catch
			{
				lrslt = lrslt + new Result(this, ResultCodesApplet.FAILEDOperation,
					ResultSeverity.Error, "Error setting the ServiceDefinition Key in SetServiceDefinitionKey().");
			}

			if (lrslt.IsSuccess && lobjGridState != null)
			{
				lrslt = lrslt + lobjGridState.SetCellValue("_EDITOR_RECORD_", lobjGridState.Columns["gcServiceDefinitionCode"], p_iServiceDefinitionKey);
			}
			return lrslt;
		}

		private Result CreateServicesDataTable(ref DataTable p_dtServices)
		{
			// Adds the service columns that the save, count and uniqueness methods read. The key
			// column is the primary key and auto-increments from 1000, so new rows get 1000, 1001
			// and so on. Adding a column name the table already has throws and is caught, and any
			// columns added before that stay.
			Result lrslt = Result.Success;

			try
			{
				DataColumn ldcKeyColumn = new DataColumn("gcLineItemSetupServiceDefinitionKey", System.Type.GetType("System.Int32"));
				ldcKeyColumn.AutoIncrement = true;
				ldcKeyColumn.AutoIncrementSeed = 1000;
				p_dtServices.Columns.Add(ldcKeyColumn);
				p_dtServices.PrimaryKey = new DataColumn[] {p_dtServices.Columns["gcLineItemSetupServiceDefinitionKey"]};
				p_dtServices.Columns.Add(new DataColumn("gcServiceDefinition", System.Type.GetType("System.String")));
				p_dtServices.Columns.Add(new DataColumn("gcIsPrimary", System.Type.GetType("System.Boolean")));
				p_dtServices.Columns.Add(new DataColumn("gcValueFormulaKey", System.Type.GetType("System.Int32")));
				p_dtServices.Columns.Add(new DataColumn("gcValueFormulaCode", System.Type.GetType("System.String")));
				p_dtServices.Columns.Add(new DataColumn("gcValueUOM", System.Type.GetType("System.String")));
				p_dtServices.Columns.Add(new DataColumn("gcServiceDefinitionCode", System.Type.GetType("System.Int32")));
			}
			catch
			{
				lrslt = lrslt +
					new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to create DataTable Sevices in OnDeleteService().");
			}

			return lrslt;
		}
		#endregion
	}
	#endregion
}
