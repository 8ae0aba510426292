/*
 * Limits classification severity to warn and prevent, with no log-only option. It uses
 * classification-specific value types rather than the policy warning ones.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class SetMessageClassificationSeverityPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// A fresh list is built on each read.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new SetClassificationSeverityWarnPredefinedValueSpecification(),
            new SetClassificationSeverityPreventPredefinedValueSpecification()
        };
    }
}
