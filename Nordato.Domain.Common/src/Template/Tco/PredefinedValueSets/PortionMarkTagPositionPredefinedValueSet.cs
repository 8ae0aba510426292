/*
 * Offers three positions for a portion mark tag: pre, post and both.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class PortionMarkTagPositionPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            // Returns a new three-item list on every read, pre before post before both, so one
            // caller's changes don't carry over to others.
            get { return new List<PredefinedValueSpecification> { new PortionMarkTagPositionPrePredefinedValueSpecification(), new PortionMarkTagPositionPostPredefinedValueSpecification(), new PortionMarkTagPositionBothPredefinedValueSpecification() }; }
        }
    }
}
