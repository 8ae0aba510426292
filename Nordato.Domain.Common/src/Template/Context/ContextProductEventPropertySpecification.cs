/*
 * Supplies the Product property, whose predefined values are the names of the installed products.
 * Each value is keyed by that product's predefined value id.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Context
{
    public class ContextProductEventPropertySpecification : EventPropertySpecification
    {
        private readonly IList<EcaProductSpecification> installedProducts;

        public ContextProductEventPropertySpecification(IList<EcaProductSpecification> installedProducts)
        {
            this.installedProducts = installedProducts;
        }

        public override Guid Id
        {
            get { return Guid.Parse("C9B7290C-F2B4-4AB0-9309-B554E1F0ED2E"); }
        }

        public override string LocalName
        {
            get { return "Product"; }
        }

        public override string Description
        {
            get { return "The name of the product which is the source of the event."; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                List<PredefinedValueSpecification> predefinedValues = new List<PredefinedValueSpecification>();

                // Adds one value per product in list order and removes no repeated ids. The list
                // is rebuilt on each get, and a null product list throws here.
                foreach (var product in this.installedProducts)
                {
						predefinedValues.Add(new ContextProductPredefinedValueSpecification(product.PredefinedValueIdForProduct, product.ProductName));
                }

                return predefinedValues;
            }
        }        
    }
}
