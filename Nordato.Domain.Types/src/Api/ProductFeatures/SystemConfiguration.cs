/*
 * Groups the system-wide features for the product marked System: Active Directory, cloud storage,
 * health monitor, sync interval, notifier and user config cache expiry settings. Each is a feature
 * object serialized by property name and left null when missing from a payload.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[NordatoProduct(NordatoProduct.System)]
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
	public class SystemConfiguration : ProductConfiguration
	{
        #region Properties
        [DataMember]
        public ActiveDirectorySettingsFeature ActiveDirectorySettingsFeature { get; set; }

        [DataMember]
        public CloudStorageFeature CloudStorageFeature { get; set; }

        [DataMember]
        public HealthMonitorSettingsFeature HealthMonitorSettingsFeature { get; set; }

        [DataMember]
        public SyncIntervalSettingsFeature SyncIntervalSettingsFeature { get; set; }

        [DataMember]
        public SystemNotifiersFeature SystemNotifiersFeature { get; set; }

        [DataMember]
        public UserConfigCacheExpiryFeature UserConfigCacheExpiryFeature { get; set; }
        #endregion
	}
}
