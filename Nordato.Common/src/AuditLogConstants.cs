/*
 * Collects the vocabulary of audit logging. String keys under ParameterKeys and its nested classes
 * name the text parameters attached to an audit event, and integer constants on the outer class
 * identify the events themselves. Event ids sit in numbered bands: the 1000s for service, product
 * and configuration state, the 2000s for policy, rule and action results, the 3000s for user
 * responses to prompts, the 4000s for item send, save, print, upload and metadata activity, and
 * the 5000s for folder and file handling. GetEventName turns an id into its name text through one
 * switch, and returns the id's digits for any value that has no case. No field holds changing
 * state, so no call order is needed.
 */
using System;
using System.Globalization;

namespace Nordato.Common
{
    /// <summary>
    /// This class defines the Audit Log constants.
    /// </summary>
    public class AuditLogConstants
    {
        /// <summary>
        /// Defines the text parameter keys that will be passed into the Nordato.Common.Event class.
        /// </summary>
        public static class ParameterKeys
        {
            /// <summary>
            /// Defines the text parameter keys that will be passed into the Nordato.Common.Event class for host-based events.
            /// </summary>
            public static class Host
            {
                /// <summary>
                /// Microsoft Word host name constant, used for the text parameter key for host event types.
                /// </summary>
                public const string Word = "Microsoft Word";

                /// <summary>
                /// Microsoft Excel host name constant, used for the text parameter key for host event types.
                /// </summary>
                public const string Excel = "Microsoft Excel";

                /// <summary>
                /// Microsoft PowerPoint host name constant, used for the text parameter key for host event types.
                /// </summary>
                public const string PowerPoint = "Microsoft PowerPoint";

                /// <summary>
                /// Microsoft Outlook host name constant, used for the text parameter key for host event types.
                /// </summary>
                public const string Outlook = "Microsoft Outlook";

                /// <summary>
                /// Microsoft Explorer host name constant, used for the text parameter key for host event types.
                /// </summary>
                public const string Explorer = "Explorer";
            }
            /// <summary>
            /// Defines the text parameter keys that will be passed into the Nordato.Common.Event class for product-related events.
            /// </summary>
            public const string ProductVersion = "ProductVersion";                 // The version of the product.
            /// <summary>
            /// Like every key here, this is a const, so its text is compiled into each calling
            /// assembly; changing a key's text only takes effect in callers that are rebuilt
            /// against the new value.
            /// </summary>
            public const string ProductEdition = "ProductEdition";                 // The edition of the product.
            /// <summary>
            /// The text "Name" is shared with Pep.Recipient_Name and Pep.Attachment_Name, so those
            /// three constants produce the identical key and cannot be told apart by key text
            /// alone.
            /// </summary>
            public const string Name = "Name";                                      // Generic name of something - entry in list, app, service, etc.
            public const string Url = "Url";                                        // Uri for something that referenced the product.
            public const string Error = "Error";                                    // Generic error message.
            public const string ServiceName = "ServiceName";                        // Name of a Windows service
            /// <summary>
            /// ProductName, Product and Products are three separate keys with different text, so a
            /// value written under one is not found under another.
            /// </summary>
            public const string ProductName = "ProductName";                        // Name of a product (e.g. TAE Windows, TAE Exchange and Lotus Notes)
            public const string User = "User";
            public const string CurrentVersion = "CurrentVersion";
            /// <summary>
            /// OldVersion and NewVersion describe a version change, while CurrentVersion stands on
            /// its own; each has its own key text.
            /// </summary>
            public const string OldVersion = "OldVersion";
            public const string NewVersion = "NewVersion";
            public const string Path = "Path";
            public const string LicenseId = "LicenseId";
            public const string Product = "Product";
            public const string Products = "Products";
            /// <summary>
            /// FieldName, OldValue and NewValue are separate keys that together describe one
            /// changed field; Value is a fourth, independent key.
            /// </summary>
            public const string FieldName = "FieldName";
            public const string OldValue = "OldValue";
            public const string NewValue = "NewValue";
            public const string Value = "Value";
            public const string Configuration = "Configuration";
            /// <summary>
            /// Same text as MetadataService.OriginalMetadata, so both constants yield the same key.
            /// </summary>
            public const string OriginalMetadata = "OriginalMetadata";
            public const string Metadata = "Metadata";
            public const string OldMetadata = "OldMetadata";
            public const string NewMetadata = "NewMetadata";
            /// <summary>
            /// Same text as MetadataService.Filename even though that constant's name is spelled
            /// differently.
            /// </summary>
            public const string FileName = "FileName";

