using System.ComponentModel;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public enum ConfigurationVersion
    {
        // ReSharper disable InconsistentNaming

        [Description("Not specified")]
        [EnumMember]
        None = 0,

        /// <summary>
        /// V1 is serialized by name through the data contract, so renaming it breaks stored or
        /// exchanged configuration even though its value stays 1.
        /// </summary>
        [Description("1")]
        [EnumMember]
        [LicenseProductVersion("4.x")]
        V1,

        // Other names callers use: each has the value of the version it names and is not a data
        // contract member, so these names are never serialized.
        DoNotUse = None,
        Four = V1,
        Version45 = V1,
        Current = V1
    }
}
