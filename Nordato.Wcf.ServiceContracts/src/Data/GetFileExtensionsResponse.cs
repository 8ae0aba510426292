/*
 * Returns file extensions as a sequence of FileExtension, which is null rather than empty when the
 * element is absent.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetFileExtensionsResponse : BaseGetResponse
    {
        [DataMember]
        public IEnumerable<FileExtension> FileExtensions { get; set; }
    }
}
