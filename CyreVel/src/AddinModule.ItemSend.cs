/*
 * Handles Outlook's item-send event for the add-in, along with the helpers it uses: reading and
 * deleting classification headers and user properties, rewriting mail and meeting subjects from a
 * template, and checking whether an item is the one open in the active inspector.
 * adxOutlookAppEvents1_ItemSend branches on mIntegration. The NORDATO and MSIP paths inspect
 * recipients, add a watermark, a scan-result header and internet headers, then return. Every other
 * mode continues into the ELVEDOR path, where mail items go to ProcessItemSend_MailItem and
 * meeting items to ProcessItemSend_MeetingItem. Setting e.Cancel stops the send and keeps the
 * item-events connection; otherwise the connection is removed. Shared settings are read under
 * mSettingsLock.
 */
using AddinExpress.MSO;
using System;
using System.Runtime.InteropServices;

namespace CyreVel
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Selects which send path the handler takes. It is volatile, so every read in the handler
        /// fetches the current value rather than a cached copy.
        /// </summary>
        private volatile INTEGRATION_TYPE mIntegration;

        /// <summary>
        /// Tries two sources for the classification: first the named header property, then a scan
        /// of the raw header text. It returns null when neither source yields a classification.
        /// Every exception is logged and never rethrown, so callers only ever see a result or null.
        /// </summary>
        internal ClassificationData GetInternetHeader(Microsoft.Office.Interop.Outlook.MailItem mail)
        {
            ClassificationData result = null;
            Microsoft.Office.Interop.Outlook.PropertyAccessor accessor = null;
            try
            {
                accessor = mail.PropertyAccessor;
                // This inner try lets a failure to read the named property still fall through to
                // the raw header scan below, instead of ending the whole lookup.
                try
                {
                    // A string-named MAPI property whose name is mInternetHeaderName.
                    // DeleteInternetHeader builds the same id, so both methods address the same
                    // property.
                    string propId = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/" + mInternetHeaderName;
                    // The as cast yields null when the value is not a string, and
                    // UnPackClassification then receives null.
                    string internetHeaderString = accessor.GetProperty(propId) as string;
                    result = UnPackClassification(internetHeaderString);
                }
                catch (System.Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "GetInternetHeader-1: " + ex.Message);
                }

                // The fallback also runs when the named property was read but UnPackClassification
                // returned null for it.
                if (result == null)
                {
                    // The code treats this value as the whole header block, with one header per
                    // CRLF-terminated line. If the value is null, IndexOf throws and the outer
                    // catch logs it, so result stays null.
                    string allHeadersString = accessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x007D001F") as string;
                    // IndexOf finds the first occurrence of the name anywhere in the block,
                    // including inside another header's value. The search is case-sensitive, so a
                    // header whose name differs only in case is not found.
                    int headerNameStringIndex = allHeadersString.IndexOf(mInternetHeaderName);
                    if (headerNameStringIndex != -1)
                    {
                        // This skips past the name and then over any run of colons and spaces. For
                        // "X-Class: SECRET\r\n", with the name "X-Class", the index ends on the S.
                        headerNameStringIndex += mInternetHeaderName.Length;
                        while (allHeadersString[headerNameStringIndex] == ':' || allHeadersString[headerNameStringIndex] == ' ')
                            headerNameStringIndex++;
                        // The value ends at the next CRLF. A header on the last line with no
                        // trailing CRLF is not read, and result stays null. A folded header keeps
                        // only its first line.
                        int classificationEndIndex = allHeadersString.IndexOf("\r\n", headerNameStringIndex);
                        if (classificationEndIndex != -1)
                        {
                            // The length is end minus start. In the example above the value starts
                            // at 9 and the CRLF is at 15, so 6 characters, "SECRET", are passed
                            // on.
                            string header = allHeadersString.Substring(headerNameStringIndex, classificationEndIndex - headerNameStringIndex);
                            result = UnPackClassification(header);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetInternetHeader: " + ex.Message);
            }
            finally
            {
                // The accessor is released even when a read throws. The MailItem itself is not
                // released, because it belongs to the caller.
                if (accessor != null)
                    Marshal.ReleaseComObject(accessor);

            }
            return result;
        }

        /// <summary>
        /// Removes the named header property that GetInternetHeader reads first. Any failure, such
        /// as the property not being set, is only logged.
        /// </summary>
        private void DeleteInternetHeader(Microsoft.Office.Interop.Outlook.MailItem mail)
        {
            Microsoft.Office.Interop.Outlook.PropertyAccessor accessor = null;

            try
            {
                accessor = mail.PropertyAccessor;
                string propId = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/" + mInternetHeaderName;
                accessor.DeleteProperty(propId);
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteInternetHeader: " + ex.Message);
            }
            finally
            {
                if (accessor != null)
                    Marshal.ReleaseComObject(accessor);
            }
        }

        /// <summary>
        /// Deletes the user property named mCustomPropName when the item has one. Exceptions from
        /// the lookup and delete are swallowed without any logging.
        /// </summary>
        private void DeleteMailAttribute(Microsoft.Office.Interop.Outlook.MailItem mail)
        {
            Microsoft.Office.Interop.Outlook.UserProperties userProperties = null;
            Microsoft.Office.Interop.Outlook.UserProperty userProperty = null;

            try
            {
                userProperties = mail.UserProperties;
                userProperty = userProperties.Find(mCustomPropName);
                if (userProperty != null)
                    userProperty.Delete();
            }
            catch
            {}
            finally
            {
                // The two COM objects are released in the reverse order of acquisition: the single
                // property first, then the collection.
                if (userProperty != null)
                    Marshal.ReleaseComObject(userProperty);

                if (userProperties != null)
                    Marshal.ReleaseComObject(userProperties);
            }
        }

        /// <summary>
        /// Passes the Office UI language id to mLangStrings. When LanguageSettings is null, lid
        /// stays 0 and SetLang(0) is still called. An exception from the indexer is not caught
        /// here: it reaches the caller after the release. The forced-classification paths call this
        /// method right before showing the label menu.
        /// </summary>
        internal void DefineLanguage()
        {
            int lid = 0;
            Microsoft.Office.Core.LanguageSettings ls = OutlookApp.LanguageSettings;
            if (ls != null)
            {
                try
                {
                    lid = ls[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI];
                }
                finally
                {
                    Marshal.ReleaseComObject(ls);
                }
            }

            mLangStrings.SetLang(lid);
        }

        /// <summary>
        /// Adds a "DLPScanned" entry with the value success, fail or disabled to mInternetHeaders,
        /// but only when mDLPScannedHeaderEnabled is set. Any state other than Success or Fail maps
        /// to "disabled". Each send path calls this just before SetInternetHeaders or
        /// ProcessInternetHeadersAndStripTNEF.
        /// </summary>
        internal void AddDLPScannedHeader(DLPScannedHeaderState DLPScannedHeader)
        {
            if (mDLPScannedHeaderEnabled)
            {
                string prefix = "DLPScanned";
                if (DLPScannedHeader == DLPScannedHeaderState.Success)
                    mInternetHeaders.Add(prefix, "success");
                else if (DLPScannedHeader == DLPScannedHeaderState.Fail)
                    mInternetHeaders.Add(prefix, "fail");
                else
                    mInternetHeaders.Add(prefix, "disabled");
            }
        }

        /// <summary>
        /// Only logs the security flags value and its runtime type; it changes nothing on the mail.
        /// The type checks decide which log tag is written, and a read error is logged as an
        /// exception.
        /// </summary>
        private void GetSecurityFlags(Microsoft.Office.Interop.Outlook.MailItem mail)
        {

            string flags = "http://schemas.microsoft.com/mapi/proptag/0x6E010003";  // PidTagSecurityFlags

            Microsoft.Office.Interop.Outlook.PropertyAccessor pa = null;
            try
            {
                pa = mail.PropertyAccessor;
                object flagsObj = pa.GetProperty(flags);
                if (flagsObj != null)
                {
                    if (flagsObj is long int64Val)
                    {
                        WriteLog(LogLevel.DEBUG, "GetSecurityFlags-1: flagsObj = " + flagsObj.ToString());
                    }
                    else if (flagsObj is int int32Val)
                    {
                        WriteLog(LogLevel.DEBUG, "GetSecurityFlags-2: flagsObj = " + flagsObj.ToString());
                    }
                    else if (flagsObj is string)
                    {
                        WriteLog(LogLevel.DEBUG, "GetSecurityFlags-3: flagsObj = " + flagsObj.ToString());
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, "GetSecurityFlags: flagsObj is of unknown type: " + flagsObj.ToString());
                    }
                }
                else
                {
                    WriteLog(LogLevel.DEBUG, "GetSecurityFlags: flagsObj is null");
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetSecurityFlags: " + ex.Message);
            }
            finally
            {
                if (pa != null)
                    Marshal.ReleaseComObject(pa);
            }
        }

        /// <summary>
        /// Returns true only when item is the same COM object as the active inspector's current
        /// item. It compares the IUnknown pointers, because COM identity is defined by IUnknown,
        /// not by the managed wrappers. It returns false when no inspector is open, when the
        /// inspector has no item, or on any exception.
        /// </summary>
        private bool IsOpenInActiveInspector(object item)
        {
            bool retValue = false;
            Microsoft.Office.Interop.Outlook.Inspector inspector = null;
            object currentItem = null;
            IntPtr ppv = IntPtr.Zero;
            IntPtr pUnk = IntPtr.Zero;

            try
            {
                inspector = OutlookApp.ActiveInspector();
                if (inspector != null)
                {
                    currentItem = inspector.CurrentItem;
                    if (currentItem != null)
                    {
                        // GetIUnknownForObject adds a COM reference for each pointer. The finally
                        // block balances these with Marshal.Release.
                        pUnk = Marshal.GetIUnknownForObject(item);
                        ppv = Marshal.GetIUnknownForObject(currentItem);

                        if (pUnk == ppv)
                            retValue = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "IsOpenInActiveInspector: " + ex.Message);
            }
            finally
            {
                if (ppv != IntPtr.Zero)
                    Marshal.Release(ppv);

                if (pUnk != IntPtr.Zero)
                    Marshal.Release(pUnk);

                if (currentItem != null)
                    Marshal.ReleaseComObject(currentItem);

                if (inspector != null)
                    Marshal.ReleaseComObject(inspector);
            }
            return retValue;
        }

        /// <summary>
        /// The steps run in a fixed order: the voting-response shortcut, the reset for NONE, the
        /// NORDATO branch, the MSIP branch, and finally the ELVEDOR path, which also receives NONE.
        /// e.Cancel is set only when an inspection or the user cancels. Exceptions are logged and
        /// the send goes ahead.
        /// </summary>
        private void adxOutlookAppEvents1_ItemSend(object sender, ADXOlItemSendEventArgs e)
        {
            WriteLog(LogLevel.INFO, "ItemSend entered");

            // voting buttons clicked and sent without editing - make skip
            if ((e.Item is Microsoft.Office.Interop.Outlook.MailItem mail) && !String.IsNullOrEmpty(mail.VotingResponse) && IsOpenInActiveInspector(e.Item) != true)
            {
                // A voting response that is not open in the active inspector only gets its headers
                // processed. Inspection, watermarking and the label prompt are all skipped, and
                // the send is never cancelled.
                ClassificationData classData = GetClassification(e.Item);
                ProcessInternetHeadersAndStripTNEF(e.Item, classData, null);
                WriteLog(LogLevel.DEBUG, "Voting response without editing - skipped");  //  ItemSend - Voting
                return;
            }


            // NONE is neither NORDATO nor MSIP, so it falls through to the ELVEDOR path. There,
            // status OFF means only the optional inspection and a watermark take place.
            if (mIntegration == INTEGRATION_TYPE.NONE)
            {
                mClassificationStatus = CLASSIFICATION_STATUS.OFF;
                mAdhoc = false;
            }


            // This stays Disabled unless network inspection runs. In that case it becomes Success
            // or Fail according to the inspection result.
            DLPScannedHeaderState DLPScannedHeader = DLPScannedHeaderState.Disabled;

            // NORDATO and MSIP sends are handled entirely here and return early; only the ELVEDOR
            // path continues below.
            if (mIntegration == INTEGRATION_TYPE.NORDATO)
            {
                try
                {
                    // A non-mail item, such as a meeting, skips all NORDATO processing. Because
                    // e.Cancel stays false, it still reaches the finally block, which removes the
                    // connection.
                    Microsoft.Office.Interop.Outlook.MailItem mailItemNordato = e.Item as Microsoft.Office.Interop.Outlook.MailItem;
                    if (mailItemNordato != null)
                    {
                        // The same header value feeds both the recipient inspection and the
                        // watermark.
                        string nordatoInternetHeader = GetNordatoInternetHeader(e.Item);
                        RecipientsInfo recipientsInfo = null;

                        // inspect mail recipients
                        if (mNetworkInspection == true)
                        {
                            bool cancel = false;
                            // recipientsInfo is passed by ref so the inspection can fill it and
                            // AddWatermark can reuse it.
                            bool inspectResult = InspectMailNordato(mailItemNordato, nordatoInternetHeader, out cancel, ref recipientsInfo);
                            if (cancel == true)
                            {
                                // The return inside the try still runs the finally block. Since
                                // Cancel is now true, the finally leaves the connection in place.
                                e.Cancel = true;
                                // don't remove ItemEvents connection if event is canceled, so the connection will not be lost
                                WriteLog(LogLevel.INFO, "ItemSend canceled");
                                return;
                            }
                            else
                                DLPScannedHeader = inspectResult ? DLPScannedHeaderState.Success : DLPScannedHeaderState.Fail;
                        }

                        // AddDLPScannedHeader runs before SetInternetHeaders, so the DLPScanned
                        // entry is already in mInternetHeaders when the headers are set.
                        AddWatermark(mailItemNordato, nordatoInternetHeader, INTEGRATION_TYPE.NORDATO, ref recipientsInfo);
                        AddDLPScannedHeader(DLPScannedHeader);

                        // set internet headers
                        SetInternetHeaders(mailItemNordato);
                    }
                }
                catch (System.Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "ItemSend: " + ex.Message);
                }
                finally
                {
                    // The connection is removed whenever the send goes ahead, including after an
                    // exception that was logged.
                    if (e.Cancel != true)
                    {
                        if (mItemEventsNordato.IsConnected == true)
                            mItemEventsNordato.RemoveConnection();
                    }
                }
                WriteLog(LogLevel.INFO, "ItemSend exited");
                return;
            }

            // Unlike the NORDATO branch, the MSIP branch has no finally block and does not touch
            // any item-events connection.
            if (mIntegration == INTEGRATION_TYPE.MSIP)
            {
                try
                {
                    // https://learn.microsoft.com/en-us/purview/sensitivity-labels-office-apps                     

                    var mailItemMSIP = e.Item as Microsoft.Office.Interop.Outlook.MailItem;
                    if (mailItemMSIP != null)
                    {
                        // The label id and name stay empty when no label can be read from the
                        // header. Inspection then receives an empty id, and the watermark an empty
                        // name.
                        string labelId = string.Empty;
                        string labelName = string.Empty;
                        RecipientsInfo recipientsInfo = null;
                        var msipInternetHeaderString = GetMSIPInternetHeader(e.Item);
                        var msipLabel = MSIPLabelFromInternetHeader(msipInternetHeaderString);
                        if (msipLabel != null)
                        {
                            labelId = msipLabel.id;
                            labelName = msipLabel.name;
                        }
                        // inspect mail recipients
                        if (mNetworkInspection == true)
                        {
                            bool cancel = false;
                            
                            bool inspectResult = InspectMailMSIP(mailItemMSIP, labelId, out cancel, ref recipientsInfo);
                            if (cancel == true)
                            {
                                e.Cancel = true;
                                // don't remove ItemEvents connection if event is canceled, so the connection will not be lost
                                WriteLog(LogLevel.INFO, "ItemSend canceled");
                                return;
                            }
                            else
                                DLPScannedHeader = inspectResult ? DLPScannedHeaderState.Success : DLPScannedHeaderState.Fail;                            
                        }
                        AddWatermark(mailItemMSIP, labelName, INTEGRATION_TYPE.MSIP, ref recipientsInfo);
                        AddDLPScannedHeader(DLPScannedHeader);

                        // set internet headers
                        SetInternetHeaders(mailItemMSIP);
                    }
                }
                catch (System.Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "ItemSend: " + ex.Message);
                }
                WriteLog(LogLevel.INFO, "ItemSend exited");
                return;
            }



            // continue for mIntegration == ELVEDOR
            mItemSendEventIsRunning = true;
            // The running flag set just above is cleared only after this try/finally. It therefore
            // covers both the item processing and the connection cleanup.
            try
            {
                if (e.Item is Microsoft.Office.Interop.Outlook.MailItem)
                {
                    ProcessItemSend_MailItem(e);
                }
                else if (e.Item is Microsoft.Office.Interop.Outlook.MeetingItem)
                {
                    ProcessItemSend_MeetingItem(e);
                }
                else
                {
                    // Other item classes are only logged. Their Class is read through late binding
                    // because their type is not known here, and the send is not cancelled.
                    Microsoft.Office.Interop.Outlook.OlObjectClass itemClass = (Microsoft.Office.Interop.Outlook.OlObjectClass)e.Item.GetType().InvokeMember("Class", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty, null, e.Item, new object[0]);
                    WriteLog(LogLevel.INFO, "ItemSend: WARNING! e.Item Class = " + itemClass);
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ItemSend: " + ex.Message);
            }
            finally
            {
                // This follows the same rule as the NORDATO branch: a cancelled send keeps the
                // inspector item-events connection, any other outcome removes it.
                if (e.Cancel != true)
                {
                    if (mInspectorItemEvents.IsConnected == true)
                        mInspectorItemEvents.RemoveConnection();
                }
            }

            mItemSendEventIsRunning = false;
            WriteLog(LogLevel.INFO, "ItemSend exited");
        }


        /// <summary>
        /// Runs the classification step that mClassificationStatus selects, then, for every status,
        /// the subject rewrite, the scan-result header, internet header processing and bookmark
        /// removal. Any cancel sets e.Cancel and returns before those later steps.
        /// </summary>
        private void ProcessItemSend_MailItem(ADXOlItemSendEventArgs e)
        {
            Microsoft.Office.Interop.Outlook.MailItem mail = e.Item as Microsoft.Office.Interop.Outlook.MailItem;
            if (mail == null)
                return;

            RecipientsInfo recipientsInfo = null;
            string subject = string.Empty;
            bool cancel = false;
            DLPScannedHeaderState DLPScannedHeader = DLPScannedHeaderState.Disabled;
            ClassificationData classData = null;

            // There is no default case. A status not listed skips straight to the steps after the
            // switch, with classData null and the scan header Disabled.
            switch (mClassificationStatus)
            {
                case CLASSIFICATION_STATUS.OFF: // plugin is not active (administrator override)
                    if (mNetworkInspection == true)
                    {
                        // With classification off, inspection still runs when enabled and is
                        // reported as ad hoc. The item then gets a watermark instead of an
                        // embedded label.
                        bool inspectResult = InspectMailItem(mail, Originator.Adhoc, ref recipientsInfo, ref subject, out cancel);
                        if (cancel == true)
                        {
                            // cancel the event, don't remove ItemEvents connection, so the connection will not be lost, i.e. the next event will be processed normally
                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (mail) canceled");
                            return;
                        }
                        else
                        {
                            DLPScannedHeader = inspectResult ? DLPScannedHeaderState.Success : DLPScannedHeaderState.Fail;
                        }
                    }
                    // replace with ELVEDOR logo
                    AddWatermark(mail, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);
                    break;
                // Ad hoc mode: inspection is optional, no label is forced, and an existing label
                // is embedded into the body.
                case CLASSIFICATION_STATUS.ADHOC_ONLY:
                    if (mNetworkInspection == true)
                    {
                        bool inspectResult = InspectMailItem(mail, Originator.Adhoc, ref recipientsInfo, ref subject, out cancel);
                        if (cancel == true)
                        {
                            // cancel the event, don't remove ItemEvents connection, so the connection will not be lost, i.e. the next event will be processed normally
                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (mail) canceled");
                            return;
                        }
                        else
                        {
                            DLPScannedHeader = inspectResult ? DLPScannedHeaderState.Success : DLPScannedHeaderState.Fail;
                        }
                    }
                    classData = GetClassification(mail);
                    // A classification whose label value is empty is treated like no
                    // classification and gets the watermark instead.
                    if (classData != null && String.IsNullOrEmpty(classData.labelValue) == false)
                    {
                        // The label name is replaced with the configured main label name before it
                        // is embedded. The lock keeps that name consistent with the rest of the
                        // settings.
                        lock (mSettingsLock)
                        {
                            // It was "User: xxx", now it is US email, changed from US email to user
                            if (classData.labelName != mClassificationCfg.mainLabelName)
                                classData.labelName = mClassificationCfg.mainLabelName;
                        }
                        // subject was possibly filled in by InspectMailItem. It stays empty when
                        // network inspection is off.
                        EmbedIntoBody(mail, Originator.Adhoc, classData.labelValue, subject, ref recipientsInfo);

                        // send UserClassificationEvent now only if network inspection is not set..., otherwise send
                        // it with the custom header, if sending the event failed
                        if (mNetworkInspection == false && mSettingsRaw.adhoc.eventReport == true)
                            SendUserClassificationEvent(mail, classData, ref recipientsInfo);
                    }
                    else
                    {
                        AddWatermark(mail, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);
                    }
                    break;
                // Forced-user mode: when the mail has no classification, the user must pick one
                // from the menu, or the send is cancelled.
                case CLASSIFICATION_STATUS.FORCEUSER:
                    Originator origin = Originator.Adhoc;
                    classData = GetClassification(mail);
                    // ...there is no classification in the mail -> force the user to make one
                    if (classData == null)
                    {
                        System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
                        string menuItemsString = string.Empty;
                        string mainLabelName = string.Empty;

                        DefineLanguage();
                        lock (mSettingsLock)
                        {
                            // The menu string puts "\0" after each item and one extra "\0" at the
                            // end. For items A and B it becomes "A\0B\0\0".
                            if (mMenuItems.Count > 0)
                            {
                                foreach (string s in mMenuItems)
                                {
                                    labels.Add(s);
                                    menuItemsString += s + "\0";
                                }
                                menuItemsString += "\0";
                                mainLabelName = mClassificationCfg.mainLabelName;
                            }
                            else    // no menu items
                            {
                                // A lock is not a loop, so this break leaves the switch and
                                // releases the lock. classData stays null, so inspection, body
                                // embedding and the event are skipped, and only the steps after
                                // the switch run.
                                break;
                            }
                        }
                        // A negative value means the user cancelled. Otherwise the value indexes
                        // labels, the copy made under the lock.
                        int menuIndex = SelectEmailClassification(menuItemsString);
                        if (menuIndex < 0) // user canceled
                        {
                            e.Cancel = true;    // cancel Send event, don't remove ItemEvents connection, so the connection will not be lost
                            WriteLog(LogLevel.INFO, "ItemSend (mail) canceled by user");
                            return;
                        }
                        classData = new ClassificationData();
                        classData.labelName = mainLabelName;
                        // The selection is an index into labels, which was copied under the lock so
                        // it matches the menu the user saw.
                        classData.labelValue = labels[menuIndex];
                        SetClassification(mail, classData);  //  this also sets mClassificationStatus...

                        // Marking the origin as ForcedUser makes InspectMailItem and the
                        // event-report check use the forceUser settings instead of the adhoc ones.
                        origin = Originator.ForcedUser;
                    }
                    else
                    {
                        lock (mSettingsLock)
                        {
                            // It was "User: xxx", now it is US email, changed from US email to user
                            if (classData.labelName != mClassificationCfg.mainLabelName)
                                classData.labelName = mClassificationCfg.mainLabelName;
                        }
                    }

                    if (mNetworkInspection == true)
                    {
                        bool inspectResult = InspectMailItem(mail, origin, ref recipientsInfo, ref subject, out cancel);
                        if (cancel == true)
                        {
                            // cancel the event, don't remove ItemEvents connection, so the connection will not be lost, i.e. the next event will be processed normally
                            e.Cancel = true;
                            WriteLog(LogLevel.INFO, "ItemSend (mail) canceled");
                            return;
                        }
                        else
                        {
                            DLPScannedHeader = inspectResult ? DLPScannedHeaderState.Success : DLPScannedHeaderState.Fail;
                        }
                    }
                    // classData is set in both branches above. An empty label value falls back to
                    // the watermark.
                    if (classData.labelValue.Length > 0)
                    {
                        // After embedding, the event goes out only when inspection is off and the
                        // report flag for this origin is set: adhoc for an existing label,
                        // forceUser for one the user just picked.
                        EmbedIntoBody(mail, origin, classData.labelValue, subject, ref recipientsInfo);

                        // send UserClassificationEvent now only if network inspection is not set..., otherwise send
                        // it with the custom header, if sending the event failed
                        if (mNetworkInspection == false && ((origin == Originator.Adhoc && mSettingsRaw.adhoc.eventReport == true) ||
                            (origin == Originator.ForcedUser && mSettingsRaw.forceUser.eventReport == true)))
                            SendUserClassificationEvent(mail, classData, ref recipientsInfo);
                    }
                    else
                        AddWatermark(mail, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);
                    break;
                // Agent mode always inspects, whatever mNetworkInspection says, always as ad hoc,
                // never prompts the user and never sends the classification event.
                case CLASSIFICATION_STATUS.AGENT:       // forced no user intervention
                    bool agentInspectResult = InspectMailItem(mail, Originator.Adhoc, ref recipientsInfo, ref subject, out cancel);
                    if (cancel == true)
                    {
                        // cancel the event, don't remove ItemEvents connection, so the connection will not be lost, i.e. the next event will be processed normally
                        e.Cancel = true;
                        WriteLog(LogLevel.INFO, "ItemSend (mail) canceled");
                        return;
                    }
                    else
                    {
                        DLPScannedHeader = agentInspectResult ? DLPScannedHeaderState.Success : DLPScannedHeaderState.Fail;
                    }
                    classData = GetClassification(mail);
                    if (classData != null && classData.labelValue.Length > 0)
                        EmbedIntoBody(mail, Originator.Adhoc, classData.labelValue, subject, ref recipientsInfo);
                    else
                        AddWatermark(mail, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);

                    // Here the label name is normalized after embedding rather than before it. The
                    // normalized name is what the subject and header steps below receive.
                    if (classData != null)
                    {
                        lock (mSettingsLock)
                        {
                            // It was "User: xxx", now it is US email, changed from US email to user
                            if (classData.labelName != mClassificationCfg.mainLabelName)
                                classData.labelName = mClassificationCfg.mainLabelName;
                        }
                    }
                    break;
                // This mode combines the forced-user prompt with the mandatory agent inspection.
                // When the mail already has a classification, it is not normalized before the
                // inspection.
                case CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT:
                    Originator origin1 = Originator.Adhoc;
                    classData = GetClassification(mail);
                    // ...there is no classification in the mail -> force the user to make one
                    if (classData == null)
                    {
                        System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
                        string menuItemsString = string.Empty;
                        string mainLabelName = string.Empty;

                        DefineLanguage();
                        lock (mSettingsLock)
                        {
                            if (mMenuItems.Count > 0)
                            {
                                foreach (string s in mMenuItems)
                                {
                                    labels.Add(s);
                                    menuItemsString += s + "\0";
                                }
                                menuItemsString += "\0";
                                mainLabelName = mClassificationCfg.mainLabelName;
                            }
                            else    // no menu items
                            {
                                break;
                            }
                        }
                        int menuIndex = SelectEmailClassification(menuItemsString);
                        if (menuIndex < 0) // user canceled
                        {
                            e.Cancel = true;    // cancel Send event, don't remove ItemEvents connection, so the connection will not be lost
                            WriteLog(LogLevel.INFO, "ItemSend (mail) canceled by user");
                            return;
                        }
                        classData = new ClassificationData();
                        classData.labelName = mainLabelName;
                        classData.labelValue = labels[menuIndex];
                        SetClassification(mail, classData);  //  this also sets mClassificationStatus...

                        origin1 = Originator.ForcedUser;
                    }

                    bool inspectResult1 = InspectMailItem(mail, origin1, ref recipientsInfo, ref subject, out cancel);
                    if (cancel == true)
                    {
                        // cancel the event, don't remove ItemEvents connection, so the connection will not be lost, i.e. the next event will be processed normally
                        e.Cancel = true;
                        WriteLog(LogLevel.INFO, "ItemSend (mail) canceled");
                        return;
                    }
                    else
                    {
                        DLPScannedHeader = inspectResult1 ? DLPScannedHeaderState.Success : DLPScannedHeaderState.Fail;
                    }

                    // The classification is read again after the inspection, replacing the earlier
                    // value. If this read returns null, the watermark path runs and the subject
                    // and header steps get null.
                    classData = GetClassification(mail);
                    if (classData != null && classData.labelValue.Length > 0)
                        EmbedIntoBody(mail, origin1, classData.labelValue, subject, ref recipientsInfo);
                    else
                        AddWatermark(mail, string.Empty, INTEGRATION_TYPE.ELVEDOR, ref recipientsInfo);

                    if (classData != null)
                    {
                        lock (mSettingsLock)
                        {
                            // It was "User: xxx", now it is US email, changed from US email to user
                            if (classData.labelName != mClassificationCfg.mainLabelName)
                                classData.labelName = mClassificationCfg.mainLabelName;
                        }
                    }
                    break;
            }

            // The subject rewrite runs for every status, possibly with classData null, in which
            // case the label text becomes empty.
            if (mSubjectEnabled == true)
                ProcessMailSubject(mail, classData);

            AddDLPScannedHeader(DLPScannedHeader);
            // Headers are written with the classData left by the switch, including the normalized
            // label name.
            ProcessInternetHeadersAndStripTNEF(mail, classData, null);

            // The format check is true for every format except rich text, because HTML is also not
            // rich text. So both plain-text and HTML bodies lose the bookmark.
            if (mInsertBookmark == true)
            {
                if (mail.BodyFormat == Microsoft.Office.Interop.Outlook.OlBodyFormat.olFormatHTML || mail.BodyFormat != Microsoft.Office.Interop.Outlook.OlBodyFormat.olFormatRichText)
                    DeleteBookmark(mail);
            }
        }


        /// <summary>
        /// Rewrites the mail subject from the configured template, which holds the
        /// CLASSIFICATION_LABEL and EMAIL_SUBJECT placeholders. A new mail always gets the
        /// template. A reply or forward changes only when its label differs from the parent's, via
        /// ProcessPrefixedSubject.
        /// </summary>
        private void ProcessMailSubject(Microsoft.Office.Interop.Outlook.MailItem mail, ClassificationData classData)
        {
            string subjectTemplate;
            lock (mSettingsLock)
            {
                subjectTemplate = mSettingsRaw.subjectTemplate;
            }

            // An empty template turns subject rewriting off entirely.
            if (subjectTemplate == string.Empty)
                return;

            string subject = (mail.Subject != null) ? mail.Subject : string.Empty;
            string prefix = string.Empty;
            // Only these four exact prefixes, each with one space, are split off. For "Fw:
            // Budget", prefix is "Fw: " and subject is "Budget". Any other prefix is treated as
            // part of a new subject, so the template wraps the whole text.
            if (subject.StartsWith("RE: ") || subject.StartsWith("FW: ") || subject.StartsWith("Re: ") || subject.StartsWith("Fw: "))
            {
                prefix = subject.Substring(0, 4);
                subject = subject.Substring(4);
            }
            int index = -1;
            // index receives the position of the label value in the configured list.
            // ProcessPrefixedSubject uses it to compare rank with the parent's label.
            ClassificationValue classValue = (classData != null) ? GetClassificationValueData(classData.labelValue, out index) : null;
            string labelValueText = (classValue != null) ? classValue.text : string.Empty;

            if (prefix == string.Empty)     //  not "RE: " or "FW: "
            {
                // With label text "Internal", subject "Budget", and a template of the label
                // placeholder, a space, then the subject placeholder, the result is "Internal
                // Budget".
                subjectTemplate = subjectTemplate.Replace(CLASSIFICATION_LABEL, labelValueText);
                subjectTemplate = subjectTemplate.Replace(EMAIL_SUBJECT, subject);
                mail.Subject = subjectTemplate;
            }
            else
            {
                if (classData == null)
                    return;
                if (classValue == null)
                    return;

                // A null parent value means no parent classification was found, and the subject is
                // left unchanged.
                string parentValue = GetClassificationParent(mail);
                if (parentValue == null)
                    return;
                if (parentValue == classData.labelValue)    // no parent exists or parent classification is the same as children
                    return;
                string emailSubject = ProcessPrefixedSubject(labelValueText, index, parentValue, prefix, subject, subjectTemplate);
                if (emailSubject != string.Empty)
                    mail.Subject = emailSubject;
            }
        }

        /// <summary>
        /// Rewrites a meeting item's subject from the template. It first decides whether the item
        /// is a response, which is any item except a request sent by its organizer. Responses have
        /// everything up to the first ": " split off as a prefix. Prefixed subjects are then
        /// adjusted against the parent label, as for mail.
        /// </summary>
        private void ProcessMeetingSubject(Microsoft.Office.Interop.Outlook.MeetingItem meeting, ClassificationData classData)
        {
            string subjectTemplate;
            lock (mSettingsLock)
            {
                subjectTemplate = mSettingsRaw.subjectTemplate;
            }
            if (subjectTemplate == string.Empty)
                return;

            Microsoft.Office.Interop.Outlook.AppointmentItem associatedAppointment = null;
            try
            {
                bool sendingAccept = true;
                try
                {
                    associatedAppointment = meeting.GetAssociatedAppointment(false);
                    // A request whose own appointment is marked as organized is the organizer's
                    // invitation, not a response, so no prefix is split off.
                    if (meeting.MessageClass == "IPM.Schedule.Meeting.Request" && associatedAppointment.ResponseStatus == Microsoft.Office.Interop.Outlook.OlResponseStatus.olResponseOrganized)
                        sendingAccept = false;
                }
                catch (System.Exception ex) // associated appointment can be obtained only if the meeting is sent by you; if you are inspecting the meeting by reading and selecting "Accept", an exception is thrown
                {
                    sendingAccept = false;
                    WriteLog(LogLevel.EXCEPTION, "ProcessMeetingSubject-1: " + ex.Message);
                }

                //    associatedAppointment can be null, in case of Cancel...
                string subject = (meeting.Subject != null) ? meeting.Subject : string.Empty;
                string prefix = string.Empty;
                if (sendingAccept == true)
                {
                    // For a response, the prefix is everything through the first ": ", whatever
                    // word comes before it. "Accepted: Review" splits into "Accepted: " and
                    // "Review".
                    int index = subject.IndexOf(": ");
                    if (index != -1)
                    {
                        prefix = subject.Substring(0, index + 2);
                        subject = subject.Substring(index + 2);
                    }
                }
                else if (associatedAppointment == null)     //  reply not allowed
                {
                    // With no associated appointment and no response, only the forward prefixes
                    // are split off.
                    if (subject.StartsWith("FW: ") || subject.StartsWith("Fw: "))
                    {
                        prefix = subject.Substring(0, 4);
                        subject = subject.Substring(4);
                    }
                }
                int index1 = -1;
                ClassificationValue classValue = (classData != null) ? GetClassificationValueData(classData.labelValue, out index1) : null;
                string labelValueText = (classValue != null) ? classValue.text : string.Empty;

                // With no prefix, the template is applied to the whole subject, which is the case
                // for the organizer's own request.
                if (prefix == string.Empty)
                {
                    subjectTemplate = subjectTemplate.Replace(CLASSIFICATION_LABEL, labelValueText);
                    subjectTemplate = subjectTemplate.Replace(EMAIL_SUBJECT, subject);
                    meeting.Subject = subjectTemplate;
                }
                else
                {
                    // A cancellation with a prefix gets the template reapplied and the prefix kept
                    // in front, with no comparison against a parent label.
                    if (associatedAppointment != null && meeting.MessageClass == "IPM.Schedule.Meeting.Canceled")
                    {
                        subjectTemplate = subjectTemplate.Replace(CLASSIFICATION_LABEL, labelValueText);
                        subjectTemplate = subjectTemplate.Replace(EMAIL_SUBJECT, subject);
                        meeting.Subject = prefix + subjectTemplate;
                        return;
                    }
                    if (classData == null)
                        return;
                    if (classValue == null)
                        return;

                    ClassificationData classDataParent = null;
                    string parentValue = string.Empty;
                    // The parent label comes from the associated appointment when there is one,
                    // otherwise from the meeting itself. Null or empty means no change.
                    if (associatedAppointment != null)
                    {
                        classDataParent = GetClassification(associatedAppointment);
                        if (classDataParent != null)
                            parentValue = classDataParent.labelValue;
                    }
                    else
                        parentValue = GetClassificationParent(meeting);
                    if (String.IsNullOrEmpty(parentValue) == true)
                        return;

                    if (parentValue == classData.labelValue)
                        return;

                    string emailSubject = ProcessPrefixedSubject(labelValueText, index1, parentValue, prefix, subject, subjectTemplate);
                    if (emailSubject != string.Empty)
                        meeting.Subject = emailSubject;
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessMeetingSubject: " + ex.Message);
            }
            finally
            {
                if (associatedAppointment != null)
                    Marshal.ReleaseComObject(associatedAppointment);
            }
        }

        /// <summary>
        /// Builds the new subject for a reply, forward or response whose label differs from the
        /// parent's. Where the parent label appears, it is replaced with the current label text. An
        /// empty return means the caller leaves the subject unchanged.
        /// </summary>
        private string ProcessPrefixedSubject(string labelValueText, int currentValueIndex, string parentValue, string prefix, string subject, string subjectTemplate)
        {
            string emailSubject = string.Empty;
            int parentValueIndex;
            // parentValueIndex is -1 when the parent value is not in the configured list, and
            // parentClassValue is then not used.
            ClassificationValue parentClassValue = GetClassificationValueData(parentValue, out parentValueIndex);
            if (parentValueIndex != -1)
            {
                // Only a current label ranked below the parent's changes the subject. Otherwise
                // emailSubject stays empty.
                if (currentValueIndex < parentValueIndex)   // this email has lower classification than in the original email, change it to original email classification
                {
                    int index = -1;
                    // The longer of the parent's value and text is searched first, so a shorter
                    // one contained in it cannot match only part of it. With value "C-Internal"
                    // and text "Internal", searching "Internal" first in "C-Internal Budget" would
                    // leave "C-" behind.
                    if (parentValue.Length > parentClassValue.text.Length)
                    {
                        index = subject.IndexOf(parentValue);
                        if (index >= 0)
                        {
                            subject = subject.Remove(index, parentValue.Length);
                            subject = subject.Insert(index, labelValueText);
                            emailSubject = prefix + subject;
                        }
                        else
                        {
                            index = subject.IndexOf(parentClassValue.text);
                            if (index >= 0)
                            {
                                subject = subject.Remove(index, parentClassValue.text.Length);
                                subject = subject.Insert(index, labelValueText);
                                emailSubject = prefix + subject;
                            }
                        }
                    }
                    else
                    {
                        index = subject.IndexOf(parentClassValue.text);
                        if (index >= 0)
                        {
                            subject = subject.Remove(index, parentClassValue.text.Length);
                            subject = subject.Insert(index, labelValueText);
                            emailSubject = prefix + subject;
                        }
                        else
                        {
                            index = subject.IndexOf(parentValue);
                            if (index >= 0)
                            {
                                subject = subject.Remove(index, parentValue.Length);
                                subject = subject.Insert(index, labelValueText);
                                emailSubject = prefix + subject;
                            }
                        }
                    }
                    // index holds the result of the last search, so -1 here means neither form was
                    // found. The template is then applied to the prefix-free subject, and the
                    // prefix is put back in front.
                    if (index == -1)
                    {
                        subjectTemplate = subjectTemplate.Replace(CLASSIFICATION_LABEL, labelValueText);
                        subjectTemplate = subjectTemplate.Replace(EMAIL_SUBJECT, subject);
                        emailSubject = prefix + subjectTemplate;
                    }
                }
            }
            else  // this is probably in this implementation unnecessary...
            {
                // When the parent value is not in the list, only the raw value is replaced. There
                // is no fallback to the template, so if it is not found the subject is left as is.
                int index = subject.IndexOf(parentValue);
                if (index >= 0)
                {
                    subject = subject.Remove(index, parentValue.Length);
                    subject = subject.Insert(index, labelValueText);
                    emailSubject = prefix + subject;
                }
            }

            return emailSubject;
        }

        /// <summary>
        /// For a meeting request whose own appointment is marked as organized, writes classData
        /// onto that appointment and saves it. Other message classes, or a null classData, do
        /// nothing. Exceptions are logged.
        /// </summary>
        private void UpdateAssociatedAppointmentClassification(Microsoft.Office.Interop.Outlook.MeetingItem meeting, ClassificationData classData)
        {
            if (meeting.MessageClass == "IPM.Schedule.Meeting.Request" && classData != null)
            {
                Microsoft.Office.Interop.Outlook.AppointmentItem associatedAppointment = null;
                try
                {
                    associatedAppointment = meeting.GetAssociatedAppointment(false);
                    if (associatedAppointment.ResponseStatus == Microsoft.Office.Interop.Outlook.OlResponseStatus.olResponseOrganized)
                    {
                        SetClassification(associatedAppointment, classData);
                        associatedAppointment.Save();
                    }
                }
                catch (System.Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "UpdateAssociatedAppointmentClassification: " + ex.Message);
                }
                finally
                {
                    if (associatedAppointment != null)
                        Marshal.ReleaseComObject(associatedAppointment);
                }
            }
        }

        /// <summary>
        /// Returns null when the meeting has no associated appointment or the lookup throws. The
        /// exception is logged.
        /// </summary>
        private ClassificationData GetClassificationOfAssociatedAppointment(Microsoft.Office.Interop.Outlook.MeetingItem meeting)
        {
            ClassificationData classData = null;
            Microsoft.Office.Interop.Outlook.AppointmentItem associatedAppointment = null;
            try
            {
                associatedAppointment = meeting.GetAssociatedAppointment(false);
                if (associatedAppointment != null)
                {
                    classData = GetClassification(associatedAppointment);
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetClassificationOfAssociatedAppointment: " + ex.Message);
            }
            finally
            {
                if (associatedAppointment != null)
                    Marshal.ReleaseComObject(associatedAppointment);
            }
            return classData;
        }

        /// <summary>
        /// Returns true when the meeting response is not the item open in the active inspector,
        /// meaning it was sent without being opened for editing. Requests and cancellations always
        /// return false. The default is true, so having no inspector, or an exception, also counts
        /// as sent without editing.
        /// </summary>
        private bool IsRespondWithoutEditingClicked(Microsoft.Office.Interop.Outlook.MeetingItem meeting)
        {
            if (meeting.MessageClass == "IPM.Schedule.Meeting.Request" || meeting.MessageClass == "IPM.Schedule.Meeting.Canceled")
                return false;

            bool retValue = true;
            Microsoft.Office.Interop.Outlook.Inspector inspector = null;
            object currentItem = null;
            IntPtr ppv = IntPtr.Zero;
            IntPtr pUnk = IntPtr.Zero;

            try
            {
                inspector = OutlookApp.ActiveInspector();
                if (inspector != null)
                {
                    currentItem = inspector.CurrentItem;
                    // When the open item is not a meeting, retValue stays true.
                    if (currentItem != null && currentItem is Microsoft.Office.Interop.Outlook.MeetingItem)
                    {
                        pUnk = Marshal.GetIUnknownForObject(meeting);
                        ppv = Marshal.GetIUnknownForObject(currentItem);

                        if (pUnk == ppv)
                            retValue = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "IsRespondWithoutEditingClicked: " + ex.Message);
            }
            finally
            {
                if (ppv != IntPtr.Zero)
                    Marshal.Release(ppv);

                if (pUnk != IntPtr.Zero)
                    Marshal.Release(pUnk);

                if (currentItem != null)
                    Marshal.ReleaseComObject(currentItem);

                if (inspector != null)
                    Marshal.ReleaseComObject(inspector);
            }
            return retValue;
        }
    }
}
