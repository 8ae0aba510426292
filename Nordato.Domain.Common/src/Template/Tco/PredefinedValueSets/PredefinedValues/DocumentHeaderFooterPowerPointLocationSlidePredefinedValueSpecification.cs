/*
 * Supplies the "All Slides" location value: the class is named Slide, but its display text covers
 * every slide; the Id is a constant Guid.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterPowerPointLocationSlidePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("08A546FA-546D-48BE-B5AE-57BAFE33A69C"); }
        }

        public override string PredefinedValue
        {
            get { return "All Slides"; }
        }
    }
}
