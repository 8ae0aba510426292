/*
 * Shared string and integer constants, grouped into nested static classes by area: directory
 * functions and cache keys, app-setting keys and defaults, audit logger names, client file names,
 * content-validation result names and detection regexes, document metadata names, and queue,
 * service, endpoint and port names. Every member is a const, so its value is compiled into each
 * assembly that reads it; a changed value reaches a referencing assembly only when that assembly
 * is rebuilt. Some strings share a meaning but differ in text, such as the three management
 * service names, so take the one from the right group.
 */
namespace Nordato.Domain.Types
{
    public static class Constants
    {
        public const string EnabledLabel = "enabled";
        public const string ConfigurationFormat = "1.7";
        public const string ConfigurationFormat16 = "1.6";

        /// <summary>
        /// Names used for directory work: function and parameter names, cache key prefixes, LDAP
        /// attribute names as Active Directory spells them, and attributes of the root entry.
        /// </summary>
        public static class ActiveDirectory
        {
            /// <summary>
            /// UserName and Password hold only the names of optional parameters, not credentials.
            /// The Alternate* entries are further function names beside the three above, not
            /// parameter names.
            /// </summary>
            public static class ADFunction
            {
                //Function Parameters
                public const string AccountNameParameter = "AccountName";
                public const string GroupNameParameter = "GroupName";
                public const string LdapBaseQueryParameter = "LDAPBaseQuery";
                public const string AttributeNameParameter = "AttributeName";

                //Function Names
                public const string GetAttributeFunctionName = "GetAttribute";
                public const string IsOnLineFunctionName = "IsOnline";
                public const string HasGroupFunctionName = "HasGroup";

                // Group
                public const string AdFunctionGroup = "AD";

                //Used for Alt AD
                public const string AlternateAdGetAttribute = "AlternateAdGetAttribute";
                public const string AlternateAdHasGroup = "AlternateAdHasGroup";

                public const string AlternateAdIsOnline = "AlternateAdIsOnline";

                // Optional fields that can be used
                public const string UserName = "UserName";
                public const string Password = "Password";
            }

            /// <summary>
            /// Display text with spaces, not values of
            /// System.DirectoryServices.AuthenticationTypes. Inside Constants.ActiveDirectory this
            /// nested class hides that enum's simple name, so code there has to qualify the enum.
            /// </summary>
            public static class AuthenticationTypes
            {
                //Authentication Type descriptions
                
                public const string SimpleAuthentication = "Simple Authentication";
                public const string AnonymousAuthentication = "Anonymous Authentication";
                public const string DefaultAuthentication = "Default Authentication";
            }

            public static class Cache
            {
                /// <summary>
                /// The first three prefixes end in '|', which keeps an appended name separate:
                /// 'LoginUserGroups|' + 'alpha' gives 'LoginUserGroups|alpha'. The two connection
                /// prefixes have no separator.
                /// </summary>
                public const string LoginUserGroupsPrefix = "LoginUserGroups|";
                public const string RecipientSearchGroupPrefix = "RecipientGroup|";
                public const string LoginUserAttributePrefix = "LoginUserAttribute|";
                public const string ActiveDirectoryConnectionCachePrefix = "ADConnection";
                public const string AlternateActiveDirectoryConnectionCachePrefix = "AlternateADConnection";
            }

            /// <summary>
            /// LDAP display names in the schema's own case. ResultItem uses these exact strings as
            /// keys in its case-sensitive dictionary, which it seeds with sAMAccountName.
            /// </summary>
            public static class CommonAttributes
            {
                //CommonAttributes 
                public const string DistinguishedName = "distinguishedName";
                public const string CommonName = "cn";
                public const string ObjectCategory = "objectCategory";
                public const string UserPrincipalName = "userPrincipalName";
                public const string DisplayName = "displayName";
                public const string Description = "description";
                public const string Name = "name";
                public const string ObjectClass = "objectClass";
                public const string Member = "member";
                /// <summary>
                /// objectSid is binary, so the ResultItem joining helpers, which keep only string
                /// values, return an empty string for it.
                /// </summary>
                public const string ObjectSid = "objectSid";
                public const string MemberOf = "memberOf";
                public const string SamAccountName = "sAMAccountName";
                /// <summary>
                /// In Active Directory the primary group is not listed in memberOf; primaryGroupID
                /// holds its relative identifier, so a full membership check reads both attributes.
                /// </summary>
                public const string PrimaryGroupId = "primaryGroupID";
            }

