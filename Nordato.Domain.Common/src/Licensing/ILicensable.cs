/*
 * Exposes, read-only, the product features a licensable item provides.
 */
using Nordato.Domain.Types.Licensing;
using System.Collections.Generic;

namespace Nordato.Domain.Common.Licensing
{
    public interface ILicensable
    {
          IEnumerable<ProductFeature> ProductFeatures { get; }
    }
}