            /// <summary>
            /// Defines the text parameter keys that will be passed into the Nordato.Common.Event class
            /// </summary>
            public const string Event = "Event";
            /// <summary>
            /// Within ParameterKeys and the classes nested in it, member lookup finds this string
            /// constant before System.DateTime, so the bare name DateTime in that scope means the
            /// string "DateTime" rather than the type.
            /// </summary>
            public const string DateTime = "DateTime";
            public const string EventId = "EventId";
            public const string EventType = "EventType";
            public const string Level = "Level";
            public const string Machine = "Machine";
            public const string MachineName = "MachineName";
            public const string Source = "Source";
            /// <summary>
            /// IPv4 and IPv6 addresses use two distinct keys; the key text is upper case exactly as
            /// shown.
            /// </summary>
            public const string IPV4 = "IPV4";
            public const string IPV6 = "IPV6";
            public const string LastModifiedDate = "LastModifiedDate";
            public const string PreviousModifiedDate = "PreviousModifiedDate";
            /// <summary>
            /// The constant name and its key text differ: NotificationTopic writes "Topic" and
            /// NotificationChannel writes "Channel", and only the text reaches the event.
            /// </summary>
            public const string NotificationTopic = "Topic";
            public const string NotificationChannel = "Channel";

            /// <summary>
            /// Defines the text parameter keys that will be passed into the Nordato.Common.Event class for Management Service
            /// </summary>
            public static class ManagementService
            {
                /// <summary>
                /// The key text is "Server", not "ServerUrl"; readers of the event see only the
                /// text.
                /// </summary>
                public const string ServerUrl = "Server";           // The location (URL) of the Management Server
                /// <summary>
                /// FileSize carries its own key text, separate from every key in the outer
                /// ParameterKeys class.
                /// </summary>
                public const string FileSize = "FileSize";          // The total file size of what is being published
            }

            /// <summary>
            /// Defines the text parameter keys that will be passed into the Nordato.Common.Event class for Policy Service
            /// </summary>
            public static class PolicyService
            {
                /// <summary>
                /// The text of each key in this class equals its constant name.
                /// </summary>
                public const string PolicyName = "PolicyName";                              // The name of the policy
                public const string PolicyEvent = "PolicyEvent";                            // The event associated with the policy
                public const string RuleName = "RuleName";                                  // The name of the policy rule
                public const string ActionName = "ActionName";                              // The name of the action carried out by a rule
                public const string ActionDescription = "ActionDescription";                // The description of the action carried out by a rule
                /// <summary>
                /// TransactionId and TransactionOpNum are separate keys; the second identifies one
                /// operation within the transaction named by the first.
                /// </summary>
                public const string TransactionId = "TransactionId";                        // The ID of the transaction that caused the audit event
                public const string TransactionOpNum = "TransactionOpNum";                  // The ID of the operation within a transaction that caused the audit event
                /// <summary>
                /// Actions, Condition, Outcome and Message have key text equal to their constant
                /// names.
                /// </summary>
                public const string Actions = "Actions";
                public const string Condition = "Condition";
                public const string Outcome = "Outcome";
                public const string Message = "Message";
            }

            /// <summary>
            /// Contains Windows Explorer metadata event parameter names.
            /// </summary>
            public static class MetadataService
            {
                /// <summary>
                /// Spelled Filename here but produces "FileName", the same key as
                /// ParameterKeys.FileName.
                /// </summary>
                public const string Filename = "FileName";
                public const string Details = "Details";                                    // Exception Details
                /// <summary>
                /// Same text as ParameterKeys.OriginalMetadata, so either constant addresses the
                /// same key.
                /// </summary>
                public const string OriginalMetadata = "OriginalMetadata";
                /// <summary>
                /// MetadataWasReplaced has key text equal to its name.
                /// </summary>
                public const string MetadataWasReplaced = "MetadataWasReplaced";
            }