            /// <summary>
            /// rootDSE names the root entry of an LDAP server; reading defaultNamingContext and
            /// dnsHostName from it gives the domain's distinguished name and the host name of the
            /// answering server.
            /// </summary>
            public static class DomainAttributes
            {
                //Rootdse specific attributes
                public const string RootDse = "rootDSE";
                public const string DefaultNamingContext = "defaultNamingContext";
                public const string DnsName = "dnsHostName";
            }

            public static class GroupAttributes
            {
                // Specific Group Attributes
                public const string GroupSamNameWithDomain = "samGroupName";
            }

            public static class UserAccount
            {
                /// <summary>
                /// These labels contain a space, unlike EmailTargetting.EmailAddress, whose text is
                /// 'EmailAddress'; the two cannot be swapped.
                /// </summary>
                public const string EmailAddress = "Email Address";
                public const string User = "User";
            }
        }

        public static class AppSettingConstants
        {
            public static class Defaults
            {
                /// <summary>
                /// Units are part of the names. Worked values: 240 minutes is 4 hours, 10080
                /// minutes is 7 days, 60*24*3 is 4320 minutes or 3 days, and 1000*60 is 60000 ms.
                /// </summary>
                public const int UserConfigCacheIntervalInHoursDefault = 12;
                public const int ActiveDirectoryConnectionSlidingCacheExpiryMinutesDefault = 5;
                public const int ActiveDirectoryCacheIntervalInMinutesDefault = 240;
                public const int ActiveDirectoryLoggedInUserTimeToDieInMinutes = 10080;
                public const int OneMinuteInMilliseconds = 1000*60;
                /// <summary>
                /// The recipient cache refresh window starts at 3:00 and lasts 180 minutes, so by
                /// default it ends at 6:00.
                /// </summary>
                public const int ActiveDirectoryRecipientCacheRefreshWindowStartTimeHourDefault = 3;
                public const int ActiveDirectoryRecipientCacheRefreshWindowStartTimeMinutesDefault = 0;
                public const int ActiveDirectoryRecipientCacheRefreshWindowLengthMinutesDefault = 180;
                public const int ActiveDirectoryTimeToIdleMinutesDefault = 60*24*3;
                public const int RecipientCacheMaximumSizeMegabytesDefault = 10;
                public const int PersistenceCacheIntervalInMinutesDefault = 15;
                public const int FileWatcherRefreshConfigurationInterval = 60; // intervalInSeconds
                /// <summary>
                /// Both timeouts are in seconds: 30 for the directory client and 10 for a directory
                /// search.
                /// </summary>
                public const int ActiveDirectoryClientTimeoutInSecondsDefault = 30;
                public const int DirectorySearcherClientTimeoutInSecondsDefault = 10;
            }

            /// <summary>
            /// Names of app-setting entries, not their values; the first two have defaults with
            /// similar names in Defaults.
            /// </summary>
            public static class Keys
            {
                //Keys
                public const string ActiveDirectoryCacheIntervalInMinutesKey = "ActiveDirectoryCacheIntervalInMinutes";
                public const string ActiveDirectoryConnectionCacheExpiryMinutesKey = "ActiveDirectoryConnectionCacheExpiryMinutes";
                public const string LocalCacheConnectionStringAppSettingsKey = "NordatoCache";
                public const string NordatoServicesKey = "NordatoServices";
                /// <summary>
                /// This holds only the name of a setting. ServiceBehaviour.AdditionalStartSeconds
                /// is a fixed 60 under a similar name.
                /// </summary>
                public const string ServicesStartupAdditionalSecondsKey = "ServicesStartupAdditionalSeconds";
                public const string ClassicServicesStartupKey = "ClassicServicesStartup";
            }
        }

        public static class Audit
        {
            //ServiceBase - this name cannot contain spaces. If it does, you're going to have issues 
            public const string ServiceBaseName = "AuditLogService";

