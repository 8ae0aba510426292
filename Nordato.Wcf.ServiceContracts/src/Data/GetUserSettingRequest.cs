namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The get user setting request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetUserSettingRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the name of the logged in user.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the setting name.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string SettingName { get; set; }
    }
}
