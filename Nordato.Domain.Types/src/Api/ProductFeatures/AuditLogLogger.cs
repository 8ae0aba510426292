using System.ComponentModel;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the type of log that audit log configuration will use
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum AuditLogLogger
    {
        /// <summary>
        /// No logging
        /// </summary>
        [EnumMember]
        [Description("None")]
        None,

        /// <summary>
        /// Log auditing records to a text file.
        /// </summary>
        [EnumMember]
        [Description("TextFile")]
        TextFile,

        /// <summary>
        /// Log auditing records to the Windows Event Log.
        /// </summary>
        [EnumMember]
        [Description("WindowsEventLog")]
        WindowsEventLog,

        /// <summary>
        /// Log auditing records to the Syslog (Server only)
        /// </summary>
        [LicensedFeature(new[] { NordatoProduct.AuditLogServiceClient, NordatoProduct.AuditLogServiceServer }, "7d36db9e-f420-43bb-ad61-4cc62fbeecc5")]
        [EnumMember]
        [Description("Syslog")]
        Syslog,

        /// <summary>
        /// Log auditing records to the Nordato Collector (Client only)
        /// </summary>
        [LicensedFeature(new[] { NordatoProduct.AuditLogServiceClient, NordatoProduct.AuditLogServiceServer }, "4b8ddb0e-7ffb-467c-a684-b8eb26dd612e")]
        [EnumMember]
        [Description("Nordato Collector")]
        Remote,

        /// <summary>
        /// Log auditing records to the McAfee Databse (Server only)
        /// </summary>
        [LicensedFeature(new[] { NordatoProduct.AuditLogServiceClient, NordatoProduct.AuditLogServiceServer }, "2fca3686-9e69-4f30-b696-2d45173540cb")]
        [EnumMember]
        [Description("McAfee")]
        McAfee,

        /// <summary>
        /// Log auditing records to the Nordato Database (Server only)
        /// </summary>
        [EnumMember]
        [Description("Database")]
        Database,
        
    }

}