            /// <summary>
            /// Display names of the audit loggers and the notifier. All contain spaces, unlike
            /// ServiceBaseName, and they differ from the type names in EnabledLoggerNameSpace.
            /// </summary>
            public const string TextLoggerName = "NORDATO Rolling Text File Logger";
            public const string WindowsEventLoggerName = "NORDATO Windows Event Logger";
            public const string DatabaseLoggerName = "NORDATO Database Logger";
            public const string McAfeeLoggerName = "NORDATO McAfee ePO Event Logger";
            public const string RemoteLoggerName = "NORDATO Remote Logger";
            public const string SysLogLoggerName = "NORDATO SysLog Logger";
            public const string McAfeeDXLNotifierName = "NORDATO McAfee DXL System Notifier";
        
            public static class  Parameters
            {
                /// <summary>
                /// Key names for facts about the machine and the product; the IP keys use the short
                /// forms 'IpV4' and 'IpV6'.
                /// </summary>
                public const string MachineName = "MachineName";
                public const string IpAddressV4 = "IpV4";
                public const string IpAddressV6 = "IpV6";
                public const string OperatingSystemInfo = "OS";
                public const string ProductEdition = "ProductEdition";
                public const string ProductVersion = "ProductVersion";
                public const string McAfeeProductCode = "McAfeeProductCode";
                public const string ProductName = "ProductName";
            }
        }

        public static class Client
        {
            /// <summary>
            /// Connection string names and local file names. The package names all start with
            /// 'NORDATO.' and end with '.tcpg', differing only in the middle part (new, invalid,
            /// old, Local, Cache); the .sdf and .json names follow the same scheme.
            /// </summary>
            public const string EntitiesConnectionStringKey = "NordatoClientEntities";
            public const string NordatoConnectionStringKey = "Nordato";
            public const string SdfName = "NORDATO.sdf";
            public const string NewSdfName = "NORDATO.new.sdf";
            public const string PkgName = "NORDATO.tcpg";
            public const string NewPkgName = "NORDATO.new.tcpg";
            public const string InvalidPkgName = "NORDATO.invalid.tcpg";
            public const string NewJsonName = "NORDATO.new.json";
            public const string OldPkgName = "NORDATO.old.tcpg";
            public const string LocalSettingsPkgName = "NORDATO.Local.tcpg";
            public const string CachePkgName = "NORDATO.Cache.tcpg";
            /// <summary>
            /// The ADO.NET invariant name of the SQL Server data provider.
            /// </summary>
            public const string SqlClientProviderName = "System.Data.SqlClient";
        }

        public static class ContentValidation
        {
            /// <summary>
            /// Names of the result properties that hold the matches, their masked form and the
            /// violation text.
            /// </summary>
            public const string ResultPropertyMatches = "Matches";
            public const string ResultPropertyMaskedMatches = "MaskedMatches";
            public const string ResultPropertyViolationText = "ViolationText";
            
            public static class ContentExpression
            {
                public static class Category
                {
                    public const string CreditCard = "CreditCard";
                    public const string CanadianIdentification = "CanadianIdentification";
                    public const string AmericanIdentification = "AmericanIdentification";
                    public const string MexicoIdentification = "MexicoIdentification";
                    public const string EmeaIdentification = "EmeaIdentification";
                    public const string ApacIdentification = "ApacIdentification";
                }

                /// <summary>
                /// Each value except CanadianSin equals the name of a pattern constant in
                /// RegularExpressions: NationalProviderIdentifier in AmericanIdentification, and
                /// the two Australian ones in ApacIdentification.
                /// </summary>
                public  static class Name
                {
                    public const string CanadianSin = "SIN";
                    public const string UsaNationalProviderIdentifier = "NationalProviderIdentifier";
                    public const string Australian8DigitTaxFileNumberIdentifier = "Australian8DigitTaxFileNumber";
                    public const string Australian9DigitTaxFileNumberIdentifier = "Australian9DigitTaxFileNumber";
                }
            }

            public static class DynamicFunction
            {
                public const string NotFound = "NotFound";
                
                public static class Parameters
                {
                    public const string Settings = "Content Validation Profile Name";
                    /// <summary>
                    /// SettingsPattern is '^' + Settings + '=', a regex anchored at the start, so
                    /// 'Content Validation Profile Name=Default' matches. Change both constants
                    /// together.
                    /// </summary>
                    public const string SettingsPattern = "^Content Validation Profile Name=";
                    
                    public const string Source = "Source";
                }
            }

