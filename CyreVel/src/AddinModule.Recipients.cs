/*
 * Collects the sender and the To, Cc and Bcc addresses of an Outlook mail, meeting or appointment
 * item into a RecipientsInfo, preferring SMTP addresses over Exchange ones. GetRecipientsInfo
 * picks the sender lookup by item type and falls back to the sending account when that yields
 * nothing. It then resolves the item's recipients and hands them to GetRecipients, which sorts
 * each one by its recipient type. For Exchange senders, GetSenderSMTPaddress tries three lookups
 * in turn and then repeats them on a reply. Each lookup logs and swallows its own exceptions and
 * releases the COM objects it obtained in a finally block, so a failure leaves fields empty rather
 * than stopping the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Linq;
using Microsoft.Office.Core;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using AddinExpress.OL;
using System.Windows.Forms;
using Exception = System.Exception;

namespace CyreVel
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Whatever value the caller passes in is discarded and replaced by a fresh RecipientsInfo.
        /// An item that is not a mail, meeting or appointment gets no lookups at all, only the
        /// warning logged at the end.
        /// </summary>
        internal void GetRecipientsInfo(object item, ref RecipientsInfo recipientsInfo)
        {
            string procName = "GetRecipientsInfo:";
            recipientsInfo = new RecipientsInfo();

            if (item is MailItem)
            {
                MailItem tempMail = (item as MailItem);

                // Get From address
                recipientsInfo.FROM = GetSenderSMTPaddress(tempMail);

                // If primary method fails, try alternative methods
                if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                {
                    // Only reached when the sender lookup found no address. The account the item
                    // is sent with then supplies both the address and the display name.
                    Account account = null;
                    try
                    {
                        // Try to get account from SendUsingAccount property
                        account = tempMail.SendUsingAccount;
                        if (account != null)
                        {
                            recipientsInfo.FROM.emailAddress = account.SmtpAddress;
                            recipientsInfo.FROM.displayName = account.DisplayName;
                            var userName = account.UserName;
                        }
                    }
                    catch (Exception exc)
                    {
                        WriteLog(LogLevel.EXCEPTION, $"{procName}-1: {exc.Message}");
                    }
                    finally
                    {
                        // The release sits in finally so the account reference is dropped even
                        // when reading SmtpAddress throws.
                        if (account != null)
                            Marshal.ReleaseComObject(account);
                    }

                    if (!string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                        WriteLog(LogLevel.DEBUG, $"{procName}: account.SmtpAddress (FROM) is '{recipientsInfo.FROM.emailAddress}'");
                }

                Recipients recips = null;
                try
                {
                    recips = tempMail.Recipients;
                    // Resolving first lets each recipient map to an address entry before
                    // GetRecipients reads it. GetRecipients still resolves any single recipient
                    // that remains unresolved.
                    recips.ResolveAll(); // Resolve all names to email addresses

                    // GetRecipients can still fill FROM from an originator-type recipient, but
                    // only while FROM has no address yet, so a sender found above is kept.
                    GetRecipients(recips, ref recipientsInfo);
                }
                catch (Exception exc)
                {
                    WriteLog(LogLevel.EXCEPTION, $"{procName}-1: {exc.Message}");
                }
                finally
                {
                    if (recips != null) Marshal.ReleaseComObject(recips);
                }
            }
            else if (item is MeetingItem)
            {
                MeetingItem tempMeetingItem = (item as MeetingItem);
                recipientsInfo.FROM = GetSenderSMTPaddress(tempMeetingItem);

                // Similar account checking as with MailItem
                if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                {
                    AppointmentItem associatedAppointment = null;
                    Account account = null;
                    try
                    {
                        // A meeting item has no SendUsingAccount of its own, so the account is
                        // taken from its associated appointment. The false argument keeps Outlook
                        // from adding that appointment to the calendar. A null appointment makes
                        // the next line throw, which is logged under the -2 tag.
                        associatedAppointment = tempMeetingItem.GetAssociatedAppointment(false);
                        account = associatedAppointment.SendUsingAccount;
                        if (account != null)
                        {
                            recipientsInfo.FROM.emailAddress = account.SmtpAddress;
                            recipientsInfo.FROM.displayName = account.DisplayName;
                        }
                    }
                    catch (Exception exc)
                    {
                        WriteLog(LogLevel.EXCEPTION, $"{procName}-2: {exc.Message}");
                    }
                    finally
                    {
                        if (account != null)
                            Marshal.ReleaseComObject(account);
                        // The appointment is released after the account obtained from it,
                        // innermost object first.
                        if (associatedAppointment != null)
                        {
                            Marshal.ReleaseComObject(associatedAppointment);
                            associatedAppointment = null;
                        }
                    }

                    if (!string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                        WriteLog(LogLevel.DEBUG, $"{procName}: account.SmtpAddress (FROM) is '{recipientsInfo.FROM.emailAddress}'");
                }

                Recipients recips = null;
                try
                {
                    recips = tempMeetingItem.Recipients;
                    recips.ResolveAll();

                    GetRecipients(recips, ref recipientsInfo);
                }
                catch (Exception exc)
                {
                    WriteLog(LogLevel.EXCEPTION, $"{procName}-3: {exc.Message}");
                }
                finally
                {
                    if (recips != null) Marshal.ReleaseComObject(recips);
                }
            }
            else if (item is AppointmentItem)
            {
                AppointmentItem tempAppt = (item as AppointmentItem);
                // Appointments have no sender fields, so the organizer is looked up through an
                // entry-ID property. There is no account fallback for this branch.
                recipientsInfo.FROM = GetAppointmentOrganizerSMTPAddress(tempAppt);
                Recipients recips = null;
                try
                {
                    recips = tempAppt.Recipients;
                    recips.ResolveAll();
                    GetRecipients(recips, ref recipientsInfo);
                }
                catch (Exception exc)
                {
                    WriteLog(LogLevel.EXCEPTION, $"{procName}-4: {exc.Message}");
                }
                finally
                {
                    if (recips != null) Marshal.ReleaseComObject(recips);
                }
            }
            // Logged at the SMTPADDRESS level once every lookup above has left the sender address
            // empty.
            if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                WriteLog(LogLevel.SMTPADDRESS, $"{procName}: address FROM is empty!");
        }

        /// <summary>
        /// Returns an empty RECIPIENT when anything throws, when an object in the chain is null, or
        /// when the address entry type is neither EX nor SMTP.
        /// </summary>
        private RECIPIENT GetAppointmentOrganizerSMTPAddress(AppointmentItem appointment)
        {
            RECIPIENT recipient = new RECIPIENT();
            string p_senderEmailAddress = @"http://schemas.microsoft.com/mapi/proptag/0x00410102";
            PropertyAccessor oPA = null;
            NameSpace nmSpace = null;
            AddressEntry oAE = null;
            ExchangeUser oUser = null;

            try
            {
                oPA = appointment.PropertyAccessor;
                if (oPA != null)
                {
                    // GetProperty returns a byte array. BinaryToString turns it into the hex
                    // string form that GetAddressEntryFromID accepts.
                    string userEntryID = oPA.BinaryToString(oPA.GetProperty(p_senderEmailAddress));
                    nmSpace = OutlookApp.Session;
                    if (nmSpace != null)
                    {
                        oAE = nmSpace.GetAddressEntryFromID(userEntryID);
                        if (oAE != null)
                        {
                            // An EX entry holds an Exchange address rather than an SMTP one, so
                            // the primary SMTP address comes from the Exchange user. An SMTP entry
                            // already carries it in Address.
                            if (oAE.Type == "EX")
                            {
                                oUser = oAE.GetExchangeUser();
                                if (oUser != null)
                                {
                                    recipient.emailAddress = oUser.PrimarySmtpAddress;
                                    recipient.displayName = oUser.Name;
                                }
                            }
                            else if (oAE.Type == "SMTP")
                            {
                                recipient.emailAddress = oAE.Address;
                                recipient.displayName = oAE.Name;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, $"GetAppointmentOrganizerSMTPAddress: {exc.Message}");
            }
            finally
            {
                // Objects are released in reverse order of acquisition, child before parent.
                if (oUser != null) Marshal.ReleaseComObject(oUser);
                if (oAE != null) Marshal.ReleaseComObject(oAE);
                if (nmSpace != null) Marshal.ReleaseComObject(nmSpace);
                if (oPA != null) Marshal.ReleaseComObject(oPA);
            }
            return recipient;

        }

        /// <summary>
        /// Takes the first recipient of the item and, if it belongs to an Exchange user, returns
        /// that user's primary SMTP address and name. For any other item type recips stays null and
        /// the indexer throws, which is logged. A first recipient without an Exchange user gives an
        /// empty result.
        /// </summary>
        private RECIPIENT GetExchangeUserPrimarySmtpAddress1(object item)
        {
            RECIPIENT recipient = new RECIPIENT();
            Recipients recips = null;
            Recipient recip = null;
            AddressEntry oAE = null;
            ExchangeUser oUser = null;

            try
            {
                if (item is MailItem)
                    recips = (item as MailItem).Recipients;
                else if (item is MeetingItem)
                    recips = (item as MeetingItem).Recipients;
                // Outlook collections are 1-based, so index 1 is the first recipient. An item with
                // no recipients throws here and is logged.
                recip = recips[1];
                oAE = recip.AddressEntry;
                oUser = oAE.GetExchangeUser();
                if (oUser != null)
                {
                    recipient.emailAddress = oUser.PrimarySmtpAddress;
                    recipient.displayName = oUser.Name;
                }
            }
            catch (Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, $"GetExchangeUserPrimarySmtpAddress1: {exc.Message}");
            }
            finally
            {
                if (oUser != null)
                    Marshal.ReleaseComObject(oUser);
                if (oAE != null)
                    Marshal.ReleaseComObject(oAE);
                if (recip != null)
                    Marshal.ReleaseComObject(recip);
                if (recips != null)
                    Marshal.ReleaseComObject(recips);
            }
            if (!string.IsNullOrEmpty(recipient.emailAddress))
                WriteLog(LogLevel.DEBUG, $"GetExchangeUserPrimarySmtpAddress1: FROM: address = '{recipient.emailAddress}'" + 
                    $", name = '{(string.IsNullOrEmpty(recipient.displayName) ? string.Empty : recipient.displayName)}'");    
            return recipient;
        }

        /// <summary>
        /// Maps the item's sender entry-ID property to an address entry. An Exchange or remote
        /// Exchange user gives its primary SMTP address. Any other entry has its SMTP address
        /// property read through its own PropertyAccessor. No path sets displayName, so the debug
        /// line below prints a placeholder for the name.
        /// </summary>
        private RECIPIENT GetExchangeUserPrimarySmtpAddress2(object item)
      {
            RECIPIENT recipient = new RECIPIENT();
            string OL_PR_SENDER_EMAIL_ADDRESS = @"http://schemas.microsoft.com/mapi/proptag/0x00410102";
            string OL_PR_SENDER_SMTP_ADDRESS_A = @"http://schemas.microsoft.com/mapi/proptag/0x39FE001E"; // Sender's SMTP email address (Agent)
            PropertyAccessor oPA = null;
            AddressEntry oAE = null;
            NameSpace nmSpace = null;
            ExchangeUser oUser = null;
            PropertyAccessor oDuPA = null;

            try
            {
                if (item is MailItem)
                    oPA = (item as MailItem).PropertyAccessor;
                else if (item is MeetingItem)
                    oPA = (item as MeetingItem).PropertyAccessor;
                string userEntryID = oPA.BinaryToString(oPA.GetProperty(OL_PR_SENDER_EMAIL_ADDRESS));
          // The entry ID is only looked up when the conversion produced a string.
          if (userEntryID != null)
          {
            nmSpace = OutlookApp.Session;
            oAE = nmSpace.GetAddressEntryFromID(userEntryID);
            if (oAE != null)
            {
              if (oAE.AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry ||
                             oAE.AddressEntryUserType == OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
              {
                oUser = oAE.GetExchangeUser();
                if (oUser != null)
                    recipient.emailAddress = oUser.PrimarySmtpAddress;
              }
              else
              {
                // Sender is not an Exchange user: read its SMTP address property
                oDuPA = oAE.PropertyAccessor;
                // The `as` cast yields null when the property is not a string. The address then
                // stays empty and the caller moves on to its next method.
                recipient.emailAddress = oDuPA.GetProperty(OL_PR_SENDER_SMTP_ADDRESS_A) as string;
              }
            }
          }
        }
          catch (Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, $"GetExchangeUserPrimarySmtpAddress2: {exc.Message}");
            }
            finally
            {
                if (oDuPA != null) Marshal.ReleaseComObject(oDuPA);
                if (oUser != null) Marshal.ReleaseComObject(oUser);
                if (oAE != null) Marshal.ReleaseComObject(oAE);
                if (nmSpace != null) Marshal.ReleaseComObject(nmSpace);
                if (oPA != null) Marshal.ReleaseComObject(oPA);
            }
            if (!string.IsNullOrEmpty(recipient.emailAddress))
                WriteLog(LogLevel.DEBUG, $"GetExchangeUserPrimarySmtpAddress2: FROM: address = '{recipient.emailAddress}'" + 
                    $", name = '{(string.IsNullOrEmpty(recipient.displayName) ? "not implemented" : recipient.displayName)}'");
            return recipient;
        }

        /// <summary>
        /// Turns the item's SenderEmailAddress into a Recipient through the session and reads the
        /// primary SMTP address of the Exchange user behind it. For an EX sender that property is
        /// not itself an SMTP address.
        /// </summary>
        private RECIPIENT GetExchangeUserPrimarySmtpAddress3(object item)
        {
            RECIPIENT recipient = new RECIPIENT();
            NameSpace nmSpace = null;
            Recipient recip = null;
            AddressEntry oAE = null;
            ExchangeUser oUser = null;
            try
            {
                string MAIL = null;
                if (item is MailItem)
                    MAIL = (item as MailItem).SenderEmailAddress;
                else if (item is MeetingItem)
                    MAIL = (item as MeetingItem).SenderEmailAddress;
                // With no sender address there is nothing to resolve, so the result stays empty
                // and nothing is logged.
                if (!string.IsNullOrEmpty(MAIL))
                {
                    nmSpace = OutlookApp.Session;
                    recip = nmSpace.CreateRecipient(MAIL);
                    oAE = recip.AddressEntry;
                    oUser = oAE.GetExchangeUser();
                    if (oUser != null)
                    {
                        recipient.emailAddress = oUser.PrimarySmtpAddress;
                        recipient.displayName = oUser.Name;
                    }
                }
            }
            catch (Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, $"GetExchangeUserPrimarySmtpAddress3: {exc.Message}");
            }
            finally
            {
                if (oUser != null)
                    Marshal.ReleaseComObject(oUser);
                if (oAE != null)
                    Marshal.ReleaseComObject(oAE);
                if (recip != null)
                    Marshal.ReleaseComObject(recip);
                if (nmSpace != null)
                    Marshal.ReleaseComObject(nmSpace);
            }
            if (!string.IsNullOrEmpty(recipient.emailAddress))
                WriteLog(LogLevel.DEBUG, $"GetExchangeUserPrimarySmtpAddress3: FROM: address = '{recipient.emailAddress}'" + 
                    $", name = '{(string.IsNullOrEmpty(recipient.displayName) ? string.Empty : recipient.displayName)}'");    
            return recipient;
        }

        /// <summary>
        /// Returns the sender of a mail or meeting item. EX senders go through the lookups below,
        /// and any other sender type uses SenderEmailAddress and SenderName as they are. Each
        /// attempt replaces the whole result. For example, if method 3 returns a name but no
        /// address, method 2's result overwrites it completely.
        /// </summary>
        private RECIPIENT GetSenderSMTPaddress(object item)
        {
            RECIPIENT recipient = new RECIPIENT();
            string senderType = null;
            if (item is MailItem)
            {
                senderType = (item as MailItem).SenderEmailType;
            }
            else if (item is MeetingItem)
            {
                senderType = (item as MeetingItem).SenderEmailType;
            }

            // For any item other than a mail or meeting, senderType stays null and the
            // non-Exchange branch runs. That branch assigns nothing for such items, so the result
            // is empty.
            if (senderType == "EX")
            {
                // Try methods to get Exchange user's email address
                recipient = GetExchangeUserPrimarySmtpAddress3(item);
                // On the item itself the order is 3, 2, 1: resolve the sender address, then the
                // sender entry-ID property, then the item's first recipient.
                if (string.IsNullOrEmpty(recipient.emailAddress))
                {
                    recipient = GetExchangeUserPrimarySmtpAddress2(item);
                }
                if (string.IsNullOrEmpty(recipient.emailAddress))
                {
                    recipient = GetExchangeUserPrimarySmtpAddress1(item);
                }

                if (string.IsNullOrEmpty(recipient.emailAddress))
                {
                    // Use a reply as a last resort: its first recipient is the original sender
                    WriteLog(LogLevel.DEBUG, "GetSenderSMTPaddress: try using tempMail.Reply()");
                    // The reply is created in memory only to be inspected. It is not sent or saved
                    // here and is released in finally. On the reply the order is 1, 2, 3, because
                    // the reply's first recipient is the original sender.
                    MailItem reply = null;
                    try
                    {
                        if (item is MailItem)
                            reply = (item as MailItem).Reply();
                        else if (item is MeetingItem)
                            reply = (item as MeetingItem).Reply();
                        if (reply != null)
                        {
                            recipient = GetExchangeUserPrimarySmtpAddress1(reply);
                            if (string.IsNullOrEmpty(recipient.emailAddress))
                            {
                                recipient = GetExchangeUserPrimarySmtpAddress2(reply);
                                if (string.IsNullOrEmpty(recipient.emailAddress))
                                {
                                    recipient = GetExchangeUserPrimarySmtpAddress3(reply);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        WriteLog(LogLevel.EXCEPTION, $"GetSenderSMTPaddress-EX: {exc.Message}");
                    }
                    finally
                    {
                        if (reply != null)
                            Marshal.ReleaseComObject(reply);
                    }
                }
            }
            else  // Non-Exchange senders already carry an SMTP address
            {
                // SenderEmailAddress is used unchanged here, since the sender type is not EX.
                try
                {
                    if (item is MailItem)
                    {
                        recipient.emailAddress = (item as MailItem).SenderEmailAddress;
                        recipient.displayName = (item as MailItem).SenderName;
                    }
                    else if (item is MeetingItem)
                    {
                        recipient.emailAddress = (item as MeetingItem).SenderEmailAddress;
                        recipient.displayName = (item as MeetingItem).SenderName;
                    }
                    // Only non-empty addresses are logged, and a missing name is printed as an
                    // empty string.
                    if (!string.IsNullOrEmpty(recipient.emailAddress))
                        WriteLog(LogLevel.DEBUG, $"GetSenderSMTPaddress: SenderEmailAddress = '{recipient.emailAddress}'" +
                            $", SenderName = '{(string.IsNullOrEmpty(recipient.displayName) ? string.Empty : recipient.displayName)}'");    
                }
                catch (Exception exc)
                {
                    WriteLog(LogLevel.EXCEPTION, $"GetSenderSMTPaddress-SMTP: {exc.Message}");
                }
            }
            return recipient;
        }

        /// <summary>
        /// Walks the collection from 1 to Count inclusive and routes each recipient by its Type
        /// into FROM, TO, CC or BCC. Other type values are skipped. Each iteration has its own try,
        /// so one failing recipient is logged and the loop continues with the next. Each iteration
        /// also releases its own COM references before moving on.
        /// </summary>
        private void GetRecipients(Recipients recipients, ref RecipientsInfo recipientsInfo)
        {
            for (Int32 i = 1; i <= recipients.Count; i++)
            {
                Recipient recip = null;
                PropertyAccessor recipientPa = null;
                try
                {
                    recip = recipients[i];
                    recipientPa = recip.PropertyAccessor;

                    // Resolve is called only for recipients that ResolveAll in the caller left
                    // unresolved.
                    if (!recip.Resolved) recip.Resolve();

                    switch (recip.Type)
                    {
                        // For example, if the sender lookups left FROM empty and GetSMTPAddresses
                        // puts at least one entry in the temporary list, the entry at index 0
                        // becomes FROM. If FROM already has an address, this recipient is ignored.
                        case (Int32)OlMailRecipientType.olOriginator:
                            // This recipient is the author of the email or is the email's delegate.
                            // Get the SMTP email address if the address is empty
                            if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                            {
                                List<RECIPIENT> reps = new List<RECIPIENT>();
                                // Get email address even if it is an Exchange recipient
                                GetSMTPAddresses(recip, ref reps);
                                if (reps.Count > 0)
                                    recipientsInfo.FROM = reps[0];
                                // The bit test skips building the debug message unless the DEBUG
                                // flag is set in mLogLevel. When no address was found, the message
                                // shows "empty".
                                if ((mLogLevel & LogLevel.DEBUG) != 0)
                                    WriteLog(LogLevel.DEBUG, 
                                        $"GetSMTPAddresses(OlMailRecipientType.olOriginator) returned address FROM: " +
                                        $"{(string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress) ? "empty" : recipientsInfo.FROM.emailAddress)}");
                            }
                            break;

                        case (Int32)OlMailRecipientType.olTo:
                            // This recipient is a "To" recipient.
                            GetSMTPAddresses(recip, ref recipientsInfo.TO);
                            break;

                        case (Int32)OlMailRecipientType.olCC:
                            // This recipient is a "Cc" recipient.
                            GetSMTPAddresses(recip, ref recipientsInfo.CC);
                            break;

                        case (Int32)OlMailRecipientType.olBCC:
                            // This recipient is a "Bcc" recipient.
                            GetSMTPAddresses(recip, ref recipientsInfo.BCC);
                            break;
                    }
                }
                catch (Exception exc)
                {
                    // The log entry carries only the exception message, not which recipient index
                    // failed.
                    WriteLog(LogLevel.EXCEPTION, $"GetRecipients: {exc.Message}");
                }
                finally
                {
                    // The property accessor is released before its recipient, child first, on both
                    // the success and the exception path.
                    if (recipientPa != null)
                        Marshal.ReleaseComObject(recipientPa);
                    if (recip != null)
                        Marshal.ReleaseComObject(recip);
                }
            }
        }
    }
}
