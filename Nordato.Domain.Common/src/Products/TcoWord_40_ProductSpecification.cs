/*
 * Describes the Word member of the TCO family, a PEP with its own type, name and identifier and
 * Tco_40_ProductSpecification as parent.
 */
using System;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Products
{
    public class TcoWord_40_ProductSpecification : ProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.ClientOfficeWord;

        public override string ProductName => "TCO Word";

        public override Guid Id => Guid.Parse("6557E998-BAEC-4227-AF1F-6C054D3DAAAB");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        public override bool IsPep => true;

        /// <summary>
        /// Each read returns a newly constructed parent, never a cached one.
        /// </summary>
        public override ProductSpecification ParentProductSpecification => new Tco_40_ProductSpecification();
    }
}
