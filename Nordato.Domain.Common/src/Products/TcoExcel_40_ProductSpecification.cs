/*
 * Describes the Excel member of the TCO family, a PEP with its own type, name and identifier,
 * whose parent is Tco_40_ProductSpecification.
 */
using System;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Products
{
    public class TcoExcel_40_ProductSpecification : ProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.ClientOfficeExcel;

        public override string ProductName => "TCO Excel";

        public override Guid Id => Guid.Parse("98A155B8-BD10-48AF-96E8-980518C37A3B");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        public override bool IsPep => true;
        
        /// <summary>
        /// Builds a new parent object on every read, so two reads never return the same reference.
        /// </summary>
        public override ProductSpecification ParentProductSpecification => new Tco_40_ProductSpecification();
    }
}
