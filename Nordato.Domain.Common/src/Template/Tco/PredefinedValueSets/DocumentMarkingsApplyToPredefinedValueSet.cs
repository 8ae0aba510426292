/*
 * Lists where document markings can be applied: header, footer, both, left margin, center of page
 * and right margin, six entries in total.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Shared.PredefinedValueSets.PredefinedValues;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DocumentMarkingsApplyToPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // The header-related entries come first, then the page positions from left to
                // right; the list and its items are rebuilt on every read.
                return new List<PredefinedValueSpecification>
                       {
                           new HeaderPredefinedValueSpecification(),
                           new FooterPredefinedValueSpecification(),
                           new HeaderAndFooterPredefinedValueSpecification(),
                           new LeftMarginPredefinedValueSpecification(),
                           new CenterOfPagePredefinedValueSpecification(),
                           new RightMarginPredefinedValueSpecification()
                       };
            }
        }
    }
}
