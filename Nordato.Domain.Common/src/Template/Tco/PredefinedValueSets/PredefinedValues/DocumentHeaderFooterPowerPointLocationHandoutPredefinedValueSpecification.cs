/*
 * Supplies the "Handout Pages" location value; the class name says Handout, while the text
 * returned to callers is the plural page form.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterPowerPointLocationHandoutPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("06CE4710-E3A9-4D83-A23B-8B8F671EE1C0"); }
        }

        public override string PredefinedValue
        {
            get { return "Handout Pages"; }
        }
    }
}
