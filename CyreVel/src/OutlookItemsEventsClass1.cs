/*
 * Hooks Outlook folder item events through Add-in Express; BeforeItemMove is the only override
 * with a body. Before an item is moved, it may log the source and target folder paths. Then, for a
 * canceled meeting that has not yet ended, it runs the AddinModule's classification workflow
 * chosen by mClassificationStatus: network inspection, a forced classification prompt, embedding
 * the label into the body or adding a watermark, and optional event reports. Setting e.Cancel
 * stops the move; otherwise the DLP scanned header state is recorded and the appointment is saved
 * if it has unsaved changes.
 */
using System;

using Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;
using System.Xml;
using Formatting = System.Xml.Formatting;

namespace CyreVel
{
    public class OutlookItemsEventsClass1 : AddinExpress.MSO.ADXOutlookItemsEvents
    {
		/// <summary>
		/// Supplies settings, logging and all classification operations; it is the same module
		/// passed to the base constructor.
		/// </summary>
		private AddinModule mModule;
		private const string mLogPrefix = "OutlookItemsEvents";

		#region Public Interface
		public OutlookItemsEventsClass1(AddinModule module) : base(module) { mModule = module; }
		#endregion

		public override void ItemAdd(object item, object sourceFolder)
		{
		}

		public override void ItemChange(object item, object sourceFolder)
		{
		}

		public override void ItemRemove(object sourceFolder)
		{
		}

		public override void BeforeFolderMove(object moveTo, object sourceFolder, AddinExpress.MSO.ADXCancelEventArgs e)
		{
		}

