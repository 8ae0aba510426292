/*
 * Resolves Outlook recipients to SMTP addresses, checks Office attachments for mislabeling, keeps
 * one item-events connector on the unsent mail being edited, and passes a mail to an outside agent
 * through files. The explorer and inspector handlers share mItemEventsNordato. Each activation
 * removes the previous connection before it connects the new item, and the close events remove it.
 * InspectMailNordato writes the mail's parts into a new inspection folder and writes a
 * length-prefixed request into mRequestsDirectory. It then waits for a signal file and reads a
 * response file into mInternetHeaders and the block flag. COM objects obtained on the way are
 * released with Marshal.ReleaseComObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32.SafeHandles;
using MSOutlook = Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using System.Text;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Linq;
using AddinExpress.OL;
using System.Threading.Tasks;

namespace CyreVel
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Resolves one recipient to its SMTP address(es) and appends them to addressList. Tries,
        /// in order: a resolved SMTP address entry, PR_SMTP_ADDRESS on the recipient,
        /// PR_EMAIL_ADDRESS on the recipient, the "SMTP:" proxy address on the entry, and finally a
        /// branch on AddressEntryUserType. The first source that yields an address returns early,
        /// so at most one address is added per ordinary recipient, while distribution lists add one
        /// per member. Errors are logged and swallowed, so a recipient that cannot be resolved
        /// simply adds nothing.
        /// </summary>
        private void GetSMTPAddresses(MSOutlook.Recipient recipient, ref List<RECIPIENT> addressList)
        {
            // Single-valued string MAPI tags are read through PropertyAccessor.GetProperty; the
            // proxy-address tag is multi-valued and is read below as a string array.
            const string PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";
            const string PR_EMAIL_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x3003001E";
            const string PR_EMS_AB_PROXY_ADDRESSES = "http://schemas.microsoft.com/mapi/proptag/0x800F101E";

            // Named contact properties, one per e-mail slot; the contact branch picks one from the
            // slot number found in the entry ID.
            const string PR_EMAIL_1_ORIGINAL_DISPLAY_NAME = "http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/8084001F";
            const string PR_EMAIL_2_ORIGINAL_DISPLAY_NAME = "http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/8094001F";
            const string PR_EMAIL_3_ORIGINAL_DISPLAY_NAME = "http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/80A4001F";

            // pa is reused by every stage. Each stage releases and nulls it in its own finally, so
            // the outer finally only releases a pa left over when an exception skipped that
            // cleanup, as in the olSmtpAddressEntry branch.
            MSOutlook.PropertyAccessor pa = null;
            MSOutlook.AddressEntry entry = null;

            try
            {
                OlAddressEntryUserType oltype;
                // A failed Resolve is only logged; the method goes on with whatever AddressEntry
                // the unresolved recipient exposes.
                try
                {
                    if (!recipient.Resolved)
                    {
                        recipient.Resolve();
                    }
                }
                catch (Exception rex)
                {
                    WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-Resolve: " + rex.Message);
                }
                entry = recipient.AddressEntry;
                WriteLog(LogLevel.SMTPADDRESS, "GetSMTPAddresses: AddressEntry.Type = " + entry.Type);
                // The cheapest source: an entry that already has type "SMTP" and a non-empty
                // Address is taken as-is, and no property is read.
                if (entry.Type == "SMTP" && entry.Address.Length > 0)
                {
                    addressList.Add(new RECIPIENT() { emailAddress = entry.Address });
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(entry);
                    return;
                }
                try
                {
                    pa = recipient.PropertyAccessor;
                    // GetProperty throws when the property is absent. The catch below logs it and
                    // control falls through to the next source.
                    var smtpAddress = pa.GetProperty(PR_SMTP_ADDRESS) as string;
                    if (smtpAddress != null)
                    {
                        WriteLog(LogLevel.SMTPADDRESS, "smtpAddress = " + smtpAddress);
                        // A value without '@' is not treated as an address. It is logged, and the
                        // next source is tried instead of returning.
                        if (smtpAddress.Length > 0 && smtpAddress.Contains("@"))
                        {
                            addressList.Add(new RECIPIENT() { emailAddress = smtpAddress });
                            return;
                        }
                    }
                }
                catch (Exception ex100)
                {
                    WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-PR_SMTP_ADDRESS: " + ex100.Message);
                }
                finally
                {
                    // This finally also runs on the early return above, so pa is released before
                    // the method leaves.
                    if (pa != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pa);
                        pa = null;
                    }
                }
                try
                {
                    // A second accessor is fetched because the previous one was released and
                    // nulled in its finally.
                    pa = recipient.PropertyAccessor;
                    var emailAddress = pa.GetProperty(PR_EMAIL_ADDRESS) as string;
                    if (emailAddress != null)
                    {
                        WriteLog(LogLevel.SMTPADDRESS, "emailAddress = " + emailAddress);
                        if (emailAddress.Length > 0 && emailAddress.Contains("@"))
                        {
                            addressList.Add(new RECIPIENT() { emailAddress = emailAddress });
                            return;
                        }
                    }
                }
                catch (Exception ex101)
                {
                    WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-PR_EMAIL_ADDRESS: " + ex101.Message);
                }
                finally
                {
                    if (pa != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pa);
                        pa = null;
                    }
                }
                try
                {
                    // Proxy addresses are read from the address entry, not the recipient, so this
                    // stage depends on entry having been obtained above.
                    pa = entry.PropertyAccessor;
                    var proxyAddresses = pa.GetProperty(PR_EMS_AB_PROXY_ADDRESSES) as string[];
                    if (proxyAddresses != null)
                    {
                        foreach (var proxyaddress in proxyAddresses)
                        {
                            WriteLog(LogLevel.SMTPADDRESS, "proxyAddress = " + proxyaddress);
                        }
                        foreach (var proxyaddress in proxyAddresses)
                        {
                            if (proxyaddress.Contains("SMTP:") && proxyaddress.Contains("@"))
                            {
                                var proxyAddress = proxyaddress.Replace("SMTP:", "");
                                proxyAddress = proxyAddress.Trim();
                                addressList.Add(new RECIPIENT() { emailAddress = proxyAddress });
                                return;
                            }
                        }
                    }
                }
                catch (Exception eaext)
                {
                    WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-PR_EMS_AB_PROXY_ADDRESSES: " + eaext.Message);
                }
                finally
                {
                    if (pa != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pa);
                        pa = null;
                    }
                }
                // If AddressEntryUserType cannot be read, this default matches none of the
                // branches below and nothing is added.
                oltype = OlAddressEntryUserType.olOtherAddressEntry;
                try
                {
                    oltype = entry.AddressEntryUserType;
                }
                catch (Exception ex1)
                {
                    WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-0: " + ex1.Message);
                }
                // This branch has no try of its own. A failing GetProperty goes to the outer
                // catch, and the outer finally releases pa.
                if ((oltype == OlAddressEntryUserType.olSmtpAddressEntry))
                {
                    pa = recipient.PropertyAccessor;
                    var emailAddress = pa.GetProperty(PR_SMTP_ADDRESS) as string;
                    addressList.Add(new RECIPIENT() { emailAddress = emailAddress });
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pa);
                    pa = null;
                }
                else if ((oltype == OlAddressEntryUserType.olOutlookContactAddressEntry))
                {
                    WriteLog(LogLevel.SMTPADDRESS, "AddressEntryUserType = " + oltype.ToString() +
                        ", entry.ID = " + entry.ID);
                    MSOutlook.ContactItem addresseeContact = null;
                    try
                    {
                        // Contact branch: the address is taken from the contact's original display
                        // name for the slot encoded in the entry ID, not from Email1Address to
                        // Email3Address, which are only logged.
                        addresseeContact = entry.GetContact();
                        WriteLog(LogLevel.SMTPADDRESS, "Email1Address: " + addresseeContact.Email1Address +
                            " Email2Address: " + addresseeContact.Email2Address + " Email3Address: " + addresseeContact.Email3Address);
                        // Uses the first 58 characters of the ID, uppercased. An ID shorter than
                        // 58 characters throws, and the catch below logs it. Only IDs with the
                        // fixed prefix and "04" at offset 48 are handled.
                        string OneOffString = entry.ID.Substring(0, 58).ToUpper();
                        if (OneOffString.StartsWith("00000000FE42AA0A18C71A10E8850B651C240000") &&
                            OneOffString.Substring(48, 2) == "04")
                        {
                            pa = addresseeContact.PropertyAccessor;
                            String emailOriginalDisplayName = String.Empty;
                            int addrSlot = -1; // "Email1Addess" slot number in the contact entry
                            try
                            {
                                // Characters 56 and 57 are read as hex. For example, "01" gives 1
                                // and selects the Email2 property. A parse failure leaves -1, so
                                // no property is read and nothing is added.
                                addrSlot = int.Parse(OneOffString.Substring(56, 2),
                                    System.Globalization.NumberStyles.HexNumber);
                            }
                            catch (System.Exception)
                            {
                            }
                            if (addrSlot == 0) // Email1Adress
                            {
                                emailOriginalDisplayName = pa.GetProperty(PR_EMAIL_1_ORIGINAL_DISPLAY_NAME) as string;
                            }
                            else if (addrSlot == 1) // Email2Address
                            {
                                emailOriginalDisplayName = pa.GetProperty(PR_EMAIL_2_ORIGINAL_DISPLAY_NAME) as string;
                            }
                            else if (addrSlot == 2) // Email3Address
                            {
                                emailOriginalDisplayName = pa.GetProperty(PR_EMAIL_3_ORIGINAL_DISPLAY_NAME) as string;
                            }
                            // The value is added only when the chosen slot property changed it
                            // from String.Empty.
                            if (emailOriginalDisplayName != String.Empty)
                            {
                                WriteLog(LogLevel.SMTPADDRESS, "EmailOriginalDisplayName: " + emailOriginalDisplayName);
                                addressList.Add(
                                    new RECIPIENT()
                                    {
                                        emailAddress = emailOriginalDisplayName
                                    });
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pa);
                            pa = null;
                        }
                    }
                    catch (Exception ex6)
                    {
                        WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-6: " + ex6.Message);
                    }
                    finally
                    {
                        if (addresseeContact != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(addresseeContact);
                        }
                    }
                }
                else if (oltype == OlAddressEntryUserType.olExchangeUserAddressEntry ||
                    oltype == OlAddressEntryUserType.olExchangeRemoteUserAddressEntry ||
                    oltype == OlAddressEntryUserType.olExchangeAgentAddressEntry)
                {
                    MSOutlook.ExchangeUser exsendUser = null;
                    try
                    {
                        // Exchange user branch: adds the user's primary SMTP address when it is
                        // non-empty. Any failure is logged, and the user object is released in
                        // finally.
                        exsendUser = entry.GetExchangeUser();
                        if (exsendUser.PrimarySmtpAddress.Length > 0)
                        {
                            addressList.Add(new RECIPIENT() { emailAddress = exsendUser.PrimarySmtpAddress });
                        }
                    }
                    catch (Exception ex5)
                    {
                        WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-5: " + ex5.Message);
                    }
                    finally
                    {
                        if (exsendUser != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(exsendUser);
                        }
                    }
                }
                else if (oltype == OlAddressEntryUserType.olOutlookDistributionListAddressEntry)
                {
                    MSOutlook.NameSpace GALnamespace = null;
                    MSOutlook.MAPIFolder GALfolder = null;
                    MSOutlook.Items GALitems = null;
                    MSOutlook.DistListItem distListMail = null;
                    try
                    {
                        // Outlook distribution lists are found by scanning the default Contacts
                        // folder item by item, using 1-based COM indexing.
                        GALnamespace = OutlookApp.GetNamespace("MAPI");
                        GALfolder = GALnamespace.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                        GALitems = GALfolder.Items;
                        for (int j = 1; j <= GALitems.Count; j++)
                        {
                            if (GALitems[j] is MSOutlook.DistListItem)
                            {
                                distListMail = (MSOutlook.DistListItem)GALitems[j];
                                if (distListMail != null)
                                {
                                    // Lists are matched by name only, so every contacts list whose
                                    // DLName equals entry.Name is expanded.
                                    if (distListMail.DLName == entry.Name)
                                    {
                                        for (int i = 1; i <= distListMail.MemberCount; i++)
                                        {
                                            MSOutlook.Recipient r = null;
                                            try
                                            {
                                                r = distListMail.GetMember(i);
                                                if (!r.Resolved)
                                                {
                                                    r.Resolve();
                                                }
                                                // Each member goes back through this method, so a
                                                // member that is itself a list is expanded too.
                                                // Nested expansion appends to the same addressList.
                                                GetSMTPAddresses(r, ref addressList);
                                            }
                                            catch (Exception re)
                                            {
                                                // A failing member is logged and skipped; the loop
                                                // continues with the next member.
                                                WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-1: " + re.Message);
                                            }
                                            finally
                                            {
                                                if (r != null)
                                                {
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(r);
                                                }
                                            }
                                        }
                                    }
                                    // Released and nulled inside the loop so the finally below
                                    // only releases an item left over when an exception broke the
                                    // loop.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(distListMail);
                                    distListMail = null;
                                }
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-2: " + ex2.Message);
                    }
                    finally
                    {
                        if (distListMail != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(distListMail);
                        }
                        if (GALitems != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(GALitems);
                        }
                        if (GALfolder != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(GALfolder);
                        }
                        if (GALnamespace != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(GALnamespace);
                        }
                    }
                }
                else if (oltype == OlAddressEntryUserType.olExchangeDistributionListAddressEntry)
                {
                    MSOutlook.ExchangeDistributionList exsendList = null;
                    MSOutlook.AddressEntries addrEntries = null;
                    try
                    {
                        // Exchange distribution list: members are read with 1-based indexing. Each
                        // member's primary SMTP address is added without further recursion.
                        exsendList = entry.GetExchangeDistributionList();
                        addrEntries = exsendList.GetExchangeDistributionListMembers();
                        for (int i = 1; i <= addrEntries.Count; i++)
                        {
                            MSOutlook.AddressEntry aEntry = null;
                            MSOutlook.ExchangeUser member = null;
                            try
                            {
                                aEntry = addrEntries[i];
                                member = aEntry.GetExchangeUser();
                                // A member whose Exchange user lookup or address read fails is
                                // logged by the inner catch and skipped. The outer loop keeps
                                // going.
                                if (member.PrimarySmtpAddress.Length > 0)
                                {
                                    addressList.Add(new RECIPIENT() { emailAddress = member.PrimarySmtpAddress });
                                }
                            }
                            catch (Exception ex3)
                            {
                                WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-3: " + ex3.Message);
                            }
                            finally
                            {
                                if (member != null)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(member);
                                }
                                if (aEntry != null)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(aEntry);
                                }
                            }
                        }
                    }
                    catch (Exception ex4)
                    {
                        WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses-4: " + ex4.Message);
                    }
                    finally
                    {
                        if (addrEntries != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(addrEntries);
                        }
                        if (exsendList != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(exsendList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetSMTPAddresses: " + ex.Message);
            }
            finally
            {
                // Final cleanup for whatever accessor and entry are still held when the method
                // leaves by any path.
                if (pa != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pa);
                }
                if (entry != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(entry);
                }
            }
        }
        /// <summary>
        /// Returns true when the attachment's content check reports a mislabel. mislabelReason is
        /// empty unless a checker sets it. Only extensions .docx, .xlsx and .pptx (OPC checker) and
        /// .doc, .xls and .ppt (compound checker) are saved and checked, case-insensitively. Every
        /// other extension returns false without writing a file.
        /// </summary>
        internal bool Mislabeled(Outlook.Attachment attachment, string attachFileName, out string mislabelReason)
        {
            mislabelReason = string.Empty;
            bool mislabeled = false;
            // Only the file name part of attachFileName is used, so two attachments with the same
            // name share one temporary path.
            string filePath = Path.Combine(mAddinTempFolder, Path.GetFileName(attachFileName));
            try
            {
                string ext = Path.GetExtension(attachFileName);
                if (!string.IsNullOrEmpty(ext))
                {
                    ext = ext.ToLower();
                    if (ext == ".docx" || ext == ".xlsx" || ext == ".pptx")
                    {
                        attachment.SaveAsFile(filePath);
                        // Both checkers read the saved copy together with mClassificationCfgXml.
                        // The attachment object itself is not inspected.
                        mislabeled = IsOPCMislabeled(filePath, mClassificationCfgXml, out mislabelReason);
                    }
                    else if (ext == ".doc" || ext == ".xls" || ext == ".ppt")
                    {
                        attachment.SaveAsFile(filePath);
                        mislabeled = IsCompoundMislabeled(filePath, mClassificationCfgXml, out mislabelReason);
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure while saving or checking is logged, and the method returns false.
                WriteLog(LogLevel.EXCEPTION, "Mislabeled: " + ex.Message);
            }
            // Runs after the catch, so the temporary copy is removed whether the check succeeded
            // or threw.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            return mislabeled;
        }

        private void adxOutlookAppEvents1_ExplorerActivateNordato(object sender, object explorer)
        {
            // ActiveInlineResponse is read late-bound through reflection. On hosts with a major
            // version below 15 the handler does nothing.
            if (HostMajorVersion < 15) return;
            WriteLog(LogLevel.DEBUG, "ExplorerActivateT");
            object inlineResponse = null;
            bool releaseObject = true;
            try
            {
                // Get the inline response item (if any)
                inlineResponse = explorer.GetType().InvokeMember("ActiveInlineResponse",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.GetProperty,
                    null, explorer, null);
                // Only mail items are tracked. Any other inline object keeps releaseObject true
                // and is released in finally.
                if (inlineResponse != null && inlineResponse is MailItem)
                {
                    if (mItemEventsNordato.IsConnected)
                    {
                        mItemEventsNordato.RemoveConnection();
                    }
                    // Only one item is tracked at a time: the previous connection is dropped
                    // first. After a successful connect the item is not released, because
                    // mItemEventsNordato keeps using it.
                    mItemEventsNordato.ConnectTo(inlineResponse, true);
                    releaseObject = false;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ExplorerActivateT: " + ex.Message);
            }
            finally
            {
                if (releaseObject && inlineResponse != null)
                {
                    Marshal.ReleaseComObject(inlineResponse);
                }
            }
        }
        /// <summary>
        /// Fired when an inline reply starts; re-points mItemEventsNordato from whatever it held to
        /// the new inline item. If the lookup fails, the old connection stays removed and nothing
        /// is tracked.
        /// </summary>
        private void adxOutlookAppEvents1_ExplorerInlineResponseNordato(object sender, object itemObject)
        {
            WriteLog(LogLevel.DEBUG, "************************************* ExplorerInlineResponseT");
            // The old connection is dropped before the lookup, so a failing lookup leaves nothing
            // tracked.
            if (mItemEventsNordato.IsConnected)
            {
                mItemEventsNordato.RemoveConnection();
            }
            Outlook.Explorer explorer = null;
            object item = null;
            bool releaseObject = true;
            try
            {
                explorer = OutlookApp.ActiveExplorer();
                item = explorer.GetType().InvokeMember("ActiveInlineResponse",
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.GetProperty,
                        null, explorer, null);
                // A successful connect hands the item to mItemEventsNordato, so only the explorer
                // is released. If ConnectTo throws, the item is released in finally.
                mItemEventsNordato.ConnectTo(item, true);
                releaseObject = false;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ExplorerInlineResponseT: " + ex.Message);
            }
            finally
            {
                if (releaseObject && item != null)
                {
                    Marshal.ReleaseComObject(item);
                }
                if (explorer != null)
                {
                    Marshal.ReleaseComObject(explorer);
                }
            }
        }

        private void adxOutlookAppEvents1_ExplorerInlineResponseCloseExNordato(object sender, object sourceObject)
        {
            WriteLog(LogLevel.DEBUG, "ExplorerInlineResponseCloseExT");
            // Closing an inline response drops the tracked item.
            if (mItemEventsNordato.IsConnected)
            {
                mItemEventsNordato.RemoveConnection();
            }
        }
        
        /// <summary>
        /// Tracks the inspector's item only if it is an unsent MailItem. Any other item, or a sent
        /// mail, is released at once; a tracked one stays alive for mItemEventsNordato.
        /// </summary>
        private void adxOutlookAppEvents1_InspectorActivateNordato(object sender, object inspector, string folderName)
        {
            try
            {
                WriteLog(LogLevel.DEBUG, "InspectorActivateT");
                // The inspector is cast to _Inspector to read CurrentItem. A null item ends the
                // handler after logging.
                object objItem = ((Outlook._Inspector)inspector).CurrentItem;
                if (objItem == null)
                {
                    WriteLog(LogLevel.DEBUG, "*** object item is null ***");
                    return;
                }

                bool needToRelease = true;
                // Sent mail is not tracked; only an unsent MailItem replaces the current
                // connection.
                if ((objItem is MailItem) && !((Microsoft.Office.Interop.Outlook.MailItem)objItem).Sent)
                {
                    if (mItemEventsNordato.IsConnected)
                    {
                        mItemEventsNordato.RemoveConnection();
                    }
                    mItemEventsNordato.ConnectTo(objItem, true);
                    needToRelease = false;
                }
                // Anything not handed to mItemEventsNordato is released here.
                if (needToRelease) System.Runtime.InteropServices.Marshal.ReleaseComObject(objItem);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "InspectorActivateT: " + ex.Message);
            }
        }

        private void adxOutlookAppEvents1_InspectorCloseNordato(object sender, object inspector, string folderName)
        {
            // Closing an inspector drops whatever item is tracked, even if it was connected from
            // an inline response.
            if (mItemEventsNordato.IsConnected)
            {
                mItemEventsNordato.RemoveConnection();
            }
        }

        /// <summary>
        /// Returns true only when the agent answered and a response file was read. block is set
        /// only when that response's first line is "_block_". mInternetHeaders is cleared at the
        /// start and refilled from the response, so its previous contents are lost on every call.
        /// </summary>
        bool InspectMailNordato(MailItem mail, string nordatoJson, out bool block, ref RecipientsInfo recipientsInfo)
        {
            String signalFileFullName;
            block = false;
            string logPraefix = "InspectMailNordato";
            bool done = false;
            string inspectionDirectory = string.Empty;
            string requestFileName = string.Empty;
            mInternetHeaders.Clear();
            try
            {
                // The inspection folder name ends in the current tick count. The parcel and signal
                // names below read DateTime.Now.Ticks again, so their suffixes may differ from the
                // folder's.
                inspectionDirectory = Path.Combine(
                    mAddinDllDirectory,
                    mInspectionDirPrefix + DateTime.Now.Ticks.ToString());

                Directory.CreateDirectory(inspectionDirectory);

                Directory.CreateDirectory(mRequestsDirectory);

                string parcelFileName = mParcelNamePrefix + DateTime.Now.Ticks.ToString();
                string responseFileName = Path.Combine(inspectionDirectory, parcelFileName);
                signalFileFullName = Path.Combine(inspectionDirectory, "signal" + DateTime.Now.Ticks.ToString());
                // Fields are joined with NUL characters. The receiver relies on position, so even
                // an empty field still gets its separator.
                string ds = "\0"; // dataSeparator = "\0";

                // Request layout in order: "olkTS", an empty version field, the response path, the
                // signal path, nordatoJson, FLOT, FROM, TO, CC, BCC, subject, subject file path,
                // body file path, then one field per attachment.
                string data = "olkTS" + ds;
                data += ds; // Placeholder for version
                data += (responseFileName + ds);// response
                data += signalFileFullName + ds; // signal
                data += nordatoJson + ds; // titusjson

                string reservedFLOT = GetFLOT(mail);
                data += reservedFLOT + ds; // FLOT 

                // A caller may pass recipients it has already resolved. Only a null value is
                // filled by GetRecipientsInfo, and the filled object goes back to the caller
                // through ref.
                if (recipientsInfo == null)
                {
                    GetRecipientsInfo(mail, ref recipientsInfo);
                }
                // An empty FROM address is logged, and the FROM field is left empty but still
                // separated.
                if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                    WriteLog(LogLevel.SMTPADDRESS, logPraefix + ": address FROM is empty!");
                else
                {
                    data += recipientsInfo.FROM.emailAddress;
                }
                data += ds;

                if (recipientsInfo.TO.Count > 0)
                {
                    var listTO = RecipientListToString(recipientsInfo.TO);
                    WriteLog(LogLevel.DEBUG, logPraefix + ": address TO: " + listTO);
                    data += listTO;
                }
                else
                {
                    WriteLog(LogLevel.SMTPADDRESS, logPraefix + ": address TO is empty!");
                }

                data += ds;

                if (recipientsInfo.CC.Count > 0)
                {
                    data += RecipientListToString(recipientsInfo.CC);
                }

                data += ds;

                if (recipientsInfo.BCC.Count > 0)
                {
                    data += RecipientListToString(recipientsInfo.BCC);
                }

                data += ds;

                // The subject goes inline in its field. A subject longer than one character is
                // also written to Subject.txt, and that path fills the next field.
                if (!String.IsNullOrEmpty(mail.Subject))
                {
                    data += mail.Subject;
                }

                data += ds;

                if (mail.Subject != null && mail.Subject.Length > 1)
                {
                    var subjectPath = Path.Combine(inspectionDirectory, "Subject.txt");
                    File.WriteAllText(subjectPath, mail.Subject);
                    data += subjectPath;
                }

                data += ds;
                // The body field holds a path whose file type depends on the format: Body.html for
                // HTML, Body.rtf for rich text, and Body.txt for plain or unspecified text longer
                // than one character.
                Outlook.OlBodyFormat format = mail.BodyFormat;
                switch (format)
                {
                    case OlBodyFormat.olFormatHTML:
                        string savedMsgPath = Path.Combine(inspectionDirectory, "item.msg");
                        mail.SaveAs(savedMsgPath);// For in-line images
                        string bodyPath = Path.Combine(inspectionDirectory, "Body.html");
                        File.WriteAllText(bodyPath, mail.HTMLBody);
                        data += bodyPath;
                        break;

                    case OlBodyFormat.olFormatRichText:
                        Outlook.Inspector inspector = null;
                        Microsoft.Office.Interop.Word.Document document = null;
                        System.Runtime.InteropServices.ComTypes.IPersistFile rtfFile = null;
                        try
                        {
                            inspector = mail.GetInspector;
                            document = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                            string rtfPath = Path.Combine(inspectionDirectory, "Body.rtf");
                            // Casting the Word document RCW to IPersistFile gives back the same
                            // managed object. The finally checks this with ReferenceEquals so the
                            // object is not released twice.
                            rtfFile = (System.Runtime.InteropServices.ComTypes.IPersistFile)document;
                            rtfFile.Save(rtfPath, false);
                            data += rtfPath;
                        }
                        catch (Exception ex)
                        {
                            // A failed RTF save is logged and leaves the body field empty. The
                            // request is still sent.
                            WriteLog(LogLevel.EXCEPTION, logPraefix + "-4: " + ex.Message);
                        }
                        finally
                        {
                            if (rtfFile != null && !object.ReferenceEquals(rtfFile, document))
                            {
                                Marshal.ReleaseComObject(rtfFile);
                            }
                            if (document != null)
                            {
                                Marshal.ReleaseComObject(document);
                            }
                            document = null;
                            if (inspector != null)
                            {
                                Marshal.ReleaseComObject(inspector);
                            }
                            inspector = null;
                        }
                        break;

                    case OlBodyFormat.olFormatPlain:
                    case OlBodyFormat.olFormatUnspecified:
                        if (mail.Body != null && mail.Body.Length > 1)
                        {
                            var bodyTxtPath = Path.Combine(inspectionDirectory, "Body.txt");
                            File.WriteAllText(bodyTxtPath, mail.Body);
                            data += bodyTxtPath;
                        }
                        break;
                }
                data += ds;
                // attachments
                OriginalAttachmentNames origAttachNames = new OriginalAttachmentNames(inspectionDirectory);
                var aPahts = new List<string>();
                Outlook.Attachments attaches = null;
                try
                {
                    attaches = mail.Attachments;
                    if (attaches.Count > 0)
                    {
                        for (int i = 1; i <= attaches.Count; i++)
                        {
                            Outlook.Attachment attach = null;
                            try
                            {
                                attach = attaches[i];
                                string attachPath = origAttachNames.CreateSaveAsPath(attach.FileName);

                                attach.SaveAsFile(attachPath);
                                data += attachPath;
                                data += ds;
                                aPahts.Add(attachPath);
                            }
                            catch (Exception)
                            {
                                // A failed attachment still adds an empty separated field and a
                                // null entry in aPahts, so the positions of later attachments keep
                                // matching their index.
                                data += ds;
                                aPahts.Add(null);
                            }
                            finally
                            {
                                if (attach != null)
                                {
                                    Marshal.ReleaseComObject(attach);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, logPraefix + "-6: " + ex.Message);
                }
                finally
                {
                    if (attaches != null)
                    {
                        Marshal.ReleaseComObject(attaches);
                        attaches = null;
                    }
                }

                // The request file takes the same parcel name as the response file, but it lives
                // in mRequestsDirectory.
                requestFileName = Path.Combine(mRequestsDirectory, parcelFileName);

                using (FileStream fs = File.Create(requestFileName))
                {
                    // UnicodeEncoding writes UTF-16 little-endian without a byte order mark. The
                    // 4-byte length prefix counts itself. For example, 10 characters give 20 bytes
                    // and a prefix value of 24.
                    byte[] bytinfo = new UnicodeEncoding().GetBytes(data);
                    byte[] encodedLen = BitConverter.GetBytes(4 + bytinfo.Length);
                    fs.Write(encodedLen, 0, encodedLen.Length);
                    fs.Write(bytinfo, 0, bytinfo.Length);
                }
                WriteLog(LogLevel.DEBUG, logPraefix + ": request sent");

                FileInfo fi = null;
                // Waits up to about 4.5 seconds for the first signal file. The outer test takes
                // tot from 10 to 9, and the inner loop then runs 9 times, sleeping 500 ms each
                // time. empty becomes true once FileInfo is built, so the outer loop runs again
                // only if the constructor threw.
                int tot = 10;
                bool empty = false;
                bool exists = false;
                while (tot-- > 0 && !empty)
                {
                    try
                    {
                        fi = new FileInfo(signalFileFullName);
                        empty = true;
                        while (tot-- > 0)
                        {
                            Thread.Sleep(500);
                            try
                            {
                                fi.Refresh();
                                if (fi.Exists)
                                {
                                    exists = true;
                                    break;
                                }
                            }
                            catch (Exception re8)
                            {
                                WriteLog(LogLevel.EXCEPTION, logPraefix + "-Refresh: " + re8.Message);
                            }
                        }
                    }
                    catch (Exception Exfileinfo)
                    {
                        WriteLog(LogLevel.EXCEPTION, logPraefix + "-FileInfo: " + Exfileinfo.Message);
                        Thread.Sleep(50);
                    }
                }
                // Without the signal file the mail is not inspected and false is returned. The
                // finally below still cleans up the request and folder.
                if (!exists)
                {
                    WriteLog(LogLevel.DEBUG, logPraefix + ": no first signal, releasing without inspection");
                    return done;
                }
                // Now wait for proceed only, or it is too much for 1 minute
                WriteLog(LogLevel.DEBUG, logPraefix + ": trs1 = " + tot.ToString());
                bool success = false;
                try
                {
                    // WaitForAgent runs on a pool thread, but task.Result blocks this thread until
                    // it finishes. Its exceptions arrive wrapped and are logged by the catch,
                    // leaving success false.
                    var task = Task.Run(() => { return WaitForAgent(signalFileFullName); }
                                                );
                    success = task.Result;
                }
                catch (Exception trse)
                {
                    WriteLog(LogLevel.EXCEPTION, logPraefix+ "-waitTask: " + trse.Message);
                }
                // done becomes true as soon as the response file exists, before it is parsed. A
                // parse failure therefore still returns true with block false.
                if (success)
                {
                    if (File.Exists(responseFileName))
                    {
                        WriteLog(LogLevel.DEBUG, logPraefix + ": got response");
                        done = true;
                        try
                        {
                            string readData = File.ReadAllText(responseFileName);
                            WriteLog(LogLevel.DEBUG, logPraefix + ": response data: " + readData);
                            const int DRESPONSE = 0;
                            const int GUIDORG = 1;
                            const int POLICYNAME = 2;
                            string[] lines = File.ReadAllLines(responseFileName);
                            if (lines != null && lines.Length > 0)
                            {
                                // "_block_" on the first line sets block and returns at once. The
                                // finally still cleans up, and no headers are read.
                                if (lines[0].Length > 0 && lines[0] == "_block_")
                                {
                                    block = true;
                                    return done;
                                }
                                else
                                {
                                    // read data from response
                                    if ((lines.Length > DRESPONSE) && lines[DRESPONSE].Length > 0)
                                    {
                                        int pos = lines[DRESPONSE].IndexOf(':');
                                        if (pos >= 0)
                                        {
                                            string id = lines[DRESPONSE].Substring(0, pos).Trim();
                                            string value = string.Empty;
                                            if (pos + 1 < lines[DRESPONSE].Length)
                                            {
                                                value = lines[DRESPONSE].Substring(pos + 1).Trim();
                                            }
                                            mInternetHeaders.Add(id, value);
                                        }
                                        else
                                        {
                                            WriteLog(LogLevel.INFO, logPraefix + ": ERROR: Wrong Internet header format");
                                        }
                                    }
                                    if ((lines.Length > GUIDORG) && lines[GUIDORG].Length > 0)
                                    {
                                        int pos = lines[GUIDORG].IndexOf(':');
                                        if (pos >= 0)
                                        {
                                            string id = lines[GUIDORG].Substring(0, pos).Trim();
                                            string value = string.Empty;
                                            if (pos + 1 < lines[GUIDORG].Length)
                                            {
                                                value = lines[GUIDORG].Substring(pos + 1).Trim();
                                            }
                                            mInternetHeaders.Add(id, value);
                                        }
                                        else
                                        {
                                            WriteLog(LogLevel.INFO, logPraefix + ": ERROR: Wrong Guid header format");
                                        }
                                    }
                                    if ((lines.Length > POLICYNAME) && lines[POLICYNAME].Length > 0)
                                    {
                                        int pos = lines[POLICYNAME].IndexOf(':');
                                        if (pos >= 0)
                                        {
                                            string id = lines[POLICYNAME].Substring(0, pos).Trim();
                                            string value = string.Empty;
                                            if (pos + 1 < lines[POLICYNAME].Length)
                                            {
                                                value = lines[POLICYNAME].Substring(pos + 1).Trim();
                                            }
                                            value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
                                            if (id.Length > 0 && value.Length > 0)
                                            {
                                                mInternetHeaders.Add(id, value);
                                            }
                                        }
                                        else
                                        {
                                            WriteLog(LogLevel.INFO, logPraefix +
                                                ": ERROR: Wrong policy name header format");
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WriteLog(LogLevel.EXCEPTION, logPraefix + "-7: " + ex.Message);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, logPraefix + ": no response!");
                    }
                }
                else
                {
                    WriteLog(LogLevel.DEBUG, logPraefix + ": no second signal, releasing without inspection");
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, logPraefix + ": " + ex.Message);
            }
            finally
            {
                // Runs on every exit path, including the early returns, to remove the inspection
                // folder and the request file.
                CleanUpRequest(inspectionDirectory, requestFileName);
            }

            return done;
        }


        /// <summary>
        /// Returns true for an empty string or one made only of spaces, CR, LF or vertical tabs.
        /// For example, "  \r\n" is empty, but "\t" is not. A null argument throws.
        /// </summary>
        bool IsEmpty(string text)
        {
            if (text.Length > 0)
            {
                foreach (char ch in text)
                    if (ch != ' ' && ch != '\r' && ch != '\n' && ch != '\x000B') return false;
            }
            return true;
        }
    }

}
