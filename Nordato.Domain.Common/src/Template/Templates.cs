/*
 * Defines the abstract descriptions of products, parameters and predefined values, and the
 * factories that turn a plugin Guid, or a product and configuration version, into a concrete
 * specification. PluginSpecificationFactory fills a Guid-keyed dictionary with a fixed set of
 * plugin specifications when it is constructed and then only reads it. ProductSpecificationFactory
 * sends each NordatoProduct to a private helper that builds a new specification only for
 * ConfigurationVersion.Version45 and returns null otherwise. Its collection methods cross every
 * product with every version and keep the non-null results. Feature lists are found by reflection
 * over the assemblies that hold FeatureSummary and FeatureDefinitionGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Common.Products;
using Nordato.Domain.Common.Template.Plugins;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template
{
    /// <summary>
    /// Describes a parameter of a product
    /// </summary>
    public abstract class ParameterSpecification : ILicensable
    {
        /// <summary>
        /// Parameter Guid (local to product)
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Parameter Name (i.e. DocType)
        /// </summary>
        public abstract string Name { get; }
        
        /// <summary>
        /// Display Name (i.e. DocumentType)
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Default Value
        /// </summary>
        public abstract string DefaultValue { get; }

        /// <summary>
        /// Short Description
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// If parameter is required
        /// </summary>
        public abstract bool IsRequired { get; }

        /// <summary>
        /// Recommended user interface editor control
        /// </summary>
        public abstract UiDisplayMode DisplayMode { get; }

        /// <summary>
        /// Is this a predefined value set?
        /// </summary>
        public abstract Nordato.Domain.Types.Api.ParameterValueRestriction ValueMode { get; }

        /// <summary>
        /// Predefined Values
        /// </summary>
        public virtual IList<PredefinedValueSpecification> PredefinedValues
        {
            // Each read builds a new empty list, so items added to the result are not kept by the
            // specification; a subclass must override this to supply values.
            get { return new List<PredefinedValueSpecification>(); }
        }

        /// <summary>
        /// Product Features for licensing purposes
        /// </summary>
        public virtual IEnumerable<ProductFeature> ProductFeatures
        {
            // Same pattern: a fresh empty list on every read unless a subclass overrides it.
            get { return new List<ProductFeature>(); }
        }
    }

    /// <summary>
    /// Factory to create specifications for first party plugins
    /// </summary>
    public class PluginSpecificationFactory
    {
        /// <summary>
        /// Maps each plugin's Id to its specification; filled in the constructor and afterwards
        /// read by GetPluginSpecification, with further entries only through the internal Add.
        /// </summary>
        private readonly Dictionary<Guid, PluginSpecification> specifications;

        /// <summary>
        /// Constructor
        /// </summary>
        public PluginSpecificationFactory()
        {
            specifications = new Dictionary<Guid, PluginSpecification>();

            // Runs during construction, so every new factory starts with the full first-party set,
            // and a duplicate Id among them would make the constructor throw.
            AddFirstPartySpecifications();
        }

        /// <summary>
        /// Gets a plugin specification given the plugin id (to determine what type of plugin it is).
        /// </summary>
        /// <param name="pluginId">The plugin Id.</param>
        /// <returns></returns>
        public PluginSpecification GetPluginSpecification(Guid pluginId)
        {
            PluginSpecification pluginSpecification;
            // TryGetValue avoids the KeyNotFoundException an indexer would raise; an unknown
            // pluginId falls through to null, so callers must check the result.
            if (specifications.TryGetValue(pluginId, out pluginSpecification))
                return pluginSpecification;

            return null;
        }

        /// <summary>
        /// Adds the specified specification.
        /// </summary>
        /// <param name="spec">The spec.</param>
        internal void Add(PluginSpecification spec)
        {
            // Dictionary.Add throws ArgumentException when spec.Id is already present, so two
            // specifications that report the same Id cannot both be registered.
            specifications.Add(spec.Id, spec);
        }

        /// <summary>
        /// Adds the first party specifications.
        /// </summary>
        private void AddFirstPartySpecifications()
        {
            // Twelve specifications are registered here, each under the Id it reports itself.
            Add(new AdsPluginSpecification());
            Add(new FciPluginSpecification());
            Add(new McAfeePluginSpecification());
            Add(new Office2003PluginSpecification());
            Add(new Office2003CustomPropertiesPluginSpecification());
            Add(new OpcPluginSpecfication());
            Add(new OpcCustomPropertiesPluginSpecification());
            Add(new PdfPluginSpecification());
            Add(new PdfDocumentInformationPluginSpecification());
            Add(new XmpPluginSpecification());
            Add(new XmpImagingPluginSpecification());
            Add(new MsgPluginSpecification());
        }
    }
    
    /// <summary>
    /// Contains information about a predefined value
    /// </summary>
    public abstract class PredefinedValueSpecification
    {
        /// <summary>
        /// Predefined Value Guid (local to product, parameter)
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Predefined Value 
        /// </summary>
        public abstract string PredefinedValue { get; }
    }

    /// <summary>
    /// Base for one product at one configuration version; ProductSpecificationFactory creates the
    /// concrete subclasses, and the virtual members give defaults that a subclass can replace.
    /// </summary>
    public abstract class ProductSpecification
    {
        /// <summary>
        /// Type of Nordato Product (TMC, TCD, ECA, TMI, TMS)
        /// </summary>
        public abstract NordatoProduct ProductType { get; }


        /// <summary>
        /// Full Name of Nordato Product ("Nordato Message Classification")
        /// </summary>
        public abstract string ProductName { get; }

        /// <summary>
        /// Reference to the parent product specification (for TCD, returns the TMC specificaion)
        /// </summary>
        public virtual ProductSpecification ParentProductSpecification
        {
            // Null means the product has no parent specification.
            get { return null; }
        }

        /// <summary>
        /// Product Guid (local to master feature profile typically)
        /// </summary>
        public abstract Guid Id { get; }


        /// <summary>
        /// Product Version (local to master feature profile typically)
        /// </summary>
        public abstract ConfigurationVersion ConfigurationVersion { get; }

        /// <summary>
        /// Only Version45 maps to a fixed Guid; any other version throws, with the product name and
        /// version in the message, so a subclass for another version must override this.
        /// </summary>
        public virtual Guid PredefinedValueIdForVersion
        {
            get {
                var id = Guid.Empty;
                if (ConfigurationVersion == ConfigurationVersion.Version45)
                    id = Guid.Parse("586D8918-F071-4C72-84A5-C054DDA4AD18");
                else
                    throw new Exception(string.Format("Could not find PredfinedValueId for Product {0} Version {1}", ProductName, ConfigurationVersion));
                // Only reached with the Version45 Guid, since every other branch has already
                // thrown; the Guid.Empty start value is never returned.
                return id;
            }
        }

        public virtual bool IsGlobalProduct
        {
            get { return false; } // true for TMC
        }

        public virtual bool IsPep
        {
            get { return false; }
        }

        /// <summary>
        /// Rebuilt by reflection on every read, so each access scans the assembly again and returns
        /// a new list.
        /// </summary>
        public virtual List<FeatureInformation> FeatureDefinitions
        {
            get
            {
                var features = new List<FeatureInformation>();
                //Query assembly for any product features in the assembly
                foreach (var type in typeof (FeatureSummary).Assembly.GetTypes())
                {
                    // IsSubclassOf also matches indirect descendants and excludes FeatureSummary
                    // itself.
                    if (type.IsClass && type.IsSubclassOf(typeof (FeatureSummary)))
                    {
                        var attributes = type.GetAttributes<SupportedProductAttribute>();
                        var operationAllowed = false;
                        foreach (var attribute in attributes)
                        {
                            // A type qualifies when one of its SupportedProductAttribute instances
                            // names this ProductType and lists this ConfigurationVersion. Example:
                            // an attribute with Product Tmc and Versions containing Version45
                            // admits the type for a Tmc specification at Version45, but not for an
                            // Eca specification.
                            if ((attribute.Product == ProductType &&
                                attribute.Versions.Contains(ConfigurationVersion)))
                            {
                              operationAllowed = true;  
                                // Stopping at the first match means a type with several matching
                                // attributes is still added only once.
                                break;
                            }
                        }
                        if (operationAllowed)
                        {
                            features.Add(new FeatureInformation(type));   
                        }
                    }
                }

                return features;
            }
        }

        public virtual bool IsEcaProduct
        {
            get { return false; } // true for ECA
        } 

    }

    /// <summary>
    /// Maps product and version pairs to new specification instances; the virtual members let a
    /// subclass change the mapping or the set of versions considered.
    /// </summary>
    public class ProductSpecificationFactory
    {
        /// <summary>
        /// Static cache behind FeatureGroups, shared by every factory instance and filled on first
        /// access.
        /// </summary>
        private static IList<FeatureGroupInformation> featureGroups;
        #region Product Specification
        /// <summary>
        /// Each call returns a new instance. Null means the pair has no specification, either
        /// because the product has no case below or because its helper handles only Version45.
        /// Example: (Tbc, Version45) gives a Ti_40_ProductSpecification through GetBulkSpec, while
        /// Tmc with any other version gives null.
        /// </summary>
        public virtual ProductSpecification GetProductSpecification(NordatoProduct productType, ConfigurationVersion version)
        {
            switch (productType)
            {
                case NordatoProduct.Tmc:
                    return GetTmcSpec(version);
                case NordatoProduct.Eca:
                    return GetEcaSpec(version);
                case NordatoProduct.Tmi:
                    return GetTmiSpec(version);
                case NordatoProduct.Tms:
                    return GetTmsSpec(version);
                case NordatoProduct.Tco:
                    return GetTcoSpec(version);
                case NordatoProduct.TcoWord:
                    return GetTcoWordSpec(version);
                case NordatoProduct.TcoExcel:
                    return GetTcoExcelSpec(version);
                case NordatoProduct.TcoPowerPoint:
                    return GetTcoPowerPointSpec(version);
                case NordatoProduct.AuditLogClient:
                    return GetAuditLogClientSpecification(version);
                case NordatoProduct.AuditLogServer:
                    return GetAuditLogServerSpecification(version);
                case NordatoProduct.Tcd:
                    return GetTcdSpec(version);
                case NordatoProduct.System:
                    return GetSystemSpec(version);
                case NordatoProduct.PEP:
                    return GetMasterFeatureSpec(version);
                case NordatoProduct.Tcm:
                    return GetTcmSpec(version);
                case NordatoProduct.Tbc:
                    return GetBulkSpec(version);
                default:
                    return null;
            }
        }
        #endregion

        #region Get Specifications Collections
        public IList<ILicensableProductSpecification> GetLicensableProductSpecifications()
        {
            var licensableProductSpecifications = new List<ILicensableProductSpecification>();

            // Distinct drops the repeated entries that Enum.GetValues returns when enum members
            // share a numeric value, so each pair is tried once.
            foreach (NordatoProduct product in Enum.GetValues(typeof(NordatoProduct)).Cast<NordatoProduct>().Distinct())
            {
                // This loop takes all enum versions directly rather than calling
                // GetConfigurationVersions, so an override of that method does not narrow this
                // result.
                foreach (ConfigurationVersion version in Enum.GetValues(typeof (ConfigurationVersion)).Cast<ConfigurationVersion>().Distinct())
                {
                    var productSpecification = GetProductSpecification(product, version);
                    if (productSpecification != null)
                    {
                        // Specifications that do not implement ILicensableProductSpecification are
                        // skipped without notice.
                        var licensableSpec = productSpecification as ILicensableProductSpecification;
                        if (licensableSpec != null)
                        {
                            licensableProductSpecifications.Add(licensableSpec);
                        }
                    }
                }
            }

            return licensableProductSpecifications;
        }

        /// <summary>
        /// Builds a map from product to version to specification; a product gets a key only when at
        /// least one version yields a specification, so no inner dictionary is empty.
        /// </summary>
        public Dictionary<NordatoProduct, Dictionary<ConfigurationVersion, ProductSpecification>> GetInstallableProductSpecifications()
        {
            var installableProductSpecifications = new Dictionary<NordatoProduct, Dictionary<ConfigurationVersion, ProductSpecification>>();

            foreach (NordatoProduct product in Enum.GetValues(typeof(NordatoProduct)).Cast<NordatoProduct>().Distinct())
            {
                // Uses the overridable GetConfigurationVersions, so a subclass can limit which
                // versions are offered here.
                foreach (ConfigurationVersion version in GetConfigurationVersions())
                {
                    var productSpecification = GetProductSpecification(product, version);
                    if (productSpecification != null)
                    {
                        Dictionary<ConfigurationVersion, ProductSpecification> configVersionPS;
                        if (installableProductSpecifications.ContainsKey(product))
                        {
                            configVersionPS = installableProductSpecifications[product];
                        }
                        else
                        {
                            configVersionPS = new Dictionary<ConfigurationVersion, ProductSpecification>();
                            installableProductSpecifications.Add(product, configVersionPS);
                        }
                        // Add throws if the same version arrives twice for one product; the base
                        // GetConfigurationVersions prevents that with Distinct, and an override
                        // must also return each version once. Example: if only Version45 yields a
                        // Tmc specification, the result maps Tmc to a one-entry dictionary of
                        // Version45 to Tmc_40_ProductSpecification.
                        configVersionPS.Add(version, productSpecification);
                    }
                }
            }

            return installableProductSpecifications;
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Returns a non-generic Array of distinct ConfigurationVersion values; callers loop over
        /// it with a ConfigurationVersion variable, so an override must return elements of that
        /// type.
        /// </summary>
        public virtual Array GetConfigurationVersions()
        {
            return Enum.GetValues(typeof(ConfigurationVersion)).Cast<ConfigurationVersion>().Distinct().ToArray();
        }
        #endregion
        #region Static Methods
        public static IList<FeatureGroupInformation> FeatureGroups
        {
            get
            {
                // The list is built on the first read and the same instance is returned after
                // that, so every caller shares, and can change, one list.
                if (featureGroups == null)
                {
                    featureGroups = new List<FeatureGroupInformation>();
                    //Query assembly for class that match atteributes
                    foreach (var type in typeof (FeatureDefinitionGroup).Assembly.GetTypes())
                    {
                        // A type is kept when it is a class deriving from FeatureDefinitionGroup
                        // and GetAttributes for ConfigurationFeatureGroupAttribute returns
                        // non-null.
                        if (type.IsClass && type.IsSubclassOf(typeof (FeatureDefinitionGroup)) &&
                            type.GetAttributes<ConfigurationFeatureGroupAttribute>() != null)
                        {
                            FeatureGroupInformation groupInformation = new FeatureGroupInformation(type);
                            featureGroups.Add(groupInformation);
                        }
                    }
                }
                return featureGroups;
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Every helper below follows the same rule: a new instance for Version45 and null for any
        /// other version.
        /// </summary>
        private static ProductSpecification GetTmcSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new Tmc_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetTcdSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new Tcd_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetTcmSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new Tcm_40_ProductSpecification();
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Serves NordatoProduct.Tbc and builds a Ti_40_ProductSpecification.
        /// </summary>
        private static ProductSpecification GetBulkSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new Ti_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetTcoSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new Tco_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetTcoWordSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new TcoWord_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetTcoExcelSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new TcoExcel_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetTcoPowerPointSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new TcoPowerPoint_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetAuditLogClientSpecification(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new AuditLogClient40ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetAuditLogServerSpecification(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new AuditLogServer40ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetEcaSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new Eca_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetTmiSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new Tmi_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetTmsSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new Tms_40_ProductSpecification();
                default:
                    return null;
            }
        }

        private static ProductSpecification GetSystemSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new System_40_ProductSpecification();                
                default:
                    return null;
            }
        }

        /// <summary>
        /// Serves NordatoProduct.PEP.
        /// </summary>
        private static ProductSpecification GetMasterFeatureSpec(ConfigurationVersion version)
        {
            switch (version)
            {
                case ConfigurationVersion.Version45:
                    return new MasterFeature_40_ProductSpecification();
                default:
                    return null;
            }
        }
        #endregion
    }
}
