namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The has configuration changed response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class HasConfigurationChangedResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether [has configuration changed].
        /// </summary>
        [DataMember]
        public bool HasConfigurationChanged { get; set; }
    }
}
