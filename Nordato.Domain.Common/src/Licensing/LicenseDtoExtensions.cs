/*
 * Extension methods on License: the IsLicensed overloads forward to LicenseHelper, and Validate
 * checks a license against a catalogue of licensable products. Validate collects every problem it
 * finds instead of stopping at the first one. It then throws one DtoValidationException holding
 * them all. Product versions are checked first. Each feature entry is then matched to the
 * license's own version of that product, that product's catalogue entry, and the features allowed
 * for that version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Licensing
{
    public static class LicenseDtoExtensions
    {
        public static bool IsLicensed(this License licenseDto, RegisteredProduct product, ProductFeature feature)
        {
            return LicenseHelper.IsLicensed(licenseDto, product, feature);
        }

        public static bool IsLicensed(this License licenseDto, RegisteredProduct product, LicensedProductVersion version)
        {
            return LicenseHelper.IsLicensed(licenseDto, product, version);
        }

        public static bool IsLicensed(this License licenseDto, RegisteredProduct product)
        {
            return LicenseHelper.IsLicensed(licenseDto, product);
        }

        public static bool IsLicensed(this License licenseDto, ProductFeature feature)
        {
            return LicenseHelper.IsLicensed(licenseDto, feature);
        }

        /// <summary>
        /// Checks against the catalogue in ProductFeatureList.LicensableProducts; the overload
        /// below lets a caller pass a different catalogue.
        /// </summary>
        public static void Validate(this License licenseDto)
        {
            var licensableProducts = ProductFeatureList.LicensableProducts;
            Validate(licenseDto, licensableProducts);
        }

        public static void Validate(this License licenseDto, IList<LicensableProductInfo> licensableProducts)
        {
            var exceptions = new List<DtoException>();
            // A missing license type does not stop the product checks, so both kinds of error can
            // be reported together.
            if (licenseDto.LicenseType == null)
            {
                exceptions.Add(new DtoException(licenseDto, "No License Type specified."));
            }
            // Product and feature checks run only when there is at least one product version,
            // because ValidateProductFeatures looks up feature products in
            // LicensedProductVersions.
            if (licenseDto.LicensedProductVersions == null || licenseDto.LicensedProductVersions.Count == 0)
            {
                exceptions.Add(new DtoException(licenseDto, "No Products specified."));
            }
            else
            {
                ValidateProductVersions(licenseDto, licensableProducts, exceptions);
                ValidateProductFeatures(licenseDto, licensableProducts, exceptions);
            }
            // The method returns normally only when no error was recorded.
            if (exceptions.Count > 0)
            {
                throw new DtoValidationException(exceptions);
            }
        }

        private static void ValidateProductVersions(License licenseDto,
            IList<LicensableProductInfo> licensableProducts, List<DtoException> exceptions)
        {
            // Products already seen in this license, used to spot a product listed more than once.
            var products = new List<RegisteredProduct>();
            foreach (var dtoProductVersion in licenseDto.LicensedProductVersions)
            {
                var productVersion = licensableProducts.FirstOrDefault(lp => lp.Product.Equals(dtoProductVersion.Product));
                if (productVersion == null)
                {
                    exceptions.Add(new DtoException(licenseDto,
                        String.Format("Product {0} cannot be licensed.", dtoProductVersion.Product)));
                    // An unknown product has no catalogue entry to check against, so no edition or
                    // version errors are added for it.
                    continue;
                }
                // A repeated product is still added and checked. For example, a product listed
                // three times gives two "more than once" errors.
                if (products.Contains(productVersion.Product))
                {
                    exceptions.Add(new DtoException(licenseDto,
                        String.Format("Product {0} specified more than once.", dtoProductVersion.Product)));
                }
                products.Add(productVersion.Product);
                if (dtoProductVersion.Edition == null)
                {
                    exceptions.Add(new DtoException(licenseDto,
                        String.Format("An Edition was not specified for Product {0}.", dtoProductVersion.Product)));
                }
                // The requested version must equal one of the versions listed for that product in
                // the catalogue.
                if (productVersion.Versions.FirstOrDefault(v => v.Version.Equals(dtoProductVersion.Version)) == null)
                {
                    var msg = String.Format("Version {0} of Product {1} cannot be licensed.", dtoProductVersion.Version,
                        dtoProductVersion.Product);
                    exceptions.Add(new DtoException(licenseDto, msg));
                }
            }
        }

        private static void ValidateProductFeatures(License licenseDto, IList<LicensableProductInfo> licensableProducts,
            List<DtoException> exceptions)
        {
            // A null feature list is not an error; there is simply nothing to check.
            if (licenseDto.LicensedProductFeatures != null)
            {
                foreach (var dtoProductFeature in licenseDto.LicensedProductFeatures)
                {
                    // A feature entry takes its version from the first product version in the
                    // license for the same product. If the product is repeated, later entries are
                    // ignored here.
                    var productVersion =
                        licenseDto.LicensedProductVersions.FirstOrDefault(lpv => lpv.Product.Equals(dtoProductFeature.Product));
                    if (productVersion == null)
                    {
                        var msg =
                            String.Format(
                                "Product {0} Features have been added without specifying a Product Version.",
                                dtoProductFeature.Product
                                );
                        exceptions.Add(new DtoException(licenseDto, msg));
                        continue;
                    }
                    var productFeature =
                        licensableProducts.FirstOrDefault(lf => lf.Product.Equals(dtoProductFeature.Product));
                    if (productFeature == null)
                    {
                        exceptions.Add(new DtoException(licenseDto,
                            String.Format("Product {0} cannot be licensed.", dtoProductFeature.Product)));
                        continue;
                    }
                    // An unknown version is also reported by ValidateProductVersions, so the same
                    // message can appear twice in the exception.
                    var featureVersion =
                        productFeature.Versions.FirstOrDefault(p => p.Version.Equals(productVersion.Version));
                    if (featureVersion == null)
                    {
                        var msg = String.Format("Version {0} of Product {1} cannot be licensed.",
                            productVersion.Version, productVersion.Product);
                        exceptions.Add(new DtoException(licenseDto, msg));
                        continue;
                    }
                    // Each requested feature is checked on its own, so every feature missing from
                    // that version's list gets its own error.
                    foreach (var dtoFeature in dtoProductFeature.LicensedFeatures)
                    {
                        if (!featureVersion.Features.Contains(dtoFeature))
                        {
                            var msg = String.Format("Feature {0} of Version {1} of Product {2} cannot be licensed.",
                                dtoFeature,
                                productVersion.Version, productVersion.Product);
                            exceptions.Add(new DtoException(licenseDto, msg));
                        }
                    }
                }
            }
        }
    }
}
