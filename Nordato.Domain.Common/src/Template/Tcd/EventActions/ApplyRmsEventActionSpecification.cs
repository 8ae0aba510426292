/*
 * Describes the event action that attempts to apply a chosen Rms template policy to a file. It
 * takes two parameters, the policy template name and whether to force protected-file generation.
 * The action is tied to the RmsIntegration product feature. Its internal Name, "ApplyRMSToFiles",
 * differs from its display name.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Common.Template.Tcd.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tcd.EventActions
{
    public class ApplyRmsEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("da035fc4-492d-4987-ac73-911a92dc4fd9"); }
        }

        public override string Name
        {
            get { return "ApplyRMSToFiles"; }
        }

        public override string DisplayName
        {
            get { return "Apply RMS to Files"; }
        }

        public override string Description
        {
            get { return "Attempt to apply the specified RMS template policy to a file"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // A new parameter list with new parameter objects is built on each read. Callers
                // should not rely on reference identity between reads.
                return new List<ParameterSpecification>()
                {
                    new ApplyRmsPolicyTemplateNameParameterSpecification(),
                    new ForceProtectedFileGenerationParameterSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get
            {
                // A single-entry feature list is created on each read.
                return new List<ProductFeature>()
                {
                    ProductFeature.RmsIntegration
                };
            }
        }
    }
}
