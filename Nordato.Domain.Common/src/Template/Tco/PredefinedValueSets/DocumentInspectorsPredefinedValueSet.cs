/*
 * Groups four document inspector choices: custom XML data, headers/footers/watermarks, invisible
 * content and hidden text.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tco.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.PredefinedValueSets
{
    public class DocumentInspectorsPredefinedValueSet : PredefinedValueSet
    {
        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // Each read yields a new list in this order; each entry is a
                // PredefinedValueSpecification, which carries an Id and display text.
                return new List<PredefinedValueSpecification>
                       {
                           new DocumentInspectorsCustomXmlDataPredefinedValueSpecification(),
                           new DocumentInspectorsHeadersFootersWatermarksPredefinedValueSpecification(),
                           new DocumentInspectorsInvisibleContentPredefinedValueSpecification(),
                           new DocumentInspectorsHiddenTextPredefinedValueSpecification()
                       };
            }
        }
    }
}
