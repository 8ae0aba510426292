/*
 * Caption set that returns the same caption for every label set name. The user text becomes both
 * the default and the localized value, and null text makes every lookup return null.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    public class UnknownValueCaptionSet : ICaptionSet
    {
        private readonly Multilingual userCaption;

        public UnknownValueCaptionSet(string userCaption)
        {
            if (userCaption != null)
            {
                this.userCaption = new Multilingual { DefaultValue = userCaption, LocalizedValue = userCaption };
            }
        }

        public Multilingual this[string labelSetName]
        {
            get
            {
                return this.userCaption;
            }
        }
    }
}
