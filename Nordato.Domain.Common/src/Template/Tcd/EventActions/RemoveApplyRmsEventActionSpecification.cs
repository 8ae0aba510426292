/*
 * Describes the event action that attempts to turn off Rms on the current file. It takes no
 * parameters and is tied to the RmsIntegration product feature. Its Name and DisplayName are the
 * same string.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tcd.EventActions
{
    public class RemoveApplyRmsEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("acbe6f3b-5933-4593-b08d-00f66c7d2aac"); }
        }

        public override string Name
        {
            get { return "Remove RMS from Files"; }
        }

        public override string DisplayName
        {
            get { return "Remove RMS from Files"; }
        }

        public override string Description
        {
            get { return "Attempt to disable RMS in the current file."; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            // Returns an empty list, not null, so callers can enumerate the parameters without a
            // null check.
            get { return new List<ParameterSpecification>(); }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get
            {
                return new List<ProductFeature>()
                {
                    ProductFeature.RmsIntegration
                };
            }
        }
    }
}
