namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get multilingual response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetMultilingualResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the multilingual.
        /// </summary>
        [DataMember]
        public Multilingual Multilingual { get; set; }
    }
}
