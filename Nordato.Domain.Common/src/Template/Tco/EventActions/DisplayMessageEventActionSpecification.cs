/*
 * Describes the Alert event action, which warns the user or writes to the log, with a fixed Guid,
 * matching Name and DisplayName, a description and four parameters. It imports two parameter
 * namespaces and does not override ProductFeatures, so its features come from the base class.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Common.Template.Tco.Parameters;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class DisplayMessageEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("1D44F46B-F4BA-4F58-BD48-CEBC70AC8EC5"); }
        }

        public override string Name
        {
            get { return "Alert"; }
        }

        public override string DisplayName
        {
            get { return "Alert"; }
        }

        public override string Description
        {
            get { return "Provides a warning to the user, or to the log."; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Severity, title, message and an expand-description option, in that order, in a
                // new list on each read.
                return new List<ParameterSpecification>
                {
                    new DisplayMessageSeverityParameterSpecification(),
                    new DisplayMessageTitleParameterSpecification(),
                    new DisplayMessageParameterSpecification(),
                    new AlertExpandDescriptionParameterSpecification(),
                };
            }
        }
    }
}
