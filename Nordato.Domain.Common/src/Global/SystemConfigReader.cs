/*
 * Resolves system settings from a SystemConfiguration and falls back to a second
 * ISystemConfigSource when a value is missing. Most integer readers follow one pattern: start at
 * 0, read the value when the feature object exists, and ask the fallback source when the result is
 * zero or negative; each logs the value it settles on. The global catalog flag and the domain name
 * use their own defaults instead of the fallback source, and the attribute readers split
 * semicolon-separated text. Since the class implements ISystemConfigSource itself, one reader can
 * serve as another's fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Extensions;
using log4net;
using Nordato.Domain.Common.Network.ActiveDirectory;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Domain.Common.Global
{
	public class SystemConfigReader
		: ISystemConfigSource
	{
		private readonly SystemConfiguration configuration;
		private readonly ILog logger = LogManager.GetLogger(typeof(SystemConfigReader));
		/// <summary>
		/// Called only when a configured value is absent or not positive, so its results apply only
		/// in those cases.
		/// </summary>
		private readonly ISystemConfigSource defaultSettings;

		/// <summary>Initializes a new instance of the <see cref="SystemConfigReader"/> class.</summary>
		/// <param name="defaultConfigSource">The default configuration source.</param>
		/// <param name="configuration">The system configuration.</param>
		public SystemConfigReader(ISystemConfigSource defaultConfigSource, SystemConfiguration configuration)
		{
			configuration.CheckNotNull("configuration");

			this.configuration = configuration;
			// The fallback source is stored as given.
			defaultSettings = defaultConfigSource;
		}

		/// <summary>Reads the logged in user cache refresh interval.</summary>
		public int ReadLoggedInUserCacheRefreshInterval()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			var interval = 0;
			if (activeDirectorySettingsFeature != null)
			{
				interval = activeDirectorySettingsFeature.UserCacheRefreshInterval;
			}
			// A missing feature, 0 or -5 all lead to the fallback value, while 30 is returned as
			// 30.
			interval = interval <= 0 ? defaultSettings.ReadLoggedInUserCacheRefreshInterval() : interval;
			logger.DebugFormat("User Cache Refresh Interval: {0}", interval);
			return (interval);
		}

		/// <summary>Reads the health check interval.</summary>
		public int ReadHealthCheckInterval()
		{
			var healthMonitorFeature = configuration.HealthMonitorSettingsFeature;
			var interval = 0;
			if (healthMonitorFeature != null)
			{
				interval = healthMonitorFeature.HealthMonitorInterval;
			}
			interval = interval <= 0 ? defaultSettings.ReadHealthCheckInterval() : interval;
			logger.DebugFormat("Health Check Interval: {0}", interval);
			return interval;
		}

		/// <summary>Reads the global catalog setting.</summary>
		public bool ReadGlobalCatalogSetting()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			// Defaults to true and becomes false only when the feature exists and sets it; the
			// fallback source is never consulted here.
			var useGlobalCatalog = true;
			if (activeDirectorySettingsFeature != null)
			{
				useGlobalCatalog = configuration.ActiveDirectorySettingsFeature.UseActiveDirectoryGlobalCatalog;
			}
			logger.DebugFormat("Global Catalog: {0}", useGlobalCatalog);
			return (useGlobalCatalog);
		}

		/// <summary>Reads the active directory time to die.</summary>
		public int ReadActiveDirectoryTimeToDie()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			var interval = 0;
			if (activeDirectorySettingsFeature != null)
			{
				interval = configuration.ActiveDirectorySettingsFeature.CacheTimeToDie;
			}
			interval = interval <= 0 ? defaultSettings.ReadActiveDirectoryTimeToDie() : interval;
			logger.DebugFormat("Time to Die: {0}", interval);
			return (interval);
		}

		/// <summary>Reads the sync interval.</summary>
		public int ReadSyncInterval()
		{
			// Uses SyncIntervalSettingsFeature rather than the Active Directory feature, with the
			// same zero-or-negative fallback.
			var syncIntervalSettings = configuration.SyncIntervalSettingsFeature;
			var interval = 0;
			if (syncIntervalSettings != null)
			{
				interval = syncIntervalSettings.UseSyncInterval;
			}
			interval = interval <= 0 ? defaultSettings.ReadSyncInterval() : interval;
			logger.DebugFormat("Sync Interval: {0}", interval);
			return (interval);
		}

		/// <summary>Reads the persistence cache interval.</summary>
		public int ReadPersistenceCacheInterval()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			var interval = 0;
			if (activeDirectorySettingsFeature != null)
			{
				interval = configuration.ActiveDirectorySettingsFeature.CachePersistenceInterval;
			}
			interval = interval <= 0 ? defaultSettings.ReadPersistenceCacheInterval() : interval;
			logger.DebugFormat("Persistence Cache Interval: {0}", interval);
			return (interval);
		}

		/// <summary>Reads the active directory time to idle.</summary>
		public int ReadActiveDirectoryTimeToIdle()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			var interval = 0;

			if (activeDirectorySettingsFeature != null)
			{
				interval = configuration.ActiveDirectorySettingsFeature.CacheTimeToIdle;
			}
			interval = interval <= 0 ? defaultSettings.ReadActiveDirectoryTimeToIdle() : interval;
			logger.DebugFormat("Time to Idle: {0}", interval);
			return (interval);
		}

		/// <summary>Reads the recipient cache refresh interval.</summary>
		public RecipientCacheRefreshWindow ReadRecipientCacheRefreshInterval()
		{
			var window = new RecipientCacheRefreshWindow();
			if (configuration.ActiveDirectorySettingsFeature != null)
			{
				var interval = configuration.ActiveDirectorySettingsFeature.RecipientCacheRefreshWindowLengthMinutes;
				// The start time is read only when the length is positive, so a configured start
				// time with a zero length is ignored and the whole window comes from the fallback
				// source.
				if (interval <= 0)
				{
					window = defaultSettings.ReadRecipientCacheRefreshInterval();
				}
				else
				{
					window.IntervalWindowLengthInMinutes = interval;
					window.IntervalStartTime = configuration.ActiveDirectorySettingsFeature.RecipientCacheRefreshWindowStartTime;
				}
			}
			else
			{
				window = defaultSettings.ReadRecipientCacheRefreshInterval();
			}
			// The window is logged through its ToString.
			logger.DebugFormat("Recipient Cache Refresh Interval: {0}", window);
			return (window);
		}

		/// <summary>Reads the recipient cache maximum size megabytes.</summary>
		public int ReadRecipientCacheMaximumSizeMegabytes()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			var interval = 0;
			if (activeDirectorySettingsFeature != null)
			{
				interval = configuration.ActiveDirectorySettingsFeature.RecipientCacheSize;
			}
			interval = interval <= 0 ? defaultSettings.ReadRecipientCacheMaximumSizeMegabytes() : interval;
			logger.DebugFormat("Recipient Cache Maximum Size in Megabytes: {0}", interval);
			return (interval);
		}

		/// <summary>Reads the active directory domain.</summary>
		public string ReadActiveDirectoryDomain()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			var targetDomainName = string.Empty;
			if (activeDirectorySettingsFeature != null)
			{
				// A feature present with a null domain name is treated as blank and falls back.
				targetDomainName = (configuration.ActiveDirectorySettingsFeature.UseActiveDirectoryDomain ?? string.Empty).Trim();
			}
			// A domain of "  " trims to empty and falls back to the current user's domain from
			// Environment, not to the fallback source.
			if (String.IsNullOrEmpty(targetDomainName))
			{
				targetDomainName = Environment.UserDomainName;
			}
			logger.DebugFormat("Active Directory Domain: {0}", targetDomainName);
			return (targetDomainName);
		}

		/// <summary>Reads the referenced group attributes.</summary>
		public List<string> ReadReferencedGroupAttributes()
		{
			var attributes = new List<string>();

			if (configuration.ActiveDirectorySettingsFeature != null)
			{
				var attributesText = configuration.ActiveDirectorySettingsFeature.DisplayActiveDirectoryGroupAttributes;
				if (attributesText != null)
				{
					// Entries are trimmed; empty or whitespace-only entries are dropped, so
					// " cn" becomes "cn".
					var items = attributesText.Split(';');
					// For example "cn; ;mail" yields "cn" and "mail".
					attributes.AddRange(items.Select(item => item.Trim()).Where(item => !string.IsNullOrEmpty(item)));
				}
			}

			// The default group attributes are always appended after the configured ones, even
			// when the feature is missing, and duplicates are kept.
			attributes.AddRange(ActiveDirectoryHelper.DefaultGroupAttributes);
			logger.InfoFormat("Active Directory group attributes count => {0}.", attributes.Count);
			return attributes;
		}

		/// <summary>Reads the referenced user attributes.</summary>
		public List<string> ReadReferencedUserAttributes()
		{
			var attributes = new List<string>();
			if (configuration.ActiveDirectorySettingsFeature != null)
			{
				var attributesText = configuration.ActiveDirectorySettingsFeature.DisplayActiveDirectoryUserAttributes;
				if (!String.IsNullOrEmpty(attributesText))
				{
					// Unlike the group list, empty entries are kept, so "cn;;mail" yields "cn", ""
					// and "mail", and no default attributes are added.
					var items = attributesText.Split(';');
					foreach (var item in items)
					{
						attributes.Add(item.Trim());
					}
				}
			}

			logger.InfoFormat("Active Directory user attributes count => {0}.", attributes.Count);
			return attributes;
		}

		/// <summary>Reads the active directory client timeout.</summary>
		public int ReadActiveDirectoryClientTimeout()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			var timeout = 0;
			if (activeDirectorySettingsFeature != null)
			{
				timeout = configuration.ActiveDirectorySettingsFeature.ActiveDirectoryClientTimeout;
			}
			// Same zero-or-negative fallback as the intervals above.
			timeout = timeout <= 0 ? defaultSettings.ReadActiveDirectoryClientTimeout() : timeout;
			logger.DebugFormat("Active Directory Client Timeout: {0}", timeout);
			return (timeout);
		}

		/// <summary>Reads the directory searcher client timeout.</summary>
		public int ReadDirectorySearcherClientTimeout()
		{
			var activeDirectorySettingsFeature = configuration.ActiveDirectorySettingsFeature;
			var timeout = 0;
			if (activeDirectorySettingsFeature != null)
			{
				timeout = configuration.ActiveDirectorySettingsFeature.DirectorySearcherClientTimeout;
			}
			// Reads a separate searcher timeout with the same fallback rule as the client timeout.
			timeout = timeout <= 0 ? defaultSettings.ReadDirectorySearcherClientTimeout() : timeout;
			logger.DebugFormat("Directory Searcher Client Timeout: {0}", timeout);
			return (timeout);
		}
	}
}
