/*
 * Defines the "Always" value, the first entry of WatermarkDisplayBehaviorPredefinedValueSet.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues
{
    public class AlwaysPredefinedValueSpecification : PredefinedValueSpecification
    {
        /// <summary>
        /// Guid.Parse ignores letter case, so this uppercase literal is as valid as the lowercase
        /// ones elsewhere.
        /// </summary>
        public override Guid Id => Guid.Parse("A7D557A9-F87C-4FF3-BDAC-8F499925BE66");
        public override string PredefinedValue => "Always";
    }
}
