/*
 * Defines the ETW provider named NORDATO. Each public method is one event: it forwards its string
 * arguments, in declared order, to WriteEvent under the ID given in its [Event] attribute. Callers
 * reach it through the single static Log instance, and no other state is shared. Every event
 * begins with the same nine fields, Date through ComputerIPV6Address, followed by product, item,
 * message, file and policy fields that differ by event family. The attribute's Message picks
 * arguments by zero-based position, which is why the shared templates in the private constants
 * only fit events whose parameters sit at the same positions. Keywords let a listener pick event
 * families with a bit mask, while Level and the Operational channel set severity and destination.
 */
using System;
using System.Diagnostics.Tracing;

namespace Nordato.EventSource
{
    /// <summary>
    /// EventSource derives the provider GUID from this name, so renaming it makes a different
    /// provider. Existing listeners, the registered manifest and the NORDATO/Operational log would
    /// then stop receiving these events.
    /// </summary>
    [EventSource(Name = "NORDATO")]
    public sealed class EventLogEventSource : System.Diagnostics.Tracing.EventSource
    {
        /// <summary>
        /// The single provider instance that all callers write through. EventSource expects one
        /// live instance per provider name, and this static initializer creates it the first time
        /// the class is used, which is when the provider is registered. The instance is never
        /// replaced, so holding a reference to Log elsewhere stays valid for the life of the
        /// process.
        /// </summary>
        public static readonly EventLogEventSource Log = new EventLogEventSource();

        /// <summary>
        /// EventSource finds keyword names and values by reflecting over a nested type named
        /// exactly Keywords, so the class name and its const fields form the keyword section of the
        /// manifest. Each constant is a single bit, and a listener combines them with OR: enabling
        /// Start | Configuration, 1 + 4 = 5, selects the startup and configuration events but not
        /// Stopped, which carries Stop (2).
        /// </summary>
        public class Keywords
        {
            /// <summary>
            /// Bit 0, value 1. Carried by Started, NotStarted, NoConfigurationForUser and the
            /// product, service and server status events 1010 to 1021, 1030 and 1031. Stopped uses
            /// its own bit, and AppCriticalFailure has no keyword at all.
            /// </summary>
            public const EventKeywords Start = (EventKeywords)1L;
            /// <summary>
            /// Bit 1, value 2, used only by Stopped (1003). A listener can follow shutdowns with
            /// this bit without also receiving the larger Start group.
            /// </summary>
            public const EventKeywords Stop = (EventKeywords)2L;
            /// <summary>
            /// Bit 2, value 4. Shared by the configuration events 1023, 1024, 1025, 1027 and 1028:
            /// version check, update, failed update, and downloaded or generated file.
            /// NoConfigurationForUser (1026) carries Start instead.
            /// </summary>
            public const EventKeywords Configuration = (EventKeywords)4L;
            /// <summary>
            /// Bit 3, value 8. A new keyword has to take a bit that no other constant here uses,
            /// because reusing a bit merges two families in every listener's filter.
            /// </summary>
            public const EventKeywords License = (EventKeywords)8L;
            /// <summary>
            /// Bit 4, value 16, tagged only on PolicyStarted (2000).
            /// </summary>
            public const EventKeywords Policy = (EventKeywords)16L;
            /// <summary>
            /// Bit 5, value 32, tagged only on RuleStarted (2010). Enabling Policy | Rule, 16 + 32
            /// = 48, follows both policy and rule starts.
            /// </summary>
            public const EventKeywords Rule = (EventKeywords)32L;
            /// <summary>
            /// Bit 6, value 64. Carried by the user-choice events 3001 to 3005 and by the
            /// downgrade, change and upgrade allowed or prevented events 3010 to 3031.
            /// </summary>
            public const EventKeywords User = (EventKeywords)64L;
            /// <summary>
            /// Bit 7, value 128. Shared by the item-sent events 4001 to 4009, the save and
            /// label-check events 4020 and 4021, and the label mapping, SharePoint and metadata add
            /// or update events 4036 to 4051.
            /// </summary>
            public const EventKeywords Outcome = (EventKeywords)128L;
            /// <summary>
            /// Bit 8, value 256, which is 1 &lt;&lt; 8. Every constant follows this doubling, so no
            /// two keywords overlap.
            /// </summary>
            public const EventKeywords Action = (EventKeywords)256L;
            /// <summary>
            /// Bit 9, value 512.
            /// </summary>
            public const EventKeywords Message = (EventKeywords)512L;
            /// <summary>
            /// Bit 10, value 1024. Carried by the box metadata events (2440, 2441), the cloud
            /// upload events (4028, 4029), the save, print and send prevented events (4026, 4027,
            /// 4012) and TrustedLabelFailure (4023).
            /// </summary>
            public const EventKeywords Office = (EventKeywords)1024L;
            /// <summary>
            /// Bit 11, value 2048.
            /// </summary>
            public const EventKeywords File = (EventKeywords)2048L;
            /// <summary>
            /// Bit 12, value 4096, the widest family. It covers the acknowledgement, alert, header
            /// and footer, document marking, watermark, bookmark, document inspector,
            /// property-setting and task pane events, plus FolderDeleted (5001). Several of these
            /// methods share a name with a dedicated keyword further down but carry this bit
            /// instead, so filter on this bit to receive them.
            /// </summary>
            public const EventKeywords Acknowledgement = (EventKeywords)4096L;
            /// <summary>
            /// Bit 13, value 8192. The event method of the same name (2110) is tagged
            /// Acknowledgement, so a listener that enables only this bit does not receive it.
            /// </summary>
            public const EventKeywords AddKeywords = (EventKeywords)8192L;
            /// <summary>
            /// Bit 14, value 16384. AlertLogOnly, AlertWarning and AlertPrevent are tagged
            /// Acknowledgement, not with this bit.
            /// </summary>
            public const EventKeywords Alert = (EventKeywords)16384L;
            /// <summary>
            /// Bit 15, value 32768. The HTML and advanced header and footer events (2130, 2380)
            /// carry Acknowledgement rather than this bit.
            /// </summary>
            public const EventKeywords ApplyHeadersFooters = (EventKeywords)32768L;
            /// <summary>
            /// Bit 16, value 65536. The ApplyPortionMarking event (2350) is tagged Acknowledgement,
            /// not with this value.
            /// </summary>
            public const EventKeywords ApplyPortionMarking = (EventKeywords)65536L;
            /// <summary>
            /// Bit 17, value 131072. Carried by RmsApplied, RmsApplyFailed, RMSCustomApplied and
            /// RMSCustomApplyFailed. As a worked mask, Rms | Smime = 131072 + 2147483648 =
            /// 2147614720 selects those four events plus the two Smime events. RemoveRmsPolicy is
            /// not among them because it carries Acknowledgement.
            /// </summary>
            public const EventKeywords Rms = (EventKeywords)131072L;
            /// <summary>
            /// Bit 18, value 262144. The ApplyWatermark event (2150) is tagged Acknowledgement
            /// instead.
            /// </summary>
            public const EventKeywords ApplyWatermark = (EventKeywords)262144L;
            /// <summary>
            /// Bit 19, value 524288, used only by BccAuditing (2160).
            /// </summary>
            public const EventKeywords BccAuditing = (EventKeywords)524288L;
            /// <summary>
            /// Bit 20, value 1048576, used only by BodyTagging (2170).
            /// </summary>
            public const EventKeywords BodyTagging = (EventKeywords)1048576L;
            /// <summary>
            /// Bit 21, value 2097152. Carried by the three classification alert events, 2180 to
            /// 2182.
            /// </summary>
            public const EventKeywords ClassificationAlert = (EventKeywords)2097152L;
            /// <summary>
            /// Bit 22, value 4194304. Carried by the three content alert events, 2190 to 2192.
            /// </summary>
            public const EventKeywords ContentAlert = (EventKeywords)4194304L;
            /// <summary>
            /// Bit 23, value 8388608, used only by CustomXHeader (2200).
            /// </summary>
            public const EventKeywords CustomXHeader = (EventKeywords)8388608L;
            /// <summary>
            /// Bit 24, value 16777216, used only by OutlookCategories (2210).
            /// </summary>
            public const EventKeywords OutlookCategories = (EventKeywords)16777216L;
            /// <summary>
            /// Bit 25, value 33554432. Carried by the recipient alert events 2220 to 2222.
            /// </summary>
            public const EventKeywords RecipientAlert = (EventKeywords)33554432L;
            /// <summary>
            /// Bit 26, value 67108864. The RemoveBookmarks event (2240) carries Acknowledgement
            /// instead.
            /// </summary>
            public const EventKeywords RemoveBookmarks = (EventKeywords)67108864L;
            /// <summary>
            /// Bit 27, value 134217728. The RunDocumentInspector event (2260) carries
            /// Acknowledgement instead.
            /// </summary>
            public const EventKeywords RunDocumentInspector = (EventKeywords)134217728L;
            /// <summary>
            /// Bit 28, value 268435456. Carried by SetClassificationLogOnly,
            /// SetClassificationWarning and SetClassificationPrevent (2310 to 2312). The plain
            /// SetClassification event (2270) uses Acknowledgement.
            /// </summary>
            public const EventKeywords SetClassification = (EventKeywords)268435456L;
            /// <summary>
            /// Bit 29, value 536870912. The SetCustomProperties event (2280) carries
            /// Acknowledgement instead.
            /// </summary>
            public const EventKeywords SetCustomProperties = (EventKeywords)536870912L;
            /// <summary>
            /// Bit 30, value 1073741824, the largest single bit that still fits in a signed 32-bit
            /// int. The SetDocumentServerProperties event (2290) carries Acknowledgement instead.
            /// </summary>
            public const EventKeywords SetDocumentServerProperties = (EventKeywords)1073741824L;
            /// <summary>
            /// Bit 31. 2147483648 is one more than int.MaxValue (2147483647), so from here on the
            /// literals must be long, which the 64-bit EventKeywords accepts. Used by SmimeApplied
            /// and SmimeApplyFailed (2330, 2331).
            /// </summary>
            public const EventKeywords Smime = (EventKeywords)2147483648L;
            /// <summary>
            /// Bit 32, value 2^32, used only by SubjectLabeling (2340).
            /// </summary>
            public const EventKeywords SubjectLabeling = (EventKeywords)4294967296L;
            /// <summary>
            /// Bit 33, value 2^33, used only by the MAPIProperty event (2420).
            /// </summary>
            public const EventKeywords MAPIProperty = (EventKeywords)8589934592L;
            /// <summary>
            /// Bit 34, value 2^34. Carried by the external processing events for send, save and
            /// open (2450, 2451, 2460, 2461, 4080, 4081) and by the Office attachment protection
            /// events 2470 and 2471. ETW reserves the top 16 bits (48 to 63) of the keyword mask,
            /// so bits 35 to 47 are the ones left for new keywords.
            /// </summary>
            public const EventKeywords ExternalProcessing = (EventKeywords)17179869184L;