            /// <summary>
            /// Contains Pep event parameter names.
            /// </summary>
            public static class Pep
            {
                /// <summary>
                /// The constant names say Email, but the key text is just "Sender" and "Subject".
                /// </summary>
                public const string EmailSender = "Sender";                       // Exchange e-mail sender. 
                public const string EmailSubject = "Subject";                     // Exchange e-mail subject.
                /// <summary>
                /// The key text uses "ItemID" with a capital D, which differs in case from the
                /// constant name ItemId.
                /// </summary>
                public const string ItemId = "ItemID";                            // Exchange item id.
                public const string ItemType = "ItemType";                        // Exchange item type.

                /// <summary>
                /// Recipients (plural) and Recipient (singular) are different keys with different
                /// text.
                /// </summary>
                public const string Recipients = "Recipients";                    // Exchange e-mail recipients.
                public const string Recipient = "Recipient";                      // Exchange e-mail recipient.
                /// <summary>
                /// The underscore names group these constants under Recipient by naming alone;
                /// their key text has no prefix, so Recipient_Name yields plain "Name" and
                /// Recipient_Address yields "Address".
                /// </summary>
                public const string Recipient_RecipientType = "RecipientType";    // Exchange e-mail recipient type.
                public const string Recipient_Name = "Name";                      // Exchange e-mail recipient name.
                public const string Recipient_Address = "Address";                // Exchange e-mail recipient address.
                /// <summary>
                /// The key text "isDL" starts with a lower-case i, unlike the other keys in this
                /// class.
                /// </summary>
                public const string Recipient_IsDL = "isDL";                      // Indicates that e-mail recipient is a distribution list

                /// <summary>
                /// Attachments and Attachment follow the same plural and singular split as
                /// Recipients and Recipient.
                /// </summary>
                public const string Attachments = "Attachments";                  // Exchange e-mail attachments.
                public const string Attachment = "Attachment";                    // Exchange e-mail attachment.
                /// <summary>
                /// As with the Recipient group, the underscore only groups names; the key text is
                /// plain "DisplayName" and "Name".
                /// </summary>
                public const string Attachment_DisplayName = "DisplayName";       // Exchange e-mail attachment display name.
                /// <summary>
                /// Produces "Name", the same text as Recipient_Name and ParameterKeys.Name.
                /// </summary>
                public const string Attachment_Name = "Name";                     // Exchange e-mail attachment name.

                /// <summary>
                /// HostProduct and HostProductVersion are separate keys with text equal to their
                /// names.
                /// </summary>
                public const string HostProduct = "HostProduct";                  // The host-product company (e.g. Microsoft) - used in host-based events like obscure.
                public const string HostProductVersion = "HostProductVersion";    // Host-Based application's version - used in host-based events like obscure.

                /// <summary>
                /// Justification here is a string key; the outer class also declares an int
                /// Justification (3001) in a different scope, so the two do not clash.
                /// </summary>
                public const string Justification = "Justification";
                /// <summary>
                /// TCD, TCO and TMC are used as they stand; each key's text equals its constant
                /// name.
                /// </summary>
                public const string TCD = "TCD";                                    // Content - Rule Name.
                public const string TCO = "TCO";                                    // Content - Occurrences Name.
                public const string TMC = "TMC";                                    // Content - Match Counts

                /// <summary>
                /// The key text is "Watcher", not "FileWatcher".
                /// </summary>
                public const string FileWatcher = "Watcher";                        // File Watcher - used in file watcher add/update events
            }
        }

        /// <summary>
        /// These ids are int constants because the switch in GetEventName needs constant case
        /// labels; two cases with the same value do not compile, so a new id must not reuse a value
        /// that already has a case.
        /// </summary>
        public const int Started = 1000;
        public const int NotStarted = 1001;
        public const int AppCriticalFailure = 1002;
        public const int Stopped = 1003;
        /// <summary>
        /// Values within a band are not contiguous: 1004 to 1009, 1019, 1022 and 1029 have no
        /// constant, so check the whole band before picking a new value.
        /// </summary>
        public const int ProductResponseFailure = 1010;
        public const int ServiceNotInstalled = 1011;
        public const int ProductNotStarted = 1012;
        public const int ServerNotFound = 1013;
        public const int ServerFound = 1014;
        public const int ProductDisabled = 1015;
        public const int ProductRestarted = 1016;
        public const int UnexpectedProductModification = 1017;
        public const int ProductResponding = 1018;
        /// <summary>
        /// ServiceError (1020) is reported by GetEventName as plain "Error".
        /// </summary>
        public const int ServiceError = 1020;
        public const int DataFolderSetError = 1021;
        public const int ConfigurationVersionChecked = 1023;
        public const int ConfigurationUpdated = 1024;
        public const int ConfigurationUpdateFailed = 1025;
        public const int NoConfigurationForUser = 1026;
        public const int ConfigurationFileDownloaded = 1027;
        public const int ConfigurationFileGenerated = 1028;
        /// <summary>
        /// ProductReEnabled and ProductReEnableFailed pair a success and failure as 1030 and 1031.
        /// </summary>
        public const int ProductReEnabled = 1030;
        public const int ProductReEnableFailed = 1031;