            public static class RegularExpressions
            {
                /// <summary>
                /// Separates alternative patterns stored in one constant, as in
                /// Australian8DigitTaxFileNumber and Visa. Compiled as a whole, the string would
                /// require a literal ';;' between the parts, so each part has to be split off on
                /// this separator and used alone.
                /// </summary>
                public const string RegexPatternBoundary = ";;";

                public static class AmericanIdentification
                {
                    /// <summary>
                    /// Digit groups of 3, 2 and 4 with a required separator between them and a
                    /// first digit from 0 to 8. An unbroken run such as 123456789 fails here but
                    /// matches PassportNumber, which takes any nine digits.
                    /// </summary>
                    public const string SocialSecurityNumber =
                        @"\b[0-8]\d{2}[\s- ]\d{2}[\s- ]\d{4}\b";

                    public const string EmploymentIdentificationNumber =
                        @"\b\d{2}-\d{7}\b";

                    public const string PassportNumber =
                        @"\b\d{9}\b";

                    public const string MedicareNumber =
                        @"\b((A|H|JA|MA|MH|PA|PD|PH|WA|WCA|WD|WCD|WH|WCH])[\s- ]?)?\d{3}[\s- ]?\d{2}[\s- ]?\d{4}[\s- ]?(A|B|B\d|C|C\d|D|D\d|E|E\d|F|F\d|J|J\d|K|K\d|M|M1|T|W|W\d)\b";

                    /// <summary>
                    /// Ten digits, each optionally followed by a separator. '1234567890' therefore
                    /// matches here and also matches UkNationalHealthInsuranceNumber, which takes
                    /// groups of 3, 3 and 4.
                    /// </summary>
                    public const string NationalProviderIdentifier =
                        @"\b(([\d])[\s- ]?){10}\b";

                    /// <summary>
                    /// Starts with 9 and has 7 or 8 as its fourth digit, so it cannot overlap
                    /// SocialSecurityNumber, whose first digit is 0 to 8.
                    /// </summary>
                    public const string IndividualTaxpayerIdNumber =
                        @"\b9\d\d[\s- ]?[78]\d[\s- ]?\d{4}\b";
                }

                public static class ApacIdentification
                {
                    /// <summary>
                    /// Two patterns joined by RegexPatternBoundary: eight digits grouped 3-3-2 or
                    /// 2-3-3.
                    /// </summary>
                    public const string Australian8DigitTaxFileNumber =
                        @"\b\d{3}[\s- ]?\d{3}[\s- ]?\d{2}\b" +
                            RegexPatternBoundary +
                            @"\b\d{2}[\s- ]?\d{3}[\s- ]?\d{3}\b";

                    public const string Australian9DigitTaxFileNumber =
                        @"\b\d{3}[\s- ]?\d{3}[\s- ]?\d{3}\b";

                    public const string AustralianBusinessNumber =
                        @"\b\d{2}[\s- ]?\d{3}[\s- ]?\d{3}[\s- ]?\d{3}\b";

                    /// <summary>
                    /// One of S, F, T or G, then seven digits and an uppercase letter. Letters
                    /// match only in upper case unless the regex is built with
                    /// RegexOptions.IgnoreCase.
                    /// </summary>
                    public const string SingaporeNationalRegistration =
                        @"\b[SFTG]\d{7}[A-Z]\b";

                    /// <summary>
                    /// Six digits with the third limited to 0-1 and the fifth to 0-2, then a hyphen
                    /// and seven digits.
                    /// </summary>
                    public const string SouthKoreaResidentRegistration =
                        @"\b\d{2}[0-1]\d[0-2]\d-\d{7}\b";
                }

                public static class CanadianIdentification
                {
                    /// <summary>
                    /// Ten digits grouped 4-3-3, with an optional two-letter suffix of either case.
                    /// </summary>
                    public const string OHIP =
                        @"\b\d{4}[\s- ]?\d{3}[\s- ]?[\s- ]?\d{3}([\s- ]?([a-zA-Z]{2}))?\b";

                    /// <summary>
                    /// Nine digits grouped 3-3-3 whose first digit is 1 to 7 or 9; 0 and 8 are
                    /// excluded.
                    /// </summary>
                    public const string SocialInsuranceNumber =
                        @"\b[1-79]\d{2}[\s- ]?\d{3}[\s- ]?\d{3}\b";

                    public const string PassportNumber =
                        @"\b[A-Z]{2}\d{6}\b";
                }

