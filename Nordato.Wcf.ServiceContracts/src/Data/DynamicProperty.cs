/*
 * Defines generic write requests for multilingual text, product configurations and batches of
 * DTOs, plus a query for container sub-configurations. Each write request pairs what to save with
 * what to remove in one message: Text with TextEntriesToRemove, Configuration with
 * ConfigurationToRemove, Data with ObjectsToRemove. The KnownType attributes add the listed types
 * to those the serializer accepts in these messages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [KnownType(typeof(BaseRequest))]
    [KnownType(typeof(Multilingual))]
    public class SetMultilingualRequest : BaseRequest
    {
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public IEnumerable<string> TextEntriesToRemove { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [KnownType(typeof(BaseResponse))]
    [KnownType(typeof(Multilingual))]
    public class SetMultilingualResponse : BaseResponse
    {
        [DataMember]
        public Multilingual SavedMultilingual { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetConfigurationRequest : BaseRequest
    {
        [DataMember]
        public Nordato.Domain.Types.Api.ProductFeatures.ProductConfiguration Configuration { get; set; }
        [DataMember]
        public Nordato.Domain.Types.Api.ProductFeatures.ProductConfiguration ConfigurationToRemove { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetDataRequest : BaseRequest
    {
        /// <summary>
        /// The explicit parameterless constructor keeps new SetDataRequest() available alongside
        /// the other constructors. The DataContractSerializer itself calls no constructor when it
        /// reads a message.
        /// </summary>
        public SetDataRequest()
        {
        }
        public SetDataRequest(DtoBase objToSet)
        {
            // Wraps one object in a one-element array, so Data is not null after this constructor,
            // though that one element is null if objToSet is null.
            this.Data = new DtoBase[] { objToSet };
        }
        public SetDataRequest(IEnumerable<DtoBase> objectsToSet)
        {
            // Stores the sequence reference as given, with no copy. A lazy sequence is enumerated
            // only when the request is serialized.
            this.Data = objectsToSet;
        }
        [DataMember]
        public IEnumerable<DtoBase> Data { get; set; }
        [DataMember]
        public IEnumerable<DtoBase> ObjectsToRemove { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [KnownType(typeof(BaseResponse))]
    public class SetDataResponse : BaseResponse
    {
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetContainerSubConfigsRequest : BaseGetRequest
    {
        /// <summary>
        /// All four ids are optional; an omitted id arrives as the default Guid value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ConfigurationProfileId { get; set; }
        [DataMember(IsRequired = false)]
        public Guid ProductId { get; set; }
        [DataMember(IsRequired = false)]
        public Guid ContainerSubConfigId { get; set; }
        [DataMember(IsRequired = false)]
        public Guid NordatoConfigurationId { get; set; }
    }
}
