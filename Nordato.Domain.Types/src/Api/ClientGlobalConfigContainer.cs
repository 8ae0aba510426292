/*
 * Client-side global configuration container: the GlobalConfigContainerBase fields plus a list of
 * serialized global configuration parts, serialized with object references preserved.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Extensions;


namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class ClientGlobalConfigContainer : GlobalConfigContainerBase
    {
        [DataMember]
        public List<SerializedGlobalConfigPart> SerializedGlobalConfigParts { get; set; }

    }

}
