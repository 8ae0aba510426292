using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using Nordato.Domain.Common;
using Nordato.Domain.Client.Entities;

namespace Nordato.Domain.Client
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://schemas.example/ent/d/1")]
    [Serializable()]
    public class DomainClientEntityObject : BaseEntityObject
    {
        // The entities convert through AutoMapper, so its maps are made before the first entity exists.
        static DomainClientEntityObject()
        {
            AutoMapper.AutoMapperConfig.CreateMappings();
        }
    }
}
