/*
 * Configuration for the product marked AuditLogServiceClient, made of three feature objects. Each
 * is a DataMember, so DataContractSerializer writes it under the shared V1 data namespace, and it
 * is left null when it is missing from a payload.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[NordatoProduct(NordatoProduct.AuditLogServiceClient)]
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
	public class AuditLogClientConfiguration : ProductConfiguration
	{
        #region Properties
        [DataMember]
        public AuditFilterFeature AuditFilterFeature { get; set; }

        [DataMember]
        public AuditLogSeverityFeature AuditLogSeverityFeature { get; set; }

        [DataMember]
        public SyslogSettingsFeature SyslogSettingsFeature { get; set; }
		#endregion
	}
}
