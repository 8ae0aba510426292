/*
 * Supplies the "First Slide" location value, one of five slide-based header and footer locations,
 * with a Guid parsed from a constant on each read.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterPowerPointLocationFirstSlidePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("8EDF7DB2-B53E-4346-A199-0DD969D1BA4A"); }
        }

        public override string PredefinedValue
        {
            get { return "First Slide"; }
        }
    }
}
