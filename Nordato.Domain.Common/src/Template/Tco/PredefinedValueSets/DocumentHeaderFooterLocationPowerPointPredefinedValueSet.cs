/*
 * Lists the five places a slide-based header or footer can go: all slides, first slide, title
 * slide, note pages and handout pages. Each entry pairs a fixed Guid with its display text.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DocumentHeaderFooterLocationPowerPointPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // This order is the order callers see; the list is rebuilt on each read, so one
                // caller's edits never reach another.
                return new List<PredefinedValueSpecification>
                       {
                           new DocumentHeaderFooterPowerPointLocationSlidePredefinedValueSpecification(),
                           new DocumentHeaderFooterPowerPointLocationFirstSlidePredefinedValueSpecification(),
                           new DocumentHeaderFooterPowerPointLocationTitlePredefinedValueSpecification(),
                           new DocumentHeaderFooterPowerPointLocationNotesPredefinedValueSpecification(),
                           new DocumentHeaderFooterPowerPointLocationHandoutPredefinedValueSpecification()
                       };
            }
        }
    }
}
