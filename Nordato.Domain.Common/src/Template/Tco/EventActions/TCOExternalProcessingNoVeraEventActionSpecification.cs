/*
 * Variant of the external processing action that keeps its parent's Name, DisplayName, Description
 * and EnableExternalProcessing feature, but has its own Id and a different processor selection
 * parameter.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Tco.Parameters;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class TCOExternalProcessingNoVeraEventActionSpecification : TCOExternalProcessingEventActionSpecification
    {
        public override Guid Id
        {
            // A separate Guid, so this variant is told apart from its parent even though both
            // report the same names.
            get { return Guid.Parse("56005EED-ECFD-42A5-BDD8-D8B4535A20E4"); }
        }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Same order and same last four entries as the parent; only the first entry, the
                // NoVera processor selection, differs.
                return new List<ParameterSpecification>
                {
                    new TCOExternalProcessingProcessorSelectionNoVeraParameterSpecification(),
                    new TCOExternalProcessingSetMandatoryValueParameterSpecification(),
                    new TCOExternalProcessingErrorMessageTitleParameterSpecification(),
                    new TCOExternalProcessingErrorMessageParameterSpecification(),
                    new TCOExternalProcessingSeverityParameterSpecification(),
                };
            }
        }
    }
}
