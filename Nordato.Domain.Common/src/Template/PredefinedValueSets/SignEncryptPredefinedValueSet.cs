/*
 * Offers sign, encrypt, and the combined sign-and-encrypt option as predefined values.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets.PredefinedValues;

namespace Nordato.Domain.Common.Template.PredefinedValueSets
{
    public class SignEncryptPredefinedValueSet : PredefinedValueSet
    {
        /// <summary>
        /// Rebuilt on every read, with the combined option last at index 2.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new List<PredefinedValueSpecification>
        {
            new SignPredefinedValueSpecification(),
            new EncryptPredefinedValueSpecification(),
            new SignAndEncryptPredefinedValueSpecification()
        };
    }
}
