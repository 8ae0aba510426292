/*
 * Stores a classification record and a list of attachment descriptors on Outlook items in three
 * places: Outlook user properties, named string properties under a fixed GUID namespace, and named
 * properties under MAPI_PROP_BASE, which are also looked for in the raw transport header block.
 * Every method takes a COM accessor from the item (PropertyAccessor or UserProperties), reads or
 * writes, and releases it in a finally block. Exceptions are logged or swallowed, so callers get
 * null, an empty list or an unchanged item instead of an error. Classification values go through
 * PackClassification and UnPackClassification. Attachment lists are stored as serialized entries,
 * each followed by ';'. The shared dictionary mInternetHeaders works as a queue:
 * SetInternetHeaders and ProcessInternetHeadersAndStripTNEF write every entry and then clear it.
 */
using System;
using AddinExpress.MSO;
using AddinExpress.OL;
using static System.Environment;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Linq;
using System.Net.Http;


namespace CyreVel
{
    public partial class AddinModule
    {
        /// <summary>
        /// DASL prefix for a named string property in a private GUID namespace; mCustomPropName is
        /// appended to it to form the full property name used by GetClassificationAsNamedProp and
        /// SetClassificationAsNamedProp.
        /// </summary>
        const string PROP_NAME_INTERNAL = "http://schemas.microsoft.com/mapi/string/{2A14B551-8228-49EA-8F08-AE68952AA05D}/";

        /// <summary>
        /// Prefix joined with mInternetHeaderName, mInternetHeaderNameAtt and every key of
        /// mInternetHeaders. The same mInternetHeaderName is searched for in the raw transport
        /// header text, so values written here are treated as header fields.
        /// </summary>
        const string MAPI_PROP_BASE = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/"; // PT_UNICODE
        /// <summary>
        /// DASL proptag for the raw transport header block of a received item; it is only read, as
        /// the fallback source in GetClassificationAsInternetHeader.
        /// </summary>
        const string PR_TAG_TRANSPORT_MESSAGE_HEADERS = "http://schemas.microsoft.com/mapi/proptag/0x007D001F";


        /// <summary>
        /// Reads the classification first from the named property MAPI_PROP_BASE +
        /// mInternetHeaderName, then, if that yields nothing, by scanning the raw transport
        /// headers. Returns null for items other than MailItem or MeetingItem, when neither source
        /// has the header, or when any step throws.
        /// </summary>
        internal ClassificationData GetClassificationAsInternetHeader(object item)
        {
            ClassificationData classData = null;
            PropertyAccessor mailPropertyAccessor = null;
            try
            {
                if (item is MailItem)
                {
                    mailPropertyAccessor = ((MailItem)item).PropertyAccessor;

                }
                else if (item is MeetingItem)
                {
                    mailPropertyAccessor = ((MeetingItem)item).PropertyAccessor;
                }
                else
                {
                    return null;
                }

                                                               
                // This try is nested so that a missing or unreadable property is only logged at
                // DEBUG level and control still reaches the transport header search, instead of
                // jumping to the outer handler.
                try
                {
                    string mapiPropName = MAPI_PROP_BASE + this.mInternetHeaderName;
                    var internetHeaderStrVal = mailPropertyAccessor.GetProperty(mapiPropName) as string;
                    classData = UnPackClassification(internetHeaderStrVal);

                }
                catch (System.Exception ePA)
                {
                    WriteLog(LogLevel.DEBUG, "GetClassificationAsInternetHeader-1: " + ePA.Message);
                }
                

                
                // if the classification header was not found,
                // look for it among the transport headers
                
                if (classData == null)
                {
                    // If the item has no transport headers, the cast yields null and the IndexOf
                    // call below throws; the outer catch logs this and the method returns null.
                    var transportHeadersStr = mailPropertyAccessor.GetProperty(PR_TAG_TRANSPORT_MESSAGE_HEADERS) as string;
                    // Worked example: with header name "X-Label" and headers "X-Label:
                    // abc\r\n...", the name is found at 0, index becomes 7 after adding its
                    // length, and the loop below skips ':' and ' ' to reach 9.
                    int index = transportHeadersStr.IndexOf(this.mInternetHeaderName);
                    if (index != -1)
                    {
                        index += this.mInternetHeaderName.Length;
                        // Skips any run of colons and spaces between the header name and its
                        // value, so "Name:value" and "Name :  value" both land on the first
                        // character of the value.
                        while (transportHeadersStr[index] == ':' || transportHeadersStr[index] == ' ')
                        {
                            index++;
                        }

                        // The value ends at the next CRLF. In the example above, index2 is 12, so
                        // Substring(9, 3) gives "abc". If no CRLF follows, index2 is -1 and
                        // classData stays null.
                        int index2 = transportHeadersStr.IndexOf("\r\n", index);
                        if (index2 != -1)
                        {
                            string headerValStr = transportHeadersStr.Substring(index, (index2 - index));
                            classData = UnPackClassification(headerValStr);
                        }
                    }
                }


            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetClassificationAsInternetHeader: " + ex.Message);
            }
            finally
            {
                // The accessor is released on every path once it has been obtained, including
                // after caught exceptions; the unsupported-type return happens before it is
                // assigned.
                if (mailPropertyAccessor != null)
                    Marshal.ReleaseComObject(mailPropertyAccessor);
            }

            return classData;
        }

