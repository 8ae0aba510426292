namespace Nordato.Xml.Dialects
{
    /// <summary>
    /// Version number constants used in document scopes.
    /// </summary>
    public static class Version1 
    {
        #region Metadata namespace names
        /// <summary>
        /// Default xml namespace prefix
        /// </summary>
        public const string RootNamespace = "http://nordato.com/ent/x/1";

        /// <summary>
        /// The audit domain
        /// </summary>
        private const string AuditDomain = "Audit";

        /// <summary>
        /// The data domain
        /// </summary>
        private const string DataDomain = "Data";

        /// <summary>
        /// The management domain
        /// </summary>
        private const string ManagementDomain = "Management";

        /// <summary>
        /// The metadata domain
        /// </summary>
        private const string MetadataDomain = "Metadata";

        /// <summary>
        /// The policy domain
        /// </summary>
        private const string PolicyDomain = "Policy";

        /// <summary>
        /// Namespace of Auditing data.
        /// </summary>
        public const string AuditNamespace = RootNamespace + "/" + AuditDomain;
        
        /// <summary>
        /// Namespace of Nordato metadata and data.
        /// </summary>
        public const string DataNamespace = RootNamespace + "/" + DataDomain;

        /// <summary>
        /// Management interface namespace.
        /// </summary>
        public const string ManagementNamespace = RootNamespace + "/" + ManagementDomain;

        /// <summary>
        /// Namespace of Nordato metadata.
        /// </summary>
        public const string MetadataNamespace = RootNamespace + "/" + MetadataDomain;

        /// <summary>
        /// Namespace of Nordato metadata behaviors.
        /// </summary>
        public const string MetadataBehaviorsNamespace = MetadataNamespace + "/b";

        /// <summary>
        /// Namespace of Nordato policy.
        /// </summary>
        public const string PolicyNamespace = RootNamespace + "/" + PolicyDomain;
        #endregion
    }
}
