/*
 * Offers left, center and right as marking positions by reusing the header and footer alignment
 * value classes, so these choices share their Guids with those alignment values.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DocumentMarkingPositionPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // Built fresh on every read and ordered left, center, right.
                return new List<PredefinedValueSpecification>
                       {
                           new DocumentHeaderFooterAlignmentLeftPredefinedValueSpecification(),
                           new DocumentHeaderFooterAlignmentCenterPredefinedValueSpecification(),
                           new DocumentHeaderFooterAlignmentRightPredefinedValueSpecification()
                       };
            }
        }
    }
}