            /// <summary>
            /// Because the constructor is protected, Keywords cannot be created with new outside
            /// the class or a subclass. The constants are reached as Keywords.Start and so on.
            /// </summary>
            protected Keywords()
            {
            }
        }

        //Parameter lists used multiple times
        private const String TmcParametersFormatString = "Source = {4}\nSubject = {16}\nSender = {17}\nItem type = {14}\nItem ID = {15}\nConfiguration = {13}\nProduct Edition = {12}";
        /// <summary>
        /// Template for events whose parameters continue as HostProduct (9), HostProductVersion
        /// (10), ProductVersion (11), ProductEdition (12), Configuration (13), ItemType (14),
        /// ItemId (15), Path (16) and FileName (17). The indices are parameter positions, not
        /// names. A method that put Subject at 16 would show its subject under the Path label
        /// without any error, so check positions before reusing this constant.
        /// </summary>
        private const String TcoParametersFormatString = "Host product = {9}\nHost product version = {10}\nItem type = {14}\nItem ID = {15}\nConfiguration = {13}\nProduct Edition = {12}\nPath = {16}\nFileName = {17}";
        /// <summary>
        /// Shortest shared template: item type, item id, configuration and edition only, read from
        /// positions 14, 15, 13 and 12. Source and every message or file field are left out of the
        /// text but still travel in the payload.
        /// </summary>
        private const String TcdParametersFormatString = "Item type = {14}\nItem ID = {15}\nConfiguration = {13}\nProduct Edition = {12}";

        /// <summary>
        /// Template for events that carry both message and file fields. Subject and Sender are at
        /// 16 and 17, Recipients and Attachments at 18 and 19, then Path (20) and FileName (21).
        /// Positions 11, 18, 19 and 22 onward are not referenced, so those values reach listeners
        /// only as payload fields, not in the rendered text.
        /// </summary>
        private const String TmcTcoParametersFormatString = "Source = {4}\nSubject = {16}\nSender = {17}\nItem type = {14}\nItem ID = {15}\nHost product = {9}\nHost product version = {10}\nConfiguration = {13}\nProduct Edition = {12}\nPath = {20}\nFileName = {21}";
        /// <summary>
        /// Extends the 65 layout with FieldName (23), OldValue (24) and NewValue (25). That matches
        /// the downgrade, change and upgrade events 3010 to 3031, where Metadata sits at 22. Their
        /// trailing Message argument at 26 is not rendered. The two literals are joined at compile
        /// time, so the result is still a constant, as the Event attribute requires.
        /// </summary>
        private const String GenericPepParametersFormatString = "Source = {4}\nSubject = {16}\nSender = {17}\nItem type = {14}\nItem ID = {15}\nHost product = {9}\nHost product version = {10}\nConfiguration = {13}\nProduct Edition = {12}\nPath = {20}\nFileName = {21}\n" +
            "Field name = {23}\nOld value = {24}\nNew value = {25}";

        //Services
        [Event(1000, Level = EventLevel.Informational, Keywords = Keywords.Start, Message = "Source = {4}\nVersion = {11}", Channel = EventChannel.Operational )]
        public void Started(
                            String Date,
                            String EventId,
                            String EventType,
                            String Severity,
                            String Source,
                            String User,
                            String Computer,
                            String ComputerIPv4Address,
                            String ComputerIPV6Address,
                            String HostProduct,
                            String HostProductVersion,
                            String ProductVersion,
                            String ProductEdition
            )
        {
            {
                // The first argument must equal the attribute's ID, 1000, and the other thirteen
                // must follow the method's parameter order. EventSource names payload fields after
                // the parameters and fills them positionally, so swapping two arguments would put
                // one value under the other's name. With more than three strings the call binds to
                // WriteEvent(int, params object[]), so an array is built on every call, even when
                // no listener is enabled. The extra braces only form a nested block.
                WriteEvent(1000, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition);
            }
        }

        /// <summary>
        /// Critical start failure. Its parameters are those of Started plus Error at position 13.
        /// The template renders only Source and a trailing newline, so the error text is read from
        /// the payload field, not from the message. Level comes from this attribute; the Severity
        /// argument is just another string field and does not change it.
        /// </summary>
        [Event(1001, Level = EventLevel.Critical, Keywords = Keywords.Start, Message = "Source = {4}\n", Channel = EventChannel.Operational)]
        public void NotStarted(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Error
)
    {
        // Fourteen arguments under 1001, with Error last after ProductEdition, exactly as
        // declared. A caller that passes null or empty strings still produces an event with the
        // same field count.
        WriteEvent(1001, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition,Error);
    }

        /// <summary>
        /// Error-level start event, ID 1026. It sits between 1001 and 1002 in the file, but only
        /// the ID identifies it, and that ID must not be used by any other method in this provider.
        /// The text shows Source {4} and ProductVersion {11}; LastModifiedDate (13) and Error (14)
        /// are payload only.
        /// </summary>
        [Event(1026, Level = EventLevel.Error, Keywords = Keywords.Start, Message = "Source = {4}\nVersion = {11}", Channel = EventChannel.Operational)]
        public void NoConfigurationForUser(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String LastModifiedDate,
            String Error)
        {
            // Fifteen strings under 1026, with LastModifiedDate before Error as in the signature.
            WriteEvent(1026, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition, LastModifiedDate, Error);
        }

        /// <summary>
        /// There is no Keywords setting, so this event has keyword 0. A session that enables Error
        /// level receives it whatever keyword mask it uses, because ETW does not filter keyword-0
        /// events by keyword. The label reads Product, but {4} is the Source argument.
        /// </summary>
        [Event(1002, Level = EventLevel.Error, Message = "Product = {4}\nVersion = {11}\n", Channel = EventChannel.Operational)]
        public void AppCriticalFailure(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Error
)
        {
            // Same fourteen-field shape as NotStarted, written under 1002 with Error last.
            WriteEvent(1002, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address,HostProduct, HostProductVersion, ProductVersion, ProductEdition, Error);
        }

        /// <summary>
        /// Informational with the Stop keyword. It shares Started's thirteen parameters, but its
        /// text shows only Source at {4}. A caller can fill both events from the same set of
        /// values.
        /// </summary>
        [Event(1003, Level = EventLevel.Informational, Keywords = Keywords.Stop, Message = "Source = {4}", Channel = EventChannel.Operational)]
        public void Stopped(
        String Date,
        String EventId,
        String EventType,
        String Severity,
        String Source,
        String User,
        String Computer,
        String ComputerIPv4Address,
        String ComputerIPV6Address,
        String HostProduct,
        String HostProductVersion,
        String ProductVersion,
        String ProductEdition
)
        {
            {
                // Thirteen strings under 1003 in declared order, inside a nested block that has no
                // effect.
                WriteEvent(1003, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition);
            }
        }

        /// <summary>
        /// Error when a product does not respond. Productname follows the four host and product
        /// fields at 9 to 12, which makes it {13}. Error at 14 is payload only. The template has no
        /// space around the first equals sign, unlike most others, and that spacing is what appears
        /// in the rendered text.
        /// </summary>
        [Event(1010, Level = EventLevel.Error, Keywords = Keywords.Start, Message = "Source={4}\nProduct name = {13}\n", Channel = EventChannel.Operational)]
        public void ProductResponseFailure(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Productname,
            String Error
            )
        {
            {
                // Fifteen arguments under 1010, with Productname before Error as declared.
                WriteEvent(1010, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address,HostProduct, HostProductVersion, ProductVersion, ProductEdition, Productname, Error);
            }
        }

        /// <summary>
        /// Informational counterpart of 1010 with ID 1018 and no Error argument. The template is
        /// the same, so {13} again resolves to Productname.
        /// </summary>
        [Event(1018, Level = EventLevel.Informational, Keywords = Keywords.Start, Message = "Source={4}\nProduct name = {13}\n", Channel = EventChannel.Operational)]
        public void ProductResponding(String Date, String EventId, String EventType, String Severity, String Source, String User, String Computer, String ComputerIPv4Address, String ComputerIPV6Address, 
                                        String HostProduct, String HostProductVersion, String ProductVersion, String ProductEdition, String Productname)
        {
            // Fourteen strings under 1018, ending with Productname.
            WriteEvent(1018, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition, Productname);
        }

