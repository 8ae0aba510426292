/*
 * Describes the task pane alert event action, with a fixed Guid, a compact Name and a spaced
 * DisplayName, a description, one parameter and the TaskPaneAlert feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class DisplayTaskPaneAlertEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("52008760-5F51-430C-B429-9F910F75E73D"); }
        }

        public override string Name
        {
            // Name has no spaces, unlike DisplayName; both are fixed literals.
            get { return "TaskPaneAlert"; }
        }

        public override string DisplayName
        {
            get { return "Task Pane Alert"; }
        }

        public override string Description
        {
            get { return "Provides a task pane alert."; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // A single task pane alert parameter; unlike the Alert action, it has no separate
                // severity, title or message entries.
                return new List<ParameterSpecification>
                {
                    new DisplayTaskPaneAlertParameterSpecification()
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.TaskPaneAlert }; }
        }
    }
}
