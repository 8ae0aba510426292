/*
 * Lists the watermark display behaviours: always shown, shown only on print, or hidden on print.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class WatermarkDisplayBehaviorPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Recreated on each access, with the always-shown option at index 0.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new AlwaysPredefinedValueSpecification(),
            new OnlyOnPrintPredefinedValueSpecification(),
            new HideOnPrintPredefinedValueSpecification()
        };
    }
}