        /// <summary>
        /// LicenseUsed is the only id between 1031 and 2000.
        /// </summary>
        public const int LicenseUsed = 1050;

        /// <summary>
        /// PolicyStarted and RuleStarted open the policy band at 2000 and 2010.
        /// </summary>
        public const int PolicyStarted = 2000;
        public const int RuleStarted = 2010;
        public const int Acknowledgement = 2100;
        public const int AddKeywords = 2110;
        /// <summary>
        /// Outcome triples follow a fixed last digit: 0 for LogOnly, 1 for Warning and 2 for
        /// Prevent; for example AlertLogOnly, AlertWarning and AlertPrevent are 2120, 2121 and
        /// 2122, and the Classification, Content, Recipient and SetClassification groups repeat the
        /// pattern.
        /// </summary>
        public const int AlertLogOnly = 2120;
        public const int AlertWarning = 2121;
        public const int AlertPrevent = 2122;
        public const int ApplyHtmlHeaderFooters = 2130;
        /// <summary>
        /// Declaration order does not follow numeric order here: 2380, 2390, 2400 and 2350 are
        /// declared between 2130 and 2140.
        /// </summary>
        public const int ApplyAdvancedHeaderFooters = 2380;
        public const int ApplyDocumentMarkings = 2390;
        public const int RemoveDocumentMarkings = 2400;
        public const int ApplyPortionMarking = 2350;
        /// <summary>
        /// Applied and failed pairs use a last digit of 0 and 1, as with 2140 and 2141 here and
        /// with SMIMEApplied and SMIMEApplyFailed at 2330 and 2331.
        /// </summary>
        public const int RMSApplied = 2140;
        public const int RMSApplyFailed = 2141;
        /// <summary>
        /// RMSOnChange is 2042, numerically between RuleStarted (2010) and Acknowledgement (2100),
        /// although it is declared among the 2140s.
        /// </summary>
        public const int RMSOnChange = 2042;
        public const int ApplyWatermark = 2150;
        public const int BCCAuditing = 2160;
        public const int BodyTagging = 2170;
        public const int ClassificationAlertLogOnly = 2180;
        public const int ClassificationAlertWarning = 2181;
        public const int ClassificationAlertPrevent = 2182;
        public const int ContentAlertLogOnly = 2190;
        public const int ContentAlertWarning = 2191;
        public const int ContentAlertPrevent = 2192;
        public const int CustomXHeader = 2200;
        public const int OutlookCategories = 2210;
        public const int RecipientAlertLogOnly = 2220;
        public const int RecipientAlertWarning = 2221;
        public const int RecipientAlertPrevent = 2222;
        public const int RMSAction = 2230;
        public const int RemoveBookmarks = 2240;
        public const int RemoveRMSPolicy = 2250;
        public const int RunDocumentInspector = 2260;
        public const int SetClassification = 2270;
        public const int SetCustomProperties = 2280;
        public const int SetDocumentServerProperties = 2290;
        public const int SetClassificationLogOnly = 2310;
        public const int SetClassificationWarning = 2311;
        public const int SetClassificationPrevent = 2312;
        public const int SMIMEApplied = 2330;
        public const int SMIMEApplyFailed = 2331;
        public const int SubjectLabelling = 2340;
        /// <summary>
        /// RMSCustomApplied and RMSCustomApplyFailed have no case in GetEventName, so they are
        /// reported as "2360" and "2361".
        /// </summary>
        public const int RMSCustomApplied = 2360;
        public const int RMSCustomApplyFailed = 2361;
        public const int TaskPaneAlert = 2410;
        public const int MAPIProperty = 2420;
        public const int BoxMetadataApplied = 2440;
        public const int BoxMetadataApplyFailed = 2441;
        /// <summary>
        /// ExternalProcessing send and save pairs sit at 2450/2451 and 2460/2461; the open pair
        /// lives in the 4000s at 4080/4081.
        /// </summary>
        public const int ExternalProcessingAppliedOnSend = 2450;
        public const int ExternalProcessingOnSendFailed = 2451;
        public const int ExternalProcessingAppliedOnSave = 2460;
        public const int ExternalProcessingOnSaveFailed = 2461;
        public const int OfficeAttachmentsProtectedOnSend = 2470;
        public const int OfficeAttachmentsProtectionOnSendFailed = 2471;

