/*
 * Supplies the "Note Pages" location value; the class is named Notes while the returned display
 * text reads Note Pages, paired with a constant Guid.
 */
using System;
using Nordato.Domain.Common.Template.PredefinedValueSets;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentHeaderFooterPowerPointLocationNotesPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("AB7469A8-63E8-414C-BC62-1A5E6137AD4B"); }
        }

        public override string PredefinedValue
        {
            get { return "Note Pages"; }
        }
    }
}
