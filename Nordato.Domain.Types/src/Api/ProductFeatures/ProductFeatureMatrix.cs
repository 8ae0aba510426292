/*
 * Holds the abstract base for the product configurations, plus an attribute that lists the
 * configuration versions a class supports for a product. It also holds three serializable row
 * types for a shared feature matrix. A group row holds feature rows and per-group products. A
 * feature row holds per-product rows with HasFeature and UseMasterFeature flags.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    #region Shared data handling

    /// <summary>
    /// IsReference makes the serializer write each instance once and refer back to it by id when it
    /// appears again in the graph. GetKnownTypes lets derived configurations deserialize where
    /// ProductConfiguration is declared.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data", IsReference = true), KnownType("GetKnownTypes")]
    public abstract class ProductConfiguration : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid NordatoConfigurationId { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        [DataMember]
        public string ModifiedBy { get; set; }

        [DataMember]
        public Int32 Revision { get; set; }

        [DataMember]
        public Product Product { get; set; }

        internal static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesProvider.GetKnownTypesByInheritance(KnownTypeContext.Both, Assembly.GetExecutingAssembly(), typeof(ProductConfiguration));
        }

        protected ProductConfiguration()
        {
        }
    }

    /// <summary>
    /// Inherited = false keeps derived classes from picking this attribute up; AllowMultiple lets
    /// one class carry several, for example one per product.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class SupportedProductAttribute : Attribute
    {
        private readonly NordatoProduct _product;
        private readonly ConfigurationVersion[] _versions;


        /// <summary>
        /// With no versions listed, the params array is empty, not null. With a single version the
        /// non-params overload is chosen, since C# prefers the normal form over the expanded one.
        /// Either way, Versions then holds one element.
        /// </summary>
        public SupportedProductAttribute(NordatoProduct product, params ConfigurationVersion[] versions)
        {
            _product = product;
            _versions = versions;
        }

        public SupportedProductAttribute(NordatoProduct product, ConfigurationVersion version)
        {
            _product = product;
            _versions = new[] { version };
        }


        public NordatoProduct Product { get { return _product; } }

        public ConfigurationVersion[] Versions { get { return _versions; } }


    }

    /// <summary>
    /// Feature row: whether a master feature exists, plus one SharedFeatureMatrixProduct entry per
    /// product.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data", IsReference = true)]
    public class SharedFeatureMatrixFeature
    {
        [DataMember]
        public bool HasMasterFeature { get; set; }

        [DataMember]
        public FeatureSummary FeatureSummary { get; set; }

        [DataMember]
        public IList<SharedFeatureMatrixProduct> SharedProducts { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data", IsReference = true)]
    public class SharedFeatureMatrixGroup
    {
        [DataMember]
        public FeatureDefinitionGroup Group { get; set; }

        [DataMember]
        public bool HasSharedFeatures { get; set; }

        [DataMember]
        public IList<SharedFeatureMatrixFeature> Features { get; set; }

        [DataMember]
        public IList<SharedGroupMatrixProduct> SharedProducts { get; set; }
    }

    /// <summary>
    /// Per-product cell; with IsReference, an instance appearing in several lists is written once
    /// and linked by id.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data", IsReference = true)]
    public class SharedFeatureMatrixProduct
    {
        [DataMember]
        public Product Product { get; set; }

        [DataMember]
        public bool HasFeature { get; set; }

        [DataMember]
        public bool UseMasterFeature { get; set; }
    }
    #endregion
}
