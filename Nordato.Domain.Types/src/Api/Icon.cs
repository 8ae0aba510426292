/*
 * Icon record keyed by a Guid, with its content held as a single string in Data.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class Icon : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid IconId { get; set; }

        [DataMember]
        public String Data { get; set; }
    }
}
