/*
 * Lists three external processing processor values as a predefined value set.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class TMCExternalProcessingProcessorPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// A new list with new instances is built on every read, in the order written.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new IonicPredefinedValueSpecification(),
            new VoltageSecureMailPredefinedValueSpecification(),
            new ZipPredefinedValueSpecification()
        };
    }
}
