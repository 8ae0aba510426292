/*
 * Describes the event action that tries to apply a named RMS template policy to a document, with a
 * fixed Guid, names, a description, one parameter and the RmsIntegration feature. Unlike the
 * custom RMS action, it takes only the template name rather than users, rights and expiry.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class ApplyRmsPolicyEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("E5D7C36D-865F-4C98-9E47-3809B5917C3C"); }
        }

        public override string Name
        {
            get { return "Apply RMS to Documents"; }
        }

        public override string DisplayName
        {
            get { return "Apply RMS Template to Document"; }
        }

        public override string Description
        {
            get { return "Attempt to apply the specified RMS template policy to the document"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // A single template-name parameter in a fresh list on each read.
                return new List<ParameterSpecification>
                {
                    new ApplyRmsPolicyTemplateNameParameterSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Same RmsIntegration feature as the custom RMS action and the RMS removal action.
            get { return new List<ProductFeature> { ProductFeature.RmsIntegration }; }
        }
    }
}
