/*
 * Serializable record that holds one language name and its text value, keyed by a GUID and
 * pointing to a Multilingual object; IsReference keeps shared or circular references intact when
 * serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c", IsReference = true)]
    public class AlternateLang : DtoBase
    {
        public AlternateLang() { }
        
        [PrimaryKeyProperty]
        [DataMember]
        public Guid AlternateLanguageId { get; set; }

        [DataMember]
        public string Language_Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public Multilingual Multilingual { get; set; }
    }
}
