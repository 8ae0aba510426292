/*
 * Declares the task pane alert event action as fixed data. Its Name has no space while its
 * DisplayName does, and it requires the TaskPaneAlert product feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
    public class TaskPaneAlertEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("87A7C359-A63C-4698-BE4C-88BAC6EBFF89"); }
        }

        public override string Name
        {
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

        /// <summary>
        /// Being sealed, this list cannot be replaced by a subclass. Its single parameter is an
        /// HTML blob that may be left empty, and a new list is built on each get.
        /// </summary>
        public sealed override IList<ParameterSpecification> Parameters
        {
            get
            {
                return new List<ParameterSpecification>
                {
                    new HtmlBlobAllowEmptyParameterSpecification(),
                };
            }
        }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> { ProductFeature.TaskPaneAlert }; }
        }
    }
}
