/*
 * Rewires Word and ribbon event handlers when the labelling integration mode changes, and turns
 * XML strings into the settings objects the add-in works from. The settings parser walks the
 * children of one root element and passes nested sections to helper parsers for headers and
 * footers, customization blocks, task-pane settings and classification values. Each helper fills
 * an object that the caller passes in. Parsers match elements by exact name, treat flag elements
 * as present or absent, skip names they do not know, and keep the earlier value when a number
 * fails to parse. Both top-level string parsers catch any exception and log it, so callers get
 * partly filled objects instead of an error.
 */
namespace LorreRex
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Net.Http;
	using System.Xml;

	using AddinExpress.MSO;
	using AddinExpress.WD;

	/// <summary>
	///   Add-in Express Add-in Module
	/// </summary>
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		/// <summary>
		/// Moves the Word and ribbon event wiring from the current integration mode (mIntegration)
		/// to newIntegrationType. Only ELVEDOR uses the ribbon group and menu handlers plus
		/// DocumentBeforeClose, NewDocument, WindowSize and CommandBarsUpdate. Every mode except
		/// DISABLED uses DocumentBeforeSave, DocumentChange, WindowActivate, WindowDeactivate and
		/// DocumentOpen. Each case detaches or attaches only the difference between the two sets,
		/// so no handler is ever subscribed twice.
		/// </summary>
		private void SetFunctionality(INTEGRATION_TYPE newIntegrationType)
		{
			// This early return is required, not just a shortcut. Without it, calling with the
			// same ELVEDOR mode would detach its handlers and then never reattach them.
			if (newIntegrationType == mIntegration) return;

			// The outer switch keys on the mode being left and each inner branch on the mode being
			// entered, so every branch handles one from-to pair. A pair not listed, such as
			// NORDATO to MS, changes no subscriptions.
			switch (mIntegration)
			{
				case INTEGRATION_TYPE.ELVEDOR:
					{
						// Removing with a freshly created delegate works because delegates compare
						// equal by target object and method, so this detaches the instance added
						// earlier.
						this.adxRibbonGroup1.PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
						this.adxRibbonMenu1.OnCreate -= new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
						this.adxRibbonMenu1.PropertyChanging -= new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);

						this.adxWordAppEvents1.DocumentBeforeClose -= new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxWordAppEvents1_DocumentBeforeClose);
						this.adxWordAppEvents1.NewDocument -= new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_NewDocument);
						this.adxWordAppEvents1.WindowSize -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowSize);
						this.adxWordAppEvents1.CommandBarsUpdate -= new EventHandler(this.adxWordAppEvents1_CommandBarsUpdate);

						// The shared save, change, window and open handlers are detached only when
						// turning labelling off. A switch from ELVEDOR to NORDATO, MS or BJ keeps
						// them attached, because those modes use them too.
						if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
						{
							this.adxWordAppEvents1.DocumentBeforeSave -= new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
							this.adxWordAppEvents1.DocumentChange -= new EventHandler(this.adxWordAppEvents1_DocumentChange);
							this.adxWordAppEvents1.WindowActivate -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
							this.adxWordAppEvents1.WindowDeactivate -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
							this.adxWordAppEvents1.DocumentOpen -= new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
						}

						break;
					}
				case INTEGRATION_TYPE.NORDATO:
					{
						// NORDATO, BJ and MS share the same handler set, so switching among them
						// needs no change and falls through both branches.
						if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
						{
							this.adxWordAppEvents1.DocumentBeforeSave -= new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
							this.adxWordAppEvents1.DocumentChange -= new EventHandler(this.adxWordAppEvents1_DocumentChange);
							this.adxWordAppEvents1.WindowActivate -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
							this.adxWordAppEvents1.WindowDeactivate -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
							this.adxWordAppEvents1.DocumentOpen -= new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
						}
						else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
						{
							// Entering ELVEDOR from a mode that already has the five shared
							// handlers adds only the seven handlers that ELVEDOR alone uses: three
							// ribbon and four Word ones.
							this.adxRibbonGroup1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
							this.adxRibbonMenu1.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
							this.adxRibbonMenu1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);

							this.adxWordAppEvents1.DocumentBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxWordAppEvents1_DocumentBeforeClose);
							this.adxWordAppEvents1.NewDocument += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_NewDocument);
							this.adxWordAppEvents1.WindowSize += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowSize);
							this.adxWordAppEvents1.CommandBarsUpdate += new EventHandler(this.adxWordAppEvents1_CommandBarsUpdate);
						}

						break;
					}
				// Same transitions as the NORDATO case. DISABLED removes the five shared handlers,
				// and ELVEDOR adds its seven own.
				case INTEGRATION_TYPE.BJ:
					{
						if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
						{
							this.adxWordAppEvents1.DocumentBeforeSave -= new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
							this.adxWordAppEvents1.DocumentChange -= new EventHandler(this.adxWordAppEvents1_DocumentChange);
							this.adxWordAppEvents1.WindowActivate -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
							this.adxWordAppEvents1.WindowDeactivate -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
							this.adxWordAppEvents1.DocumentOpen -= new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
						}
						else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
						{
							this.adxRibbonGroup1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
							this.adxRibbonMenu1.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
							this.adxRibbonMenu1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);

							this.adxWordAppEvents1.DocumentBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxWordAppEvents1_DocumentBeforeClose);
							this.adxWordAppEvents1.NewDocument += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_NewDocument);
							this.adxWordAppEvents1.WindowSize += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowSize);
							this.adxWordAppEvents1.CommandBarsUpdate += new EventHandler(this.adxWordAppEvents1_CommandBarsUpdate);
						}

						break;
					}
				// Same transitions as the NORDATO and BJ cases.
				case INTEGRATION_TYPE.MS:
					{
						if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
						{
							this.adxWordAppEvents1.DocumentBeforeSave -= new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
							this.adxWordAppEvents1.DocumentChange -= new EventHandler(this.adxWordAppEvents1_DocumentChange);
							this.adxWordAppEvents1.WindowActivate -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
							this.adxWordAppEvents1.WindowDeactivate -= new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
							this.adxWordAppEvents1.DocumentOpen -= new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
						}
						else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
						{
							this.adxRibbonGroup1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
							this.adxRibbonMenu1.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
							this.adxRibbonMenu1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);

							this.adxWordAppEvents1.DocumentBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxWordAppEvents1_DocumentBeforeClose);
							this.adxWordAppEvents1.NewDocument += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_NewDocument);
							this.adxWordAppEvents1.WindowSize += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowSize);
							this.adxWordAppEvents1.CommandBarsUpdate += new EventHandler(this.adxWordAppEvents1_CommandBarsUpdate);
						}

						break;
					}
				case INTEGRATION_TYPE.DISABLED:
					{
						// From DISABLED nothing is attached yet, so ELVEDOR needs both its own
						// handlers and the shared ones.
						if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
						{
							// Twelve subscriptions in total: the seven ELVEDOR-only handlers plus
							// the five shared ones.
							this.adxRibbonGroup1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
							this.adxRibbonMenu1.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
							this.adxRibbonMenu1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);

							this.adxWordAppEvents1.DocumentBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxWordAppEvents1_DocumentBeforeClose);
							this.adxWordAppEvents1.NewDocument += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_NewDocument);
							this.adxWordAppEvents1.WindowSize += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowSize);
							this.adxWordAppEvents1.CommandBarsUpdate += new EventHandler(this.adxWordAppEvents1_CommandBarsUpdate);
							this.adxWordAppEvents1.DocumentBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
							this.adxWordAppEvents1.DocumentChange += new EventHandler(this.adxWordAppEvents1_DocumentChange);
							this.adxWordAppEvents1.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
							this.adxWordAppEvents1.WindowDeactivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
							this.adxWordAppEvents1.DocumentOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
						}
						else if (newIntegrationType == INTEGRATION_TYPE.NORDATO)
						{
							// NORDATO, MS and BJ each get only the five shared handlers when
							// leaving DISABLED.
							this.adxWordAppEvents1.DocumentBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
							this.adxWordAppEvents1.DocumentChange += new EventHandler(this.adxWordAppEvents1_DocumentChange);
							this.adxWordAppEvents1.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
							this.adxWordAppEvents1.WindowDeactivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
							this.adxWordAppEvents1.DocumentOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
						}
						else if (newIntegrationType == INTEGRATION_TYPE.MS)
						{
							this.adxWordAppEvents1.DocumentBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
							this.adxWordAppEvents1.DocumentChange += new EventHandler(this.adxWordAppEvents1_DocumentChange);
							this.adxWordAppEvents1.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
							this.adxWordAppEvents1.WindowDeactivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
							this.adxWordAppEvents1.DocumentOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
						}
						else if (newIntegrationType == INTEGRATION_TYPE.BJ)
						{
							this.adxWordAppEvents1.DocumentBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
							this.adxWordAppEvents1.DocumentChange += new EventHandler(this.adxWordAppEvents1_DocumentChange);
							this.adxWordAppEvents1.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
							this.adxWordAppEvents1.WindowDeactivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
							this.adxWordAppEvents1.DocumentOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
						}

						break;
					}
			}

			// Stored only after the rewiring, so the next call diffs against the handler set that
			// is attached at this point.
			mIntegration = newIntegrationType;
		}

		#region XML settings parsing

		/// <summary>
		/// Fills three results from one settings XML string. The out values are assigned before the
		/// try, so callers always receive fresh objects, even when loading throws. Nodes already
		/// read before an exception stay applied. Children are handled in document order, and a
		/// repeated element overwrites the value an earlier one set.
		/// </summary>
		private void SettingsRawFromXML(string xmlSettings, out SettingsRaw settings, out PaneSettings paneSettings, out bool forceCorrectClassification)
		{
			settings = new SettingsRaw();
			paneSettings = new PaneSettings();
			forceCorrectClassification = false;

			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				// Malformed XML throws here, and the catch logs it, leaving all three results at
				// their defaults.
				xmlDoc.LoadXml(xmlSettings);
				// SelectSingleNode returns null when no element matches mAttributeInternal.
				// Reading ChildNodes then throws, and the catch below handles it.
				foreach (XmlNode node in xmlDoc.SelectSingleNode(mAttributeInternal).ChildNodes)
				{
					if (node.Name == "customPropName")
					{
						settings.customPropName = node.InnerText;
					}
					else if (node.Name == "userName")
					{
						settings.userName = node.InnerText;
					}
					else if (node.Name == "computerName")
					{
						settings.computerName = node.InnerText;
					}
					else if (node.Name == "scanningBarDelay")
					{
						int val;
						if (Int32.TryParse(node.InnerText, out val))
						{
							// Writes the module field directly rather than one of the out results.
							// The new delay therefore takes effect even if a later node throws,
							// and a value that fails to parse keeps the previous delay.
							mScanningBarDelay = val;
						}
					}
					else if (node.Name == "forceCorrect")
					{
						// Presence alone sets the flag; the element's text is ignored.
						forceCorrectClassification = true;
					}
					else if (node.Name == "adhoc")
					{
						// adhoc, force and dlp share one format. Each fills its own
						// CustomizationTop inside settings.
						CustomizationTopFromXml(node.ChildNodes, settings.adhoc);
					}
					else if (node.Name == "force")
					{
						CustomizationTopFromXml(node.ChildNodes, settings.forceUser);
					}
					else if (node.Name == "dlp")
					{
						CustomizationTopFromXml(node.ChildNodes, settings.dlpBased);
					}
					else if (node.Name == "wm") // watermark
					{
						// Child elements of wm fill the watermark fields. A numeric field whose
						// text fails TryParse keeps its previous value.
						foreach (XmlNode node2 in node.ChildNodes)
						{
							if (node2.Name == "image")
							{
								// Presence flag, like b and i below. Its text is not read.
								settings.watermark.image = true;
							}
							else if (node2.Name == "hash")
							{
								settings.watermark.imageHash = node2.InnerText;
							}
							else if (node2.Name == "file")
							{
								settings.watermark.imageFile = node2.InnerText;
							}
							else if (node2.Name == "width")
							{
								int val;
								if (Int32.TryParse(node2.InnerText, out val))
								{
									settings.watermark.imageWidth = val;
								}
							}
							else if (node2.Name == "height")
							{
								int val;
								if (Int32.TryParse(node2.InnerText, out val))
								{
									settings.watermark.imageHeight = val;
								}
							}
							else if (node2.Name == "fontName")
							{
								settings.watermark.fontName = node2.InnerText;
							}
							else if (node2.Name == "fontSize")
							{
								int val;
								if (Int32.TryParse(node2.InnerText, out val))
								{
									settings.watermark.fontSize = val;
								}
							}
							else if (node2.Name == "fontColor")
							{
								settings.watermark.fontColor = ColorHexStrToInt(node2.InnerText);
							}
							else if (node2.Name == "b")
							{
								// Bold and italic are only ever switched on here. No element turns
								// them back off.
								settings.watermark.bold = Microsoft.Office.Core.MsoTriState.msoTrue;
							}
							else if (node2.Name == "i")
							{
								settings.watermark.italic = Microsoft.Office.Core.MsoTriState.msoTrue;
							}
							else if (node2.Name == "rotation")
							{
								int val;
								if (Int32.TryParse(node2.InnerText, out val))
								{
									settings.watermark.rotation = val;
								}
							}
							else if (node2.Name == "transparency")
							{
								int val;
								if (Int32.TryParse(node2.InnerText, out val))
								{
									settings.watermark.transparency = val;
								}
							}
							else if (node2.Name == "text")
							{
								settings.watermark.text_raw = node2.InnerText;
							}
						}

						// Set after the loop, so any wm element enables the watermark, even an
						// empty one.
						settings.watermark.enabled = true;
					}
					else if (node.Name == "pane")
					{
						// Reads settings.userName as parsed so far. Pane text therefore uses the
						// configured user only when userName comes before pane in the document.
						PaneSettingsFromXML(node.ChildNodes, paneSettings, settings.userName);
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog(LogLevel.EXCEPTION, "SettingsRawFromXML: " + ex.Message);
			}
		}

		/// <summary>
		/// Reads one hdr or ftr section into hfSettings. It handles alignment, background colour
		/// and a sequence of formatted text runs, and appends to the existing runs list instead of
		/// replacing it.
		/// </summary>
		private void HeaderFooterSettingsFromXML(XmlNodeList hfNodes, HeaderFooterSettings hfSettings)
		{
			foreach (XmlNode hfNode in hfNodes)
			{
				if (hfNode.Name == "align")
				{
					// Any other align text matches no case and leaves the alignment unchanged.
					switch (hfNode.InnerText)
					{
						case "center":
							{
								hfSettings.alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
								break;
							}
						case "right":
							{
								hfSettings.alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphRight;
								break;
							}
						case "left":
							{
								hfSettings.alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphLeft;
								break;
							}
					}
				}
				else if (hfNode.Name == "bkgd")
				{
					hfSettings.bkColor = ColorHexStrToInt(hfNode.InnerText);
				}
				else if (hfNode.Name == "r")
				{
					// Each r element becomes one run. The b, i and u flags are set by presence
					// alone, and a fontSize that fails to parse keeps the run's default.
					Run run = new Run();
					foreach (XmlNode runNode in hfNode.ChildNodes)
					{
						if (runNode.Name == "text")
						{
							run.text_raw = runNode.InnerText;
						}
						else if (runNode.Name == "fontName")
						{
							run.fontName = runNode.InnerText;
						}
						else if (runNode.Name == "fontSize")
						{
							int val;
							if (Int32.TryParse(runNode.InnerText, out val))
							{
								run.fontSize = val;
							}
						}
						else if (runNode.Name == "fontColor")
						{
							run.fontColor = ColorHexStrToInt(runNode.InnerText);
						}
						else if (runNode.Name == "b")
						{
							run.bold = true;
						}
						else if (runNode.Name == "i")
						{
							run.italic = true;
						}
						else if (runNode.Name == "u")
						{
							run.underline = true;
						}
					}

					List<Run> arr = hfSettings.runs;
					// Only the immediately previous run is compared. For example, r elements "TOP
					// " and "SECRET" that PropsEqual reports as matching become the single run
					// "TOP SECRET". A differently formatted run between them keeps all three
					// separate.
					if (arr.Count > 0 && arr[arr.Count - 1].PropsEqual(run))
					{
						// combine last run with currently parsed
						arr[arr.Count - 1].text_raw += run.text_raw;
					}
					else
					{
						hfSettings.runs.Add(run);
					}
				}
			}

			// Set even when the section has no children, so an empty hdr still counts as enabled.
			hfSettings.enabled = true;
		}

		/// <summary>
		/// Reads one adhoc, force or dlp block into customizationTop. The block is enabled unless
		/// an appSelector element lacks a wd child. In that case parsing stops at the appSelector,
		/// and any later hdr, ftr or eventReport elements are never read.
		/// </summary>
		private void CustomizationTopFromXml(XmlNodeList nodes, CustomizationTop customizationTop)
		{
			bool enabled = true;
			foreach (XmlNode node in nodes)
			{
				if (node.Name == "appSelector")
				{
					// Example: children eventReport, appSelector with no wd child, then hdr.
					// eventReport is applied first. appSelector sets enabled to false and breaks
					// out, so hdr is skipped and the block ends disabled.
					enabled = false;
					foreach (XmlNode node2 in node.ChildNodes)
					{
						if (node2.Name == "wd")
						{
							enabled = true;
							break;
						}
					}
					// With a wd child found, parsing continues with the next sibling. Without one,
					// the outer loop ends while enabled is still false.
					if (enabled) continue;
					break;
				}
				else if (node.Name == "eventReport")
				{
					customizationTop.eventReport = true;
				}
				else if (node.Name == "hdr")
				{
					HeaderFooterSettingsFromXML(node.ChildNodes, customizationTop.header);
				}
				else if (node.Name == "ftr")
				{
					HeaderFooterSettingsFromXML(node.ChildNodes, customizationTop.footer);
				}
			}

			// Written on every call, so a block with no appSelector is always enabled.
			customizationTop.enabled = enabled;
		}

		/// <summary>
		/// Reads the pane section. Classified and unclassified documents get separate
		/// customizations, and an optional top flag sets the pane position.
		/// </summary>
		private void PaneSettingsFromXML(XmlNodeList nodes, PaneSettings paneSettings, string userName)
		{
			string domain, user;
			// Split once and reused for both customizations, so the same domain and user values
			// are substituted into every pane run.
			SplitUsernameIntoDomainAndUser(userName, out domain, out user);
			foreach (XmlNode node in nodes)
			{
				if (node.Name == "classified")
				{
					PaneCustomizationFromXML(node.ChildNodes, paneSettings.ifClassified, domain, user);
				}
				else if (node.Name == "unclassified")
				{
					PaneCustomizationFromXML(node.ChildNodes, paneSettings.ifUnclassified, domain, user);
				}
				else if (node.Name == "top")
				{
					// Without a top element the position is left at whatever PaneSettings holds by
					// default.
					paneSettings.position = ADXWordTaskPanePosition.Top;
				}
			}
			// Set even for an empty pane element.
			paneSettings.enabled = true;
		}

		/// <summary>
		/// Fills one pane customization. Unlike the header and footer parser, colours are parsed
		/// here as hex numbers, runs are never merged, and each run's text has the domain and user
		/// placeholders replaced.
		/// </summary>
		private void PaneCustomizationFromXML(XmlNodeList nodes, PaneCustomization paneCustomization, string domain, string user)
		{
			foreach (XmlNode node in nodes)
			{
				if (node.Name == "align")
				{
					switch (node.InnerText)
					{
						case "center":
							{
								paneCustomization.alignment = System.Windows.Forms.HorizontalAlignment.Center;
								break;
							}
						case "right":
							{
								paneCustomization.alignment = System.Windows.Forms.HorizontalAlignment.Right;
								break;
							}
						case "left":
							{
								paneCustomization.alignment = System.Windows.Forms.HorizontalAlignment.Left;
								break;
							}
					}
				}
				else if (node.Name == "bkgd")
				{
					int val;
					// A leading '#' is stripped before the hex parse, so "#336699" and "336699"
					// both give 0x336699. Color.FromArgb(int) takes alpha from the top byte, so a
					// six-digit value yields alpha 0. Text that fails to parse leaves bkColor
					// unchanged.
					if (Int32.TryParse(node.InnerText.TrimStart('#'), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out val))
					{
						paneCustomization.bkColor = System.Drawing.Color.FromArgb(val);
					}
				}
				else if (node.Name == "r")
				{
					Run run = new Run();
					foreach (XmlNode runNode in node.ChildNodes)
					{
						if (runNode.Name == "text")
						{
							run.text_raw = runNode.InnerText;
						}
						else if (runNode.Name == "fontName")
						{
							run.fontName = runNode.InnerText;
						}
						else if (runNode.Name == "fontSize")
						{
							int val;
							if (Int32.TryParse(runNode.InnerText, out val))
							{
								run.fontSize = val;
							}
						}
						else if (runNode.Name == "fontColor")
						{
							int val;
							// The run colour is stored as the parsed hex integer itself, not
							// passed through ColorHexStrToInt as in the header and footer runs.
							if (Int32.TryParse(runNode.InnerText.TrimStart('#'), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out val))
							{
								run.fontColor = val;
							}
						}
						else if (runNode.Name == "b")
						{
							run.bold = true;
						}
						else if (runNode.Name == "i")
						{
							run.italic = true;
						}
						else if (runNode.Name == "u")
						{
							run.underline = true;
						}
					}
					// Replacement runs after all child elements are read, so the position of the
					// text element among the run's children does not matter.
					run.text_raw = run.text_raw.Replace(DOMAIN_OR_COMPUTER, domain);
					run.text_raw = run.text_raw.Replace(USER_NAME, user);

					// Every run is appended as is, so adjacent runs with the same formatting stay
					// separate here.
					paneCustomization.runs.Add(run);
				}
			}

			paneCustomization.enabled = true;
		}

		/// <summary>
		/// Builds a ClassificationConfig from XML rooted at a ClassificationCfg element. Any
		/// exception, including a missing root, is logged, and the config is returned with whatever
		/// was read before the failure.
		/// </summary>
		private ClassificationConfig ClassificationCfgFromXML(string classificationCfgXml)
		{
			ClassificationConfig classificationCfg = new ClassificationConfig();

			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.LoadXml(classificationCfgXml);
				foreach (XmlNode node in xmlDoc.SelectSingleNode("ClassificationCfg").ChildNodes)
				{
					// The five Compare and Disallow elements are presence flags; their text is
					// ignored.
					if (node.Name == "CompareFlot")
					{
						classificationCfg.compareFlot = true;
					}
					else if (node.Name == "CompareHeader")
					{
						classificationCfg.compareHeader = true;
					}
					else if (node.Name == "CompareFooter")
					{
						classificationCfg.compareFooter = true;
					}
					else if (node.Name == "DisallowLower")
					{
						classificationCfg.disallowLower = true;
					}
					else if (node.Name == "DisallowMultipleInHeader")
					{
						classificationCfg.disallowMultipleInHeader = true;
					}
					else if (node.Name == "HeaderTemplate")
					{
						classificationCfg.headerTemplate = node.InnerText;
					}
					else if (node.Name == "FooterTemplate")
					{
						classificationCfg.footerTemplate = node.InnerText;
					}
					else if (node.Name == "LabelName")
					{
						classificationCfg.mainLabelName = node.InnerText;
					}
					else if (node.Name == "value")
					{
						// Top-level value elements are the main label's values, appended in
						// document order. Repeated values are all kept.
						ClassificationValue classificationValue = ClassificationValueFromXml(node);

						classificationCfg.mainLabelValues.Add(classificationValue);
					}
					else if (node.Name == "AddLabels")
					{
						// Expected nesting is AddLabels, then Label, then Name and Values, with
						// value elements under Values. Elements with other names at any level are
						// skipped.
						foreach (XmlNode node2 in node.ChildNodes)
						{
							if (node2.Name == "Label")
							{
								ClassificationLabel classificationLabel = new ClassificationLabel();
								foreach (XmlNode node3 in node2.ChildNodes)
								{
									if (node3.Name == "Name")
									{
										classificationLabel.name = node3.InnerText;
									}
									else if (node3.Name == "Values")
									{
										foreach (XmlNode node4 in node3.ChildNodes)
										{
											if (node4.Name == "value")
											{
												ClassificationValue classificationValue = ClassificationValueFromXml(node4);

												classificationLabel.values.Add(classificationValue);
											}
										}
									}
								}

								// A Label element is added even when it has no Name or no Values
								// child. The missing parts stay at their defaults.
								classificationCfg.additionalLabels.Add(classificationLabel);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog(LogLevel.EXCEPTION, "ClassificationCfgFromXML: " + ex.Message);
			}

			return classificationCfg;
		}

		/// <summary>
		/// Reads one value element: name, text, id, a colour and a list of mapping pairs. Unknown
		/// children are ignored, and a repeated element overwrites the earlier one.
		/// </summary>
		private ClassificationValue ClassificationValueFromXml(System.Xml.XmlNode valuesNode)
		{
			ClassificationValue classificationValue = new ClassificationValue();
			foreach (XmlNode node in valuesNode.ChildNodes)
			{
				if (node.Name == "name")
				{
					classificationValue.name = node.InnerText;
				}
				else if (node.Name == "text")
				{
					classificationValue.text = node.InnerText;
				}
				else if (node.Name == "color")
				{
					// HexNumber parsing accepts either letter case. The uppercased string is what
					// ColorHexStrToInt and the log message receive. No '#' is stripped here, so
					// "#FF0000" fails the parse and is logged.
					string hexColorUpper = node.InnerText.ToUpper();
					int val;
					if (System.Int32.TryParse(hexColorUpper, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out val))
					{
						// Both colour forms are written only when the hex parse succeeds.
						// Otherwise both keep the ClassificationValue defaults.
						classificationValue.colors.ARGB = System.Drawing.Color.FromArgb(val);
						classificationValue.colors.WDColor = ColorHexStrToInt(hexColorUpper);
					}
					else
					{
						WriteLog(LogLevel.INFO, "ERROR: ClassificationValueFromXml: incorrect hex color '" + hexColorUpper + "', using default color");
					}
				}
				else if (node.Name == "id")
				{
					classificationValue.id = node.InnerText;
				}
				else if (node.Name == "mapping")
				{
					foreach (XmlNode node2 in node.ChildNodes)
					{
						if (node2.Name == "elem")
						{
							// Each elem becomes one pair. A missing first or second child leaves
							// that side at its default, and the pair is still added.
							DependentValue dependentValue = new DependentValue();

							foreach (XmlNode node3 in node2.ChildNodes)
							{
								if (node3.Name == "first")
								{
									dependentValue.first = node3.InnerText;
								}
								else if (node3.Name == "second")
								{
									dependentValue.second = node3.InnerText;
								}
							}
							classificationValue.mapping.Add(dependentValue);
						}
					}
				}
			}
			return classificationValue;
		}
		
		#endregion
	}
}
