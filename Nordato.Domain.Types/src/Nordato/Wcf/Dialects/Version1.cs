namespace Nordato.Wcf.Dialects
{
    /// <summary>
    /// Class that contains all of the version 1 namespace names
    /// </summary>
    public static class Version1
    {
        #region Version one dialect information
        /// <summary>
        /// Namespace of Version 1 WCF contracts.
        /// </summary>
        public const string VersionNamespacePrefix = "http://nordato.com/ent/ws/1";

        /// <summary>
        /// The common domain
        /// </summary>
        private const string CommonDomain = "c";

        /// <summary>
        /// The audit domain
        /// </summary>
        private const string AuditDomain = "audit";

        /// <summary>
        /// The data domain
        /// </summary>
        private const string DataDomain = "data";

        /// <summary>
        /// The management domain
        /// </summary>
        private const string ManagementDomain = "management";

        /// <summary>
        /// The metadata domain
        /// </summary>
        private const string MetadataDomain = "metadata";

        /// <summary>
        /// The policy domain
        /// </summary>
        private const string PolicyDomain = "policy";

        /// <summary>
        /// The licensing domain.
        /// </summary>
        private const string LicensingDomain = "licensing";
        #endregion
        
        #region names of all the contract namespaces for this version
        /// <summary>
        /// Contains the constants for all the contract namespaces
        /// </summary>
        public static class DataContractNamespaces
        {
            /// <summary>
            /// Namespace of common data contracts.
            /// </summary>
            public const string CommonNamespace = VersionNamespacePrefix + "/d/" + CommonDomain;

            /// <summary>
            /// Namespace of audit data contracts.
            /// </summary>
            public const string AuditNamespace = VersionNamespacePrefix + "/d/" + AuditDomain;

            /// <summary>
            /// Namespace of data and storage data contracts.
            /// </summary>
            public const string DataNamespace = VersionNamespacePrefix + "/d/" + DataDomain;

            /// <summary>
            /// Namespace of management data contracts.
            /// </summary>
            public const string ManagementNamespace = VersionNamespacePrefix + "/d/" + ManagementDomain;

            /// <summary>
            /// Namespace of metadata data contracts.
            /// </summary>
            public const string MetadataNamespace = VersionNamespacePrefix + "/d/" + MetadataDomain;

            /// <summary>
            /// Namespace of policy data contracts.
            /// </summary>
            public const string PolicyNamespace = VersionNamespacePrefix + "/d/" + PolicyDomain;

            /// <summary>
            /// Namespace of licensing data contracts.
            /// </summary>
            public const string LicensingNamespace = VersionNamespacePrefix + "/d/" + LicensingDomain;
        }

        /// <summary>
        /// Constants for all the fault action strings
        /// </summary>
        public static class FaultActions
        {
            /// <summary>
            /// The fault action string for all of the fault actions
            /// </summary>
            private const string FaultAction = "FaultAction";

            /// <summary>
            /// Fault action for common service.
            /// </summary>
            public const string CommonServiceFaultAction = VersionNamespacePrefix + "/f/" + CommonDomain + "/" + FaultAction;

            /// <summary>
            /// Fault action for the audit service.
            /// </summary>
            public const string AuditServiceFaultAction = VersionNamespacePrefix + "/f/" + AuditDomain + "/" + FaultAction;

            /// <summary>
            /// Fault action for the data service.
            /// </summary>
            public const string DataServiceFaultAction = VersionNamespacePrefix + "/f/" + DataDomain + "/" + FaultAction;

            /// <summary>
            /// Fault action for the licensing service.
            /// </summary>
            public const string LicensingFaultAction = VersionNamespacePrefix + "/f/" + LicensingDomain + "/" + FaultAction;

            /// <summary>
            /// Fault action for the management service.
            /// </summary>
            public const string ManagementFaultAction = VersionNamespacePrefix + "/f/" + ManagementDomain + "/" + FaultAction;

            /// <summary>
            /// Fault action for the metadata service.
            /// </summary>
            public const string MetadataServiceFaultAction = VersionNamespacePrefix + "/f/" + MetadataDomain + "/" + FaultAction;

            /// <summary>
            /// Fault action for the policy service.
            /// </summary>
            public const string PolicyServiceFaultAction = VersionNamespacePrefix + "/f/" + PolicyDomain + "/" + FaultAction;
        }

        /// <summary>
        /// Contains the constants for all the service contract namespaces
        /// </summary>
        public static class ServiceContractNamespaces
        {
            /// <summary>
            /// Namespace of common service contracts.
            /// </summary>
            public const string CommonNamespace = VersionNamespacePrefix + "/s/" + CommonDomain;

            /// <summary>
            /// Namespace of audit service contracts.
            /// </summary>
            public const string AuditNamespace = VersionNamespacePrefix + "/s/" + AuditDomain;

            /// <summary>
            /// Namespace of data and storage service contracts.
            /// </summary>
            public const string DataNamespace = VersionNamespacePrefix + "/s/" + DataDomain;

            /// <summary>
            /// Namespace of the management service contract.
            /// </summary>
            public const string ManagementNamespace = VersionNamespacePrefix + "/s/" + ManagementDomain;

            /// <summary>
            /// Namespace of the metadata service contract.
            /// </summary>
            public const string MetadataNamespace = VersionNamespacePrefix + "/s/" + MetadataDomain;

            /// <summary>
            /// Namespace of the policy service contract.
            /// </summary>
            public const string PolicyNamespace = VersionNamespacePrefix + "/s/" + PolicyDomain;

            /// <summary>
            /// Namespace of the licensing service contract.
            /// </summary>
            public const string LicensingNamespace = VersionNamespacePrefix + "/s/" + LicensingDomain;
        }
        #endregion
    }
}
