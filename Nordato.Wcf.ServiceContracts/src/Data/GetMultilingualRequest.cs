namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get multilingual request.
    /// </summary>
    [KnownType(typeof(BaseRequest))]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetMultilingualRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the multilingualId.
        /// </summary>
        [DataMember]
        public Guid MultilingualId { get; set; }
    }
}
