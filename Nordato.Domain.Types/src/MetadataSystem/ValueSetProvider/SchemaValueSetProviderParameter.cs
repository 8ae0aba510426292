/*
 * Points at a value-set provider by its Guid and holds name/value pairs for it plus a flag about
 * unmapped provider values. RuntimeError has no DataMember attribute, so it isn't serialized.
 */
namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class SchemaValueSetProviderParameter
    {
        [DataMember]
        public Guid ValueSetProviderId { get; set; }

        [DataMember]
        public Dictionary<string, string> NameValuePairs { get; set; }

        [DataMember]
        public bool AllowUnmappedValuesFromProvider { get; set; }
        
        // set during runtime (if there is an error getting values at runtime)
        public Exception RuntimeError { get; set; }
    }
}