                public static class CreditCards
                {
                    /// <summary>
                    /// Prefixes 5100-5599 or 2221-2720, followed by three groups of four, for 16
                    /// digits. Like the other card patterns it checks only prefix and length; no
                    /// check digit is computed.
                    /// </summary>
                    public const string MasterCard =
                        @"\b(5[1-5]\d{2}|222[1-9]|22[3-9]\d{1}|2[3-6]\d{2}|27[01]\d{1}|2720)[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\b";

                    /// <summary>
                    /// Three alternatives joined by RegexPatternBoundary, for 19, 16 and 13 digits,
                    /// each starting with 4.
                    /// </summary>
                    public const string Visa =
                        @"\b4\d{3}[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\d{3}[\s- ]?\b" +
                            RegexPatternBoundary +
                            @"\b4\d{3}[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\b" +
                            RegexPatternBoundary +
                            @"\b4\d{3}[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\d{1}[\s- ]?\b";

                    /// <summary>
                    /// 34 or 37 plus two more digits, then groups of 6 and 5, for 15 digits.
                    /// </summary>
                    public const string Amex =
                        @"\b3[47]\d{2}[\s- ]?\d{6}[\s- ]?\d{5}[\s- ]?\b";

                    /// <summary>
                    /// 30, 36 or 38 plus two more digits, then groups of 6 and 4, for 14 digits.
                    /// </summary>
                    public const string DinersClub =
                        @"\b3[068]\d{2}[\s- ]?\d{6}[\s- ]?\d{4}[\s- ]?\b";

                    /// <summary>
                    /// Either 3528-3589 plus twelve digits, 16 in all, or 2131 or 1800 plus eleven
                    /// digits, 15 in all.
                    /// </summary>
                    public const string JcbCard =
                        @"\b(((352[89])|(35[3-8]\d{1}))[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\d{4})|((2131|1800)[\s- ]?\d{4}[\s- ]?\d{4}[\s- ]?\d{3})\b";
                }

                public static class EmeaIdentification
                {
                    public const string UkNationalHealthInsuranceNumber =
                        @"\b\d{3}[\s- ]?\d{3}[\s- ]?\d{4}\b";

                    /// <summary>
                    /// Two letters from the listed set, three pairs of digits, and an optional
                    /// final A, B, C, D, M or F.
                    /// </summary>
                    public const string UkNationalInsuranceNumber =
                        @"\b[ABCEGHJKLMNOPRSTWXYZ]{2}[\s- ]?\d\d[\s- ]?\d\d[\s- ]?\d\d([\s- ]?[ABCDMF])?\b";

                    /// <summary>
                    /// 15 characters: 1 or 2, two digits, seven letters or digits, three digits,
                    /// then two more digits with an optional separator before them.
                    /// </summary>
                    public const string FranceINSEENumber =
                        @"\b[12]\d{2}[A-Z0-9]{7}\d{3}[\s- ]?\d{2}\b";

                    /// <summary>
                    /// 16 characters: two groups of three letters, two digits, a letter from the
                    /// listed set, two digits, and five letters or digits.
                    /// </summary>
                    public const string ItalianFiscalCode =
                        @"\b[A-Z]{3}[\s- ]?[A-Z]{3}[\s- ]?\d{2}[ABCDEHLMPRST]\d{2}[\s- ]?[A-Z0-9]{5}\b";

                    /// <summary>
                    /// 13 digits: the third is limited to 0-1, the fifth to 0-2, the eleventh to
                    /// 0-1 and the twelfth to 8 or 9.
                    /// </summary>
                    public const string SouthAfricaNationalIdentification =
                        @"\b\d\d[0-1]\d[0-2]\d{5}[01][89]\d\b";
                }

                public static class MexicoIndentification
                {
                    /// <summary>
                    /// 18 characters: four word characters, six digits, M or H, and seven word
                    /// characters. Here \w also accepts lowercase letters, digits and '_'.
                    /// </summary>
                    public const string Curp =
                        @"\b\w{4}\d{6}[MH]\w{7}\b";
                }
            }
        }

        public static class DocumentCustomMetadata
        {
            public const string CustomNamespace = "MSOfficeCustom";
        }

