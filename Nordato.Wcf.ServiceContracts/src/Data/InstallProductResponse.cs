namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The install product response.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class InstallProductResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether [success].
        /// </summary>
        [DataMember]
        public bool Success { get; set; }
    }
}
