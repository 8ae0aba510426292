/*
 * Base type whose subclasses each expose a fixed list of predefined value specifications.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public abstract class PredefinedValueSet
    {
        public abstract IList<PredefinedValueSpecification> PredefinedValues { get; }
    }
}
