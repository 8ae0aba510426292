/*
 * Carries a configuration string to import and the name to give it; both elements are required
 * when deserializing.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class ImportConfigContainerRequest : BaseGetRequest
    {
        public ImportConfigContainerRequest()
        {
            // Sets the inherited IsAuditable flag to false for instances built in code; received
            // messages bypass this constructor.
            IsAuditable = false;
        }

        [DataMember(IsRequired = true)]
        public string ConfigurationToImport { get; set; }

        [DataMember(IsRequired = true)]
        public string NewName { get; set; }
    }
}
