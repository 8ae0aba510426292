/*
 * Supplies the "Title Slide" location value, pairing that display text with a Guid parsed from the
 * same constant string on every read.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterPowerPointLocationTitlePredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("412B205D-D6D9-4E3A-9A5F-B70F4D685C98"); }
        }

        public override string PredefinedValue
        {
            get { return "Title Slide"; }
        }
    }
}
