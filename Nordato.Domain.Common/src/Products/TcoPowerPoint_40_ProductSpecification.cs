/*
 * Describes the PowerPoint member of the TCO family: a PEP with its own type, name and identifier,
 * whose parent is Tco_40_ProductSpecification.
 */
using System;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.Products
{
    public class TcoPowerPoint_40_ProductSpecification : ProductSpecification
    {
        public override NordatoProduct ProductType => NordatoProduct.ClientOfficePowerPoint;

        public override string ProductName => "TCO PowerPoint";

        public override Guid Id => Guid.Parse("091AF642-9A98-41F9-B6A4-7E2B4E7D9C1C");

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        public override bool IsPep => true;

        /// <summary>
        /// A fresh parent object is created on each read, so ReferenceEquals between two reads is
        /// false.
        /// </summary>
        public override ProductSpecification ParentProductSpecification => new Tco_40_ProductSpecification();
    }
}
