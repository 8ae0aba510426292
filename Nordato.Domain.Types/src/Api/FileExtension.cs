/*
 * File extension record keyed by a Guid; plugin extension mappings point at these through
 * FileExtensionId.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class FileExtension : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid FileExtensionId { get; set; }

        [DataMember]
        public string Extension { get; set; }
    }
}
