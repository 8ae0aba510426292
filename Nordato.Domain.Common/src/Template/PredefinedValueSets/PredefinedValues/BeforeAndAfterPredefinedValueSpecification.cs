/*
 * Defines the combined "Before and After" value, the third choice in
 * SubjectTagLocationPredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class BeforeAndAfterPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id => Guid.Parse("2ef67f07-0655-43bc-a873-0cc2078d53b4");
        /// <summary>
        /// Unlike the class name, the display text contains spaces.
        /// </summary>
        public override string PredefinedValue => "Before and After";
    }
}
