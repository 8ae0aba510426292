/*
 * Supplies the log only, warn and prevent values for external processing warnings. They are the
 * same three specifications, in the same order, as in PolicyWarningPredefinedValueSet.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class TMCExternalProcessingWarningPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Built anew on each read.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new PolicyWarningLogOnlyPredefinedValueSpecification(),
            new PolicyWarningWarnPredefinedValueSpecification(),
            new PolicyWarningPreventPredefinedValueSpecification()
        };
    }
}