        /// <summary>
        /// The user-response band starts here; this int Justification is distinct from the string
        /// key ParameterKeys.Pep.Justification.
        /// </summary>
        public const int Justification = 3001;
        public const int ReturnToMessage = 3002;
        public const int RemoveRecipients = 3003;
        public const int UpgradeToMatchAttachment = 3004;
        public const int CorrectMessage = 3005;
        /// <summary>
        /// Allowed and prevented pairs use last digits 0 and 1: downgrade 3010/3011, change
        /// 3020/3021, upgrade 3030/3031.
        /// </summary>
        public const int OnDowngradeAllowed = 3010;
        public const int OnDowngradePrevented = 3011;
        public const int OnChangeAllowed = 3020;
        public const int OnChangePrevented = 3021;
        public const int OnUpgradeAllowed = 3030;
        public const int OnUpgradePrevented = 3031;

        /// <summary>
        /// Ids 4000 to 4010 each stand for one kind of sent item, from an unhandled item at 4000 to
        /// a task item at 4010.
        /// </summary>
        public const int UnhandledItemSent = 4000;
        public const int MailItemSent = 4001;
        public const int MeetingItemSent = 4002;
        public const int AppointmentItemSent = 4003;
        public const int ReportItemSent = 4004;
        /// <summary>
        /// PostItemSent has no case in GetEventName, so it is reported as "4005".
        /// </summary>
        public const int PostItemSent = 4005;
        public const int TaskRequestItemSent = 4006;
        public const int TaskRequestAcceptItemSent = 4007;
        public const int TaskRequestDeclineItemSent = 4008;
        public const int TaskRequestUpdateItemSent = 4009;
        public const int TaskItemSent = 4010;
        public const int EmailPrinted = 4011;
        public const int SendPrevented = 4012;
        public const int OnBeforeSave = 4020;
        public const int VerifyingTrustedLabelsFailed = 4021;
        public const int TrustedLabelFailure = 4023;
        /// <summary>
        /// RMSActivityFailed has no case in GetEventName, so it is reported as "4024".
        /// </summary>
        public const int RMSActivityFailed = 4024;
        public const int SavePrevented = 4026;
        public const int PrintPrevented = 4027;
        /// <summary>
        /// UploadToCloud and UploadToCloudFailed pair at 4028 and 4029, not on a last digit of 0.
        /// </summary>
        public const int UploadToCloud = 4028;
        public const int UploadToCloudFailed = 4029;
        public const int LabelMappingSuccess = 4036;
        public const int SharePointInteropability = 4037;
        public const int MetadataAdded = 4040;
        public const int MetadataAddFailed = 4041;
        public const int MetadataUpdated = 4050;
        /// <summary>
        /// MetadataUpdateFailed has no case in GetEventName, so it is reported as "4051", while its
        /// siblings 4040, 4041 and 4050 get names.
        /// </summary>
        public const int MetadataUpdateFailed = 4051;
        
        /// <summary>
        /// GetEventName reports this id as "OPTIN", not as its constant name.
        /// </summary>
        public const int UserOptInChanged = 4060;
        
        public const int AttachmentError = 4070;

        public const int ExternalProcessingAppliedOnOpen = 4080;
        public const int ExternalProcessingOnOpenFailed = 4081;

        /// <summary>
        /// The 5000s band holds folder and file handling events.
        /// </summary>
        public const int FolderDeleted = 5001;
        public const int FileNotProcessed = 5002;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditLogConstants"/> class.
        /// </summary>
        private AuditLogConstants()
        {
        }

