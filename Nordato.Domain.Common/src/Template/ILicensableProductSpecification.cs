/*
 * Describes a licensable product: the registered product, its licensed version and features, and
 * whether the license can be bundled.
 */
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template
{
    public interface ILicensableProductSpecification
    {
        RegisteredProduct LicensedProduct { get; }
        LicensedProductVersion LicensedProductVersion { get; }
        IList<ProductFeature> LicensedProductFeatures { get; }
        bool LicenseIsBundable { get; }
    }
}
