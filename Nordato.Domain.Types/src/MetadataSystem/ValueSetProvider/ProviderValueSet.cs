/*
 * Describes a batch of provider values with flags telling whether captions, indexes and ranks are
 * filled in, an optional expiry time and the item type the text values represent.
 */
namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.MetadataSystem.Schemas;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ProviderValueSet
    {
        public ProviderValueSet()
        {
            // DataContractSerializer doesn't run constructors, so this default applies only to
            // sets built in code; Values stays null until assigned.
            this.ValueType = ItemType.String;
        }

        [DataMember]
        public DateTime? Expires { get; set; }

        [DataMember]
        public bool HasCaptions { get; set; }

        [DataMember]
        public bool HasIndexes { get; set; }

        [DataMember]
        public bool HasRanks { get; set; }

        [DataMember]
        public ItemType ValueType { get; set; }

        [DataMember]
        public List<ProviderValue> Values { get; set; }
    }
}
