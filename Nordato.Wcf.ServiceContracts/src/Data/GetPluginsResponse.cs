/*
 * Returns plugins; the class has no base type, so it carries no request id or timestamp.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetPluginsResponse
    {
        [DataMember]
        public IEnumerable<Nordato.Domain.Types.Api.Plugin> Plugins { get; set; }
    }
}
