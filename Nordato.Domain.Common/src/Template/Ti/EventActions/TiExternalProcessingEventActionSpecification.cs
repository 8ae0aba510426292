/*
 * Declares the action that hands files to an external processor, and it declares the
 * EnableExternalProcessing feature. One parameter picks the processor from a predefined list. The
 * other supplies optional name/value settings for that processor.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class TiExternalProcessingEventActionSpecification : EventActionSpecification
    {
        public override Guid Id { get { return Guid.Parse("4C63436F-9A05-4A8D-B6B4-C39FA3F460F6"); } }

        public override String Name { get { return "Files External Processing"; } }

        public override String DisplayName { get { return "Apply External Processing to Files"; } }

        public override String Description { get { return "Applies External Processing to Files"; } }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Processor selection comes first and is required, but it has a default. The
                // settings parameter is optional and defaults to empty.
                return new List<ParameterSpecification>
                    {
                         new TiExternalProcessingProcessorSelectionParameterSpecification(),
                        new TiExternalProcessingSetMandatoryValueParameterSpecification()
                    };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.EnableExternalProcessing }; } }
    }
}
