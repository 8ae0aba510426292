/*
 * Defines the "Before" value, the first choice in SubjectTagLocationPredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class BeforePredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Each read parses the same constant, so all instances compare equal by Id.
        /// </summary>
        public override Guid Id => Guid.Parse("9ee476bf-af59-4bd5-98ed-f593515c9d0b");
        public override string PredefinedValue => "Before";
    }
}
