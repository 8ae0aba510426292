/*
 * Holds the same severity and syslog feature types as AuditLogClientConfiguration, but without its
 * AuditFilterFeature, for the product marked AuditLogServiceServer. Both members serialize as
 * DataMembers.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[NordatoProduct(NordatoProduct.AuditLogServiceServer)]
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
	public class AuditLogServerConfiguration : ProductConfiguration
	{
        #region Properties
        [DataMember]
        public AuditLogSeverityFeature AuditLogSeverityFeature { get; set; }

        [DataMember]
        public SyslogSettingsFeature SyslogSettingsFeature { get; set; }
        #endregion
	}
}
