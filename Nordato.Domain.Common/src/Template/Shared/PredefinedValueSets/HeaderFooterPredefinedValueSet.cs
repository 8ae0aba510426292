/*
 * Provides the choices for where text is placed: Header, Footer, or Header and Footer.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets
{
    public class HeaderFooterPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get 
            { 
                // Each read returns a new three-item list in this order, so changes to a returned
                // list are not kept.
                return new List<PredefinedValueSpecification>()
                {
                    new HeaderPredefinedValueSpecification(),
                    new FooterPredefinedValueSpecification(),
                    new HeaderAndFooterPredefinedValueSpecification()
                };
            }
        }
    }
}
