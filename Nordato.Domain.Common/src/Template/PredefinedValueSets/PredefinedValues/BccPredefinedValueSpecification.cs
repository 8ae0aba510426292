/*
 * Defines the "BCC" recipient type value, the last of the three in
 * RecipientTypePredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class BccPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Reparsed on each read, giving an equal Guid every time.
        /// </summary>
        public override Guid Id => Guid.Parse("a4e7e386-67ee-4b5f-bf5a-d13b4d1033b4");
        public override string PredefinedValue => "BCC";
    }
}
