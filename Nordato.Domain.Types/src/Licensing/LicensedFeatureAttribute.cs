using System;

namespace Nordato.Domain.Types.Licensing
{
    /// <summary>
    /// Marks a feature class or enum member as licensed by the product feature with the given id
    /// for the listed products.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public class LicensedFeatureAttribute : Attribute
    {
        private readonly NordatoProduct[] _nordatoProducts;
        private readonly string _productFeatureGuid;

        public LicensedFeatureAttribute(NordatoProduct[] products, string productFeatureGuid)
        {
            _nordatoProducts = products;
            _productFeatureGuid = productFeatureGuid;
        }

        public LicensedFeatureAttribute(NordatoProduct product, string productFeatureGuid)
            : this(new[] { product }, productFeatureGuid)
        {
        }

        public NordatoProduct[] NordatoProducts
        {
            get { return _nordatoProducts; }
        }

        public ProductFeature ProductFeature
        {
            get { return ProductFeature.Parse(_productFeatureGuid); }
        }
    }
}
