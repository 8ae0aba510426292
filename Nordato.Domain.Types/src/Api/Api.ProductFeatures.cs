/*
 * Declares the configuration schema for a set of product features as plain data-contract classes.
 * Each class derives from FeatureSummary and carries two attributes. A ConfigurationFeature
 * attribute gives an identifier, a key, a display name, a feature-group type and further
 * arguments, and a SupportedProduct attribute names the product and configuration version. Each
 * public property is one setting: it is marked as a DataMember and tagged with a setting
 * identifier, a ConfigurationSettingType, a key, an integer, display text, a description and a
 * default written as a string. No class holds logic, and six features belong to the System product
 * while three belong to Tcd.
 */
namespace Nordato.Domain.Types.Api
{
	using System;
	using System.Collections.ObjectModel;
	using System.Runtime.Serialization;

	#region Product Features
	namespace ProductFeatures {
		/// <summary>
		/// Active Directory feature of the System product. All of its settings are scalar values,
		/// and each int default is the text form of an integer in the unit named in its title. The
		/// DataMember attributes set no explicit Name, so renaming a property changes its
		/// serialized member name. Clients using the shared data namespace would then no longer
		/// match.
		/// </summary>
		[ConfigurationFeature("bee199ae-778f-4823-9e4f-ba77a3b8f81b", "ActiveDirectorySettings", "Active Directory Settings", typeof(SystemFeatureGroup), 10, true, null)]
		[SupportedProduct(Domain.Types.NordatoProduct.System, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class ActiveDirectorySettingsFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// Timeout in seconds; the default text "30" gives thirty seconds per search. The
	 		/// auto-property stores any int, zero and negative values included, without checking.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("dbc426fd-8081-495f-87e9-7ff95961b0a9", ConfigurationSettingType.Int, "ActiveDirectoryClientTimeout", 150)]
	 		[ConfigurationFeatureSettingDefaults("Active Directory Client Timeout (seconds)", "Active Directory searches that take longer than this Timeout will abort. The resulting behavior will be as if Active Directory is offline.", "30", false)]
	 		public int ActiveDirectoryClientTimeout { get; set; }
	 		/// <summary>
	 		/// The default "15" equals the fifteen-minute fallback named in the description, so the
	 		/// stored default and the documented fallback agree. The zero-or-less handling it
	 		/// describes is not done in this class.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("5c5f4c14-829f-46f6-b932-2f11e62d0d24", ConfigurationSettingType.Int, "CachePersistenceInterval", 140)]
	 		[ConfigurationFeatureSettingDefaults("Cache Persistence Interval (minutes)", "How often to persist the Active Directory Cache to disk, in minutes.  A value of zero or less is not supported, and will be interpreted as the default (15 minutes).", "15", false)]
	 		public int CachePersistenceInterval { get; set; }
	 		/// <summary>
	 		/// The default "10080" is in minutes: 7 days × 24 hours × 60 minutes = 10080, which
	 		/// matches the seven-day fallback in the description. A changed default has to stay in
	 		/// minutes.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("26639cc9-8e3b-4840-9df9-9a3ea6d97c89", ConfigurationSettingType.Int, "CacheTimeToDie", 60)]
	 		[ConfigurationFeatureSettingDefaults("Cache Time to Die (minutes)", "The maximum time a stale Active Directory item can be cached, in minutes. A value of zero or less is not supported, and will be interpreted as the default (7 days).", "10080", false)]
	 		public int CacheTimeToDie { get; set; }
	 		/// <summary>
	 		/// The default "4320" minutes is 3 × 24 × 60, the three days named in the description.
	 		/// It is shorter than CacheTimeToDie's default of 10080 minutes.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("9eb6ee86-03ef-4744-a47e-b064c100bf8f", ConfigurationSettingType.Int, "CacheTimeToIdle", 130)]
	 		[ConfigurationFeatureSettingDefaults("Cache Time To Idle (minutes)", "Cache items that have been accessed within this window will be refreshed from AD. Otherwise left to die. A value of zero or less is not supported, and will be interpreted as the default (3 days).", "4320", false)]
	 		public int CacheTimeToIdle { get; set; }
	 		/// <summary>
	 		/// Separate from ActiveDirectoryClientTimeout: this one covers Directory Searcher
	 		/// searches. Its default of "10" seconds is a third of the other timeout's 30.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("61561be4-55a8-420d-a73e-cf1f347f2290", ConfigurationSettingType.Int, "DirectorySearcherClientTimeout", 160)]
	 		[ConfigurationFeatureSettingDefaults("Directory Searcher Client Timeout (seconds)", "Directory Searcher searches that take longer than this Timeout will abort. The resulting behavior will be as if Active Directory is offline.", "10", false)]
	 		public int DirectorySearcherClientTimeout { get; set; }
	 		/// <summary>
	 		/// This setting and DisplayActiveDirectoryUserAttributes are the only settings in this
	 		/// file whose final ConfigurationFeatureSettingDefaults argument is true.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("31c0ddf9-e650-4a11-a903-b094465ac684", ConfigurationSettingType.String, "DisplayActiveDirectoryGroupAttributes", 40)]
	 		[ConfigurationFeatureSettingDefaults("Summary of Active Directory Group Attributes in Use", "The following Active Directory attributes are used by Dynamic Values across all configurations", "", true)]
	 		public string DisplayActiveDirectoryGroupAttributes { get; set; }
	 		/// <summary>
	 		/// Paired with DisplayActiveDirectoryGroupAttributes. Both share the same description
	 		/// text and the same true final defaults argument, and differ only in identifier, key,
	 		/// integer and title.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("db4ea550-61dd-48eb-9375-3a8bac28a5b9", ConfigurationSettingType.String, "DisplayActiveDirectoryUserAttributes", 50)]
	 		[ConfigurationFeatureSettingDefaults("Summary of Active Directory User Attributes in Use", "The following Active Directory attributes are used by Dynamic Values across all configurations", "", true)]
	 		public string DisplayActiveDirectoryUserAttributes { get; set; }
	 		/// <summary>
	 		/// The property name and title give minutes, so the default "180" is 180 ÷ 60 = 3
	 		/// hours, the fallback that the description names.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("6cc06fdd-5d0f-41f4-9a00-926aad2a48e7", ConfigurationSettingType.Int, "RecipientCacheRefreshWindowLengthMinutes", 110)]
	 		[ConfigurationFeatureSettingDefaults("Recipient Cache Refresh Window Length (minutes)", "The length of the Active Directory Recipient Refresh window, in hours. A value of zero or less is not supported, and will be interpreted as the default (3 hours).", "180", false)]
	 		public int RecipientCacheRefreshWindowLengthMinutes { get; set; }
	 		/// <summary>
	 		/// Declared as System.DateTime with ConfigurationSettingType.Time, and its default text
	 		/// "03:00" holds only hours and minutes. With the default window length of 180 minutes,
	 		/// a window starting at 03:00 ends at 06:00.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("660315da-0276-4046-b09f-a318bea36e01", ConfigurationSettingType.Time, "RecipientCacheRefreshWindowStartTime", 100)]
	 		[ConfigurationFeatureSettingDefaults("Recipient Cache Refresh Window Start Time", "The start time of the Active Directory Recipient Refresh window.  The actual time is randomized within the window's start time and length.", "03:00", false)]
	 		public System.DateTime RecipientCacheRefreshWindowStartTime { get; set; }
	 		/// <summary>
	 		/// Size in megabytes; the default "10" matches the ten-megabyte fallback the
	 		/// description gives.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("4532a145-b276-43d5-8f2e-4dd960552c23", ConfigurationSettingType.Int, "RecipientCacheSize", 120)]
	 		[ConfigurationFeatureSettingDefaults("Recipient Cache Size (megabytes)", "Active Directory Recipient Cache Size, in megabytes. A value of zero or less is not supported, and will be interpreted as the default (10 megabytes).", "10", false)]
	 		public int RecipientCacheSize { get; set; }
	 		/// <summary>
	 		/// Plain string with no format check in this class, so whatever domain text is assigned
	 		/// is serialized as is.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("d48cde0b-b89d-4f6c-8a91-c7817bb4e5ad", ConfigurationSettingType.String, "UseActiveDirectoryDomain", 20)]
	 		[ConfigurationFeatureSettingDefaults("Alternate Active Directory Domain", "Enter an alternate Active Directory domain. This will override the default domain", "", false)]
	 		public string UseActiveDirectoryDomain { get; set; }
	 		/// <summary>
	 		/// Bool setting whose default is the text "true" rather than a bool literal. Every
	 		/// default in these attributes is given as a string, whatever the property type.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("4286533b-b79e-49fa-984d-13dc9e85af57", ConfigurationSettingType.Bool, "UseActiveDirectoryGlobalCatalog", 10)]
	 		[ConfigurationFeatureSettingDefaults("Use Active Directory Global Catalog", "When selected, system will use the default Active Directory Global catalog", "true", false)]
	 		public bool UseActiveDirectoryGlobalCatalog { get; set; }
	 		/// <summary>
	 		/// The default "240" minutes is 240 ÷ 60 = 4 hours, the fallback in the description.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("15891a9f-39ca-4a86-8281-2e3637bc2e29", ConfigurationSettingType.Int, "UserCacheRefreshInterval", 90)]
	 		[ConfigurationFeatureSettingDefaults("Logged-in User Cache Refresh Interval (minutes)", "Logged-in User Cache Refresh Interval, in minutes. A value of zero or less is not supported, and will be interpreted as the default (4 hours).", "240", false)]
	 		public int UserCacheRefreshInterval { get; set; }
		}
		
		/// <summary>
		/// Cloud storage credentials and redirect URLs for the System product, and the only feature
		/// in this file whose sixth ConfigurationFeature argument is false. There is a standard set
		/// for Box and Dropbox and a bulk set for Box, Dropbox and OneDrive, so OneDrive appears
		/// only in the bulk set. All settings are strings.
		/// </summary>
		[ConfigurationFeature("2b8b2058-b368-422d-b163-6539595b4b15", "CloudStorage", "Cloud Storage", typeof(SystemFeatureGroup), 70, false, null)]
		[SupportedProduct(Domain.Types.NordatoProduct.System, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class CloudStorageFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// Box key for the standard set; its bulk counterpart is BulkBoxAppKey. The matching
	 		/// redirect URL is SuiteBoxRedirectUrl, whose name carries a Suite prefix that the bulk
	 		/// URLs lack.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("94c7bd8d-ecd5-4d8e-9087-5d3dc420c4c5", ConfigurationSettingType.String, "BoxAppKey", 30)]
	 		[ConfigurationFeatureSettingDefaults("Box application key", "Box application key", "", false)]
	 		public string BoxAppKey { get; set; }
	 		/// <summary>
	 		/// Pairs with BoxAppKey. Like every setting in this class it is a String setting, with
	 		/// no value check in the property itself.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("785c1a4d-ab7c-42a3-8f94-7a907253fa32", ConfigurationSettingType.String, "BoxAppSecret", 40)]
	 		[ConfigurationFeatureSettingDefaults("Box application secret", "Box application secret", "", false)]
	 		public string BoxAppSecret { get; set; }
	 		/// <summary>
	 		/// Bulk Box key; it pairs with BulkBoxAppSecret and BulkBoxRedirectUrl.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("2c8a395c-1285-42aa-9149-7c94c0a44904", ConfigurationSettingType.String, "BulkBoxAppKey", 70)]
	 		[ConfigurationFeatureSettingDefaults("Bulk Box application key", "Bulk Box application key", "", false)]
	 		public string BulkBoxAppKey { get; set; }
	 		/// <summary>
	 		/// Secret half of the bulk Box pair, matched with BulkBoxAppKey.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("c12ce437-a78c-427c-af45-c46d48e18a2b", ConfigurationSettingType.String, "BulkBoxAppSecret", 80)]
	 		[ConfigurationFeatureSettingDefaults("Bulk Box application secret", "Bulk Box application secret", "", false)]
	 		public string BulkBoxAppSecret { get; set; }
	 		/// <summary>
	 		/// Bulk Box redirect URL held as a plain string. No URI parsing happens in this class,
	 		/// so any text assigned is stored and serialized unchanged.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("87cc8448-f982-4a18-b88a-6111ec15072e", ConfigurationSettingType.String, "BulkBoxRedirectUrl", 130)]
	 		[ConfigurationFeatureSettingDefaults("Bulk Box Redirect Url", "BulkBoxRedirectUrl", "", false)]
	 		public string BulkBoxRedirectUrl { get; set; }
	 		/// <summary>
	 		/// Bulk Dropbox key; it pairs with BulkDropboxAppSecret and BulkDropboxRedirectUrl.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("8a0a3c57-f621-479e-9fcf-28af35b33326", ConfigurationSettingType.String, "BulkDropboxAppKey", 50)]
	 		[ConfigurationFeatureSettingDefaults("Bulk Dropbox application key", "Bulk Dropbox application key", "", false)]
	 		public string BulkDropboxAppKey { get; set; }
	 		/// <summary>
	 		/// Secret half of the bulk Dropbox pair, matched with BulkDropboxAppKey.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("a6ea4668-81b8-455f-9a26-5ca3c55efec2", ConfigurationSettingType.String, "BulkDropboxAppSecret", 60)]
	 		[ConfigurationFeatureSettingDefaults("Bulk Dropbox application secret", "Bulk Dropbox application secret", "", false)]
	 		public string BulkDropboxAppSecret { get; set; }
	 		/// <summary>
	 		/// Bulk Dropbox redirect URL, stored as a string like the other redirect URLs.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("da8d7dc7-03b6-4008-abd7-cddfae0d6e50", ConfigurationSettingType.String, "BulkDropboxRedirectUrl", 140)]
	 		[ConfigurationFeatureSettingDefaults("Bulk Dropbox Redirect Url", "Bulk Dropbox Redirect Url", "", false)]
	 		public string BulkDropboxRedirectUrl { get; set; }
	 		/// <summary>
	 		/// Bulk OneDrive key. This class has no standard-set OneDrive key, so OneDrive is
	 		/// configured only through the bulk settings.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("0aa0e606-5302-4045-b0b0-d4ca0420d38d", ConfigurationSettingType.String, "BulkOneDriveAppKey", 90)]
	 		[ConfigurationFeatureSettingDefaults("Bulk one drive  application key", "Bulk one drive application key", "", false)]
	 		public string BulkOneDriveAppKey { get; set; }
	 		/// <summary>
	 		/// Bulk OneDrive redirect URL, the third member of the bulk OneDrive group.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("d6a51ad0-826a-4d06-9031-e6a49e65eac7", ConfigurationSettingType.String, "BulkOneDriveRedirectUrl", 150)]
	 		[ConfigurationFeatureSettingDefaults("Bulk OneDrive Redirect Url", "Bulk OneDrive Redirect Url", "", false)]
	 		public string BulkOneDriveRedirectUrl { get; set; }
	 		/// <summary>
	 		/// Secret for bulk OneDrive. Its property name and key are BulkOneDriveSecret, without
	 		/// the App segment the other secrets use, so any lookup by key has to use this exact
	 		/// spelling.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("9551471c-4d9e-47a2-b433-45adf0ed60f3", ConfigurationSettingType.String, "BulkOneDriveSecret", 100)]
	 		[ConfigurationFeatureSettingDefaults("Bulk one dirve application secret", "Bulk one drive application secret", "", false)]
	 		public string BulkOneDriveSecret { get; set; }
	 		/// <summary>
	 		/// Standard-set Dropbox key; it pairs with DropboxAppSecret and
	 		/// SuiteDropboxRedirectUrl.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("030a05eb-4b01-46be-b86a-ded1eff937e3", ConfigurationSettingType.String, "DropboxAppKey", 10)]
	 		[ConfigurationFeatureSettingDefaults("Dropbox application key", "Dropbox application key", "", false)]
	 		public string DropboxAppKey { get; set; }
	 		/// <summary>
	 		/// Secret half of the standard Dropbox pair, matched with DropboxAppKey.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("6ff06086-2fa6-479d-9d89-37f377688bcc", ConfigurationSettingType.String, "DropboxAppSecret", 20)]
	 		[ConfigurationFeatureSettingDefaults("Dropbox application secret", "Dropbox application secret", "", false)]
	 		public string DropboxAppSecret { get; set; }
	 		/// <summary>
	 		/// Redirect URL for the standard Box set. The key string is "SuiteBoxRedirectUrl",
	 		/// while its display title omits Suite.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("cd8c4b4c-5b9d-410d-aa82-9d6a16b99880", ConfigurationSettingType.String, "SuiteBoxRedirectUrl", 110)]
	 		[ConfigurationFeatureSettingDefaults("Box Redirect Url", "Box Redirect Url", "", false)]
	 		public string SuiteBoxRedirectUrl { get; set; }
	 		/// <summary>
	 		/// Redirect URL for the standard Dropbox set, named with the same Suite prefix as
	 		/// SuiteBoxRedirectUrl.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("a80ddb68-2f65-4f8b-8b49-13d3d17840ac", ConfigurationSettingType.String, "SuiteDropboxRedirectUrl", 120)]
	 		[ConfigurationFeatureSettingDefaults("Dropbox Redirect Url", "Dropbox Redirect Url", "", false)]
	 		public string SuiteDropboxRedirectUrl { get; set; }
		}
		
		/// <summary>
		/// Single-setting System feature for the health check interval.
		/// </summary>
		[ConfigurationFeature("9efb85d2-4cb9-4136-a243-d5ace199173e", "HealthMonitorSettings", "Health Monitor Service", typeof(SystemFeatureGroup), 60, true, null)]
		[SupportedProduct(Domain.Types.NordatoProduct.System, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class HealthMonitorSettingsFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// Seconds between checks; the default "20" gives one check every 20 seconds, or three
	 		/// per minute.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("a09f886a-c56c-4f7b-99d6-0d305b4ffe1b", ConfigurationSettingType.Int, "HealthMonitorInterval", 10)]
	 		[ConfigurationFeatureSettingDefaults("Health Check Interval (seconds)", "The interval, in seconds, at which the services will check the health of the Health Monitor Service", "20", false)]
	 		public int HealthMonitorInterval { get; set; }
		}
		
		/// <summary>
		/// Single-setting System feature whose only setting is an interval in minutes.
		/// </summary>
		[ConfigurationFeature("05186bd8-f360-4292-82f1-e08df961d523", "SyncIntervalSettings", "Sync Settings", typeof(SystemFeatureGroup), 30, true, null)]
		[SupportedProduct(Domain.Types.NordatoProduct.System, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class SyncIntervalSettingsFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// The default "60" minutes gives one update per hour. Unlike several Active Directory
	 		/// settings, its description names no fallback for zero or negative values, and the
	 		/// property accepts any int.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("e59a9d7e-cd1b-458a-bd68-97ec3125df89", ConfigurationSettingType.Int, "UseSyncInterval", 30)]
	 		[ConfigurationFeatureSettingDefaults("Sync Interval (minutes)", "Enter the interval value (in minutes) that clients and the server will use to update information", "60", false)]
	 		public int UseSyncInterval { get; set; }
		}
		
		/// <summary>
		/// System feature with two settings: a switch for the Data Exchange Layer and the XML topic
		/// set it uses.
		/// </summary>
		[ConfigurationFeature("c10cbf05-652a-4c8d-ae2c-870f6e65ff78", "SystemNotifiers", "System Notifiers", typeof(SystemFeatureGroup), 50, true, null)]
		[SupportedProduct(Domain.Types.NordatoProduct.System, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class SystemNotifiersFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// The default is a complete XML TopicSet held as one string, with its quotes escaped
	 		/// for the C# literal. It defines three built-in, enabled topics: one for desktop
	 		/// files, one for Office documents and one for email. Each topic has a channel,
	 		/// identifier, description and a list of NP name/value pairs. Values use two token
	 		/// forms, double braces and square brackets, which stay literal text here. Editing this
	 		/// default means keeping it well-formed XML in the same namespace.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("bfb636ce-27dd-487f-b302-d0bf0122a144", ConfigurationSettingType.String, "DXLTopics", 20)]
	 		[ConfigurationFeatureSettingDefaults("Data Exchange Layer Topics", "Data Exchange Layer Topics", "<TopicSet xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://nordato.com/ent/ws/1/d/audit\"><Topics><Topic><BuiltIn>true</BuiltIn><Channel>/nordato/event/TCD</Channel><Description>This is the default Topic for sending DXL alerts about a users activity in Classification for Desktop</Description><Enabled>true</Enabled><Id>0a71ffc8-e33f-4049-8ddd-32e1df67479c</Id><Name>Default Classification for Desktop</Name><NotificationProperties><NP><Name>ID</Name><Value>{{NewGuid}}</Value></NP><NP><Name>Date</Name><Value>[Environment.DateTime]</Value></NP><NP><Name>OriginatingEvent</Name><Value>[Context.Event]</Value></NP><NP><Name>OriginatingSource</Name><Value>[Context.Product]</Value></NP><NP><Name>Computer</Name><Value>[Environment.WorkstationName]</Value></NP><NP><Name>UserID</Name><Value>[Context.UserName]</Value></NP><NP><Name>DocumentId</Name><Value>{{File.NORDATOGuid}}</Value></NP><NP><Name>ComputerIPv4Address</Name><Value>[Environment.IPv4Address]</Value></NP><NP><Name>MacAddress</Name><Value>[Environment.MacAddress]</Value></NP><NP><Name>FileName</Name><Value>[File.FileName]</Value></NP><NP><Name>FilePath</Name><Value>[File.Path]</Value></NP></NotificationProperties></Topic><Topic><BuiltIn>true</BuiltIn><Channel>/nordato/event/TCO</Channel><Description>This is the default Topic for sending DXL alerts about a users activity in Microsoft Word, Excel or Power Point.</Description><Enabled>true</Enabled><Id>0f9fbc98-fbe8-48ca-acab-57b0829bd568</Id><Name>Default Classification for Microsoft Office</Name><NotificationProperties><NP><Name>ID</Name><Value>{{NewGuid}}</Value></NP><NP><Name>Date</Name><Value>[Environment.DateTime]</Value></NP><NP><Name>OriginatingEvent</Name><Value>[Context.Event]</Value></NP><NP><Name>OriginatingSource</Name><Value>[Context.Product]</Value></NP><NP><Name>Computer</Name><Value>[Environment.WorkstationName]</Value></NP><NP><Name>UserID</Name><Value>[Context.UserName]</Value></NP><NP><Name>ComputerIPv4Address</Name><Value>[Environment.IPv4Address]</Value></NP><NP><Name>DocumentId</Name><Value>{{Document.NORDATOGuid}}</Value></NP><NP><Name>MacAddress</Name><Value>[Environment.MacAddress]</Value></NP><NP><Name>Author</Name><Value>{{Document.BuiltInProperties.Author}}</Value></NP><NP><Name>CreationDate</Name><Value>{{Document.BuiltInProperties.CreationDate}}</Value></NP><NP><Name>Title</Name><Value>{{Document.BuiltInProperties.Title}}</Value></NP><NP><Name>FileName</Name><Value>{{Document.Filename}}</Value></NP><NP><Name>FilePath</Name><Value>{{Document.Path}}</Value></NP></NotificationProperties></Topic><Topic><BuiltIn>true</BuiltIn><Channel>/nordato/event/TMC</Channel><Description>This is the default Topic for sending DXL alerts about a user's email activity.</Description><Enabled>true</Enabled><Id>9a4eaa5f-b016-47df-87b0-27b1d883de72</Id><Name>Default Message Classification</Name><NotificationProperties><NP><Name>ID</Name><Value>{{NewGuid}}</Value></NP><NP><Name>Date</Name><Value>[Environment.DateTime]</Value></NP><NP><Name>OriginatingEvent</Name><Value>[Context.Event]</Value></NP><NP><Name>OriginatingSource</Name><Value>[Context.Product]</Value></NP><NP><Name>Computer</Name><Value>[Environment.WorkstationName]</Value></NP><NP><Name>UserID</Name><Value>[Context.UserName]</Value></NP><NP><Name>ComputerIPv4Address</Name><Value>[Environment.IPv4Address]</Value></NP><NP><Name>MessageId</Name><Value>{{Message.ItemID}}</Value></NP><NP><Name>MacAddress</Name><Value>[Environment.MacAddress]</Value></NP><NP><Name>RecipientsTO</Name><Value>{{Message.Recipients.TO}}</Value></NP><NP><Name>RecipientsCC</Name><Value>{{Message.Recipients.CC}}</Value></NP><NP><Name>RecipientsBCC</Name><Value>{{Message.Recipients.BCC}}</Value></NP><NP><Name>SenderAddress</Name><Value>{{Message.Sender.Address}}</Value></NP><NP><Name>SenderDisplayName</Name><Value>{{Message.Sender.DisplayName}}</Value></NP><NP><Name>Subject</Name><Value>{{Message.Subject}}</Value></NP></NotificationProperties></Topic></Topics></TopicSet>", false)]
	 		public string DXLTopics { get; set; }
	 		/// <summary>
	 		/// The default "true" turns the layer on. DXLTopics is a separate property, so its
	 		/// value is kept whether this switch is true or false.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("237944c3-e7f9-46ca-a545-04a6e52486aa", ConfigurationSettingType.Bool, "EnableDXL", 10)]
	 		[ConfigurationFeatureSettingDefaults("Enable Data Exchange Layer (DXL)", "Enable Data Exchange Layer", "true", false)]
	 		public bool EnableDXL { get; set; }
		}
		
		/// <summary>
		/// System feature with one setting, the refresh interval of the client configuration cache.
		/// </summary>
		[ConfigurationFeature("3ad82764-e39e-436d-b08f-2fd79822adef", "UserConfigCacheExpiry", "Client Configuration Cache Refresh", typeof(SystemFeatureGroup), 40, true, null)]
		[SupportedProduct(Domain.Types.NordatoProduct.System, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class UserConfigCacheExpiryFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// Interval in hours; the default "120" is 120 ÷ 24 = 5 days, the same as the fallback
	 		/// the description names.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("3bd0371d-6b9c-49b9-825d-bd6572bf3b59", ConfigurationSettingType.Int, "UserConfigCacheExpiryTime", 10)]
	 		[ConfigurationFeatureSettingDefaults("Cache Interval (hours)", "The interval time (in hours) at which the client configuration cache will be refreshed. A value of zero or less is not supported, and will be interpreted as the default (120 hours).", "120", false)]
	 		public int UserConfigCacheExpiryTime { get; set; }
		}
		
		/// <summary>
		/// Tcd feature for one exclusion pattern. Its last ConfigurationFeature argument is the
		/// identifier of FileWatcherSettingsFeature, and that feature's ExclusionPatterns setting
		/// names this feature's identifier. The two identifiers have to change together, or the
		/// link between the features breaks.
		/// </summary>
		[ConfigurationFeature("a9c0aaec-77fb-403e-a232-d689ff7fcec5", "ExclusionPattern", "Exclusion Patterns", typeof(FileWatcherSettingsFeatureGroup), 20, true, "496dc583-dc8b-4331-b373-3e89884fb0fa")]
		[SupportedProduct(Domain.Types.NordatoProduct.Tcd, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class ExclusionPatternFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// One wildcard pattern per instance. Several patterns are kept as separate
	 		/// ExclusionPatternFeature items in FileWatcherSettingsFeature.ExclusionPatterns rather
	 		/// than as one delimited string.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("3e7684e5-ca0e-4a56-a7eb-e1b72f0978b2", ConfigurationSettingType.String, "Pattern", 10)]
	 		[ConfigurationFeatureSettingDefaults("Exclusion Pattern", "Wildcard exclusion pattern to exclude from Patrol. Typical values include *.tmp, *.zip, *.exe, *.dll, etc.", "", false)]
	 		public string Pattern { get; set; }
		}
		
		/// <summary>
		/// Tcd feature whose identifier is the one ExclusionPatternFeature points back to. It holds
		/// two nested feature lists beside scalar switches, scan timing and a configuration refresh
		/// interval.
		/// </summary>
		[ConfigurationFeature("496dc583-dc8b-4331-b373-3e89884fb0fa", "FileWatcherSettings", "Patrol Settings", typeof(FileWatcherSettingsFeatureGroup), 10, true, null)]
		[SupportedProduct(Domain.Types.NordatoProduct.Tcd, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class FileWatcherSettingsFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// FeatureList setting: the extra identifier argument before the integer is
	 		/// ExclusionPatternFeature's identifier, matching the collection's element type.
	 		/// Nothing in the class creates the Collection, so a new instance holds null here until
	 		/// one is assigned.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("a39cf5d8-71d6-404b-9047-88dab2019213", ConfigurationSettingType.FeatureList, "ExclusionPatterns", "a9c0aaec-77fb-403e-a232-d689ff7fcec5", 70)]
	 		[ConfigurationFeatureSettingDefaults("Exclusion Patterns", "List of wildcard exclusion patterns to exclude from Patrol. Typical values include *.tmp, *.zip, *.exe, *.dll, etc.", "", false)]
	 		public System.Collections.ObjectModel.Collection<Domain.Types.Api.ProductFeatures.ExclusionPatternFeature> ExclusionPatterns { get; set; }
	 		/// <summary>
	 		/// Time-of-day setting stored in a DateTime; the default text "04:00" carries only
	 		/// hours and minutes. It is paired with the IsFullScanEnabled switch.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("938cad3f-b4cd-46c5-8634-9422262c3db0", ConfigurationSettingType.Time, "FullScanStartTime", 60)]
	 		[ConfigurationFeatureSettingDefaults("Full Scan Start Time", "The time of day at which the Full Scan will run against the Watched Folders", "04:00", false)]
	 		public System.DateTime FullScanStartTime { get; set; }
	 		/// <summary>
	 		/// Default "false", while both scan switches default to "true". With all defaults, the
	 		/// scan switches read true and this one reads false.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("c6bd1fbc-d3c4-4bd3-958e-8544ecc28c64", ConfigurationSettingType.Bool, "IsEnabled", 10)]
	 		[ConfigurationFeatureSettingDefaults("Enable Patrol", "Enable/disable Patrol", "false", false)]
	 		public bool IsEnabled { get; set; }
	 		/// <summary>
	 		/// Switch for the full scan that FullScanStartTime times; its default is "true".
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("e424f78d-c50f-4acc-977f-0dad1829dd2d", ConfigurationSettingType.Bool, "IsFullScanEnabled", 50)]
	 		[ConfigurationFeatureSettingDefaults("Enable Full Scan", "Enable/disable Full Scan", "true", false)]
	 		public bool IsFullScanEnabled { get; set; }
	 		/// <summary>
	 		/// Switch for the quick scan that QuickScanInterval spaces; its default is "true".
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("914c60a4-663e-460f-a2da-00d1fc2cc17a", ConfigurationSettingType.Bool, "IsQuickScanEnabled", 30)]
	 		[ConfigurationFeatureSettingDefaults("Enable Quick Scan", "Enable/disable Quick Scan", "true", false)]
	 		public bool IsQuickScanEnabled { get; set; }
	 		/// <summary>
	 		/// Hours between quick scans; the default "4" gives 24 ÷ 4 = 6 quick scans a day, while
	 		/// the full scan has a single time of day.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("75012505-3789-42d6-a6d6-8e3161e93451", ConfigurationSettingType.Int, "QuickScanInterval", 40)]
	 		[ConfigurationFeatureSettingDefaults("Quick Scan Interval (hours)", "The interval, in hours, at which the Quick Scan will run against the Watched Folders", "4", false)]
	 		public int QuickScanInterval { get; set; }
	 		/// <summary>
	 		/// Minutes between configuration checks; the default "60" is hourly. This interval is
	 		/// in minutes while QuickScanInterval is in hours, so their raw values are not directly
	 		/// comparable.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("693d3cd9-1c0d-401d-ad26-d5a440c76e2b", ConfigurationSettingType.Int, "RefreshConfigInterval", 20)]
	 		[ConfigurationFeatureSettingDefaults("Refresh Configuration Interval (minutes)", "The interval, in minutes, at which Patrol will check for a new or updated Configuration", "60", false)]
	 		public int RefreshConfigInterval { get; set; }
	 		/// <summary>
	 		/// Second FeatureList setting; its extra identifier argument goes with the
	 		/// WatchedFolderFeature element type. Like ExclusionPatterns, it holds null until a
	 		/// collection is assigned.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("2a2d3a9d-28dd-432e-b2d7-2004246796e8", ConfigurationSettingType.FeatureList, "WatchedFolders", "31fc2473-c864-4c42-a0fb-1dba162077b1", 80)]
	 		[ConfigurationFeatureSettingDefaults("Watched Folders", "Identifies which folders to watch. Format may include Environment Properties or a standard file path", "", false)]
	 		public System.Collections.ObjectModel.Collection<Domain.Types.Api.ProductFeatures.WatchedFolderFeature> WatchedFolders { get; set; }
		}
		
		/// <summary>
		/// Tcd feature holding the text of the policies validation dialog; all four of its settings
		/// are Multilingual strings.
		/// </summary>
		[ConfigurationFeature("06f38631-ad03-4a83-a9d4-9d4f198f4aaf", "PoliciesValidationUiTCD", "Policies Validation UI", typeof(TCDAddInSettingsFeatureGroup), 40, true, null)]
		[SupportedProduct(Domain.Types.NordatoProduct.Tcd, ConfigurationVersion.V1)]
		[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
		public class PoliciesValidationUiTCDFeature : Domain.Types.Api.ProductFeatures.FeatureSummary {
	 		/// <summary>
	 		/// Column heading; the default "Alert(s)" covers one alert or several with a single
	 		/// string.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("8cf068be-1e9a-4824-9405-235a08b9e825", ConfigurationSettingType.Multilingual, "DialogAlertColumnTitle", 30)]
	 		[ConfigurationFeatureSettingDefaults("Policies Validation Dialog Alert Column Title", "Text used for Policies Validation Dialog Alert Column Title", "Alert(s)", false)]
	 		public string DialogAlertColumnTitle { get; set; }
	 		/// <summary>
	 		/// Button text, with the default "OK".
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("8fb382ea-4e85-4cb6-b529-527798926c19", ConfigurationSettingType.Multilingual, "DialogReturnButtonText", 40)]
	 		[ConfigurationFeatureSettingDefaults("Policies Validation Dialog Return Button Text", "Text on Return to Document Button", "OK", false)]
	 		public string DialogReturnButtonText { get; set; }
	 		/// <summary>
	 		/// Summary text for the dialog, a Multilingual string with an English default.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("e522f10d-b6eb-4b86-9e66-9969f3e51a26", ConfigurationSettingType.Multilingual, "DialogSummaryText", 20)]
	 		[ConfigurationFeatureSettingDefaults("Policies Validation Dialog Summary Text", "Text used for Policies Validation Dialog Summary", "One or more alerts have been raised. For more details, please select an item from the list below.", false)]
	 		public string DialogSummaryText { get; set; }
	 		/// <summary>
	 		/// The default contains the token $res:CompanyName$ as literal text, and it is stored
	 		/// unchanged in this attribute.
	 		/// </summary>
	 		[DataMember]
	 		[ConfigurationFeatureSetting("6ff156de-02b1-4d2b-9571-090a74b38fd0", ConfigurationSettingType.Multilingual, "DialogTitle", 10)]
	 		[ConfigurationFeatureSettingDefaults("Policies Validation Dialog Title", "Title for Policy Validation Dialog", "$res:CompanyName$ Classification for Desktop Policy Alert", false)]
	 		public string DialogTitle { get; set; }
		}
	}
	#endregion
}
