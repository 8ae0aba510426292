/*
 * Builds licensing views from product specifications. LicensableProducts groups specifications
 * into one entry per product, each holding a list of versions with their features.
 * ProductFeaturesForEdition narrows an edition's features to those that a given product version
 * carries.
 */
namespace Nordato.Domain.Common.Licensing
{
    using System.Collections.Generic;
    using System.Linq;

    using Nordato.Domain.Common.Template;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Licensing;

    public class ProductFeatureList
    {
        protected ProductFeatureList()
        {
        }

        public static IList<LicensableProductInfo> LicensableProducts
        {
            get
            {
                // Rebuilt from the factory on every read and never cached, so each caller gets a
                // new list.
                var productSpecFactory = new ProductSpecificationFactory();
                var licensableProducts = productSpecFactory.GetLicensableProductSpecifications();

                var productList = new List<LicensableProductInfo>();

                foreach (var product in licensableProducts)
                {
                    // A linear search by Equals groups specifications of the same product.
                    // IsBundable comes from the first specification seen for a product, and later
                    // ones don't change it.
                    var productInfo = productList.FirstOrDefault(pli => pli.Product.Equals(product.LicensedProduct));

                    if (productInfo == null)
                    {
                        productInfo = new LicensableProductInfo()
                            {
                                Product = product.LicensedProduct,
                                Versions = new List<LicensableProductVersion>(),
                                IsBundable = product.LicenseIsBundable
                            };
                        productList.Add(productInfo);
                    }

                    // Each specification adds its own version entry, so two specifications with
                    // the same version give two entries rather than one merged feature set.
                    var versionInfo = new LicensableProductVersion() { Version = product.LicensedProductVersion };

                    productInfo.Versions.Add(versionInfo);
                    versionInfo.Features = product.LicensedProductFeatures;
                }

                return productList;
            }
        }

        public static IList<ProductFeature> ProductFeaturesForEdition(Edition edition, RegisteredProduct nordatoProduct, LicensedProductVersion version)
        {
            // Read once before the loop because each read of LicensableProducts rebuilds the whole
            // list.
            var licensableProductInfos = LicensableProducts;
            // Single throws unless exactly one licensable edition matches the given edition.
            var featureList = EditionList.LicensableEditions.Single(x => x.Edition.Equals(edition)).ProductFeatures;

            var tmpList = new List<ProductFeature>();
            foreach (var editionFeature in featureList)
            {
                // A feature is kept when any matching version entry of the named product contains
                // it. The result keeps the edition's feature order, and it is empty when the
                // product or version has no entry.
                if (licensableProductInfos.Where(pf => pf.Product.Equals(nordatoProduct)).Any(pf => pf.Versions.Where(pv => pv.Version.Equals(version)).Any(pv => pv.Features.Contains(editionFeature))))
                {
                    tmpList.Add(editionFeature);
                }
            }

            return tmpList;
        }
    }
}