        /// <summary>
        /// Gets the name of the Nordato audit log event.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        /// <returns></returns>
        public static string GetEventName(int eventId)
        {
            // A single switch does the lookup. Inside this class, a bare constant such as
            // ServiceNotInstalled and a qualified one such as AuditLogConstants.Started name the
            // same value, so both styles behave the same.
            switch (eventId)
            {
                // The order of cases has no effect on the result; each id matches at most one case
                // and returns at once.
                case AuditLogConstants.Started:
                    return "Started";
                case AuditLogConstants.NotStarted:
                    return "NotStarted";
                case AuditLogConstants.AppCriticalFailure:
                    return "AppCriticalFailure";
                case AuditLogConstants.Stopped:
                    return "Stopped";
                case AuditLogConstants.ProductResponseFailure:
                    return "ProductResponseFailure";
                case AuditLogConstants.ProductResponding:
                    return "ProductResponding";

                // The returned text can differ from the constant name: this case reports
                // ServiceNotInstalled as "ProductNotInstalled". Callers receive this text, so
                // changing it changes what they get.
                case ServiceNotInstalled:
                    return "ProductNotInstalled";
                case ProductNotStarted:
                    return "ProductNotStarted";
                case ServerNotFound:
                    return "ServerNotFound";
                case ServerFound:
                    return "ServerFound";
                case ProductDisabled:
                    return "ProductDisabled";

                // ServiceError is reported as "Error".
                case AuditLogConstants.ServiceError:
                    return "Error";

                case AuditLogConstants.DataFolderSetError:
                    return "DataFolderSetError";
                case ConfigurationVersionChecked:
                    return "ConfigurationVersionChecked";
                case ConfigurationUpdated:
                    return "ConfigurationUpdated";
                case ConfigurationUpdateFailed:
                    return "ConfigurationUpdateFailed";
                case NoConfigurationForUser:
                    return "NoConfigurationForUser";
                case ConfigurationFileDownloaded:
                    return "ConfigurationFileDownloaded";
                case ConfigurationFileGenerated:
                    return "ConfigurationFileGenerated";
                // LicenseUsed, UnexpectedProductModification and ProductRestarted appear here, out
                // of numeric order, which does not affect the result.
                case LicenseUsed:
                    return "LicenseUsed";
                case UnexpectedProductModification:
                    return "UnexpectedProductModification";
                case ProductRestarted:
                    return "ProductRestarted";

                case AuditLogConstants.PolicyStarted:
                    return "PolicyStarted";
                case AuditLogConstants.RuleStarted:
                    return "RuleStarted";
                case AuditLogConstants.Acknowledgement:
                    return "Acknowledgement";
                case AuditLogConstants.AddKeywords:
                    return "AddKeywords";
                case AuditLogConstants.AlertLogOnly:
                    return "AlertLogOnly";
                case AuditLogConstants.AlertWarning:
                    return "AlertWarning";
                case AuditLogConstants.AlertPrevent:
                    return "AlertPrevent";
                // The text "ApplyHTMLHeadersFooters" differs in case and plural from the constant
                // ApplyHtmlHeaderFooters.
                case AuditLogConstants.ApplyHtmlHeaderFooters:
                    return "ApplyHTMLHeadersFooters";
                // This is the only returned name that contains a slash.
                case ApplyAdvancedHeaderFooters:
                    return "ApplyAdvancedHeaders/Footers";
                case ApplyDocumentMarkings:
                    return "ApplyDocumentMarkings";
                case RemoveDocumentMarkings:
                    return "RemoveDocumentMarkings";
                case AuditLogConstants.ApplyPortionMarking:
                    return "ApplyPortionMarking";
                // RMSApplied is reported as "RMSTemplateApplied".
                case AuditLogConstants.RMSApplied:
                    return "RMSTemplateApplied";
                case AuditLogConstants.RMSApplyFailed:
                    return "RMSApplyFailed";
                case AuditLogConstants.RMSOnChange:
                    return "RMSOnChange";
                case AuditLogConstants.ApplyWatermark:
                    return "ApplyWatermark";
                case AuditLogConstants.BCCAuditing:
                    return "BCCAuditing";
                case AuditLogConstants.BodyTagging:
                    return "BodyTagging";
                case AuditLogConstants.ClassificationAlertLogOnly:
                    return "ClassificationAlertLogOnly";
                case AuditLogConstants.ClassificationAlertWarning:
                    return "ClassificationAlertWarning";
                case AuditLogConstants.ClassificationAlertPrevent:
                    return "ClassificationAlertPrevent";
                case AuditLogConstants.ContentAlertLogOnly:
                    return "ContentAlertLogOnly";
                case AuditLogConstants.ContentAlertWarning:
                    return "ContentAlertWarning";
                case AuditLogConstants.ContentAlertPrevent:
                    return "ContentAlertPrevent";
                case AuditLogConstants.CustomXHeader:
                    return "CustomXHeader";
                case AuditLogConstants.OutlookCategories:
                    return "OutlookCategories";
                case AuditLogConstants.RecipientAlertLogOnly:
                    return "RecipientAlertLogOnly";
                // Prevent is listed before Warning for the recipient alerts; order is irrelevant
                // because each id matches only its own case.
                case AuditLogConstants.RecipientAlertPrevent:
                    return "RecipientAlertPrevent";
                case AuditLogConstants.RecipientAlertWarning:
                    return "RecipientAlertWarning";
                case AuditLogConstants.RMSAction:
                    return "RMSAction";
                case AuditLogConstants.RemoveBookmarks:
                    return "RemoveBookmarks";
                case AuditLogConstants.RemoveRMSPolicy:
                    return "RemoveRMSPolicy";
                case AuditLogConstants.RunDocumentInspector:
                    return "RunDocumentInspector";
                case AuditLogConstants.SetClassification:
                    return "SetClassification";
                case AuditLogConstants.SetCustomProperties:
                    return "SetCustomProperties";
                case AuditLogConstants.SetDocumentServerProperties:
                    return "SetDocumentServerProperties";
                case AuditLogConstants.SetClassificationLogOnly:
                    return "SetClassificationLogOnly";
                case AuditLogConstants.SetClassificationPrevent:
                    return "SetClassificationPrevent";
                case AuditLogConstants.SetClassificationWarning:
                    return "SetClassificationWarning";
                case AuditLogConstants.SMIMEApplied:
                    return "SMIMEApplied";
                case AuditLogConstants.SMIMEApplyFailed:
                    return "SMIMEApplyFailed";
                // The returned "SubjectLabeling" has one l, unlike the constant SubjectLabelling.
                case AuditLogConstants.SubjectLabelling:
                    return "SubjectLabeling";
                case AuditLogConstants.TaskPaneAlert:
                    return "TaskPaneAlert";
                case MAPIProperty:
                    return "MAPIProperty";

                case AuditLogConstants.Justification:
                    return "Justification";
                case AuditLogConstants.ReturnToMessage:
                    return "ReturnToMessage";
                case AuditLogConstants.RemoveRecipients:
                    return "RemoveRecipients";
                case AuditLogConstants.UpgradeToMatchAttachment:
                    return "UpgradeToMatchAttachment";
                // CorrectMessage is reported as "MessageCorrection".
                case AuditLogConstants.CorrectMessage:
                    return "MessageCorrection";
                // The "On" prefix of the six allowed and prevented constants is dropped, so
                // OnDowngradeAllowed becomes "DowngradeAllowed".
                case AuditLogConstants.OnDowngradeAllowed:
                    return "DowngradeAllowed";
                case AuditLogConstants.OnDowngradePrevented:
                    return "DowngradePrevented";
                case AuditLogConstants.OnChangeAllowed:
                    return "ChangeAllowed";
                case AuditLogConstants.OnChangePrevented:
                    return "ChangePrevented";
                case AuditLogConstants.OnUpgradeAllowed:
                    return "UpgradeAllowed";
                case AuditLogConstants.OnUpgradePrevented:
                    return "UpgradePrevented";
                // UnhandledItemSent drops "Sent" and becomes "UnhandledItem", and MailItemSent
                // becomes "EmailItemSent".
                case AuditLogConstants.UnhandledItemSent:
                    return "UnhandledItem";
                case AuditLogConstants.MailItemSent:
                    return "EmailItemSent";
                case AuditLogConstants.MeetingItemSent:
                    return "MeetingItemSent";
                case AuditLogConstants.AppointmentItemSent:
                    return "AppointmentItemSent";
                case AuditLogConstants.ReportItemSent:
                    return "ReportItemSent";
                case AuditLogConstants.TaskRequestItemSent:
                    return "TaskRequestItemSent";
                case AuditLogConstants.TaskRequestAcceptItemSent:
                    return "TaskRequestAcceptItemSent";
                case AuditLogConstants.TaskRequestDeclineItemSent:
                    return "TaskRequestDeclineItemSent";
                case AuditLogConstants.TaskRequestUpdateItemSent:
                    return "TaskRequestUpdateItemSent";
                case AuditLogConstants.TaskItemSent:
                    return "TaskItemSent";
                // EmailPrinted is reported as "ItemPrinted" and OnBeforeSave as "Save".
                case AuditLogConstants.EmailPrinted:
                    return "ItemPrinted";
                case AuditLogConstants.OnBeforeSave:
                    return "Save";
                case AuditLogConstants.VerifyingTrustedLabelsFailed:
                    return "VerifyingTrustedLabelsFailed";
                case AuditLogConstants.LabelMappingSuccess:
                    return "LabelMappingSuccess";
                // SharePointInteropability is reported as "SharepointMismatch".
                case AuditLogConstants.SharePointInteropability:
                    return "SharepointMismatch";
                // TrustedLabelFailure is reported as "ApplyingTrustedOrSignedLabelsFailed".
                case AuditLogConstants.TrustedLabelFailure:
                    return "ApplyingTrustedOrSignedLabelsFailed";

                // Only the added, updated and add-failed metadata ids have cases; the
                // update-failed id falls to the default.
                case AuditLogConstants.MetadataAdded:
                    return "MetadataAdded";
                case AuditLogConstants.MetadataUpdated:
                    return "MetadataUpdated";
                case AuditLogConstants.MetadataAddFailed:
                    return "MetadataAddFailed";

                case AuditLogConstants.ProductReEnabled:
                    return "ProductReEnabled";
                case AuditLogConstants.ProductReEnableFailed:
                    return "ProductReEnableFailed";
                case AuditLogConstants.SavePrevented:
                    return "SavePrevented";
                case AuditLogConstants.PrintPrevented:
                    return "PrintPrevented";
                case AuditLogConstants.SendPrevented:
                    return "SendPrevented";

                case AuditLogConstants.FolderDeleted:
                    return "FolderDeleted";
                case AuditLogConstants.FileNotProcessed:
                    return "FileNotProcessed";

                case AuditLogConstants.BoxMetadataApplied:
                    return "BoxMetadataApplied";
                case AuditLogConstants.BoxMetadataApplyFailed:
                    return "BoxMetadataApplyFailed";

                case AuditLogConstants.ExternalProcessingAppliedOnSend:
                    return "ExternalProcessingAppliedOnSend";
                case AuditLogConstants.ExternalProcessingOnSendFailed:
                    return "ExternalProcessingOnSendFailed";
                case AuditLogConstants.ExternalProcessingAppliedOnSave:
                    return "ExternalProcessingAppliedOnSave";
                case AuditLogConstants.ExternalProcessingOnSaveFailed:
                    return "ExternalProcessingOnSaveFailed";
                case AuditLogConstants.ExternalProcessingAppliedOnOpen:
                    return "ExternalProcessingAppliedOnOpen";
                case AuditLogConstants.ExternalProcessingOnOpenFailed:
                    return "ExternalProcessingOnOpenFailed";

                case AuditLogConstants.OfficeAttachmentsProtectedOnSend:
                    return "OfficeAttachmentsProtectedOnSend";
                case AuditLogConstants.OfficeAttachmentsProtectionOnSendFailed:
                    return "OfficeAttachmentsProtectionOnSendFailed";

                case AuditLogConstants.UploadToCloud:
                    return "UploadToCloud";
                case AuditLogConstants.UploadToCloudFailed:
                    return "UploadToCloudFailed";
                case AuditLogConstants.AttachmentError:
                    return "AttachmentError";
                case AuditLogConstants.UserOptInChanged:
                    // The short upper-case "OPTIN" is the name reported for UserOptInChanged.
                    return "OPTIN";
                // Any id without a case, including values no constant declares, ends up here, so
                // the method always returns a non-null string.
                default:
                    // Formats the id with the invariant culture so the result does not depend on
                    // the thread's culture; for example 4005 becomes "4005" and -1 becomes "-1".
                    return eventId.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
