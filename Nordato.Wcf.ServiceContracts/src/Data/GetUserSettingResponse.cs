namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get user setting response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetUserSettingResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the setting values.
        /// </summary>
        [DataMember]
        public IDictionary<string, string> SettingValues { get; set; }
    }
}
