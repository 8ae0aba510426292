/*
 * A variant of the processor-selection parameter with its own Id and a choice list that holds only
 * the Ionic value. Its name, label, default, required flag and editor mode are all inherited from
 * TCOExternalProcessingProcessorSelectionParameterSpecification.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.Tco.Parameters
{
    public class TCOExternalProcessingProcessorSelectionNoVeraParameterSpecification : TCOExternalProcessingProcessorSelectionParameterSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("FA1AFF00-BBF7-49ED-BD90-F4B306450727"); }
        }

        public override IList<PredefinedValueSpecification> PredefinedValues
        {
            get
            {
                // A new single-item list is built on each read, so the Vera choice the base class
                // offers is not included.
                return new List<PredefinedValueSpecification>
                {
                    new IonicPredefinedValueSpecification()
                };
            }
        }
    }
}
