/*
 * Defines the "Boolean" value, listed between string and number in PropertyTypePredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class BooleanPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Parsed on each access, and the result never changes.
        /// </summary>
        public override Guid Id => Guid.Parse("ba864711-b5a5-42be-a827-0255796fa9e1");
        public override string PredefinedValue => "Boolean";
    }
}
