/*
 * Supplies the Version property, whose predefined values are the configuration versions of the
 * installed products, with at most one value for each version value id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Context
{
    public class ContextVersionEventPropertySpecification : EventPropertySpecification
    {
        private readonly IList<EcaProductSpecification> installedProducts;

        public ContextVersionEventPropertySpecification(IList<EcaProductSpecification> installedProducts)
        {
            this.installedProducts = installedProducts;
        }

        public override Guid Id
        {
            get { return Guid.Parse("83C2D99B-354C-4785-B258-895B93F766BE"); }
        }

        public override string LocalName
        {
            get { return "Version"; }
        }

        public override string Description
        {
            get { return "The version number of the product which is the source of the event."; }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                List<PredefinedValueSpecification> predefinedValues = new List<PredefinedValueSpecification>();

                // All skips a product whose version id is already listed, so the first product
                // with that id sets the text. For example, ids X, Y, X with versions 1.2, 2.0, 1.3
                // give two values: X as "1.2" and Y as "2.0". Each check scans the list built so
                // far.
                foreach (var prod in this.installedProducts)
                    if (predefinedValues.All(pdv => pdv.Id != prod.PredefinedValueIdForVersion))
                        predefinedValues.Add(new ContextVersionPredefinedValueSpecification(prod.PredefinedValueIdForVersion, prod.ConfigurationVersion.ToString()));			

				return predefinedValues;
            }
        }              
    }
}
