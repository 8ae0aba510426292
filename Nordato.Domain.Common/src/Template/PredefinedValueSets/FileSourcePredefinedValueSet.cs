/*
 * Groups five file source values, from a file share through several storage services, into one set
 * of choices.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class FileSourcePredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Recreated on each read, so a caller can modify the returned list without changing what
        /// the next read yields.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new FileSharePredefinedValueSpecification(),
            new BoxPredefinedValueSpecification(),
            new DropboxPredefinedValueSpecification(),
            new OneDrivePredefinedValueSpecification(),
            new SharePointPredefinedValueSpecification()
        };
    }
}
