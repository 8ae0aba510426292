/*
 * Lists where a subject tag is placed: before, after, or both.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class SubjectTagLocationPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Each read builds a new list with BeforePredefinedValueSpecification,
        /// AfterPredefinedValueSpecification and BeforeAndAfterPredefinedValueSpecification at
        /// indexes 0, 1 and 2.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new BeforePredefinedValueSpecification(),
            new AfterPredefinedValueSpecification(),
            new BeforeAndAfterPredefinedValueSpecification()
        };
    }
}
