/*
 * Groups the three access level values, Read, Change and FullControl, into one predefined value
 * set.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class AccessLevelPredefinedValueSets : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // A new list and new value objects are built on every read, in this order.
            get { return new List<PredefinedValueSpecification> { new ReadPredefinedValueSpecification(), new ChangePredefinedValueSpecification(), new FullControlPredefinedValueSpecification() }; }
        }
    }
}
