/*
 * Describes one entry in a value-set provider template's parameter list: a name, a display caption
 * and a description.
 */
namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ParameterTemplate
    {
        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