		public override void BeforeItemMove(object item, object moveTo, object sourceFolder, AddinExpress.MSO.ADXCancelEventArgs e)
		{
			// LogLevel is tested as a bit flag, so folder paths are fetched and logged only when
			// the DEBUG bit is set.
			if ((mModule.mLogLevel & LogLevel.DEBUG) != 0)
            {
				// stage records the last step reached, so the exception log shows where the
				// failure happened. For example, if sourceFolder is not a MAPIFolder, the as-cast
				// yields null, FullFolderPath throws, and the log reads stage = 1.
				int stage = 0;
                try
                {
                    MAPIFolder sFolder = sourceFolder as MAPIFolder;
					stage = 1;
					string from = sFolder.FullFolderPath;
					stage = 2;
					if (from == null)
                    {
						mModule.WriteLog(LogLevel.EXCEPTION, "OutlookItemsEvents.BeforeItemMove: from is null");
						from = string.Empty;
                    }
					stage = 3;
					MAPIFolder tFolder = moveTo as MAPIFolder;
					stage = 4;
					string to = tFolder.FullFolderPath;
					stage = 5;
					if (to == null)
                    {
						mModule.WriteLog(LogLevel.EXCEPTION, "OutlookItemsEvents.BeforeItemMove: to is null");
						to = string.Empty;
					}
					mModule.WriteLog(LogLevel.DEBUG, "OutlookItemsEvents.BeforeItemMove: from='" + from + "', to='" + to + "'");
				}
                catch (System.Exception ex)
                {
					mModule.WriteLog(LogLevel.EXCEPTION, "OutlookItemsEvents.BeforeItemMove: " + ex.Message + ", stage = " + stage.ToString());
				}
			}
			// Only appointment items get further handling; any other item is moved without
			// changes.
			if (item is AppointmentItem)
            {
				AppointmentItem appointment = item as AppointmentItem;
                try
                {
					// For a received meeting the user declined, the classification is only stored
					// in the module's mClassDataOfDeclinedAppointment; nothing else is done and
					// the move proceeds.
					if ((appointment.MeetingStatus == OlMeetingStatus.olMeetingReceived) &&
						(appointment.ResponseStatus == OlResponseStatus.olResponseDeclined))
                    {
						mModule.mClassDataOfDeclinedAppointment = mModule.GetClassification(appointment);
						return;
					}
					mModule.WriteLog(LogLevel.DEBUG, "OutlookItemsEvents.BeforeItemMove: MeetingStatus = " + appointment.MeetingStatus.ToString() + 
						", ResponseStatus = " + appointment.ResponseStatus.ToString());

					// Apart from that case, only canceled meetings go further.
					if (appointment.MeetingStatus != OlMeetingStatus.olMeetingCanceled)
						return;
					DateTime dt = appointment.EndUTC;
					// Compare returns a positive value when now is later than EndUTC, so a meeting
					// that ended at 10:00 UTC is skipped at 11:00 UTC.
					if (DateTime.Compare(DateTime.UtcNow, appointment.EndUTC) > 0)
					{
						mModule.WriteLog(LogLevel.DEBUG, "OutlookItemsEvents.BeforeItemMove: expired appointment!");
						return;
					}
					// recipInfo and emailBody are filled in by the module calls below and passed
					// on to the embedding, watermark and report calls. dlpScannedState stays
					// Disabled when no inspection runs, as under OFF or ADHOC_ONLY with
					// mNetworkInspection off.
					AddinModule.RecipientsInfo recipInfo = null;
					string emailBody = string.Empty;
					bool itemCanceled = false;
					DLPScannedHeaderState dlpScannedState = DLPScannedHeaderState.Disabled;   // disabled
					switch (mModule.mClassificationStatus)
					{
						case CLASSIFICATION_STATUS.OFF:
							if (mModule.mNetworkInspection)
							{
								// Returns whether the item was scanned and may cancel it. A
								// cancellation sets e.Cancel, which stops the move and skips the
								// header and save steps.
								bool b = this.mModule.InspectAppointmentItem(appointment, Originator.Adhoc, ref recipInfo, ref emailBody, out itemCanceled);
								if (itemCanceled)
								{
									e.Cancel = true;
									mModule.WriteLog(LogLevel.INFO, "OutlookItemsEvents.BeforeItemMove (appointment) canceled");
									return;
								}
								dlpScannedState = b ? DLPScannedHeaderState.Scanned : DLPScannedHeaderState.No_need;
							}
							// Under OFF the item always gets a watermark with empty text, whether
							// or not inspection ran.
							mModule.AddWatermark(appointment, string.Empty, AddinModule.INTEGRATION_TYPE.ELVEDOR, ref recipInfo);
							break;
						case CLASSIFICATION_STATUS.ADHOC_ONLY:
							if (mModule.mNetworkInspection)
							{
								bool b = this.mModule.InspectAppointmentItem(appointment, Originator.Adhoc, ref recipInfo, ref emailBody, out itemCanceled);
								if (itemCanceled)
								{
									e.Cancel = true;
									mModule.WriteLog(LogLevel.INFO, "OutlookItemsEvents.BeforeItemMove (appointment) canceled");
									return;
								}
								dlpScannedState = b ? DLPScannedHeaderState.Scanned : DLPScannedHeaderState.No_need;
							}
							// A non-empty label value is embedded into the body along with
							// emailBody, which is still empty if no inspection ran. An event
							// report is sent only when network inspection is off and the adhoc
							// setting asks for one. Without a value, a watermark is added instead.
							ClassificationData cd = mModule.GetClassification(appointment);
							if (cd != null && !string.IsNullOrEmpty(cd.labelValue))
							{
								mModule.EmbedIntoBody(appointment, Originator.Adhoc, cd.labelValue, emailBody, ref recipInfo);
								if (!mModule.mNetworkInspection && mModule.mSettingsRaw.adhoc.eventReport)
									mModule.SendUserClassificationEvent(appointment, cd, ref recipInfo);
							}
							else
								mModule.AddWatermark(appointment, string.Empty, AddinModule.INTEGRATION_TYPE.ELVEDOR, ref recipInfo);
							break;
						case CLASSIFICATION_STATUS.FORCEUSER:
							{
								// originator stays Adhoc when the appointment is already
								// classified and becomes ForcedUser once the user picks a label.
								// It decides which settings block governs the event report.
								Originator originator = Originator.Adhoc;
								ClassificationData classData = mModule.GetClassification(appointment);
								if (classData == null)
								{
									List<string> menuItemsCopy = new List<String>();
									string menuItemsStr = string.Empty;
									string menuItemLabel = string.Empty;
									mModule.DefineLanguage();
									// Menu items and the label name are copied under
									// mSettingsLock, and the selection dialog runs after the lock
									// is released. If the list is empty, break leaves the whole
									// switch: no classification is set, and only the header and
									// save steps run.
									lock (mModule.mSettingsLock)
									{
										if (mModule.mMenuItems.Count <= 0)
											break;
										foreach (string item_ in mModule.mMenuItems)
										{
											menuItemsCopy.Add(item_);
											// Items are packed as a double-null-terminated string,
											// so ["A", "B"] becomes "A\0B\0\0".
											menuItemsStr += (item_ + '\0');
										}
										menuItemsStr += '\0';
										menuItemLabel = mModule.mClassificationCfg.mainLabelName;
									}
									// The returned index points into menuItemsCopy; a negative
									// value means the user canceled the choice, which cancels the
									// move.
									int i = AddinModule.SelectEmailClassification(menuItemsStr);
                                    if (i < 0)
                                    {
										e.Cancel = true;
										mModule.WriteLog(LogLevel.INFO, "OutlookItemsEvents.BeforeItemMove (appointment) canceled by user");
										return;
									}
									classData = new ClassificationData();
									classData.labelName = menuItemLabel;
									classData.labelValue = menuItemsCopy[i];
									mModule.SetClassification(appointment, classData);
									originator = Originator.ForcedUser;
								}
								if (mModule.mNetworkInspection)
								{
									bool b = this.mModule.InspectAppointmentItem(appointment, originator, ref recipInfo, ref emailBody, out itemCanceled);
									if (itemCanceled)
									{
										e.Cancel = true;
										mModule.WriteLog(LogLevel.INFO, "OutlookItemsEvents.BeforeItemMove (appointment) canceled");
										return;
									}
									dlpScannedState = b ? DLPScannedHeaderState.Scanned : DLPScannedHeaderState.No_need;
								}
								// Read again after inspection, so the embedded value is whatever
								// the item holds at that point.
								classData = mModule.GetClassification(appointment);
								if (classData != null && !string.IsNullOrEmpty(classData.labelValue))
								{
									mModule.EmbedIntoBody(appointment, originator, classData.labelValue, emailBody, ref recipInfo);
									if (!mModule.mNetworkInspection &&
										((originator == Originator.Adhoc && mModule.mSettingsRaw.adhoc.eventReport) 
										|| (originator == Originator.ForcedUser && mModule.mSettingsRaw.forceUser.eventReport)))
										mModule.SendUserClassificationEvent(appointment, classData, ref recipInfo);
								}
								else
									mModule.AddWatermark(appointment, string.Empty, AddinModule.INTEGRATION_TYPE.ELVEDOR, ref recipInfo);
							}
							break;
						case CLASSIFICATION_STATUS.AGENT:
							{
								// Under AGENT, inspection runs regardless of mNetworkInspection,
								// and no event report is sent.
								bool b = this.mModule.InspectAppointmentItem(appointment, Originator.Adhoc, ref recipInfo, ref emailBody, out itemCanceled);
								if (itemCanceled)
								{
									e.Cancel = true;
									mModule.WriteLog(LogLevel.INFO, "OutlookItemsEvents.BeforeItemMove (appointment) canceled");
									return;
								}
								dlpScannedState = b ? DLPScannedHeaderState.Scanned : DLPScannedHeaderState.No_need;
								ClassificationData classData = mModule.GetClassification(appointment);
								if (classData != null && classData.labelValue.Length > 0)
								{
									mModule.EmbedIntoBody(appointment, Originator.Adhoc, classData.labelValue, emailBody, ref recipInfo);
								}
								else
									mModule.AddWatermark(appointment, string.Empty, AddinModule.INTEGRATION_TYPE.ELVEDOR, ref recipInfo);
							}
							break;
						// Uses the same prompt as FORCEUSER, but inspection runs unconditionally
						// and no event report is sent.
						case CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT:
							{
								Originator originator = Originator.Adhoc;
								ClassificationData classData = mModule.GetClassification(appointment);
								if (classData == null)
								{
									List<string> menuItemsCopy = new List<String>();
									string menuItemsStr = string.Empty;
									string menuItemLabel = string.Empty;
									mModule.DefineLanguage();
									lock (mModule.mSettingsLock)
									{
										if (mModule.mMenuItems.Count <= 0)
											break;
										foreach (string item_ in mModule.mMenuItems)
										{
											menuItemsCopy.Add(item_);
											menuItemsStr += (item_ + '\0');
										}
										menuItemsStr += '\0';
										menuItemLabel = mModule.mClassificationCfg.mainLabelName;
									}
									int i = AddinModule.SelectEmailClassification(menuItemsStr);
									if (i < 0)
									{
										e.Cancel = true;
										mModule.WriteLog(LogLevel.INFO, "OutlookItemsEvents.BeforeItemMove (appointment) canceled by user");
										return;
									}
									classData = new ClassificationData();
									classData.labelName = menuItemLabel;
									classData.labelValue = menuItemsCopy[i];
									mModule.SetClassification(appointment, classData);
									originator = Originator.ForcedUser;
								}
								bool b = this.mModule.InspectAppointmentItem(appointment, originator, ref recipInfo, ref emailBody, out itemCanceled);
								if (itemCanceled)
								{
									e.Cancel = true;
									mModule.WriteLog(LogLevel.INFO, "OutlookItemsEvents.BeforeItemMove (appointment) canceled");
									return;
								}
								dlpScannedState = b ? DLPScannedHeaderState.Scanned : DLPScannedHeaderState.No_need;
								classData = mModule.GetClassification(appointment);
								if (classData.labelValue.Length > 0)
								{
									mModule.EmbedIntoBody(appointment, originator, classData.labelValue, emailBody, ref recipInfo);
								}
								else
									mModule.AddWatermark(appointment, string.Empty, AddinModule.INTEGRATION_TYPE.ELVEDOR, ref recipInfo);
							}
							break;
					}
					// Reached after any case that did not cancel, including the empty-menu break;
					// the state passed is Disabled if no inspection ran.
					mModule.AddDLPScannedHeader(dlpScannedState);
					// Saves only when the item has unsaved changes.
					if (!appointment.Saved)
						appointment.Save();
				}
				catch (System.Exception ex)
				{
					mModule.WriteLog(LogLevel.EXCEPTION, "OutlookItemsEvents.BeforeItemMove: " + ex.Message);
				}
			}
		}
	}
}
