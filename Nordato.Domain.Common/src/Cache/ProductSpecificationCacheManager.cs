/*
 * Caches product specifications in memory under a key built from product and configuration
 * version. A lookup that misses asks the factory for the specification and stores the result, so
 * later calls for the same pair skip the factory.
 */
using System;
using Nordato.Common.Cache;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Cache
{
    public class ProductSpecificationCacheManager
    {
        /// <summary>
        /// Format template: placeholder 0 is the product and placeholder 1 is the version, each
        /// rendered through its string form.
        /// </summary>
        public const string CacheKey = "Product{0};Version{1}";

        private ProductSpecificationFactory productSpecificationFactory;
        private readonly TypedCacheManager<ProductSpecification> productSpecCache = new TypedCacheManager<ProductSpecification>();

        /// <summary>
        /// Creates the factory on first access and reuses it afterwards.
        /// </summary>
        private ProductSpecificationFactory ProductSpecificationFactory
        {
            get { return productSpecificationFactory ?? (productSpecificationFactory = new ProductSpecificationFactory()); }
        }

        public static string BuildCacheKey(NordatoProduct nordatoProduct, ConfigurationVersion version)
        {
            return string.Format(CacheKey, nordatoProduct, version);

        }


        public void AddProductSpecificationToCache(ProductSpecification productSpecification)
        {
            productSpecCache.AddItemToCache(BuildCacheKey(productSpecification.ProductType, productSpecification.ConfigurationVersion), productSpecification, false);
        }

        public void Clear()
        {
            productSpecCache.Clear();
        }

        /// <summary>
        /// A miss calls the factory and caches its result under the key built from that result's
        /// own product and version, which later lookups with the same pair then find.
        /// </summary>
        public ProductSpecification GetProductSpecification(NordatoProduct nordatoProduct, ConfigurationVersion version)
        {
            var key = BuildCacheKey(nordatoProduct, version);

            var productSpecification = productSpecCache.GetCachedItem(key);
            if (productSpecification == null)
            {
                productSpecification = ProductSpecificationFactory.GetProductSpecification(nordatoProduct, version);
                AddProductSpecificationToCache(productSpecification);
            }

            return productSpecification;
        }
    }
}
