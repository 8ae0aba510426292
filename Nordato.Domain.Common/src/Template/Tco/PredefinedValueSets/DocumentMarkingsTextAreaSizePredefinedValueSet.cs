/*
 * Offers two text area size choices for document markings: an Auto value, and a second value whose
 * class bears the plain text-area-size name.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DocumentMarkingsTextAreaSizePredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A new list is built on each read, with Auto first.
                return new List<PredefinedValueSpecification>
                       {
                           new DocumentMarkingsTextAreaSizeAutoPredefinedValueSpecification(),
                           new DocumentMarkingsTextAreaSizePredefinedValueSpecification()
                       };
            }
        }
    }
}
