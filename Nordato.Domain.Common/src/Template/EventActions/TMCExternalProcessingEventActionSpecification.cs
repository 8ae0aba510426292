/*
 * Declares the message external-processing event action as fixed data. Its Name and DisplayName
 * differ, so code that matches actions by name must use Name. It has six parameters and requires
 * the EnableExternalProcessing product feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
    public class TMCExternalProcessingEventActionSpecification : EventActionSpecification
    {

        public override Guid Id
        {
            get { return Guid.Parse("9AC055B0-3913-4B35-95B5-B596F842B843"); }
        }

        public override string Name
        {
            get { return "Message External Processing"; }
        }

        public override string DisplayName
        {
            get { return "Apply External Processing to Messages"; }
        }

        public override string Description
        {
            get { return "Applies External Processing to Messages"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // The six parameters come in a fixed order: processor selection, body replacement,
                // additional parameters, error message title, error message, and severity. A new
                // list of new instances is built on every get, so edits to the returned list are
                // not kept.
                return new List<ParameterSpecification>
                {
                    new TMCExternalProcessingProcessorSelectionParameterSpecification(),
                    new TMCExternalProcessingBodyReplacementParameterSpecification(),
                    new TMCExternalProcessingAdditionalParametersParameterSpecification(),
                    new TMCExternalProcessingErrorMessageTitleParameterSpecification(),
                    new TMCExternalProcessingErrorMessageParameterSpecification(),
                    new TMCExternalProcessingSeverityParameterSpecification(),
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.EnableExternalProcessing }; }
        }
    }
}