        /// <summary>
        /// Standard document property names are grouped under the 'Document' namespace name; custom
        /// properties use the namespace name in DocumentCustomMetadata.
        /// </summary>
        public static class DocumentMetadata
        {
            public const string DocumentNamespace = "Document";
            public const string Title = "Title";
            public const string Subject = "Subject";
            public const string Author = "Author";
            public const string Category = "Category";
            public const string Keywords = "Keywords";
            public const string Comments = "Comments";
        }

        public static class EcaProperties
        {
            //ECA Context Name
            public const string ContextPropertyName = "Context";
            /// <summary>
            /// Its text 'UserName' is the same as ADFunction.UserName.
            /// </summary>
            public const string EnvironmentUserNamePropertyName = "UserName";
            public const string EnvironmentUserDomainNamePropertyName = "UserDomainName";
            public const string EnvironmentPropertyName = "Environment";

            //Product Specific
            public const string ProductPropertyName = "Product";
            public const string VersionPropertyName = "Version";

            public const string EventPropertyName = "Event";
        }

        public static class EmailTargetting
        {
            //Email Targetting Constants
            public const string EmailAddress = "EmailAddress";
            public const string OfficeLanguageId = "OfficeLanguageId";
        }

        public static class EnabledLoggerNameSpace
        {
            /// <summary>
            /// Full type names of the logger classes. Five sit under Nordato.Enterprise.AuditLog
            /// and one under Nordato.Domain.Audit, so no single namespace prefix covers all of
            /// them.
            /// </summary>
            public const string TextFileLogger = "Nordato.Enterprise.AuditLog.TextFileLogger";
            public const string WindowsEventLogger = "Nordato.Enterprise.AuditLog.WindowsEventLogger";
            public const string SysLogLogger = "Nordato.Enterprise.AuditLog.SysLogLogger";
            public const string RemoteLogger = "Nordato.Enterprise.AuditLog.RemoteLogger";
            public const string McAfeeAuditLogger = "Nordato.Domain.Audit.McAfee.McAfeeAuditLogger";
            public const string DatabaseLogger = "Nordato.Enterprise.AuditLog.DatabaseLogger";
        }

        public static class Endpoints
        {
            //Endpoints
            public const string ManagementServiceName = "NetTcpBinding_IManagementService";
            public const string DataServiceWithOutInterceptors = "Data Service Without Interceptors";
        }

        public static class FlexibleFlotParser
        {
            //Patterns
            public const string LeftDoubleCurlyBrackets = "{{";
            public const string RightDoubleCurlyBrackets = "}}";
            /// <summary>
            /// In a regular string literal, "\\n" is a backslash followed by n, two characters. It
            /// equals the escape as typed in text, not a line break.
            /// </summary>
            public const string LineSeparator = "\\n";
            public const int PatternsPerRow = 3;
        }

        public static class IFilter
        {
            public static class DynamicFunction
            {
                public static class Parameters
                {
                    public const string FilePath = "FilePath";
                }
            }
        }

        public static class ManagementService
        {
            /// <summary>
            /// Ends in '/', the separator between service class and host in a service principal
            /// name, so appending a host name gives 'ManagementService/' + host.
            /// </summary>
            public const string SpnIdentityName = "ManagementService/";
            public const string AdHocDiscovery = "On";
        }

        public static class MetadataStringParser
        {
            public const string MetadataNamespace = "@NAMESPACE";
            public const string MetadataTrackingId = "@TRACKINGID";
        }

        public static class Notification
        {
            /// <summary>
            /// Fixed identifiers stored as GUID text rather than Guid values. Guid.Parse accepts
            /// them, and a plain string comparison against them is case-sensitive.
            /// </summary>
            public const string SystemNotificationsFeatureId =
                "c10cbf05-652a-4c8d-ae2c-870f6e65ff78";

            public const string DxlTopicsSettingId =
                "bfb636ce-27dd-487f-b302-d0bf0122a144";

            public const string DxlEnabledSettingId =
                "237944c3-e7f9-46ca-a545-04a6e52486aa";
        }

        public static class QueueNames
        {
            //Queue Names
            public const string ManagementServiceQueue = "nordato.enterprise.management";
            public const string AuditLogServiceQueue = "nordato.enterprise.auditlog";
            public const string SettingsServiceQueue = "nordato.enterprise.settings.host";
            public const string MetadataServiceQueue = "nordato.enterprise.metadata";
            public const string PolicyServiceQueue = "nordato.enterprise.policy";
            public const string ClientServiceQueue = "nordato.enterprise.client.service";
            public const string AuditLogCollectorServiceQueue = "nordato.enterprise.auditcollector";
        }

