/*
 * Offers three wrapping styles: square, behind text and in front.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class WrappingStylePredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Each read returns a new list, so changes made by one caller do not reach another.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new SquarePredefinedValueSpecification(),
            new BehindTextPredefinedValueSpecification(),
            new InFrontPredefinedValueSpecification()
        };
    }
}
