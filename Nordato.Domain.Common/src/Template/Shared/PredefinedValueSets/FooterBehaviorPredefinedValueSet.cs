/*
 * Provides the footer-behaviour choices: use the global option, or set the bottom footer to No,
 * Yes or Plaintext Only.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Shared.PredefinedValueSets
{
    public class FooterBehaviorPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get 
            { 
                // A new list with new value objects is built on every read. The default "Use
                // Global Option" comes first, followed by the three explicit choices.
                return new List<PredefinedValueSpecification>()
                {
                    new FooterDefaultPredefinedValueSpecification(),
                    new FooterBottomNoPredefinedValueSpecification(),
                    new FooterBottomYesPredefinedValueSpecification(),
                    new FooterBottomPlaintextOnlyPredefinedValueSpecification()
                };
            }
        }
    }
}
