/*
 * Returns the exported configuration as a string; the element is optional, and the property stays
 * null when it is omitted.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class ExportConfigContainerResponse : BaseGetResponse
    {
        [DataMember(IsRequired = false)]
        public string ExportedConfiguration { get; set; }
    }
}