        /// <summary>
        /// Shorter layout: Productname sits directly after the nine common fields, at position 9.
        /// That is why this template uses {9}, while 1010 and 1018 use {13} for the same label.
        /// Error at 10 is payload only.
        /// </summary>
        [Event(1011, Level = EventLevel.Critical, Keywords = Keywords.Start, Message = "Product name = {9}", Channel = EventChannel.Operational)]
        public void ServiceNotInstalled(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String Productname,
            String Error
            )
        {
            {
                // Eleven strings under 1011, with Error last.
                WriteEvent(1011, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, Productname, Error);
            }
        }

        /// <summary>
        /// Informational, with Productname at the same position 9 as 1011 and no Error argument.
        /// </summary>
        [Event(1016, Level = EventLevel.Informational, Keywords = Keywords.Start, Message = "Product name = {9}", Channel = EventChannel.Operational)]
        public void ServiceRestarted(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String Productname )
        {
            {
                // Ten strings under 1016.
                WriteEvent(1016, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, Productname);
            }
        }

        /// <summary>
        /// Office keyword, Informational, using the shared template defined at 62. Path and
        /// FileName sit at 16 and 17 as that template expects. Metadata (18) and the policy, rule,
        /// action and transaction names (19 to 22) are payload only, for twenty-three parameters in
        /// all.
        /// </summary>
        [Event(2440, Level = EventLevel.Informational, Keywords = Keywords.Office, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void BoxMetadataApplied(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,


            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,

            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
            )
        {
            // The blank lines are layout only. The twenty-three values must still follow the
            // signature, with Metadata between FileName and PolicyName; moving it would shift the
            // policy fields under the wrong payload names.
            WriteEvent(
                2440,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,

                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Warning counterpart of 2440 without a Metadata parameter, so PolicyName moves to 18 and
        /// everything after it shifts down by one. The template reads nothing past 17, so the
        /// rendered text has the same fields as 2440.
        /// </summary>
        [Event(2441, Level = EventLevel.Warning, Keywords = Keywords.Office, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void BoxMetadataApplyFailed(
        String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction)
        {
            // Twenty-two strings under 2441, with PolicyName directly after FileName.
            WriteEvent(
                2441, 
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
                );
        }

        /// <summary>
        /// Informational Office event that ends at FileName (17), the last position the 62 template
        /// reads. Every labeled field is present and nothing follows it.
        /// </summary>
        [Event(4028, Level = EventLevel.Informational, Keywords = Keywords.Office, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void UploadToCloud(
        String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName
)
        {
            // Eighteen strings under 4028.
            WriteEvent(
                4028,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName
            );
        }

        /// <summary>
        /// Warning twin of 4028 with the same signature and template. Only the ID and level mark
        /// the upload as failed, so listeners that need the distinction must read one of them.
        /// </summary>
        [Event(4029, Level = EventLevel.Warning, Keywords = Keywords.Office, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void UploadToCloudFailed(
        String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName
)
        {
            // Eighteen strings under 4029.
            WriteEvent(
                4029,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName
            );
        }

        /// <summary>
        /// Critical, with the same eleven-parameter layout as ServiceNotInstalled: Productname at
        /// 9, Error at 10, and only the product name rendered.
        /// </summary>
        [Event(1012, Level = EventLevel.Critical, Keywords = Keywords.Start, Message = "Product name = {9}", Channel = EventChannel.Operational)]
        public void ProductDidNotStart(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String Productname,
            String Error
            )
        {
            {
                // Eleven strings under 1012, inside a nested block that has no effect.
                WriteEvent(1012, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, Productname, Error);
            }
        }

        /// <summary>
        /// This is at Warning level. The message shows only Source, while NordatoServerUrl at
        /// index 9 stays in the payload.
        /// </summary>
        [Event(1013, Level = EventLevel.Warning, Keywords = Keywords.Start, Message = "Source = {4}", Channel = EventChannel.Operational)]
        public void ServerNotFound(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String NordatoServerUrl)
        {
            // Ten strings under 1013. ServerFound (1014) has exactly the same shape, so a caller
            // can fill either event from the same values.
            WriteEvent(1013, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, NordatoServerUrl);
        }

        /// <summary>
        /// Informational success case of 1013 with the same parameters. Its template also renders
        /// NordatoServerUrl as {9}. Because of the space before URL, the label prints as " URL"
        /// after the newline.
        /// </summary>
        [Event(1014, Level = EventLevel.Informational, Keywords = Keywords.Start, Message = "Source = {4}\nURL = {9}", Channel = EventChannel.Operational)]
        public void ServerFound(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String NordatoServerUrl)
        {
            // Ten strings under 1014, with NordatoServerUrl last.
            WriteEvent(1014, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, NordatoServerUrl);
        }

        /// <summary>
        /// Critical. ProductName (9) is rendered, and HostProduct follows at 10 as payload only. In
        /// this layout HostProduct comes after the product name, the reverse of events 1000 to
        /// 1018, where HostProduct is at 9.
        /// </summary>
        [Event(1015, Level = EventLevel.Critical, Keywords = Keywords.Start, Message = "Product name = {9}", Channel = EventChannel.Operational)]
        public void ProductDisabled(
        String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String ProductName,
           String HostProduct
            )
        {
            {
                // Eleven strings under 1015.
                WriteEvent(1015, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, ProductName, HostProduct);
            }
        }

        /// <summary>
        /// Informational re-enable counterpart of 1015 with identical parameters and template.
        /// </summary>
        [Event(1030, Level = EventLevel.Informational, Keywords = Keywords.Start, Message = "Product name = {9}", Channel = EventChannel.Operational)]
        public void ProductReEnabled(
        String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String ProductName,
           String HostProduct
)
        {
            {
                // Eleven strings under 1030.
                WriteEvent(1030, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, ProductName, HostProduct);
            }
        }

        /// <summary>
        /// Error when re-enabling fails: the 1030 parameters plus Error at 11, which is payload
        /// only.
        /// </summary>
        [Event(1031, Level = EventLevel.Error, Keywords = Keywords.Start, Message = "Product name = {9}", Channel = EventChannel.Operational)]
        public void ProductReEnableFailed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String ProductName,
           String HostProduct,
            String Error
            )
        {
            {
                // Twelve strings under 1031, ending with Error.
                WriteEvent(1031, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, ProductName, HostProduct, Error);
            }
        }

        /// <summary>
        /// Critical, with the same positions as 1031 (product 9, HostProduct 10, Error 11). The
        /// first of these parameters is spelled Productname here, and since payload field names
        /// come from parameter names, a listener sees that field as Productname in this event and
        /// as ProductName in 1015, 1030 and 1031.
        /// </summary>
        [Event(1017, Level = EventLevel.Critical, Keywords = Keywords.Start, Message = "Product name = {9}", Channel = EventChannel.Operational)]
        public void UnexpectedProductModification(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String Productname,
           String HostProduct,
            String Error
            )
        {
            {
                // Twelve strings under 1017.
                WriteEvent(1017, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, Productname, HostProduct, Error);
            }
        }

        /// <summary>
        /// Error level. Error is the only field after the common nine, at position 9, and the
        /// template does not reference it, so the rendered message carries only Source.
        /// </summary>
        [Event(1020, Level = EventLevel.Error, Keywords = Keywords.Start, Message = "Source = {4}\n", Channel = EventChannel.Operational)]
        public void ServiceError(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String Error
            )
        {
            // Ten strings under 1020.
            WriteEvent(1020, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, Error);
        }

        /// <summary>
        /// Critical event with the same ten parameters as ServiceError; only the ID and level
        /// differ.
        /// </summary>
        [Event(1021, Level = EventLevel.Critical, Keywords = Keywords.Start, Message = "Source = {4}\n", Channel = EventChannel.Operational)]
        public void DataFolderSetError(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String Error
            )
        {
            // Ten strings under 1021.
            WriteEvent(1021, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, Error);
        }

        /// <summary>
        /// Configuration keyword. LastModifiedDate (9) and ProductVersion (10) travel in the
        /// payload, while the text shows only Source.
        /// </summary>
        [Event(1023, Level = EventLevel.Informational, Keywords = Keywords.Configuration, Message = "Source = {4}\n", Channel = EventChannel.Operational)]
        public void ConfigurationVersionChecked(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String LastModifiedDate,
            String ProductVersion
)
        {
            // Eleven strings under 1023, with LastModifiedDate before ProductVersion as declared.
            WriteEvent(1023, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, LastModifiedDate, ProductVersion );
        }

        /// <summary>
        /// Renders the new date from position 9 and the old one from 10. If the parameters were
        /// swapped, the labels would swap with them and nothing would raise an error.
        /// </summary>
        [Event(1024, Level = EventLevel.Informational, Keywords = Keywords.Configuration, Message = "Source = {4}\nNew = {9}\nOld = {10}", Channel = EventChannel.Operational)]
        public void ConfigurationUpdated(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String NewLastModifiedDate,
            String OldLastModifiedDate)
        {
            // Eleven strings under 1024, new date first.
            WriteEvent(1024, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, NewLastModifiedDate, OldLastModifiedDate);
        }

        /// <summary>
        /// Error level. It has the same first eleven parameters as 1024 plus NewVersion (11) and
        /// CurrentVersion (12), both payload only, so the text matches 1024's layout apart from
        /// level and ID.
        /// </summary>
        [Event(1025, Level = EventLevel.Error, Keywords = Keywords.Configuration, Message = "Source = {4}\nNew = {9}\nOld = {10}", Channel = EventChannel.Operational)]
        public void ConfigurationUpdateFailed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String NewLastModifiedDate,
            String OldLastModifiedDate,
            String NewVersion,
            String CurrentVersion
            )
        {
            // Thirteen strings under 1025.
            WriteEvent(1025, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, NewLastModifiedDate, OldLastModifiedDate, NewVersion, CurrentVersion);
        }

        /// <summary>
        /// Renders URL (9), LastModifiedDate (10) and FileSizeBytes (11). The size is passed as
        /// text, so the caller formats it: "20480" renders as "File size = 20480 bytes". URL and
        /// date share one line because a space, not a newline, separates them.
        /// </summary>
        [Event(1027, Level = EventLevel.Informational, Keywords = Keywords.Configuration, Message = "Source = {4}\nURL = {9} Last modified date = {10}\nFile size = {11} bytes", Channel = EventChannel.Operational)]
        public void ConfigurationFileDownloaded(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String URL,
            String LastModifiedDate,
            String FileSizeBytes
)
        {
            // Twelve strings under 1027.
            WriteEvent(1027, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, URL, LastModifiedDate, FileSizeBytes );
        }

        /// <summary>
        /// Same parameters and template as 1027, told apart only by ID 1028.
        /// </summary>
        [Event(1028, Level = EventLevel.Informational, Keywords = Keywords.Configuration, Message = "Source = {4}\nURL = {9} Last modified date = {10}\nFile size = {11} bytes", Channel = EventChannel.Operational)]
        public void ConfigurationFileGenerated(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String URL,
            String LastModifiedDate,
            String FileSizeBytes
)
        {
            // Twelve strings under 1028.
            WriteEvent(1028, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, URL, LastModifiedDate, FileSizeBytes);
        }

        //Policy
        [Event(2000, Level = EventLevel.Informational, Keywords = Keywords.Policy, Message = "Source = {4}\nPolicy event = {9}\nTransaction = {10}\nOutcome = {11}", Channel = EventChannel.Operational)]
        public void PolicyStarted(
        String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String PolicyEvent,
            String Transaction,
            String Outcome
)
        {
            // PolicyStarted: Policy keyword, with three fields after the common nine. PolicyEvent,
            // Transaction and Outcome sit at 9, 10 and 11, and the template renders all three.
            // Twelve strings under 2000.
            WriteEvent(2000, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, PolicyEvent, Transaction, Outcome );
        }

        /// <summary>
        /// Rule keyword. The four trailing fields, PolicyName, RuleName, Transaction and Condition
        /// at 9 to 12, are all rendered.
        /// </summary>
        [Event(2010, Level = EventLevel.Informational, Keywords = Keywords.Rule, Message = "Source = {4}\nPolicy name = {9}\nRule name = {10}\nTransaction = {11}\nCondition = {12}", Channel = EventChannel.Operational)]
        public void RuleStarted(
        String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String PolicyName,
            String RuleName,
            String Transaction,
            String Condition
)
        {
            // Thirteen strings under 2010, in the same order the template numbers them.
            WriteEvent(2010, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, PolicyName, RuleName, Transaction, Condition);
        }


        //PEP Send/Save Events

        //Alert on Send/Save
        [Event(4026, Level = EventLevel.Warning, Keywords = Keywords.Office, Message = "Source={4}\nProduct name = {13}\n", Channel = EventChannel.Operational)]
        public void SavePrevented(String Date, String EventId, String EventType, String Severity, String Source, String User, String Computer, String ComputerIPv4Address, String ComputerIPV6Address, String HostProduct, String HostProductVersion, String ProductVersion, String ProductEdition, String Productname)
        {
            // SavePrevented: Warning with the Office keyword and the fourteen-parameter shape of
            // ProductResponding (1018), so {13} is Productname. Written under 4026.
            WriteEvent(4026, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition, Productname);
        }

        /// <summary>
        /// Same signature and template as 4026; only the ID separates a blocked print from a
        /// blocked save.
        /// </summary>
        [Event(4027, Level = EventLevel.Warning, Keywords = Keywords.Office, Message = "Source={4}\nProduct name = {13}\n", Channel = EventChannel.Operational)]
        public void PrintPrevented(String Date, String EventId, String EventType, String Severity, String Source, String User, String Computer, String ComputerIPv4Address, String ComputerIPV6Address, String HostProduct, String HostProductVersion, String ProductVersion, String ProductEdition, String Productname)
        {
            // Fourteen strings under 4027.
            WriteEvent(4027, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition, Productname);
        }

        //Outlook
        [Event(4012, Level = EventLevel.Warning, Keywords = Keywords.Office, Message = "Source={4}\nProduct name = {13}\n", Channel = EventChannel.Operational)]
        public void SendPrevented(String Date, String EventId, String EventType, String Severity, String Source, String User, String Computer, String ComputerIPv4Address, String ComputerIPV6Address, String HostProduct, String HostProductVersion, String ProductVersion, String ProductEdition, String Productname)
        {
            // SendPrevented, the third member of the save, print and send group, under ID 4012.
            // All three have the same fields, so a listener tells them apart by event ID.
            WriteEvent(4012, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition, Productname);
        }

        //Personality Events

        //Alerts on Send
        [Event(3001, Level = EventLevel.Warning, Keywords = Keywords.User, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void Justification(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String Reason
            )
        {
            // Justification: User keyword, Warning, twenty-two strings under 3001. The template at
            // 61 reads Source, Subject (16), Sender (17) and the item and configuration fields.
            // Recipients, Attachments, Metadata and the final Reason (21) are payload only.
            WriteEvent(
                3001,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                Reason
                );
        }

        //No Alerts
        [Event(3002, Level = EventLevel.Informational, Keywords = Keywords.User, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ReturnToMessage(
        String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata
        )
        {
            // ReturnToMessage: Informational, the same as 3001 without Reason, so the last
            // position is Metadata at 20. Twenty-one strings under 3002.
            WriteEvent(
                3002,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata
                );
        }

        /// <summary>
        /// Same signature and template as 3002; the ID alone identifies this user choice.
        /// </summary>
        [Event(3003, Level = EventLevel.Informational, Keywords = Keywords.User, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void RemoveRecipients(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata
            )
        {
            // Twenty-one strings under 3003.
            WriteEvent(
                3003,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata
                );
        }

        /// <summary>
        /// Appends two lines to the shared message template: OldMetadata (21) and NewMetadata (22),
        /// which follow Metadata at 20, so both are rendered. The + is evaluated at compile time,
        /// which keeps the argument a constant as the attribute requires.
        /// </summary>
        [Event(3004, Level = EventLevel.Informational, Keywords = Keywords.User, Message = TmcParametersFormatString + "\nOld Metadata = {21}\nNew Metadata = {22}", Channel = EventChannel.Operational)]
        public void UpgradeToMatchAttachment(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String OldMetadata,
            String NewMetadata)
        {
            // Twenty-three strings under 3004, ending with OldMetadata then NewMetadata; swapping
            // them would swap the Old and New labels.
            WriteEvent(
                3004,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                OldMetadata,
                NewMetadata);
        }

        /// <summary>
        /// Same twenty-one-parameter shape and template as 3002 and 3003.
        /// </summary>
        [Event(3005, Level = EventLevel.Informational, Keywords = Keywords.User, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void CorrectMessage(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata
            )
        {
            // Twenty-one strings under 3005.
            WriteEvent(
                3005,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata
                );
        }

        //No alerts on Save
        [Event(3010, Level = EventLevel.Informational, Keywords = Keywords.User, Message = GenericPepParametersFormatString, Channel = EventChannel.Operational)]
        public void DowngradeAllowed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata,
            String FieldName,
            String OldValue,
            String NewValue,
            String Message)
        {
            // DowngradeAllowed: twenty-seven strings under 3010, the widest payload in this
            // provider. The template reads FieldName, OldValue and NewValue from 23 to 25, so Path
            // (20), FileName (21) and Metadata (22) must stay in front of them; Message (26) is
            // payload only. With this many strings, long Recipients or Metadata values count
            // toward ETW's limit of about 64 KB for a single event.
            WriteEvent(
                3010,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata,
                FieldName,
                OldValue,
                NewValue,
                Message
                );
        }

        /// <summary>
        /// Warning counterpart of 3010, with the same signature and template.
        /// </summary>
        [Event(3011, Level = EventLevel.Warning, Keywords = Keywords.User, Message = GenericPepParametersFormatString, Channel = EventChannel.Operational)]
        public void DowngradePrevented(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata,
            String FieldName,
            String OldValue,
            String NewValue,
            String Message)
        {
            // Twenty-seven strings under 3011.
            WriteEvent(
                3011,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata,
                FieldName,
                OldValue,
                NewValue,
                Message
                );
        }

        /// <summary>
        /// Same layout and template as 3010, under its own ID for a field change that was allowed.
        /// </summary>
        [Event(3020, Level = EventLevel.Informational, Keywords = Keywords.User, Message = GenericPepParametersFormatString, Channel = EventChannel.Operational)]
        public void ChangeAllowed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata,
            String FieldName,
            String OldValue,
            String NewValue,
            String Message)
        {
            // Twenty-seven strings under 3020.
            WriteEvent(
                3020,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata,
                FieldName,
                OldValue,
                NewValue,
                Message
                );
        }

        /// <summary>
        /// Warning for a blocked field change, with the same shape as 3020.
        /// </summary>
        [Event(3021, Level = EventLevel.Warning, Keywords = Keywords.User, Message = GenericPepParametersFormatString, Channel = EventChannel.Operational)]
        public void ChangePrevented(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata,
            String FieldName,
            String OldValue,
            String NewValue,
            String Message)
        {
            // Twenty-seven strings under 3021.
            WriteEvent(
                3021,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata,
                FieldName,
                OldValue,
                NewValue,
                Message
                );
        }

        /// <summary>
        /// Informational record of an allowed upgrade, with the same twenty-seven fields as the
        /// downgrade and change events.
        /// </summary>
        [Event(3030, Level = EventLevel.Informational, Keywords = Keywords.User, Message = GenericPepParametersFormatString, Channel = EventChannel.Operational)]
        public void UpgradeAllowed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata,
            String FieldName,
            String OldValue,
            String NewValue,
            String Message)
        {
            // Twenty-seven strings under 3030.
            WriteEvent(
                3030,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata,
                FieldName,
                OldValue,
                NewValue,
                Message
                );
        }

        /// <summary>
        /// Warning for a prevented upgrade, matching 3030 field for field.
        /// </summary>
        [Event(3031, Level = EventLevel.Warning, Keywords = Keywords.User, Message = GenericPepParametersFormatString, Channel = EventChannel.Operational)]
        public void UpgradePrevented(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata,
            String FieldName,
            String OldValue,
            String NewValue,
            String Message)
        {
            // Twenty-seven strings under 3031.
            WriteEvent(
                3031,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata,
                FieldName,
                OldValue,
                NewValue,
                Message
                );
        }

        //CDP File Events
        [Event(4001, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void EmailItemSent(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata
            )
        {
            // EmailItemSent: Outcome keyword, Informational, using the message layout that ends at
            // Metadata (20). Twenty-one strings under 4001.
            WriteEvent(
                4001,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata
                );
        }
        /// <summary>
        /// Meeting item sent, with the same twenty-one parameters and template as 4001.
        /// </summary>
        [Event(4002, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void MeetingItemSent(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata
            )
		{
			// Twenty-one strings under 4002.
			WriteEvent(
				4002,
				Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Subject,
				Sender,
				Recipients,
				Attachments,
				Metadata
				);
		}
		/// <summary>
		/// Task request sent, ID 4006; the numbering jumps from 4002 to 4006. Same shape as the
		/// other item-sent events.
		/// </summary>
		[Event(4006, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void TaskRequestItemSent(
		        String Date,
			        String EventId,
			        String EventType,
			        String Severity,
			        String Source,
			        String User,
			        String Computer,
			        String ComputerIPv4Address,
			        String ComputerIPV6Address,
			        String HostProduct,
			        String HostProductVersion,
			        String ProductVersion,
			        String ProductEdition,
			        String Configuration,
                    String ItemType,
                    String ItemId,
			        String Subject,
                    String Sender,
			        String Recipients,
			        String Attachments,
			        String Metadata
		        )
		{
			// Twenty-one strings under 4006.
			WriteEvent(
				4006,
                Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Subject,
				Sender,
				Recipients,
				Attachments,
				Metadata
				);
		}
		/// <summary>
		/// Task accept sent, with the same parameters and template.
		/// </summary>
		[Event(4007, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void TaskAcceptItemSent(
		        String Date,
			        String EventId,
			        String EventType,
			        String Severity,
			        String Source,
			        String User,
			        String Computer,
			        String ComputerIPv4Address,
			        String ComputerIPV6Address,
			        String HostProduct,
			        String HostProductVersion,
			        String ProductVersion,
			        String ProductEdition,
			        String Configuration,
                    String ItemType,
                    String ItemId,
			        String Subject,
                    String Sender,
			        String Recipients,
			        String Attachments,
			        String Metadata
		        )
		{
			// Twenty-one strings under 4007.
			WriteEvent(
				4007,
                Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Subject,
				Sender,
				Recipients,
				Attachments,
				Metadata
				);
		}
		/// <summary>
		/// Task decline sent, with the same parameters and template.
		/// </summary>
		[Event(4008, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void TaskDeclineItemSent(
		        String Date,
			        String EventId,
			        String EventType,
			        String Severity,
			        String Source,
			        String User,
			        String Computer,
			        String ComputerIPv4Address,
			        String ComputerIPV6Address,
			        String HostProduct,
			        String HostProductVersion,
			        String ProductVersion,
			        String ProductEdition,
			        String Configuration,
                    String ItemType,
                    String ItemId,
			        String Subject,
                    String Sender,
			        String Recipients,
			        String Attachments,
			        String Metadata
		        )
		{
			// Twenty-one strings under 4008.
			WriteEvent(
				4008,
                Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Subject,
				Sender,
				Recipients,
				Attachments,
				Metadata
				);
		}
		/// <summary>
		/// Task update sent, with the same parameters and template.
		/// </summary>
		[Event(4009, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void TaskRequestUpdateItemSent(
		        String Date,
			        String EventId,
			        String EventType,
			        String Severity,
			        String Source,
			        String User,
			        String Computer,
			        String ComputerIPv4Address,
			        String ComputerIPV6Address,
			        String HostProduct,
			        String HostProductVersion,
			        String ProductVersion,
			        String ProductEdition,
			        String Configuration,
                    String ItemType,
                    String ItemId,
			        String Subject,
                    String Sender,
			        String Recipients,
			        String Attachments,
			        String Metadata
		        )
		{
			// Twenty-one strings under 4009.
			WriteEvent(
				4009,
                Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Subject,
				Sender,
				Recipients,
				Attachments,
				Metadata
				);
		}
		/// <summary>
		/// Outcome keyword with the 62 template. Path and FileName follow ItemId at 16 and 17, and
		/// Metadata at 18 is payload only.
		/// </summary>
		[Event(4020, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void OnBeforeSave(
		        String Date,
			        String EventId,
			        String EventType,
			        String Severity,
			        String Source,
			        String User,
			        String Computer,
			        String ComputerIPv4Address,
			        String ComputerIPV6Address,
			        String HostProduct,
			        String HostProductVersion,
			        String ProductVersion,
			        String ProductEdition,
			        String Configuration,
                    String ItemType,
                    String ItemId,
                    String Path,
                    String FileName,
			        String Metadata)
		{
			// Nineteen strings under 4020, with Metadata last.
			WriteEvent(
				4020,
                Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
                        ItemId,
                        Path,
                        FileName,
                        Metadata
                        );
		}
		/// <summary>
		/// Warning. It carries both message and file fields, so it uses the combined template at
		/// 65, where Path and FileName sit at 20 and 21 behind Subject, Sender, Recipients and
		/// Attachments.
		/// </summary>
		[Event(4021, Level = EventLevel.Warning, Keywords = Keywords.Outcome, Message = TmcTcoParametersFormatString, Channel = EventChannel.Operational)]
        public void VerifyingTrustedLabelsFailed(
		        String Date,
			        String EventId,
			        String EventType,
			        String Severity,
			        String Source,
			        String User,
			        String Computer,
			        String ComputerIPv4Address,
			        String ComputerIPV6Address,
			        String HostProduct,
			        String HostProductVersion,
			        String ProductVersion,
			        String ProductEdition,
			        String Configuration,
                    String ItemType,
                    String ItemId,
			        String Subject,
                    String Sender,
			        String Recipients,
			        String Attachments,
                    String Path,
                    String FileName,
			        String Metadata
		        )
		{
			// Twenty-three strings under 4021, with Metadata last at 22.
			WriteEvent(
				4021,
                Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Subject,
				Sender,
				Recipients,
                        Attachments,
                        Path,
                        FileName,
                        Metadata
                        );
		}
		/// <summary>
		/// Error under the Office keyword, with its own short layout. There is no item type or id,
		/// so Path is at 14 and FileName at 15, directly after Configuration; that is why the
		/// template uses those indices. Error (16) is payload only.
		/// </summary>
		[Event(4023, Level = EventLevel.Error, Keywords = Keywords.Office, Message = "Path = {14}\nFile = {15}", Channel = EventChannel.Operational)]
		public void TrustedLabelFailure(
			String Date,
			String EventId,
			String EventType,
			String Severity,
			String Source,
			String User,
			String Computer,
			String ComputerIPv4Address,
			String ComputerIPV6Address,
			String HostProduct,
			String HostProductVersion,
			String ProductVersion,
			String ProductEdition,
			String Configuration,
			String Path,
			String FileName,
			String Error)
		{
			// Seventeen strings under 4023, with Error last.
			WriteEvent(
				4023,
				Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				Path,
				FileName,
				Error
            );
		}

        //PEP Personenality Events
        [Event(2100, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void Acknowledgement(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
        )
        {
            // Acknowledgement: Acknowledgement keyword with the message template. After Metadata
            // (20) come PolicyName, RuleName, ActionName and Transaction (21 to 24), none of them
            // rendered. Twenty-five strings under 2100.
            WriteEvent(
                2100,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// File-side acknowledgement: the 62 layout, then Metadata (18), PolicyName, RuleName,
        /// ActionName and Transaction (19 to 22). It is tagged Acknowledgement, not with the
        /// keyword of the same name.
        /// </summary>
        [Event(2110, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void AddKeywords(
            String Date,
        	String EventId,
        	String EventType,
        	String Severity,
        	String Source,
        	String User,
        	String Computer,
        	String ComputerIPv4Address,
        	String ComputerIPV6Address,
        	String HostProduct,
        	String HostProductVersion,
        	String ProductVersion,
        	String ProductEdition,
        	String Configuration,
        	String ItemType,
        	String ItemId,
        	String Path,
        	String FileName,
        	String Metadata,
        	String PolicyName,
        	String RuleName,
        	String ActionName,
        	String Transaction
        )
        {
            // Twenty-three strings under 2110.
            WriteEvent(
            	2110,
                Date,
            	EventId,
            	EventType,
            	Severity,
            	Source,
            	User,
            	Computer,
            	ComputerIPv4Address,
            	ComputerIPV6Address,
            	HostProduct,
            	HostProductVersion,
            	ProductVersion,
            	ProductEdition,
            	Configuration,
            	ItemType,
            	ItemId,
            	Path,
            	FileName,
            	Metadata,
            	PolicyName,
            	RuleName,
            	ActionName,
            	Transaction
            );
        }

        /// <summary>
        /// Inserts ActionDescription between ActionName and Transaction, for twenty-four
        /// parameters, with Transaction moving to 23. The template still reads nothing past 17.
        /// </summary>
        [Event(2120, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void AlertLogOnly(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-four strings under 2120, with ActionDescription before Transaction.
            WriteEvent(
                2120,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Warning with ID 2122, declared before 2121; only the ID identifies it. Same twenty-four
        /// fields as 2120.
        /// </summary>
        [Event(2122, Level = EventLevel.Warning, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void AlertPrevent(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-four strings under 2122.
            WriteEvent(
                2122,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Warning level, with the same twenty-four fields as 2120 and 2122.
        /// </summary>
        [Event(2121, Level = EventLevel.Warning, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void AlertWarning(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-four strings under 2121.
            WriteEvent(
                2121,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Same twenty-three-field file layout as 2110, without ActionDescription.
        /// </summary>
        [Event(2130, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void ApplyHtmlHeadersFooters(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2130.
            WriteEvent(
                2130,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same file layout as 2130, under ID 2380.
        /// </summary>
        [Event(2380, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void ApplyAdvancedHeaderFooters(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2380.
            WriteEvent(
                2380,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same file layout, ID 2390, Acknowledgement keyword.
        /// </summary>
        [Event(2390, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void ApplyDocumentMarkings(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2390.
            WriteEvent(
                2390,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same file layout, ID 2400, Acknowledgement keyword.
        /// </summary>
        [Event(2400, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void RemoveDocumentMarkings(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2400.
            WriteEvent(
                2400,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same file layout, ID 2350. It is tagged Acknowledgement, so the ApplyPortionMarking
        /// keyword does not select it.
        /// </summary>
        [Event(2350, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void ApplyPortionMarking(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2350.
            WriteEvent(
                2350,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Rms keyword with the combined template at 65. Message fields sit at 16 to 19, Path and
        /// FileName at 20 and 21, then Metadata and the four policy fields at 22 to 26,
        /// twenty-seven in all.
        /// </summary>
        [Event(2140, Level = EventLevel.Informational, Keywords = Keywords.Rms, Message = TmcTcoParametersFormatString, Channel = EventChannel.Operational)]
        public void RmsApplied(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-seven strings under 2140.
            WriteEvent(
                2140,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Twenty-three-field file layout, ID 2150, Acknowledgement keyword.
        /// </summary>
        [Event(2150, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void ApplyWatermark(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2150.
            WriteEvent(
                2150,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Error level, with the same twenty-seven parameters and template as 2140.
        /// </summary>
        [Event(2141, Level = EventLevel.Error, Keywords = Keywords.Rms, Message = TmcTcoParametersFormatString, Channel = EventChannel.Operational)]
        public void RmsApplyFailed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-seven strings under 2141.
            WriteEvent(
                2141,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Message layout plus the four policy fields, twenty-five in all, under the BccAuditing
        /// keyword.
        /// </summary>
        [Event(2160, Level = EventLevel.Informational, Keywords = Keywords.BccAuditing, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void BccAuditing(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-five strings under 2160.
            WriteEvent(
                2160,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same twenty-five-field shape as 2160, under the BodyTagging keyword.
        /// </summary>
        [Event(2170, Level = EventLevel.Informational, Keywords = Keywords.BodyTagging, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void BodyTagging(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-five strings under 2170.
            WriteEvent(
                2170,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Twenty-six fields: the 2160 shape with ActionDescription inserted before Transaction,
        /// which moves to 25.
        /// </summary>
        [Event(2180, Level = EventLevel.Informational, Keywords = Keywords.ClassificationAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ClassificationAlertLogOnly(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2180.
            WriteEvent(
                2180,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Warning level, with the same shape as 2180.
        /// </summary>
        [Event(2181, Level = EventLevel.Warning, Keywords = Keywords.ClassificationAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ClassificationAlertWarning(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2181.
            WriteEvent(
                2181,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Declared Informational, so a listener enabled only at Warning or above receives 2181 but
        /// not this event.
        /// </summary>
        [Event(2182, Level = EventLevel.Informational, Keywords = Keywords.ClassificationAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ClassificationAlertPrevent(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2182.
            WriteEvent(
                2182,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Same twenty-six-field shape as the classification alerts, under the ContentAlert
        /// keyword.
        /// </summary>
        [Event(2190, Level = EventLevel.Informational, Keywords = Keywords.ContentAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ContentAlertLogOnly(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2190.
            WriteEvent(
                2190,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Declared Informational, the same level as 2190, so level does not separate the two;
        /// listeners tell them apart by ID.
        /// </summary>
        [Event(2191, Level = EventLevel.Informational, Keywords = Keywords.ContentAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ContentAlertWarning(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2191.
            WriteEvent(
                2191,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Warning level, with the same shape as 2190 and 2191.
        /// </summary>
        [Event(2192, Level = EventLevel.Warning, Keywords = Keywords.ContentAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ContentAlertPrevent(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2192.
            WriteEvent(
                2192,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Twenty-five fields, the message layout plus policy fields, without ActionDescription.
        /// </summary>
        [Event(2200, Level = EventLevel.Informational, Keywords = Keywords.CustomXHeader, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void CustomXHeader(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-five strings under 2200.
            WriteEvent(
                2200,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same shape as 2200, under the OutlookCategories keyword.
        /// </summary>
        [Event(2210, Level = EventLevel.Informational, Keywords = Keywords.OutlookCategories, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void OutlookCategories(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-five strings under 2210.
            WriteEvent(
                2210,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Twenty-six fields, including ActionDescription before Transaction.
        /// </summary>
        [Event(2220, Level = EventLevel.Informational, Keywords = Keywords.RecipientAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void RecipientAlertLogOnly(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2220.
            WriteEvent(
                2220,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Warning, with the same shape as 2220.
        /// </summary>
        [Event(2221, Level = EventLevel.Warning, Keywords = Keywords.RecipientAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void RecipientAlertWarning(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2221.
            WriteEvent(
                2221,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// Warning, the same level as 2221, so in this family the prevent and warning events differ
        /// only by ID.
        /// </summary>
        [Event(2222, Level = EventLevel.Warning, Keywords = Keywords.RecipientAlert, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void RecipientAlertPrevent(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2222.
            WriteEvent(
                2222,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
            );
        }

        /// <summary>
        /// File layout with policy fields, twenty-three in all, Acknowledgement keyword.
        /// </summary>
        [Event(2240, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void RemoveBookmarks(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2240.
            WriteEvent(
                2240,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same file layout, tagged Acknowledgement rather than Rms, so a listener filtering only
        /// on Rms does not receive it.
        /// </summary>
        [Event(2250, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void RemoveRmsPolicy(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2250.
            WriteEvent(
                2250,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same file layout, ID 2260.
        /// </summary>
        [Event(2260, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void RunDocumentInspector(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2260.
            WriteEvent(
                2260,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// File-side classification under the Acknowledgement keyword. The message-side events 2310
        /// to 2312 carry the SetClassification keyword instead.
        /// </summary>
        [Event(2270, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void SetClassification(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2270.
            WriteEvent(
                2270,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same file layout, ID 2280, Acknowledgement keyword.
        /// </summary>
        [Event(2280, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void SetCustomProperties(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2280.
            WriteEvent(
                2280,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same file layout, ID 2290, Acknowledgement keyword.
        /// </summary>
        [Event(2290, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void SetDocumentServerProperties(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Path,
            String FileName,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-three strings under 2290.
            WriteEvent(
                2290,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Path,
                FileName,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Message-side classification with the message layout and the four policy fields,
        /// twenty-five in all.
        /// </summary>
        [Event(2310, Level = EventLevel.Informational, Keywords = Keywords.SetClassification, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void SetClassificationLogOnly(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-five strings under 2310.
            WriteEvent(
                2310,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Warning, with the same shape as 2310.
        /// </summary>
        [Event(2311, Level = EventLevel.Warning, Keywords = Keywords.SetClassification, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void SetClassificationWarning(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction)
        {
            // Twenty-five strings under 2311.
            WriteEvent(
                2311,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Informational, like 2310; in this group only 2311 is Warning.
        /// </summary>
        [Event(2312, Level = EventLevel.Informational, Keywords = Keywords.SetClassification, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void SetClassificationPrevent(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-five strings under 2312.
            WriteEvent(
                2312,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same twenty-seven parameters as RmsApplied (2140), written in a compact layout. The
        /// order is unchanged, so the template's Path {20} and FileName {21} still match.
        /// </summary>
        [Event(2360, Level = EventLevel.Informational, Keywords = Keywords.Rms, Message = TmcTcoParametersFormatString, Channel = EventChannel.Operational)]
        public void RMSCustomApplied(String Date, String EventId, String EventType, String Severity, String Source, String User, String Computer, String ComputerIPv4Address, String ComputerIPV6Address,
            String HostProduct, String HostProductVersion, String ProductVersion, String ProductEdition, String Configuration,
            String ItemType, String ItemId, String Subject, String Sender, String Recipients, String Attachments, String Path, String FileName, String Metadata, String PolicyName, String RuleName,
            String ActionName, String Transaction)
        {
            // Twenty-seven strings under 2360, split over two lines, in signature order.
            WriteEvent(2360, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition, Configuration, 
                ItemType, ItemId, Subject, Sender, Recipients, Attachments, Path, FileName, Metadata, PolicyName, RuleName, ActionName, Transaction);
        }

        /// <summary>
        /// Error counterpart of 2360, with identical parameters.
        /// </summary>
        [Event(2361, Level = EventLevel.Error, Keywords = Keywords.Rms, Message = TmcTcoParametersFormatString, Channel = EventChannel.Operational)]
        public void RMSCustomApplyFailed(String Date, String EventId, String EventType, String Severity, String Source, String User, String Computer, String ComputerIPv4Address, String ComputerIPV6Address,
            String HostProduct, String HostProductVersion, String ProductVersion, String ProductEdition, String Configuration,
            String ItemType, String ItemId, String Subject, String Sender, String Recipients, String Attachments, String Path, String FileName, String Metadata, String PolicyName, String RuleName,
            String ActionName, String Transaction)
        {
            // Twenty-seven strings under 2361.
            WriteEvent(2361, Date, EventId, EventType, Severity, Source, User, Computer, ComputerIPv4Address, ComputerIPV6Address, HostProduct, HostProductVersion, ProductVersion, ProductEdition, Configuration,
                ItemType, ItemId, Subject, Sender, Recipients, Attachments, Path, FileName, Metadata, PolicyName, RuleName, ActionName, Transaction);
        }

        /// <summary>
        /// Twenty-six fields including ActionDescription, under the Acknowledgement keyword with
        /// the message template.
        /// </summary>
        [Event(2410, Level = EventLevel.Informational, Keywords = Keywords.Acknowledgement, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void TaskPaneAlert(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String ActionDescription,
            String Transaction
)
        {
            // Twenty-six strings under 2410.
            WriteEvent(
                2410,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                ActionDescription,
                Transaction
                );
        }

        //TCO Events
        [Event(5001, Level = EventLevel.Warning, Keywords = Keywords.Acknowledgement, Message = TmcTcoParametersFormatString, Channel = EventChannel.Operational)]
        public void FolderDeleted(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata)
        {
            // FolderDeleted: Warning, Acknowledgement keyword, combined template. Twenty-three
            // strings under 5001, with Metadata last at 22.
            WriteEvent(
                5001,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata
                );
        }

        /// <summary>
        /// No keyword, so any listener that enables Warning receives it, whatever its keyword mask.
        /// It has the same twenty-three parameters as 5001 but uses the short template at 63.
        /// </summary>
        [Event(5002, Level = EventLevel.Warning, Message = TcdParametersFormatString, Channel = EventChannel.Operational)]
        public void FileNotProcessed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Path,
            String FileName,
            String Metadata
)
        {
            // Twenty-three strings under 5002.
            WriteEvent(
                5002,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Path,
                FileName,
                Metadata
                );
        }

        /// <summary>
        /// Smime keyword (bit 31), twenty-five fields.
        /// </summary>
        [Event(2330, Level = EventLevel.Informational, Keywords = Keywords.Smime, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void SmimeApplied(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction

)
        {
            // Twenty-five strings under 2330.
            WriteEvent(
                2330,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
                );
        }

        /// <summary>
        /// Warning, with the same shape as 2330.
        /// </summary>
        [Event(2331, Level = EventLevel.Warning, Keywords = Keywords.Smime, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void SmimeApplyFailed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction)
        {
            // Twenty-five strings under 2331.
            WriteEvent(
                2331,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Twenty-five fields under bit 32.
        /// </summary>
        [Event(2340, Level = EventLevel.Informational, Keywords = Keywords.SubjectLabeling, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void SubjectLabeling(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-five strings under 2340.
            WriteEvent(
                2340,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Same twenty-five-field shape under bit 33.
        /// </summary>
        [Event(2420, Level = EventLevel.Informational, Keywords = Keywords.MAPIProperty, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void MAPIProperty(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction
)
        {
            // Twenty-five strings under 2420.
            WriteEvent(
                2420,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
            );
        }

        /// <summary>
        /// Twenty-five fields under the ExternalProcessing keyword, for processing applied on send.
        /// </summary>
        [Event(2450, Level = EventLevel.Informational, Keywords = Keywords.ExternalProcessing, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ExternalProcessingAppliedOnSend(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction

)
        {
            // Twenty-five strings under 2450.
            WriteEvent(
                2450,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
                );
        }

        /// <summary>
        /// Warning; adds Error at 25 after Transaction, as payload only.
        /// </summary>
        [Event(2451, Level = EventLevel.Warning, Keywords = Keywords.ExternalProcessing, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ExternalProcessingOnSendFailed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction,
            String Error)
        {
            // Twenty-six strings under 2451.
            WriteEvent(
                2451,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction,
                Error
                );
        }

        /// <summary>
        /// No item, message or file fields: Metadata follows Configuration at 14, then the four
        /// policy fields. The template therefore renders only host product, host version,
        /// configuration and edition.
        /// </summary>
        [Event(2460, Level = EventLevel.Informational, Keywords = Keywords.ExternalProcessing, Message = "Host product = {9}\nHost product version = {10}\nConfiguration = {13}\nProduct Edition = {12}", Channel = EventChannel.Operational)]
        public void ExternalProcessingAppliedOnSave(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction

)
        {
            // Nineteen strings under 2460.
            WriteEvent(
                2460,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
                );
        }

        /// <summary>
        /// Warning; the 2460 parameters plus Error at 19. Its template shows Source, configuration
        /// and edition.
        /// </summary>
        [Event(2461, Level = EventLevel.Warning, Keywords = Keywords.ExternalProcessing, Message = "Source = {4}\nConfiguration = {13}\nProduct Edition = {12}", Channel = EventChannel.Operational)]
        public void ExternalProcessingOnSaveFailed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction,
            String Error)
        {
            // Twenty strings under 2461.
            WriteEvent(
                2461,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction,
                Error
                );
        }

        /// <summary>
        /// The open variant carries only the message fields up to Metadata (20), with no policy
        /// fields.
        /// </summary>
        [Event(4080, Level = EventLevel.Informational, Keywords = Keywords.ExternalProcessing, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ExternalProcessingAppliedOnOpen(
        	String Date,
        	String EventId,
        	String EventType,
        	String Severity,
        	String Source,
        	String User,
        	String Computer,
        	String ComputerIPv4Address,
        	String ComputerIPV6Address,
        	String HostProduct,
        	String HostProductVersion,
        	String ProductVersion,
        	String ProductEdition,
        	String Configuration,
        	String ItemType,
        	String ItemId,
        	String Subject,
        	String Sender,
        	String Recipients,
        	String Attachments,
        	String Metadata
        )
        {
            // Twenty-one strings under 4080.
            WriteEvent(
            	4080,
                Date,
            	EventId,
            	EventType,
            	Severity,
            	Source,
            	User,
            	Computer,
            	ComputerIPv4Address,
            	ComputerIPV6Address,
            	HostProduct,
            	HostProductVersion,
            	ProductVersion,
            	ProductEdition,
            	Configuration,
            	ItemType,
            	ItemId,
            	Subject,
            	Sender,
            	Recipients,
            	Attachments,
                Metadata
                );
        }

        /// <summary>
        /// Warning; Error at 21 follows Metadata.
        /// </summary>
        [Event(4081, Level = EventLevel.Warning, Keywords = Keywords.ExternalProcessing, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void ExternalProcessingOnOpenFailed(
        	String Date,
        	String EventId,
        	String EventType,
        	String Severity,
        	String Source,
        	String User,
        	String Computer,
        	String ComputerIPv4Address,
        	String ComputerIPV6Address,
        	String HostProduct,
        	String HostProductVersion,
        	String ProductVersion,
        	String ProductEdition,
        	String Configuration,
        	String ItemType,
        	String ItemId,
        	String Subject,
        	String Sender,
        	String Recipients,
        	String Attachments,
        	String Metadata,
        	String Error
        )
        {
            // Twenty-two strings under 4081.
            WriteEvent(
            	4081,
                Date,
            	EventId,
            	EventType,
            	Severity,
            	Source,
            	User,
            	Computer,
            	ComputerIPv4Address,
            	ComputerIPV6Address,
            	HostProduct,
            	HostProductVersion,
            	ProductVersion,
            	ProductEdition,
            	Configuration,
            	ItemType,
            	ItemId,
            	Subject,
            	Sender,
            	Recipients,
            	Attachments,
            	Metadata,
            	Error
            );
        }

        /// <summary>
        /// Twenty-five fields under the ExternalProcessing keyword.
        /// </summary>
        [Event(2470, Level = EventLevel.Informational, Keywords = Keywords.ExternalProcessing, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void OfficeAttachmentsProtectedOnSend(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction)
        {
            // Twenty-five strings under 2470.
            WriteEvent(
                2470,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction
                );
        }

        /// <summary>
        /// Warning, with Error at 25 after Transaction.
        /// </summary>
        [Event(2471, Level = EventLevel.Warning, Keywords = Keywords.ExternalProcessing, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void OfficeAttachmentsProtectionOnSendFailed(
            String Date,
            String EventId,
            String EventType,
            String Severity,
            String Source,
            String User,
            String Computer,
            String ComputerIPv4Address,
            String ComputerIPV6Address,
            String HostProduct,
            String HostProductVersion,
            String ProductVersion,
            String ProductEdition,
            String Configuration,
            String ItemType,
            String ItemId,
            String Subject,
            String Sender,
            String Recipients,
            String Attachments,
            String Metadata,
            String PolicyName,
            String RuleName,
            String ActionName,
            String Transaction,
            String Error)
        {
            // Twenty-six strings under 2471.
            WriteEvent(
                2471,
                Date,
                EventId,
                EventType,
                Severity,
                Source,
                User,
                Computer,
                ComputerIPv4Address,
                ComputerIPV6Address,
                HostProduct,
                HostProductVersion,
                ProductVersion,
                ProductEdition,
                Configuration,
                ItemType,
                ItemId,
                Subject,
                Sender,
                Recipients,
                Attachments,
                Metadata,
                PolicyName,
                RuleName,
                ActionName,
                Transaction,
                Error
                );
        }

        //Inspectors
        [Event(4036, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void LabelMappingSuccess(
        	String Date,
        	String EventId,
        	String EventType,
        	String Severity,
        	String Source,
        	String User,
        	String Computer,
        	String ComputerIPv4Address,
        	String ComputerIPV6Address,
        	String HostProduct,
        	String HostProductVersion,
        	String ProductVersion,
        	String ProductEdition,
        	String Configuration,
        	String ItemType,
        	String ItemId,
        	String Subject,
        	String Sender,
        	String Recipients,
        	String Attachments,
        	String Metadata
        )
        {
            // LabelMappingSuccess: Outcome keyword, Informational. Twenty-one strings under 4036
            // in the message shape.
            WriteEvent(
            	4036,
                Date,
            	EventId,
            	EventType,
            	Severity,
            	Source,
            	User,
            	Computer,
            	ComputerIPv4Address,
            	ComputerIPV6Address,
            	HostProduct,
            	HostProductVersion,
            	ProductVersion,
            	ProductEdition,
            	Configuration,
            	ItemType,
            	ItemId,
            	Subject,
            	Sender,
            	Recipients,
            	Attachments,
            	Metadata
            );
        }
        /// <summary>
        /// Warning, with a file layout that ends with Metadata at 18.
        /// </summary>
        [Event(4037, Level = EventLevel.Warning, Keywords = Keywords.Outcome, Message = TcoParametersFormatString, Channel = EventChannel.Operational)]
        public void SharePointMismatch(
        	String Date,
        	String EventId,
        	String EventType,
        	String Severity,
        	String Source,
        	String User,
        	String Computer,
        	String ComputerIPv4Address,
        	String ComputerIPV6Address,
        	String HostProduct,
        	String HostProductVersion,
        	String ProductVersion,
        	String ProductEdition,
        	String Configuration,
        	String ItemType,
        	String ItemId,
        	String Path,
        	String FileName,
        	String Metadata
        )
        {
            // Nineteen strings under 4037.
            WriteEvent(
            	4037,
                Date,
            	EventId,
            	EventType,
            	Severity,
            	Source,
            	User,
            	Computer,
            	ComputerIPv4Address,
            	ComputerIPV6Address,
            	HostProduct,
            	HostProductVersion,
            	ProductVersion,
            	ProductEdition,
            	Configuration,
            	ItemType,
            	ItemId,
            	Path,
            	FileName,
                Metadata
                );
        }
        /// <summary>
        /// Own template: the item and configuration fields plus Transaction at 19, which follows
        /// Path, FileName and Metadata (16 to 18).
        /// </summary>
        [Event(4040, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = "Item type = {14}\nItem ID = {15}\nConfiguration = {13}\nProduct Edition = {12}\nTransaction = {19}", Channel = EventChannel.Operational)]
		public void MetadataAdded(
			String Date,
			String EventId,
			String EventType,
			String Severity,
			String Source,
			String User,
			String Computer,
			String ComputerIPv4Address,
			String ComputerIPV6Address,
			String HostProduct,
			String HostProductVersion,
			String ProductVersion,
			String ProductEdition,
			String Configuration,
			String ItemType,
			String ItemId,
			String Path,
			String FileName,
			String Metadata,
			String Transaction
			)
		{
			// Twenty strings under 4040.
			WriteEvent(4040, 
        	Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Path,
				FileName,
				Metadata,
				Transaction
				);
		}
		/// <summary>
		/// Error level. Error sits at 20 after Transaction and is payload only; the template ends
		/// with a newline.
		/// </summary>
		[Event(4041, Level = EventLevel.Error, Keywords = Keywords.Outcome, Message = "Item type = {14}\nItem ID = {15}\nConfiguration = {13}\nProduct Edition = {12}\nTransaction = {19}\n", Channel = EventChannel.Operational)]
		public void MetadataAddFailed(
			String Date,
			String EventId,
			String EventType,
			String Severity,
			String Source,
			String User,
			String Computer,
			String ComputerIPv4Address,
			String ComputerIPV6Address,
			String HostProduct,
			String HostProductVersion,
			String ProductVersion,
			String ProductEdition,
			String Configuration,
			String ItemType,
			String ItemId,
			String Path,
			String FileName,
			String Metadata,
			String Transaction,
			String Error
		)
		{
			// Twenty-one strings under 4041, with Error last.
			WriteEvent(4041, 
        	Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Path,
				FileName,
				Metadata,
				Transaction,
                Error
                );
		}
		/// <summary>
		/// Same layout and template as 4040, under ID 4050.
		/// </summary>
		[Event(4050, Level = EventLevel.Informational, Keywords = Keywords.Outcome, Message = "Item type = {14}\nItem ID = {15}\nConfiguration = {13}\nProduct Edition = {12}\nTransaction = {19}", Channel = EventChannel.Operational)]
		public void MetadataUpdated(
			String Date,
			String EventId,
			String EventType,
			String Severity,
			String Source,
			String User,
			String Computer,
			String ComputerIPv4Address,
			String ComputerIPV6Address,
			String HostProduct,
			String HostProductVersion,
			String ProductVersion,
			String ProductEdition,
			String Configuration,
			String ItemType,
			String ItemId,
			String Path,
			String FileName,
			String Metadata,
			String Transaction
		)
		{
			// Twenty strings under 4050.
			WriteEvent(4050,
              Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Path,
				FileName,
				Metadata,
				Transaction
				);
		}
		/// <summary>
		/// Error level, with the same shape as 4041.
		/// </summary>
		[Event(4051, Level = EventLevel.Error, Keywords = Keywords.Outcome, Message = "Item type = {14}\nItem ID = {15}\nConfiguration = {13}\nProduct Edition = {12}\nTransaction = {19}\n", Channel = EventChannel.Operational)]
		public void MetadataUpdateFailed(
			String Date,
			String EventId,
			String EventType,
			String Severity,
			String Source,
			String User,
			String Computer,
			String ComputerIPv4Address,
			String ComputerIPV6Address,
			String HostProduct,
			String HostProductVersion,
			String ProductVersion,
			String ProductEdition,
			String Configuration,
			String ItemType,
			String ItemId,
			String Path,
			String FileName,
			String Metadata,
			String Transaction,
			String Error
		)
		{
			// Twenty-one strings under 4051.
			WriteEvent(4051, 
        	Date,
				EventId,
				EventType,
				Severity,
				Source,
				User,
				Computer,
				ComputerIPv4Address,
				ComputerIPV6Address,
				HostProduct,
				HostProductVersion,
				ProductVersion,
				ProductEdition,
				Configuration,
				ItemType,
				ItemId,
				Path,
				FileName,
				Metadata,
				Transaction,
                Error
                );
		}

        /// <summary>
        /// No keyword. It uses the combined template plus a Value line read from 23, directly after
        /// Metadata (22).
        /// </summary>
        [Event(4060, Level = EventLevel.Informational, Message = TmcTcoParametersFormatString + "\nValue = {23}", Channel = EventChannel.Operational)]
        public void UserOptInChanged(
                String Date,
                String EventId,
                String EventType,
                String Severity,
                String Source,
                String User,
                String Computer,
                String ComputerIPv4Address,
                String ComputerIPV6Address,
                String HostProduct,
                String HostProductVersion,
                String ProductVersion,
                String ProductEdition,
                String Configuration,
                String ItemType,
                String ItemId,
                String Subject,
                String Sender,
                String Recipients,
                String Attachments,
                String Path,
                String FileName,
                String Metadata,
                String Value
            )
        {
            // Twenty-four strings under 4060, with Value last.
            WriteEvent(4060,
              Date,
                    EventId,
                    EventType,
                    Severity,
                    Source,
                    User,
                    Computer,
                    ComputerIPv4Address,
                    ComputerIPV6Address,
                    HostProduct,
                    HostProductVersion,
                    ProductVersion,
                    ProductEdition,
                    Configuration,
                    ItemType,
                    ItemId,
                    Subject,
                    Sender,
                    Recipients,
                    Attachments,
                    Path,
                    FileName,
                    Metadata,
                    Value
                    );
        }

        /// <summary>
        /// Error level, no keyword, message template. Error sits at 21 after Metadata.
        /// </summary>
        [Event(4070, Level = EventLevel.Error, Message = TmcParametersFormatString, Channel = EventChannel.Operational)]
        public void AttachmentError(
                String Date,
                String EventId,
                String EventType,
                String Severity,
                String Source,
                String User,
                String Computer,
                String ComputerIPv4Address,
                String ComputerIPV6Address,
                String HostProduct,
                String HostProductVersion,
                String ProductVersion,
                String ProductEdition,
                String Configuration,
                String ItemType,
                String ItemId,
                String Subject,
                String Sender,
                String Recipients,
                String Attachments,
                String Metadata,
                String Error
            )
        {
            // Twenty-two strings under 4070.
            WriteEvent(4070,
                    Date,
                    EventId,
                    EventType,
                    Severity,
                    Source,
                    User,
                    Computer,
                    ComputerIPv4Address,
                    ComputerIPV6Address,
                    HostProduct,
                    HostProductVersion,
                    ProductVersion,
                    ProductEdition,
                    Configuration,
                    ItemType,
                    ItemId,
                    Subject,
                    Sender,
                    Recipients,
                    Attachments,
                    Metadata,
                    Error
                    );
        }
    }
}
