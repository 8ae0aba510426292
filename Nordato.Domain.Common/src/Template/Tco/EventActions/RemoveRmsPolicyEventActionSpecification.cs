/*
 * Describes the event action that tries to disable RMS in the current document, with a fixed Guid,
 * matching Name and DisplayName, a description, no parameters and the RmsIntegration feature. It
 * imports no parameter namespace because it builds no parameter objects.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class RemoveRmsPolicyEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("981EEE2E-7D7F-42EA-8A10-1D14621A25F5"); }
        }

        public override string Name
        {
            get { return "Remove RMS from Documents"; }
        }

        public override string DisplayName
        {
            get { return "Remove RMS from Documents"; }
        }

        public override string Description
        {
            get { return "Attempt to disable RMS in the current document."; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // An empty list, not null, so callers can enumerate it without a null check.
                return new List<ParameterSpecification>();
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.RmsIntegration }; }
        }
    }
}
