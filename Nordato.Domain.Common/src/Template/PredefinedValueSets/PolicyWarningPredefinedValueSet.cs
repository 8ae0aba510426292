/*
 * Provides the full policy warning scale of log only, warn and prevent.
 * TMCExternalProcessingWarningPredefinedValueSet returns the same three values in the same order.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class PolicyWarningPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// A fresh list is created on each read.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new PolicyWarningLogOnlyPredefinedValueSpecification(),
            new PolicyWarningWarnPredefinedValueSpecification(),
            new PolicyWarningPreventPredefinedValueSpecification()
        };
    }
}
