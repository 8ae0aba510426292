/*
 * Supplies the predefined choice "Headers, Footers, and Watermarks". The comma inside the text
 * matters to anything splitting values on commas.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues
{
    public class DocumentInspectorsHeadersFootersWatermarksPredefinedValueSpecification : PredefinedValueSpecification
    {
        public override Guid Id {
            get { return Guid.Parse("01AF5FD2-05E6-4B57-A10F-A3B913EF4546");}
        }

        public override string PredefinedValue
        {
            get { return "Headers, Footers, and Watermarks"; }            
        }
    }
}
