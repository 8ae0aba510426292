// Stands in for the enumerations of Office's Outlook interop assembly (Microsoft.Office.Interop.Outlook);
// only the members the add-ins use, with Outlook's values.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlObjectClass { olAppointment = 26, olMail = 43, olMeetingRequest = 53, olMeetingCancellation = 54, olMeetingResponseNegative = 55, olMeetingResponsePositive = 56, olMeetingResponseTentative = 57 }
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1 }
    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }
    public enum OlAttachmentType { olByValue = 1, olByReference = 4, olEmbeddeditem = 5, olOLE = 6 }
    public enum OlResponseStatus { olResponseNone = 0, olResponseOrganized = 1, olResponseTentative = 2, olResponseAccepted = 3, olResponseDeclined = 4, olResponseNotResponded = 5 }
    public enum OlMeetingStatus { olNonMeeting = 0, olMeeting = 1, olMeetingReceived = 3, olMeetingCanceled = 5, olMeetingReceivedAndCanceled = 7 }
    public enum OlMeetingResponse { olMeetingTentative = 2, olMeetingAccepted = 3, olMeetingDeclined = 4 }
    public enum OlInspectorClose { olSave = 0, olDiscard = 1, olPromptForSave = 2 }
    public enum OlUserPropertyType { olText = 1 }
    public enum OlUserPropertyOption { olUserPropertyNoAutoFormat = 1 }
    public enum OlMailRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }
    public enum OlAddressEntryUserType
    {
        olExchangeUserAddressEntry = 0, olExchangeDistributionListAddressEntry = 1, olExchangePublicFolderAddressEntry = 2,
        olExchangeAgentAddressEntry = 3, olExchangeOrganizationAddressEntry = 4, olExchangeRemoteUserAddressEntry = 5,
        olOutlookContactAddressEntry = 10, olOutlookDistributionListAddressEntry = 11, olLdapAddressEntry = 20,
        olSmtpAddressEntry = 30, olOtherAddressEntry = 40
    }
    public enum OlDefaultFolders { olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10, olFolderDrafts = 16 }
    public enum OlSaveAsType { olTXT = 0, olRTF = 1, olMSG = 3, olHTML = 5, olMSGUnicode = 9 }
    public enum OlEditorType { olEditorText = 1, olEditorHTML = 2, olEditorRTF = 3, olEditorWord = 4 }
    public enum OlSensitivity { olNormal = 0, olPersonal = 1, olPrivate = 2, olConfidential = 3 }
}
