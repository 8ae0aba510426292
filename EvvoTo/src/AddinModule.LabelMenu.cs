/*
 * Lets the user set or remove a classification label on the active Excel workbook from a ribbon
 * menu, and keeps the menu caption, its enabled state and a task pane in step with the stored
 * label. The label is kept in a custom XML part of the workbook. The click handler first pulls
 * Excel out of cell-edit mode, reads the current label with GetAttributeXmlEx, checks the
 * override, ownership and justification settings, then saves or deletes the label and calls
 * UpdateVisuals. GetAttributeXml, GetAttributeXmlEx and GetCurrentSettings share one lookup: a
 * list of known workbooks keyed by IUnknown pointer and guarded by mClassifiedDocsLock, with a
 * backward scan of the XML parts when the workbook is not in the list. Every COM wrapper they
 * obtain is released in finally blocks.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using AddinExpress.MSO;
using AddinExpress.XL;

namespace EvvoTo
{
	public partial class AddinModule : ADXAddinModule
	{
		/// <summary>
		/// Handles a click on any label button in the menu. A button whose Tag is -1 removes the
		/// label; any other button applies its own Caption as the new label value. The handler
		/// returns at once if the sender is not an ADXRibbonButton.
		/// </summary>
		private void adxRibbonMenu1Button_OnClick(object sender, IRibbonControl control, bool pressed)
		{
			WriteLog(LogLevel.DEBUG, "OnClick");

			ADXRibbonButton button = sender as ADXRibbonButton;
			if (button == null)
				return;

			// These are declared outside the try so that the finally can release every COM object
			// acquired before an exception or an early return. The finally also uses
			// lastSelectedSheetNames to restore a sheet group.
			object selection = null;
			Worksheet ws = null;
			Window window = null;
			Sheets selectedSheets = null;
			Worksheet sheet = null;
			Range rng = null;
			string[] lastSelectedSheetNames = null;

			Workbook doc = null;

			try
			{
				doc = ExcelApp.ActiveWorkbook;

				// The edit-mode handling and the ESC key run only for formats other than xlExcel8
				// and xlExcel5. For those two formats the handler goes straight to reading the
				// label.
				if (doc.FileFormat != XlFileFormat.xlExcel8 && 
					doc.FileFormat != XlFileFormat.xlExcel5)
				{
					// While a cell is being edited, the window is brought to the foreground and
					// ENTER is sent to commit the edit. The active cell saved beforehand is then
					// selected again, because ENTER moves the selection.
					if (IsEditing())
					{
						rng = ExcelApp.ActiveCell;
						AddinModule.SetForegroundWindow((int)ExcelApp.Hwnd);
						window = (Window)ExcelApp.ActiveWindow;
						window.Activate();
						System.Windows.Forms.SendKeys.Flush();
						System.Windows.Forms.SendKeys.SendWait("{ENTER}");
						rng.Select();
						Marshal.ReleaseComObject(rng);
						rng = null;

						// If Excel is still editing after ENTER and several sheets are grouped,
						// the code selects another sheet of the group to leave edit mode. It
						// records every grouped sheet name so the finally can select the group
						// again.
						if (IsEditing())
						{
							selectedSheets = (Sheets)window.SelectedSheets;

							if (selectedSheets.Count > 1)
							{
								selection = (Object)ExcelApp.Selection;
								ws = ExcelApp.ActiveSheet as Worksheet;
								string wsName = ws.Name;
								int wsIdx = 0;
								// Slot 0 holds the active sheet's name, and the loop fills the
								// remaining slots in order while skipping the active sheet.
								// Example: grouped Sheet1, Sheet2, Sheet3 with Sheet2 active gives
								// [Sheet2, Sheet1, Sheet3] and wsIdx 2.
								lastSelectedSheetNames = new string[selectedSheets.Count];
								lastSelectedSheetNames[0] = wsName;
								int lastSelectedSheetNamesIdx = 1;
								int ix;
								for (ix = 1; ix <= selectedSheets.Count; ix++)
								{
									sheet = selectedSheets[ix] as Worksheet;

									if (sheet.Name != wsName)
									{
										lastSelectedSheetNames[lastSelectedSheetNamesIdx] = sheet.Name;
										lastSelectedSheetNamesIdx++;
									}
									else
									{
										wsIdx = ix;
									}

									Marshal.ReleaseComObject(sheet);
									sheet = null;
								}

								// When wsIdx is 0 the active sheet was not found in the group, and
								// no switch is tried. Otherwise the previous sheet in the group is
								// chosen, or the second one when the active sheet is first. With
								// wsIdx 2 the code selects index 1; with wsIdx 1 it selects index
								// 2.
								if (wsIdx > 0)
								{
									if (wsIdx > 1)
									{
										wsIdx--;
									}
									else
									{
										wsIdx = 2;
									}

									bool ok = false;
									sheet = selectedSheets[wsIdx] as Worksheet;

									try
									{
										sheet.Select(global::System.Type.Missing);
										ok = true;
									}
									catch (Exception)
									{
										// Clearing the names keeps the finally from trying to
										// select the group again after the switch failed.
										lastSelectedSheetNames = null;
									}

									// If the switch failed or edit mode persists, the handler
									// beeps and stops without touching the label. The finally
									// still releases everything, and it selects the group again
									// when the names are set.
									if (!ok || IsEditing())
									{
										System.Media.SystemSounds.Beep.Play();
										return;
									}
								}
							}
						}
					}

					// Sent on every path that reaches this point inside the format branch,
					// including when no cell edit was detected.
					System.Windows.Forms.SendKeys.SendWait("{ESC}");
				}

				string labelName;
				string labelValue;
				bool setBySystem;
				string computerName;
				string userName;
				string timestamp;

				// On this path doc is not null, so the current label is read from the workbook
				// that is already held. Every output is an empty string, or false, when no label
				// part is found.
				GetAttributeXmlEx(doc, out labelName, out labelValue, out setBySystem, out computerName, out userName, out timestamp);

				// This is a NUL-separated token string passed to the blocking message box and to
				// the justification dialog. For example, name "Class" with value "Internal" gives
				// "%CLASSIFICATION_LABEL%\0Class:Internal\0".
				string file = "%CLASSIFICATION_LABEL%\0" + labelName + ":" + labelValue + "\0";

				// Remove Classification
				if ((int)button.Tag == -1)
				{
					// Removal is blocked when overrides are off, when option 1 or 2 is set, or
					// when only the owner may change the label and the caller is not the owner.
					// When none of these apply and no justification is required, control falls
					// through to the shared delete path below.
					if (mAllowOverrideClassification == false ||
						mAllowOverrideClassificationOpt == 1 ||
						mAllowOverrideClassificationOpt == 2 ||
						(mOwnerOnly && !IsOwnerOfClassification(computerName, userName)))
					{
						FileClassificationBlockedMessageBox(file);
						return;
					}
					else if (mForceUserToJustify)
					{
						// A %FILE% token with the workbook name is put in front, so the dialog can
						// show which file is affected.
						file = "%FILE%\0" + doc.Name + "\0" + file;

						string justification;
						// A true return means the user cancelled the dialog. The justification
						// text is sent with the event either way, together with the isCanceled
						// flag, so a cancelled attempt is reported too.
						bool isCanceled = (GetOverrideClassifyJustification(file, out justification) == true);

						if (isCanceled)
						{
							WriteLog(LogLevel.DEBUG, "OnClick: Declassification canceled, reason: UJ");
						}
						else
						{
							DeleteAttributeXml(doc);
							adxRibbonMenu1.Caption = mDefaultMenuCaption;

							UpdateVisuals(false);
						}

						SendUserClassificationEvent(doc, labelName, labelValue, string.Empty, string.Empty, justification, isCanceled);

						return;
					}
				}
				else
				{
					// Applying a label. With no current label (an empty labelValue) no checks run,
					// and the shared save path below is used.
					string captionToApply = button.Caption;

					if (labelValue.Length > 0)
					{
						// Choosing the label the workbook already has is checked only for
						// ownership. It then falls through and saves the same value again; no
						// event is sent, because the new value equals labelValue.
						if (captionToApply == labelValue)
						{
							if (mOwnerOnly && !IsOwnerOfClassification(computerName, userName))
							{
								FileClassificationBlockedMessageBox(file);
								return;
							}
						}
						else
						{
							// The current value is passed first and the chosen caption second.
							bool isDowngrading = IsDowngrading(labelValue, captionToApply);

							// Because && binds tighter than ||, option 1 blocks the change only
							// when it is a downgrade. The other two conditions block any change to
							// a different label.
							if (mAllowOverrideClassification == false ||
								(mOwnerOnly && !IsOwnerOfClassification(computerName, userName)) ||
								mAllowOverrideClassificationOpt == 1 && isDowngrading == true)
							{
								FileClassificationBlockedMessageBox(file);
								return;
							}
							else if (mForceUserToJustify && mForceUserToJustifyOpt != 2)
							{
								if (mForceUserToJustifyOpt != 1 || isDowngrading == true)
								{
									file = "%FILE%\0" + doc.Name + "\0" + file;

									string newLabelValue;
									// The out value is the text the user typed; it is passed as
									// the justification argument of the event in both outcomes.
									bool isCanceled = (GetOverrideClassifyJustification(file, out newLabelValue) == true);

									if (true == isCanceled)
									{
										WriteLog(LogLevel.DEBUG, "OnClick: Changing classification canceled, reason: UJ");
										SendUserClassificationEvent(doc, labelName, labelValue, string.Empty, string.Empty, newLabelValue, isCanceled);
									}
									else
									{
										SaveAttributeXml(doc, captionToApply, Originator.Adhoc);
										adxRibbonMenu1.Caption = captionToApply;
										UpdateVisuals(false);
										SendUserClassificationEvent(doc, labelName, labelValue, mSettingsRaw.customPropName, captionToApply, newLabelValue, isCanceled);
									}

									return;
								}
							}
						}
					}
				}

				// This shared path is reached by removal without a required justification, by the
				// first label on a workbook, by choosing the same label again, and by a change
				// that needs no justification.
				string userClassificationAttribute = string.Empty;
				string userClassificationValue = string.Empty;

				if ((int)button.Tag == -1)
				{
					DeleteAttributeXml(doc);
					adxRibbonMenu1.Caption = mDefaultMenuCaption;
				}
				else
				{
					SaveAttributeXml(doc, button.Caption, Originator.Adhoc);
					adxRibbonMenu1.Caption = button.Caption;
					userClassificationAttribute = mSettingsRaw.customPropName;
					userClassificationValue = button.Caption;
				}

				UpdateVisuals(false);

				// A removal reports an empty new value and attribute. The event is sent only when
				// reporting is enabled and the value really changes, so removing a label from an
				// unlabelled workbook sends nothing.
				if (mSettingsRaw.adhoc.eventReport && userClassificationValue != labelValue)
				{
					SendUserClassificationEvent(doc, labelName, labelValue, userClassificationAttribute, userClassificationValue, string.Empty, false);
				}
			}
			catch (Exception exc)
			{
				WriteLog(LogLevel.EXCEPTION, String.Concat("OnClick: ", exc.Message));
			}
			finally
			{
				// The finally runs after early returns as well, including the blocked and
				// justification paths.
				if (doc != null)
				{
					Marshal.ReleaseComObject(doc);
				}
				if (rng != null)
				{
					Marshal.ReleaseComObject(rng);
				}
				if (sheet != null)
				{
					Marshal.ReleaseComObject(sheet);
				}
				if (selectedSheets != null)
				{
					Marshal.ReleaseComObject(selectedSheets);
				}
				if (window != null)
				{
					Marshal.ReleaseComObject(window);
				}
				if (ws != null)
				{
					Marshal.ReleaseComObject(ws);
				}

				// This runs only when a sheet group was recorded and the switch did not fail.
				// Indexing Sheets with a string array returns the group as one Sheets object so it
				// can be selected in one call. The saved Selection is then selected again through
				// late binding, since its COM type is not fixed.
				if (lastSelectedSheetNames != null)
				{
					Sheets sheetsCol = null;
					Sheets selSheets = null;
					try
					{
						sheetsCol = ExcelApp.Sheets;
						selSheets = sheetsCol[lastSelectedSheetNames] as Sheets;
						selSheets.Select(global::System.Type.Missing);
						if (selection != null)
						{
							selection.GetType().InvokeMember("Select", BindingFlags.InvokeMethod, null, selection, null);
						}
					}
					catch (Exception exc)
					{
						WriteLog(LogLevel.EXCEPTION, String.Concat("OnClick-1: ", exc.Message));
					}
					finally
					{
						if (selSheets != null) { Marshal.ReleaseComObject(selSheets); }
						if (sheetsCol != null) { Marshal.ReleaseComObject(sheetsCol); }
						if (selection != null) { Marshal.ReleaseComObject(selection); }
					}
				}
			}
		}

		/// <summary>
		/// Excel raises this event when its command bars refresh; it is used to bring the menu and
		/// the pane in line with the active workbook.
		/// </summary>
		private void adxExcelAppEvents1_CommandBarsUpdate(object sender, EventArgs e)
		{
			UpdateVisuals(false);
		}

		/// <summary>
		/// Visuals are hidden unless classification is active, ad hoc labelling is on and the
		/// integration is ELVEDOR.
		/// </summary>
		internal bool HideVisuals()
		{
			return (mClassificationStatus == CLASSIFICATION_STATUS.OFF ||
					mAdhoc == false ||
					mIntegration != INTEGRATION_TYPE.ELVEDOR);
		}

		/// <summary>
		/// Refreshes the menu and the pane from the active workbook. When forceHide is set or no
		/// workbook is open, the menu is reset to the default caption and disabled, and the pane is
		/// hidden. A missing pane is only logged here; the ribbon is still updated.
		/// </summary>
		public void UpdateVisuals(bool forceHide)
		{
			WriteLog(LogLevel.DEBUG, "UpdateVisuals");

			Pane olForm = null;
			try
			{
				olForm = adxExcelTaskPanesCollectionItem1.TaskPaneInstance as Pane;
			}
			catch (Exception)
			{
			}

			if (olForm == null)
			{
				WriteLog(LogLevel.DEBUG, "UpdateVisuals: olForm is null");
			}

			Workbooks workbooks = null;
			try
			{
				workbooks = this.ExcelApp.Workbooks;
				// If reading Workbooks throws, the error is logged and the method goes on to the
				// label checks rather than returning.
				if (forceHide || workbooks.Count < 1)
				{
					adxRibbonMenu1.Caption = mDefaultMenuCaption;
					adxRibbonMenu1.Enabled = false;
					if (olForm != null) { olForm.Visible = false; }

					return;
				}
			}
			catch (System.Exception exc)
			{
				WriteLog(LogLevel.EXCEPTION, "UpdateVisuals-1: " + exc.Message);
			}
			finally
			{
				if (workbooks != null) { Marshal.ReleaseComObject(workbooks); }
			}

			// There are three visible outcomes. With a stored label the pane shows the property
			// name (mDefaultCustomPropName when none is stored) and the value, and the menu shows
			// the value. With no label and an unsupported format the menu is disabled. With no
			// label and a supported format the menu is enabled with the default caption and the
			// pane is cleared.
			if (!HideVisuals())
			{
				string customPropName = string.Empty;
				string labelValue = string.Empty;

				bool detected = false;
				Workbook doc = null;
				try
				{
					doc = this.ExcelApp.ActiveWorkbook;
					detected = IsSupportedFormat(doc);
					// If either call throws, the error is swallowed and the values set before the
					// failure are kept, so an empty labelValue is treated as having no label.
					labelValue = GetAttributeXml(doc, ref customPropName);
				}
				catch (Exception)
				{
				}
				finally
				{
					if (doc != null) { Marshal.ReleaseComObject(doc); }
				}

				try
				{
					if (labelValue.Length > 0)
					{
						if (olForm != null)
						{
							olForm.Update((customPropName.Length > 0 ? customPropName : this.mDefaultCustomPropName),
											labelValue);
							olForm.Visible = true;
						}

						adxRibbonMenu1.Caption = labelValue;
						adxRibbonMenu1.Enabled = true;
					}
					else
					{
						if (!detected)
						{
							adxRibbonMenu1.Enabled = false;
							adxRibbonMenu1.Caption = mDefaultMenuCaption;
							if (olForm != null) { olForm.Visible = false; }
						}
						else
						{
							adxRibbonMenu1.Caption = mDefaultMenuCaption;
							adxRibbonMenu1.Enabled = true;
							if (olForm != null)
							{
								olForm.Update(string.Empty, string.Empty);
								olForm.Visible = true;
							}
						}
					}
				}
				catch (Exception exc)
				{
					WriteLog(LogLevel.EXCEPTION, "UpdateVisuals-2: " + exc.Message);
				}
			}
			else
			{
				// When the visuals are hidden, the menu caption is left unchanged.
				if (olForm != null) { olForm.Visible = false; }
				adxRibbonMenu1.Enabled = false;
			}
		}
		
		/// <summary>
		/// Uses the same condition as HideVisuals; ShowBottomPane checks this one.
		/// </summary>
		bool HideForm()
		{
			return (mClassificationStatus == CLASSIFICATION_STATUS.OFF ||
					mAdhoc == false ||
					mIntegration != INTEGRATION_TYPE.ELVEDOR);
		}

		/// <summary>
		/// Does the same work as UpdateVisuals, but returns before touching the ribbon when the
		/// pane cannot be obtained. Every no-label path also resets the caption to the default.
		/// </summary>
		public void ShowBottomPane(bool forceHide)
		{
			Pane olForm = null;
			try
			{
				olForm = adxExcelTaskPanesCollectionItem1.TaskPaneInstance as Pane;
			}
			catch (Exception)
			{
			}

			if (olForm == null)
			{
				WriteLog(LogLevel.DEBUG, "ShowBottomPane: olForm is null");
				return;
			}

			WriteLog(LogLevel.DEBUG, "ShowBottomPane");

			Workbooks workbooks = null;
			try
			{
				workbooks = this.ExcelApp.Workbooks;
				if (forceHide || workbooks.Count < 1)
				{
					adxRibbonMenu1.Caption = mDefaultMenuCaption;
					adxRibbonMenu1.Enabled = false;
					olForm.Visible = false;

					return;
				}
			}
			catch (System.Exception exc)
			{
				WriteLog(LogLevel.EXCEPTION, "ShowBottomPane: " + exc.Message);
			}
			finally
			{
				if (workbooks != null) { Marshal.ReleaseComObject(workbooks); }
			}

			if (!HideForm())
			{
				string customPropName = string.Empty;
				string labelValue = string.Empty;

				bool detected = false;
				Workbook doc = null;

				try
				{
					doc = this.ExcelApp.ActiveWorkbook;
					detected = IsSupportedFormat(doc);
					labelValue = GetAttributeXml(doc, ref customPropName);
				}
				catch (Exception)
				{
				}
				finally
				{
					if (doc != null) { Marshal.ReleaseComObject(doc); }
				}

				// The menu is enabled first and disabled again below when there is no label and
				// the format is not supported.
				adxRibbonMenu1.Enabled = true;

				if (labelValue.Length > 0)
				{
					olForm.Update((customPropName.Length > 0 ? customPropName : this.mDefaultCustomPropName),
									labelValue);
					olForm.Visible = true;
					adxRibbonMenu1.Caption = labelValue;
				}
				else
				{
					if (!detected)
					{
						adxRibbonMenu1.Enabled = false;
						olForm.Visible = false;
					}
					else
					{
						olForm.Update(string.Empty, string.Empty);
						olForm.Visible = true;
					}

					adxRibbonMenu1.Caption = mDefaultMenuCaption;
				}
			}
			else
			{
				olForm.Visible = false;
				adxRibbonMenu1.Enabled = false;
			}
		}

		/// <summary>
		/// Returns the stored label value and puts the stored property name into customPropName.
		/// customPropName keeps its incoming value when that node is missing. A null doc makes the
		/// method use ActiveWorkbook and release it afterward. Any failure returns the value read
		/// so far, or an empty string.
		/// </summary>
		internal string GetAttributeXml(Workbook doc, ref string customPropName)
		{
			string labelValue = string.Empty;

			IntPtr ptr = IntPtr.Zero;
			bool comObjectCreated = false;
			Microsoft.Office.Core.CustomXMLParts xmlParts = null;
			Microsoft.Office.Core.CustomXMLPart xmlPart = null;
			Microsoft.Office.Core.CustomXMLNode node = null;

			try
			{
				if (doc == null)
				{
					doc = this.ExcelApp.ActiveWorkbook;
					comObjectCreated = true;
				}

				if (doc != null)
				{
					xmlParts = doc.CustomXMLParts;

					// The IUnknown pointer identifies the workbook in the cache.
					// GetIUnknownForObject adds a reference, and the Marshal.Release in the
					// finally balances it.
					ptr = Marshal.GetIUnknownForObject(doc);

					bool processed = false;

					// On a cache hit the part is fetched by its stored ID. If that ID no longer
					// resolves, processed is still set, so no scan follows and an empty value is
					// returned.
					lock (mClassifiedDocsLock)
					{
						for (int ix = 0; ix < mClassifiedDocs.Count; ix++)
						{
							if (ptr == mClassifiedDocs[ix].docPtr)
							{
								xmlPart = xmlParts.SelectByID(mClassifiedDocs[ix].xmlPartId);
								if (xmlPart != null)
								{
									// Values are read from child elements of a root element named
									// by mAttributeInternal.
									string path = @"/" + mAttributeInternal + @"/";
									node = xmlPart.SelectSingleNode(path + @"attrValue");
									if (node != null)
									{
										labelValue = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"customPropName");
									if (node != null)
									{
										customPropName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}
								}

								processed = true;
								break;
							}
						}
					}

					if (!processed)
					{
						int cnt = xmlParts.Count;
						// The scan goes from the last part backwards and stops at the first
						// non-built-in part whose root is the label element, which is then
						// registered in the cache. That part is used even if it lacks the expected
						// nodes.
						for (int ix = cnt; ix > 0; ix--)
						{
							try
							{
								// CustomXMLParts is indexed from 1, so the loop runs from Count
								// down to 1.
								xmlPart = xmlParts[ix];

								if (!xmlPart.BuiltIn && (node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal)) != null)
								{
									Marshal.ReleaseComObject(node);
									node = null;
									string path = @"/" + mAttributeInternal + @"/";
									node = xmlPart.SelectSingleNode(path + @"attrValue");
									if (node != null)
									{
										labelValue = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"customPropName");
									if (node != null)
									{
										customPropName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									RegisterInClassifiedDocs(doc);
									break;
								}
							}
							catch (Exception)
							{
							}
							finally
							{
								// Released per iteration and set back to null, so the outer finally
								// does not release the same wrapper again.
								if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); xmlPart = null; }
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// These release whatever an exception left in hand partway through a read,
				// together with the IUnknown reference.
				if (node != null) { Marshal.ReleaseComObject(node); }
				if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); }
				if (xmlParts != null) { Marshal.ReleaseComObject(xmlParts); }

				if (ptr != IntPtr.Zero) { Marshal.Release(ptr); }

				if (comObjectCreated == true && doc != null)
				{
					Marshal.ReleaseComObject(doc);
				}
			}

			return labelValue;
		}

		/// <summary>
		/// Uses the same lookup as GetAttributeXml but reads more fields. Every out parameter is
		/// set to an empty string or false first, so callers get defined values even when nothing
		/// is found or a COM call fails. setBySystem becomes true only when the stored userName
		/// text is exactly "System".
		/// </summary>
		internal void GetAttributeXmlEx(Workbook doc,
										out string labelName, out string labelValue,
										out bool setBySystem, out string computerName, out string userName, out string timestamp)
		{
			setBySystem = false;
			labelName = string.Empty;
			labelValue = string.Empty;
			userName = string.Empty;
			computerName = string.Empty;
			timestamp = string.Empty;

			IntPtr ptr = IntPtr.Zero;
			bool ourInstanceOfDoc = false;
			Microsoft.Office.Core.CustomXMLParts xmlParts = null;
			Microsoft.Office.Core.CustomXMLPart xmlPart = null;
			Microsoft.Office.Core.CustomXMLNode node = null;

			try
			{
				if (doc == null)
				{
					doc = this.ExcelApp.ActiveWorkbook;
					ourInstanceOfDoc = true;
				}

				if (doc != null)
				{
					xmlParts = doc.CustomXMLParts;

					ptr = Marshal.GetIUnknownForObject(doc);

					bool processed = false;

					lock (mClassifiedDocsLock)
					{
						for (int ix = 0; ix < mClassifiedDocs.Count; ix++)
						{
							if (ptr == mClassifiedDocs[ix].docPtr)
							{
								xmlPart = xmlParts.SelectByID(mClassifiedDocs[ix].xmlPartId);
								if (xmlPart != null)
								{
									string path = @"/" + mAttributeInternal + @"/";
									node = xmlPart.SelectSingleNode(path + @"attrValue");
									if (node != null)
									{
										labelValue = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"customPropName");
									if (node != null)
									{
										labelName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"computerName");
									if (node != null)
									{
										computerName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"userName");
									if (node != null)
									{
										userName = node.Text;
										if (userName == "System")
										{
											setBySystem = true;
										}
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"timestamp");
									if (node != null)
									{
										timestamp = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}
								}

								processed = true;
								break;
							}
						}
					}

					if (!processed)
					{
						int cnt = xmlParts.Count;
						// Scans backward from the last part, as in GetAttributeXml, and stops at
						// the first non-built-in part whose root matches.
						for (int ix = cnt; ix > 0; ix--)
						{
							try
							{
								xmlPart = xmlParts[ix];

								if (!xmlPart.BuiltIn && (node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal)) != null)
								{
									Marshal.ReleaseComObject(node);
									node = null;
									string path = @"/" + mAttributeInternal + @"/";
									node = xmlPart.SelectSingleNode(path + @"attrValue");
									if (node != null)
									{
										labelValue = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"customPropName");
									if (node != null)
									{
										labelName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"userName");
									if (node != null)
									{
										if (node.Text == "System")
										{
											setBySystem = true;
										}
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(path + @"timestamp");
									if (node != null)
									{
										timestamp = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									RegisterInClassifiedDocs(doc);
									break;
								}
							}
							catch (Exception)
							{
							}
							finally
							{
								if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); xmlPart = null; }
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (node != null) { Marshal.ReleaseComObject(node); }
				if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); }
				if (xmlParts != null) { Marshal.ReleaseComObject(xmlParts); }

				if (ptr != IntPtr.Zero) { Marshal.Release(ptr); }

				if (ourInstanceOfDoc == true && doc != null)
				{
					Marshal.ReleaseComObject(doc);
				}
			}
		}

		/// <summary>
		/// Builds a Settings object from the stored label part, found through the same cache and
		/// backward-scan lookup. Fields whose nodes are missing keep the values the new Settings
		/// starts with. Failures are swallowed, and the partly filled object is returned.
		/// </summary>
		internal Settings GetCurrentSettings(Workbook doc)
		{
			Settings ret = new Settings();

			IntPtr ptr = IntPtr.Zero;
			bool comObjectCreated = false;
			Microsoft.Office.Core.CustomXMLParts xmlParts = null;
			Microsoft.Office.Core.CustomXMLPart xmlPart = null;
			Microsoft.Office.Core.CustomXMLNode node = null;

			try
			{
				if (doc == null)
				{
					doc = this.ExcelApp.ActiveWorkbook;
					comObjectCreated = true;
				}

				if (doc != null)
				{
					xmlParts = doc.CustomXMLParts;

					ptr = Marshal.GetIUnknownForObject(doc);

					bool processed = false;

					lock (mClassifiedDocsLock)
					{
						for (int ix = 0; ix < mClassifiedDocs.Count; ix++)
						{
							if (ptr == mClassifiedDocs[ix].docPtr)
							{
								xmlPart = xmlParts.SelectByID(mClassifiedDocs[ix].xmlPartId);
								if (xmlPart != null)
								{
									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/attrValue");
									if (node != null)
									{
										ret.propValue = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/customPropName");
									if (node != null)
									{
										ret.customPropName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/userName");
									if (node != null)
									{
										ret.userName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/computerName");
									if (node != null)
									{
										ret.computerName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/timestamp");
									if (node != null)
									{
										ret.timestamp = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/guid");
									if (node != null)
									{
										ret.guid = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									// wm, hdr and ftr are checked in that order, and only the
									// first one present is enabled. A part holding both hdr and
									// ftr enables only the header. DeduceProcType is called only
									// when one of the three was found.
									bool need = true;

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/wm");
									if (node != null)
									{
										need = false;
										ret.watermark.enabled = true;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									if (need)
									{
										node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/hdr");
										if (node != null)
										{
											need = false;
											ret.header.enabled = true;
											Marshal.ReleaseComObject(node);
											node = null;
										}
									}

									if (need)
									{
										node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/ftr");
										if (node != null)
										{
											need = false;
											ret.footer.enabled = true;
											Marshal.ReleaseComObject(node);
											node = null;
										}
									}

									if (need == false)
									{
										ret.DeduceProcType();
									}
								}

								processed = true;
								break;
							}
						}
					}

					if (!processed)
					{
						int cnt = xmlParts.Count;
						for (int ix = cnt; ix > 0; ix--)
						{
							try
							{
								xmlPart = xmlParts[ix];

								if (!xmlPart.BuiltIn && (node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal)) != null)
								{
									Marshal.ReleaseComObject(node);
									node = null;
									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/attrValue");
									if (node != null)
									{
										ret.propValue = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/customPropName");
									if (node != null)
									{
										ret.customPropName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/userName");
									if (node != null)
									{
										ret.userName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/computerName");
									if (node != null)
									{
										ret.computerName = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/timestamp");
									if (node != null)
									{
										ret.timestamp = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/guid");
									if (node != null)
									{
										ret.guid = node.Text;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									// The same order of wm, then hdr, then ftr applies on the scan
									// path.
									bool need = true;

									node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/wm");
									if (node != null)
									{
										need = false;
										ret.watermark.enabled = true;
										Marshal.ReleaseComObject(node);
										node = null;
									}

									if (need)
									{
										node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/hdr");
										if (node != null)
										{
											need = false;
											ret.header.enabled = true;
											Marshal.ReleaseComObject(node);
											node = null;
										}
									}

									if (need)
									{
										node = xmlPart.SelectSingleNode(@"/" + mAttributeInternal + @"/ftr");
										if (node != null)
										{
											need = false;
											ret.footer.enabled = true;
											Marshal.ReleaseComObject(node);
											node = null;
										}
									}

									if (need == false)
									{
										ret.DeduceProcType();
									}

									RegisterInClassifiedDocs(doc);
									break;
								}
							}
							catch (Exception)
							{
							}
							finally
							{
								if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); xmlPart = null; }
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (node != null) { Marshal.ReleaseComObject(node); }
				if (xmlPart != null) { Marshal.ReleaseComObject(xmlPart); }
				if (xmlParts != null) { Marshal.ReleaseComObject(xmlParts); }

				if (ptr != IntPtr.Zero) { Marshal.Release(ptr); }

				if (comObjectCreated == true && doc != null)
				{
					Marshal.ReleaseComObject(doc);
				}
			}

			return ret;
		}

		/// <summary>
		/// Adds the workbook to mClassifiedDocsNordato under the same lock used for
		/// mClassifiedDocs, together with its label name and value. A workbook that is already
		/// listed is skipped.
		/// </summary>
		void RegisterInClassifiedDocsNordato(Workbook doc, string labelName, string labelValue)
		{
			IntPtr ptr = IntPtr.Zero;

			try
			{
				ptr = Marshal.GetIUnknownForObject(doc);

				lock (mClassifiedDocsLock)
				{
					for (int ix = 0; ix < mClassifiedDocsNordato.Count; ix++)
					{
						if (ptr == mClassifiedDocsNordato[ix].docPtr)
						{
							return;
						}
					}

					ClassifiedDocumentInfoNordato doci = new ClassifiedDocumentInfoNordato();

					doci.docPtr = ptr;
					doci.labelName = labelName;
					doci.labelValue = labelValue;

					mClassifiedDocsNordato.Add(doci);

					// The list now holds the IUnknown reference, so ptr is zeroed to keep the
					// finally from releasing it. On the duplicate return ptr is not zeroed, and
					// the finally releases the extra reference taken above.
					ptr = IntPtr.Zero;
				}
			}
			catch (System.Exception exc)
			{
				WriteLog(LogLevel.EXCEPTION, "RegisterInClassifiedDocsT: " + exc.Message);
			}
			finally
			{
				if (ptr != IntPtr.Zero) { Marshal.Release(ptr); }
			}
		}
	}
}