        public static class RightsManagementTemplates
        {
            public const string NoTemplates = "Failed to get RMS templates.";
        }

        public static class ServiceBehaviour
        {
            //Service Related
            public const int AdditionalStartSeconds = 60;
            public const string IsAuditCollector = "IsAuditCollector";
        }

        public static class ServiceNames
        {
            /// <summary>
            /// Each service has a dotted name and a description, and most also have a short name.
            /// The settings service's short name is 'DataService'; the audit collector and the
            /// health monitor have no short name here.
            /// </summary>
            public const string SettingsServiceName = "NORDATO.Enterprise.Settings.Host";
            public const string DataService = "DataService";
            public const string DataServiceDescription = "NORDATO Enterprise Settings Service";
            
            //Service Instance names
            public const string AuditLogServiceName = "NORDATO.Enterprise.AuditLog";
            public const string AuditLogService = "AuditLogService";
            public const string AuditLogDescription = "NORDATO Enterprise Audit Service";
            public const string AuditCollectorServiceName = "NORDATO.Enterprise.AuditCollector";
            public const string AuditCollectorDescription = "NORDATO Enterprise Audit Collector";
            public const string ManagementServiceName = "NORDATO.Enterprise.Management";
            public const string ManagementService = "ManagementService";
            public const string ManagementServiceDescription = "NORDATO Enterprise Management Service";
            public const string PolicyServiceName = "NORDATO.Enterprise.Policy";
            public const string PolicyService = "PolicyService";
            public const string PolicyServiceDescription = "NORDATO Enterprise Policy Service";
            public const string MetadataServiceName = "NORDATO.Enterprise.Metadata";
            public const string MetadataService = "MetadataService";
            public const string MetadataServiceDescription = "NORDATO Enterprise Metadata Service";
            public const string ClientServiceName = "NORDATO.Enterprise.Client.Service";
            public const string ClientService = "ClientService";
            public const string ClientServiceDescription = "NORDATO Enterprise Client Service";
            public const string HealthMonitorServiceName = "NORDATO.Enterprise.HealthMonitor.Service";
            public const string HealthMonitorServiceDescription = "NORDATO Enterprise Health Monitor Service";
        }

        public static class ServicePorts
        {
            //Namespace keys that are appended to the instance settingspath for what port to use for the web service.
            public const string ManagementServiceNameSpace = "Nordato.Enterprise.Management.ManagementService";
            public const string AuditLogServiceNameSpace = "Nordato.Enterprise.AuditLog.AuditLogService";
            public const string PolicyServiceNameSpace = "Nordato.Enterprise.Policy.PolicyService";
            public const string SettingsServiceNameSpace = "Nordato.Enterprise.Settings.DataService";
            /// <summary>
            /// ClientSettingsServiceNameSpace has no port path below, and
            /// AuditCollectorServicePortPath has no namespace above.
            /// </summary>
            public const string ClientSettingsServiceNameSpace = "Nordato.Enterprise.ClientSettings.ClientDataService";
            public const string MetadataServiceNameSpace = "Nordato.Enterprise.Metadata.MetadataService";

            //Paths to the instance appsettings keys that contain the port value
            public const string ManagementServicePortPath = "ManagementServicePort";
            public const string PolicyServicePortPath = "PolicyServicePort";
            public const string AuditLogServicePortPath = "AuditLogServicePort";
            public const string SettingsServicePortPath = "SettingsServicePort";
            public const string MetadataServicePortPath = "MetadataServicePort";
            public const string AuditCollectorServicePortPath = "AuditCollectorServicePort";

            public static class DefaultPortId
            {
                /// <summary>
                /// Defaults step by 10 from 34300: management 34300, settings 34310, policy 34320,
                /// audit log 34330 and metadata 34340; the audit collector then jumps to 34380.
                /// </summary>
                public const int ManagmentServiceDefaultPort = 34300;
                public const int SettingsServiceDefaultPort = 34310;
                public const int PolicyServiceDefaultPort = 34320;
                public const int AuditLogServiceDefaultPort = 34330;
                public const int MetadataServiceDefaultPort = 34340;
                public const int AuditCollectorServiceDefaultPort = 34380;
            }
        }
    }
}
