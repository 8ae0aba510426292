/*
 * Pairs yes and no values, separate from the true/false set that the boolean properties use.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class YesNoPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// A new list is built on each read, with yes first.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new YesPredefinedValueSpecification(),
            new NoPredefinedValueSpecification()
        };
    }
}