        /// <summary>
        /// Writes the packed classification to the named property MAPI_PROP_BASE +
        /// mInternetHeaderName, or deletes that property when classData is null. If packing yields
        /// an empty string, the existing value is left unchanged. Errors are logged, not thrown.
        /// </summary>
        internal void SetClassificationAsInternetHeader(object item,  ClassificationData classData)
        {
            PropertyAccessor mailPropertyAccessor = null;
            try
            {
                if (item is MailItem)
                {
                    mailPropertyAccessor = ((MailItem)item).PropertyAccessor;

                }
                else if (item is MeetingItem)
                {
                    mailPropertyAccessor = ((MeetingItem)item).PropertyAccessor;
                }
                else
                {
                    return;
                }

                string mapiPropName = MAPI_PROP_BASE + this.mInternetHeaderName;
                if (classData != null)
                {
                    string classStr = PackClassification(classData);
                    // An empty packed string is not written, so it does not clear a previous
                    // value; only a null classData removes it.
                    if (classStr.Length > 0)
                    {
                        mailPropertyAccessor.SetProperty(mapiPropName, classStr);
                        WriteLog(LogLevel.DEBUG, "SetClassificationAsInternetHeader: " + classData.labelName + "=" + classData.labelValue);
                    }
                }
                else
                {
                    mailPropertyAccessor.DeleteProperty(mapiPropName);
                    WriteLog(LogLevel.DEBUG, "SetClassificationAsInternetHeader: classification removed");
                }

            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetClassificationAsInternetHeader: " + ex.Message);
            }
            finally
            {
                if (mailPropertyAccessor != null)
                    Marshal.ReleaseComObject(mailPropertyAccessor);
            }
        }


