/*
 * Describes the document inspector event action, with a fixed Guid, matching Name and DisplayName,
 * a description, two parameters and the DocumentInspectorAction feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class RunDocumentInspectorEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("08BD75D3-5E1E-43AA-A5EE-341F855528E6"); }
        }

        public override string Name
        {
            get { return "Run Document Inspector"; }
        }

        public override string DisplayName
        {
            get { return "Run Document Inspector"; }
        }

        public override string Description
        {
            get { return "Validates the document fields that may contain personal and/or confidential information that the user is prompted. It can also remove specified document properties"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // The inspectors to run come first, then the information to remove, matching the
                // description's check-then-remove wording; a new list is built on each read.
                return new List<ParameterSpecification>
                {
                    new DocumentInspectorsParameterSpecification(),
                    new DocumentInspectorInfoToRemoveParameterSpecification(),
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // A single DocumentInspectorAction feature, rebuilt on each read.
            get { return new List<ProductFeature> { ProductFeature.DocumentInspectorAction }; }
        }
    }
}
