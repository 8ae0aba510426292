/*
 * Provides the two values for expanding an alert description, "Yes" and "No". The class is
 * internal, so only this assembly can create it.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets
{
    internal class AlertDescriptionPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get 
            { 
                // Each read returns a new list with new value objects, in the order the values
                // will be listed.
                return new List<PredefinedValueSpecification>()
                {
                    new AlertDescriptionExpandedPredefinedValueSpecification(),
                    new AlertDescriptionNotExpandedPredefinedValueSpecification()
                };
            }
        }
    }
}