        /// <summary>
        /// Writes each queued mInternetHeaders entry as a named property under MAPI_PROP_BASE,
        /// using the key as the name and the value as the string. The queue is cleared afterwards,
        /// so the entries are applied only once.
        /// </summary>
        private void SetInternetHeaders(object item)
        {
            // An empty queue returns here, before the try block, so nothing is obtained or
            // cleared.
            if (mInternetHeaders.Count <= 0)
            {
                WriteLog(LogLevel.DEBUG, "SetInternetHeaders: mInternetHeaders.Count=" + mInternetHeaders.Count);
                return;
            }

            PropertyAccessor mailPropertyAccessor = null;
            try
            {
                if (item is MailItem)
                {
                    mailPropertyAccessor = ((MailItem)item).PropertyAccessor;

                }
                else if (item is MeetingItem)
                {
                    mailPropertyAccessor = ((MeetingItem)item).PropertyAccessor;
                }
                else
                {
                    return;
                }

                if (mailPropertyAccessor != null)
                {
                    
                    string headerBasePrefix = MAPI_PROP_BASE;

                    foreach (KeyValuePair<string, string> entry in mInternetHeaders)
                    {
                        // Each entry has its own try, so one property that fails to set is logged
                        // and the remaining entries are still written.
                        try
                        {
                            mailPropertyAccessor.SetProperty(headerBasePrefix + entry.Key, entry.Value);
                            WriteLog(LogLevel.DEBUG, "SetInternetHeaders: " + entry.Key + ": " + entry.Value);
                        }
                        catch (System.Exception ePA)
                        {
                            WriteLog(LogLevel.EXCEPTION, "SetInternetHeaders-1: " + ePA.Message);
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetInternetHeaders-2: " + ex.Message);
            }
            finally
            {
                if (mailPropertyAccessor != null)
                    Marshal.ReleaseComObject(mailPropertyAccessor);

                // Clearing in finally runs even when the item is neither MailItem nor MeetingItem,
                // because that return is inside the try; the queued headers are discarded in that
                // case as well.
                mInternetHeaders.Clear();
            }

        }

        /// <summary>
        /// Reads the user property's CreatorPolicy value through late-bound IDispatch access by
        /// DispID, clears the olUserPropertyNoAutoFormat bit and writes the result back. Any
        /// failure, such as a non-numeric value in long.Parse, is logged and the property is left
        /// as it was.
        /// </summary>
        private void SuppressUserPropertyPrinting(UserProperty userProperty)
        {

            try
            {
                Type type;

                // using OlUserPropertyOption.olUserPropertyNoAutoFormat (0x4: "Suppress user property printing inside items.") controls UserProperty Printing inside Items:
                //------------------
                long DISPID_CREATOR_POLICY = 0x6B;  // CreatorPolicy
                long olUserPropertyNoAutoFormat = 0x4;
                //------------------

                string propString = String.Format("[DispID={0}]", DISPID_CREATOR_POLICY);

                type = userProperty.GetType();
                // The late-bound getter returns an object, so the value is converted through
                // ToString and long.Parse before the bit operation.
                long propVal = long.Parse(type.InvokeMember(propString, System.Reflection.BindingFlags.GetProperty, null, userProperty, null).ToString());
                // Worked example: a value of 0x7 becomes 0x3. A value whose 0x4 bit is already
                // clear, such as 0x1, stays unchanged.
                propVal &= ~olUserPropertyNoAutoFormat;

                object[] prop = new object[] {
                    propVal
                };

                // The new value is passed as a one-element argument array, because InvokeMember
                // with SetProperty takes the value to assign as its argument list.
                type.InvokeMember(propString, System.Reflection.BindingFlags.SetProperty, null, userProperty, prop);

            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SuppressUserPropertyPrinting: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the named string property PROP_NAME_INTERNAL + mCustomPropName and unpacks it.
        /// Returns null when the property is absent, because GetProperty throws and the exception
        /// is logged, or when unpacking yields null.
        /// </summary>
        internal ClassificationData GetClassificationAsNamedProp(MailItem mail)
        {
            ClassificationData classData = null;
            PropertyAccessor mPA = null;

            try
            {
                mPA = mail.PropertyAccessor;
                string daslName = PROP_NAME_INTERNAL + mCustomPropName;
                string packedStr = mPA.GetProperty(daslName) as string;
                classData = UnPackClassification(packedStr);

            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetClassificationAsNamedProp: " + ex.Message);
            }
            finally
            {
                if (mPA != null) Marshal.ReleaseComObject(mPA);
            }
            return classData;
        }

        /// <summary>
        /// Writes or deletes the named property PROP_NAME_INTERNAL + mCustomPropName, following the
        /// same rules as SetClassificationAsInternetHeader: null deletes, and an empty packed
        /// string changes nothing.
        /// </summary>
        internal void SetClassificationAsNamedProp(MailItem mail, ClassificationData classData)
        {
            PropertyAccessor mPA = null;
            try
            {
                mPA = mail.PropertyAccessor;
                string daslName = PROP_NAME_INTERNAL + mCustomPropName;
                if (classData != null)
                {
                    string packedStr = PackClassification(classData);
                    if (packedStr.Length > 0)
                    {
                        mPA.SetProperty(daslName, packedStr);
                        WriteLog(LogLevel.DEBUG, "SetClassificationAsNamedProp: " + classData.labelName + "=" + classData.labelValue);
                    }
                }
                else
                {
                    mPA.DeleteProperty(daslName);
                    WriteLog(LogLevel.DEBUG, "SetClassificationAsNamedProp: classification removed");
                }


            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetClassificationAsNamedProp: " + ex.Message);
            }
            finally
            {
                if (mPA != null) Marshal.ReleaseComObject(mPA);
            }
        }

        /// <summary>
        /// Reads the classification from the user property mCustomPropName. Unlike the header-based
        /// readers, this one also accepts AppointmentItem. Every exception is swallowed without
        /// logging, so any failure simply returns null.
        /// </summary>
        internal ClassificationData GetClassification(object item)
        {
            ClassificationData classData = null;
            AppointmentItem appointment = null;
            UserProperties mail_properties = null;
            UserProperty classificationProperty = null;
            try
            {
                if (item is MailItem)
                {
                    mail_properties = ((MailItem)item).UserProperties;

                }
                else if (item is MeetingItem)
                {
                    mail_properties = ((MeetingItem)item).UserProperties;
                }
                else if (item is AppointmentItem)
                {
                    mail_properties = ((AppointmentItem)item).UserProperties;
                }
                else
                {
                    return null;
                }

                // Find returns null when the item has no such user property; the method then
                // returns null without logging.
                classificationProperty = mail_properties.Find(this.mCustomPropName);
                if (classificationProperty != null)
                {
                    string val = classificationProperty.Value as string;
                    // A present but empty or non-string value is only logged at INFO level and
                    // yields null rather than an unpacked empty record.
                    if (!String.IsNullOrEmpty(val))
                    {
                        classData = UnPackClassification(val);
                    }
                    else
                    {
                        WriteLog(LogLevel.INFO, "GetClassification: WRN: data is null or empty!");
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // The property is released before the collection it came from; the appointment
                // variable is never assigned, so its release does nothing.
                if (classificationProperty != null) Marshal.ReleaseComObject(classificationProperty);
                if (mail_properties != null) Marshal.ReleaseComObject(mail_properties);
                if (appointment != null) Marshal.ReleaseComObject(appointment);
            }
            return classData;
        }

        /// <summary>
        /// Creates, updates or deletes the user property mCustomPropName that holds the packed
        /// classification. A null classData deletes an existing property, and an empty packed
        /// string leaves the item unchanged.
        /// </summary>
        internal void SetClassification(object item, ClassificationData classData)
        {
            AppointmentItem appointment = null;
            UserProperties mail_properties = null;
            UserProperty classificationProperty = null;
            try
            {
                if (item is MailItem)
                {
                    mail_properties = ((MailItem)item).UserProperties;

                }
                else if (item is MeetingItem)
                {
                    mail_properties = ((MeetingItem)item).UserProperties;
                }
                else if (item is AppointmentItem)
                {
                    mail_properties = ((AppointmentItem)item).UserProperties;
                }
                else
                {
                    return;
                }

                classificationProperty = mail_properties.Find(this.mCustomPropName);
                if (classData != null)
                {
                    string val = PackClassification(classData);
                    if (val.Length > 0)
                    {
                        if (classificationProperty == null)
                        {
                            // The arguments are the property name, the olText type, false so the
                            // property is not added to the folder's fields, and display format 1.
                            // SuppressUserPropertyPrinting runs only for a newly created property,
                            // so an existing one keeps its current flags.
                            classificationProperty = mail_properties.Add(this.mCustomPropName, OlUserPropertyType.olText, false, 1);
                            classificationProperty.Value = val;
                            SuppressUserPropertyPrinting(classificationProperty);
                            WriteLog(LogLevel.DEBUG, "SetClassification: classification set to " + val);
                        }
                        else
                        {
                            classificationProperty.Value = val;
                            WriteLog(LogLevel.DEBUG, "SetClassification: classification changed to " + val);
                        }
                    }
                }
                else
                {
                    // Classification data was null, this means that the item is unlabelled - delete the property if necessary
                    if (classificationProperty != null)
                    {
                        // Delete removes the property from the item's collection; the COM
                        // reference is still released in finally.
                        classificationProperty.Delete();
                        WriteLog(LogLevel.DEBUG, "SetClassification: classification removed!");
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetClassification: " + ex.Message);
            }
            finally
            {
                if (classificationProperty != null) Marshal.ReleaseComObject(classificationProperty);
                if (mail_properties != null) Marshal.ReleaseComObject(mail_properties);
                if (appointment != null) Marshal.ReleaseComObject(appointment);
            }
        }

        /// <summary>
        /// Reads the attachment descriptor list from the user property mCustomPropNameAtt. The
        /// stored value is Base64 of the UTF-8 text "entry;entry;...". Always returns a list, which
        /// is empty for unsupported items, an absent or empty property, or an error before the
        /// first entry is parsed.
        /// </summary>
        internal List<AttachmentInfo> GetAttachmentsInfoAsProperty(object item)
        {
            List<AttachmentInfo> attachmentInfoList = new List<AttachmentInfo>();
            AppointmentItem appointment = null;
            UserProperties mail_properties = null;
            UserProperty attachmentsProperty = null;
            try
            {
                if (item is MailItem)
                {
                    mail_properties = ((MailItem)item).UserProperties;

                }
                else if (item is MeetingItem)
                {
                    mail_properties = ((MeetingItem)item).UserProperties;
                }
                else if (item is AppointmentItem)
                {
                    mail_properties = ((AppointmentItem)item).UserProperties;
                }
                else
                {
                    return attachmentInfoList;
                }

                attachmentsProperty = mail_properties.Find(mCustomPropNameAtt);
                if (attachmentsProperty != null)
                {
                    string attachmentsStr = attachmentsProperty.Value as string;
                    if (attachmentsStr != null && attachmentsStr.Length > 0)
                    {
                        // Worked example: a stored value that decodes to "a;b;" gives the text
                        // whose split is shown below. Invalid Base64 throws a FormatException,
                        // which is caught, and an empty list is returned.
                        attachmentsStr = Encoding.UTF8.GetString(System.Convert.FromBase64String(attachmentsStr));
                        WriteLog(LogLevel.DEBUG, "GetAttachmentsInfoAsProperty: attachmentsStr = " + attachmentsStr);
                        // RemoveEmptyEntries drops the empty piece after the trailing ';' that
                        // every writer appends, so "a;b;" yields exactly ["a","b"].
                        string[] infos = attachmentsStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        if (infos.Length > 0)
                        {
                            foreach (string info in infos)
                            {
                                AttachmentInfo attInfo = new AttachmentInfo();
                                // If DeserializeFromString throws for one entry, the loop stops;
                                // entries added before it stay in the list, which is still
                                // returned.
                                attInfo.DeserializeFromString(info);
                                attachmentInfoList.Add(attInfo);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetAttachmentsInfoAsProperty: " + ex.Message);
            }
            finally
            {
                if (attachmentsProperty != null) Marshal.ReleaseComObject(attachmentsProperty);
                if (mail_properties != null) Marshal.ReleaseComObject(mail_properties);
                if (appointment != null) Marshal.ReleaseComObject(appointment);
            }
            return attachmentInfoList;

        }

        /// <summary>
        /// Serializes the list as "entry;entry;..." in Base64 of UTF-8 and stores it in the user
        /// property mCustomPropNameAtt. A null or empty list deletes the property instead. This is
        /// the writer paired with GetAttachmentsInfoAsProperty.
        /// </summary>
        internal void SetAttachmentsInfoAsProperty(object item, List<AttachmentInfo> attachmentInfoList)
        {
            string attachmentInfoValue = string.Empty;

            if (attachmentInfoList != null && attachmentInfoList.Count > 0)
            {
                foreach (AttachmentInfo attInfo in attachmentInfoList)
                {
                    // Each entry is followed by ';', including the last, so two entries give
                    // "s1;s2;". Readers rely on RemoveEmptyEntries to drop the final empty piece.
                    attachmentInfoValue += attInfo.SerializeToString();
                    attachmentInfoValue += ";";
                }
            }

            {
                AppointmentItem appointment = null;
                UserProperties mail_properties = null;
                UserProperty attachmentsProperty = null;

                try
                {
                    if (item is MailItem)
                    {
                        mail_properties = ((MailItem)item).UserProperties;

                    }
                    else if (item is MeetingItem)
                    {
                        mail_properties = ((MeetingItem)item).UserProperties;
                    }
                    else if (item is AppointmentItem)
                    {
                        mail_properties = ((AppointmentItem)item).UserProperties;
                    }
                    else
                    {
                        return;
                    }

                    attachmentsProperty = mail_properties.Find(this.mCustomPropNameAtt);
                    
                    // The string is empty only when the list was null or empty, so that case
                    // reaches the delete branch below.
                    if (attachmentInfoValue.Length > 0)
                    {
                        string attachmentsAttributeStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(attachmentInfoValue));
                        if (attachmentsAttributeStr.Length > 0)
                        {
                            if (attachmentsProperty == null)
                            {
                                // A new property gets SuppressUserPropertyPrinting before its
                                // value is assigned; an existing property is only overwritten.
                                attachmentsProperty = mail_properties.Add(mCustomPropNameAtt, OlUserPropertyType.olText, false, 1);
                                SuppressUserPropertyPrinting(attachmentsProperty);
                            }
                            attachmentsProperty.Value = attachmentsAttributeStr;
                            WriteLog(LogLevel.DEBUG, "SetAttachmentsInfoAsProperty: attachments info set to \"" + attachmentInfoValue + "\"");

                        }

                    }
                    else
                    {
                        if (attachmentsProperty != null)
                        {
                            attachmentsProperty.Delete();
                            WriteLog(LogLevel.DEBUG, "SetAttachmentsInfoAsProperty: attachments info removed!");

                        }
                    }
                }
                catch (System.Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "SetAttachmentsInfoAsProperty: " + ex.Message);
                }
                finally
                {
                    if (attachmentsProperty != null) Marshal.ReleaseComObject(attachmentsProperty);
                    if (mail_properties != null) Marshal.ReleaseComObject(mail_properties);
                    if (appointment != null) Marshal.ReleaseComObject(appointment);
                }
            }


        }

        /// <summary>
        /// Returns the text stored Base64-encoded in the user property mCustomPropNamePar on a
        /// MailItem or MeetingItem. Returns null when the property is absent, when its value is not
        /// a valid Base64 string (including null), or on any other error, all without logging.
        /// </summary>
        internal string GetClassificationParent(object item)
        {
            string classStr = null;
            UserProperties mail_properties = null;
            UserProperty classificationPropertyPar = null;

            try
            {
                if (item is MailItem)
                {
                    mail_properties = ((MailItem)item).UserProperties;

                }
                else if (item is MeetingItem)
                {
                    mail_properties = ((MeetingItem)item).UserProperties;
                }
                else
                {
                    return null;
                }

                classificationPropertyPar = mail_properties.Find(this.mCustomPropNamePar);
                if (classificationPropertyPar != null)
                {
                    // Convert.FromBase64String throws on a null or malformed value; the empty
                    // catch turns that into a null result.
                    classStr = Encoding.UTF8.GetString(System.Convert.FromBase64String(classificationPropertyPar.Value as string));
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (classificationPropertyPar != null) Marshal.ReleaseComObject(classificationPropertyPar);
                if (mail_properties != null) Marshal.ReleaseComObject(mail_properties);
            }
            return classStr;
        }

        /// <summary>
        /// Stores classValue as Base64 of its UTF-8 bytes in the user property mCustomPropNamePar
        /// on a MailItem or MeetingItem, calling Add directly without first looking the property
        /// up.
        /// </summary>
        internal void SetClassificationParent(object item, string classValue)
        {
            UserProperties mail_properties = null;
            UserProperty classificationPropertyPar = null;

            try
            {
                if (item is MailItem)
                {
                    mail_properties = ((MailItem)item).UserProperties;

                }
                else if (item is MeetingItem)
                {
                    mail_properties = ((MeetingItem)item).UserProperties;
                }
                else
                {
                    return;
                }

                // A null classValue makes Encoding.GetBytes throw an ArgumentNullException, which
                // is logged, and nothing is written.
                string classStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(classValue));
                  
                {
                    classificationPropertyPar = mail_properties.Add(mCustomPropNamePar, OlUserPropertyType.olText, false, 1);
                    classificationPropertyPar.Value = classStr;
                    SuppressUserPropertyPrinting(classificationPropertyPar);
                    WriteLog(LogLevel.DEBUG, "SetClassificationParent: classification set to " + classStr);
                }
               
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetClassificationParent: " + ex.Message);
            }
            finally
            {
                if (classificationPropertyPar != null) Marshal.ReleaseComObject(classificationPropertyPar);
                if (mail_properties != null) Marshal.ReleaseComObject(mail_properties);
            }
        }

        /// <summary>
        /// Same format and parsing as GetAttachmentsInfoAsProperty, but reads the named property
        /// MAPI_PROP_BASE + mInternetHeaderNameAtt through PropertyAccessor, and only for a
        /// MailItem. A missing property throws in GetProperty; this is logged, and the empty list
        /// is returned.
        /// </summary>
        internal List<AttachmentInfo> GetAttachmentsInfoAsInternetHeader(MailItem mail)
        {
            List<AttachmentInfo> attachmentInfoList = new List<AttachmentInfo>();
            PropertyAccessor mPA = null;

            try
            {
                mPA = mail.PropertyAccessor;
                
                string mapiPropName = MAPI_PROP_BASE + this.mInternetHeaderNameAtt;
                string attachmentsStr = mPA.GetProperty(mapiPropName) as string;

                if (attachmentsStr != null && attachmentsStr.Length > 0)
                {
                    attachmentsStr = Encoding.UTF8.GetString(System.Convert.FromBase64String(attachmentsStr));
                    WriteLog(LogLevel.DEBUG, "GetAttachmentsInfoFromInternetHeader: attachmentsStr = " + attachmentsStr);
                    string[] infos = attachmentsStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (infos.Length > 0)
                    {
                        foreach (string info in infos)
                        {
                            AttachmentInfo attInfo = new AttachmentInfo();
                            attInfo.DeserializeFromString(info);
                            attachmentInfoList.Add(attInfo);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetAttachmentsInfoFromInternetHeader: " + ex.Message);
            }
            finally
            {
                if (mPA != null) Marshal.ReleaseComObject(mPA);
            }
            return attachmentInfoList;
        }

        /// <summary>
        /// Writes the list in the same Base64 "entry;entry;" form to the named property
        /// MAPI_PROP_BASE + mInternetHeaderNameAtt, or deletes that property when the list is null
        /// or empty.
        /// </summary>
        internal void SetAttachmentsInfoAsInternetHeader(MailItem mail, List<AttachmentInfo> attachmentInfoList)
        {
            string attachmentInfoValue = string.Empty;

            if (attachmentInfoList != null && attachmentInfoList.Count > 0)
            {
                foreach (AttachmentInfo attInfo in attachmentInfoList)
                {
                    attachmentInfoValue += attInfo.SerializeToString();
                    attachmentInfoValue += ";";
                }
            }

            PropertyAccessor mPA = null;
            try
            {
                mPA = mail.PropertyAccessor;
                string mapiPropName = MAPI_PROP_BASE + this.mInternetHeaderNameAtt;
                if (attachmentInfoValue.Length > 0)
                {
                    string attachmentsAttributeStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(attachmentInfoValue));
                    mPA.SetProperty(mapiPropName, attachmentsAttributeStr);
                    WriteLog(LogLevel.DEBUG, "SetAttachmentsInfoAsInternetHeader: attachmentsiInfo set to \"" + attachmentInfoValue + "\"");

                }
                else
                {
                    mPA.DeleteProperty(mapiPropName);
                    WriteLog(LogLevel.DEBUG, "SetAttachmentsInfoAsInternetHeader: attachments info removed seccessfully");
                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetAttachmentsInfoAsInternetHeader: " + ex.Message);
            }
            finally
            {
                if (mPA != null) Marshal.ReleaseComObject(mPA);
            }

        }
    
        /// <summary>
        /// Runs in two phases. Phase 1 deletes the three user properties (classification,
        /// attachments and the one named by mCustomPropNamePar) and notes whether the item is left
        /// with no user properties. Phase 2 uses PropertyAccessor to delete the attachment header
        /// property, write the classification and every queued header, and, only when phase 1 left
        /// no user properties, write false to a fixed named property. mInternetHeaders is cleared
        /// at the end whatever happens.
        /// </summary>
        private void ProcessInternetHeadersAndStripTNEF(object item, ClassificationData classData, string DLPScannedHeaderValue = null)
        {
            bool removeTNEF = false;

            UserProperties mail_properties = null;
            try
            {
                if (item is MailItem)
                {
                    mail_properties = ((MailItem)item).UserProperties;

                }
                else if (item is MeetingItem)
                {
                    mail_properties = ((MeetingItem)item).UserProperties;
                }
                else if (item is AppointmentItem)
                {
                    mail_properties = ((AppointmentItem)item).UserProperties;
                }
                else
                {
                    return;
                }

                if (mail_properties != null)
                {
                    UserProperty userProp = null;

                    try
                    {
                        // When the property is absent, Find returns null and Delete throws a
                        // NullReferenceException; the empty catch skips it, so the next property
                        // is still tried.
                        userProp = mail_properties.Find(this.mCustomPropName);
                        userProp.Delete();
                    }
                    catch (System.Exception) { }
                    finally
                    {
                        if (userProp != null) Marshal.ReleaseComObject(userProp);
                    }


                    try
                    {
                        userProp = mail_properties.Find(this.mCustomPropNameAtt);
                        userProp.Delete();
                    }
                    catch (System.Exception) { }
                    finally
                    {
                        if (userProp != null) Marshal.ReleaseComObject(userProp);
                    }

                    try
                    {
                        userProp = mail_properties.Find(this.mCustomPropNamePar);
                        userProp.Delete();
                    }
                    catch (System.Exception) { }
                    finally
                    {
                        if (userProp != null) Marshal.ReleaseComObject(userProp);
                    }

                    // The count is taken after the deletions, so it is zero only when the item had
                    // no user properties other than the three removed above.
                    if (mail_properties.Count == 0)
                    {
                        removeTNEF = true;
                    }
                }


            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessInternetHeadersAndStripTNEF-1: " + ex.Message);
            }
            finally
            {
                if (mail_properties != null) Marshal.ReleaseComObject(mail_properties);
            }




            // Phase 2 runs even when phase 1 failed; in that case removeTNEF stays false.
            PropertyAccessor mailPropertyAccessor = null;
            try
            {
                if (item is MailItem)
                {
                    mailPropertyAccessor = ((MailItem)item).PropertyAccessor;

                }
                else if (item is MeetingItem)
                {
                    mailPropertyAccessor = ((MeetingItem)item).PropertyAccessor;
                }
                else
                {
                    // An AppointmentItem gets here after its user properties were removed in phase
                    // 1; it is logged and skipped, and the finally block still clears the queue.
                    WriteLog(LogLevel.INFO, "ProcessInternetHeadersAndStripTNEF: WARNING: the item is neither MailItem nor MeetingItem!");
                    return;
                }

                if (mailPropertyAccessor == null)
                {
                    WriteLog(LogLevel.DEBUG, "ProcessInternetHeadersAndStripTNEF: propertyAccessor is null");
                    return;
                }

                
                string headerBasePrefix = MAPI_PROP_BASE;

                try
                {
                    // Deleting an absent property may throw; this is ignored, so the header writes
                    // below still run.
                    mailPropertyAccessor.DeleteProperty(headerBasePrefix + this.mInternetHeaderNameAtt);
                    WriteLog(LogLevel.DEBUG, "ProcessInternetHeadersAndStripTNEF: attachments info removed from Internet headers");

                }
                catch (System.Exception) { }
                

                if (classData != null)
                {
                    try
                    {
                        // Unlike SetClassificationAsInternetHeader, there is no empty-string
                        // check, so whatever PackClassification returns is written.
                        string packed = PackClassification(classData);
                        mailPropertyAccessor.SetProperty(headerBasePrefix + mInternetHeaderName, packed);
                    }
                    catch (System.Exception ePA)
                    {
                        WriteLog(LogLevel.EXCEPTION, "ProcessInternetHeadersAndStripTNEF-3: " + ePA.Message);
                    }

                }


                // Queued entries are written after the classification, so an entry whose key
                // equals mInternetHeaderName replaces the value just written.
                foreach (KeyValuePair<string, string> entry in mInternetHeaders)
                {
                    try
                    {
                        mailPropertyAccessor.SetProperty(headerBasePrefix + entry.Key, entry.Value);
                    }
                    catch (System.Exception ePA)
                    {
                        WriteLog(LogLevel.EXCEPTION, "ProcessInternetHeadersAndStripTNEF-3: " + ePA.Message);
                    }
                }


                if (removeTNEF)
                {
                    // Runs only when phase 1 left the item with no user properties; a failure here
                    // goes to the outer catch and is logged as "-2".
                    mailPropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8582000B", false);

                }
                
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessInternetHeadersAndStripTNEF-2: " + ex.Message);
            }
            finally
            {
                if (mailPropertyAccessor != null) Marshal.ReleaseComObject(mailPropertyAccessor);

                // Clearing here makes the queued headers one-shot, just as in SetInternetHeaders.
                mInternetHeaders.Clear();
            }
        }

        /// <summary>
        /// Returns the raw user property value mCustomPropName, without calling
        /// UnPackClassification, and the attachment list from mCustomPropNameAtt. The outputs
        /// default to an empty string and an empty list, which remain when a property is missing or
        /// reading it fails.
        /// </summary>
        internal void GetAttributes(MailItem mail, out string mailClassification, out List<AttachmentInfo> attachmentInfoList)
        {

            mailClassification = string.Empty;
            attachmentInfoList = new List<AttachmentInfo>();
            UserProperties userProperties = null;
            UserProperty userProperty = null;

            try
            {
                userProperties = mail.UserProperties;
                {
                    try
                    {
                        userProperty = userProperties.Find(this.mCustomPropName);
                        if (userProperty != null)
                        {
                            // A non-string value makes mailClassification null instead of empty,
                            // because the as-cast yields null.
                            mailClassification = userProperty.Value as string;
                        }
                    }
                    catch (System.Exception e)
                    {
                        WriteLog(LogLevel.EXCEPTION, "GetAttributes-1: " + e.Message);
                    }
                    finally
                    {
                        // Setting the reference to null after release stops the outer finally from
                        // releasing the same object again.
                        if (userProperty != null) { Marshal.ReleaseComObject(userProperty); userProperty = null; }
                    }


                    WriteLog(LogLevel.DEBUG, "GetAttributes: mailClassification = " + mailClassification);

                    try
                    {
                        string attributeStr = null;
                        userProperty = userProperties.Find(this.mCustomPropNameAtt);
                        if (userProperty != null)
                        {
                            attributeStr = userProperty.Value as string;
                            WriteLog(LogLevel.DEBUG, "GetAttributes: attachmentsStr = " + attributeStr);

                            if (attributeStr != null && attributeStr.Length > 0)
                            {
                                // The value is split directly, without Base64 decoding, which
                                // matches the plain "entry;entry;" form written by
                                // SetAttachmentsAttributeAsUserProperty.
                                string[] infos = attributeStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                if (infos.Length > 0)
                                {
                                    foreach (string info in infos)
                                    {
                                        AttachmentInfo attInfo = new AttachmentInfo();
                                        attInfo.DeserializeFromString(info);
                                        attachmentInfoList.Add(attInfo);
                                    }
                                }
                            }
                        }
                        else
                        {
                            WriteLog(LogLevel.DEBUG, "GetAttributes: m_attachmentsAttributeName is null");
                        }
                    }
                    catch (System.Exception ePA)
                    {
                        WriteLog(LogLevel.EXCEPTION, "GetAttributes-2: " + ePA.Message);
                    }
                }

            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetAttributes: " + ex.Message);
            }
            finally
            {
                if (userProperty != null) Marshal.ReleaseComObject(userProperty);
                if (userProperties != null) Marshal.ReleaseComObject(userProperties);
            }

        }

        /// <summary>
        /// Stores the list as plain "entry;entry;" text, not Base64, in the user property
        /// mCustomPropNameAtt, or deletes that property when the list is empty. GetAttributes is
        /// the reader that expects this plain form.
        /// </summary>
        internal void SetAttachmentsAttributeAsUserProperty(MailItem mail, List<AttachmentInfo> attachmentInfoList)
        {
            UserProperties userProperties = null;
            UserProperty userProperty = null;

            try
            {
                userProperties = mail.UserProperties;

                userProperty = userProperties.Find(this.mCustomPropNameAtt);
                {
                    // A null list throws a NullReferenceException here; it is logged, and the item
                    // is left unchanged.
                    if (attachmentInfoList.Count > 0)
                    {
                        string attachInfoStr = string.Empty;
                        foreach (AttachmentInfo attInfo in attachmentInfoList)
                        {
                            attachInfoStr += attInfo.SerializeToString();
                            attachInfoStr += ";";
                        }

                        if (userProperty == null)
                        {
                            // A newly added property here does not go through
                            // SuppressUserPropertyPrinting.
                            userProperty = userProperties.Add(this.mCustomPropNameAtt, OlUserPropertyType.olText, false, 1);
                        }
                        userProperty.Value = attachInfoStr;
                        WriteLog(LogLevel.DEBUG, "SetAttachmentsAttributeAsUserProperty: attachments attribute is set to \"" + attachInfoStr + "\"");

                    }
                    else
                    {
                        if (userProperty != null)
                        {
                            userProperty.Delete();
                            WriteLog(LogLevel.DEBUG, "SetAttachmentsAttributeAsUserProperty: attachments attribute removed!");
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetAttachmentsAttributeAsUserProperty: " + ex.Message);
            }
            finally
            {

                if (userProperty != null) Marshal.ReleaseComObject(userProperty);
                if (userProperties != null) Marshal.ReleaseComObject(userProperties);
            }
        }

        /// <summary>
        /// Writes the packed classification to the named property MAPI_PROP_BASE +
        /// mInternetHeaderName with no null or empty check and no delete path. Errors are logged.
        /// </summary>
        private void SetInternetHeader(MailItem mail, ClassificationData classData)
        {
            PropertyAccessor mPA = null;
            try
            {
                mPA = mail.PropertyAccessor;

                {
                    string mapiPropName = MAPI_PROP_BASE + this.mInternetHeaderName;
                    string strPackedVal = PackClassification(classData);
                    mPA.SetProperty(mapiPropName, strPackedVal);
                }

            }
            catch (System.Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetInternetHeader: " + ex.Message);
            }
            finally
            {
                if (mPA != null) Marshal.ReleaseComObject(mPA);
            }
        }


    }
}
