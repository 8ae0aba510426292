/*
 * Describes the external processing event action, with a fixed Guid, a Name and a longer
 * DisplayName, a description, five parameters and the EnableExternalProcessing feature. Its
 * members are overridable, and TCOExternalProcessingNoVeraEventActionSpecification derives from it
 * and replaces only Id and Parameters.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class TCOExternalProcessingEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("4A5D7140-DFDA-4BE6-9AA8-BEFED0BC6A77"); }
        }

        public override string Name
        {
            get { return "Documents External Processing"; }
        }

        public override string DisplayName
        {
            get { return "Apply External Processing to Documents"; }
        }

        public override string Description
        {
            get { return "Applies External Processing to Documents"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Processor selection comes first, then a mandatory-value setting and the title,
                // message and severity used for errors; each read returns a new list.
                return new List<ParameterSpecification>
                {
                    new TCOExternalProcessingProcessorSelectionParameterSpecification(),
                    new TCOExternalProcessingSetMandatoryValueParameterSpecification(),
                    new TCOExternalProcessingErrorMessageTitleParameterSpecification(),
                    new TCOExternalProcessingErrorMessageParameterSpecification(),
                    new TCOExternalProcessingSeverityParameterSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // The NoVera subclass inherits this unchanged, so both actions need the same feature.
            get { return new List<ProductFeature> { ProductFeature.EnableExternalProcessing }; }
        }
    }
}
