/*
 * Defines the "Box" file source value, the second of five in FileSourcePredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class BoxPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// The literal is constant, so every instance reports an equal Id.
        /// </summary>
        public override Guid Id => Guid.Parse("F8072B07-7893-4FD4-889A-B12667ACAA4F");
        public override string PredefinedValue => "Box";
    }
}
