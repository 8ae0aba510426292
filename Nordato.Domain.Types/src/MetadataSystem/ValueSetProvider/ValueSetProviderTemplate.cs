/*
 * Describes a value-set provider by Guid, caption and description, together with templates for the
 * parameters it takes; Parameters stays null until assigned.
 */
namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ValueSetProviderTemplate
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<ParameterTemplate> Parameters { get; set; }
    }
}
