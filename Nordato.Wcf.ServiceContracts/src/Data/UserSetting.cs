/*
 * Defines request and response contracts for deleting and setting per-user named settings, and for
 * saving a content match or a content validation setting. The user-setting messages derive from
 * the Get base types, while the content messages derive from the plain request and response bases.
 * None of the four response types adds a member.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types.Api;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeleteUserSettingRequest : BaseGetRequest
    {
        /// <summary>
        /// UserName must be present, but SettingName may be omitted and then arrives as null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string UserName { get; set; }
        [DataMember(IsRequired = false)]
        public string SettingName { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeleteUserSettingResponse : BaseGetResponse
    {
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetUserSettingRequest : BaseGetRequest
    {
        /// <summary>
        /// All three members are required here, unlike DeleteUserSettingRequest, where SettingName
        /// is optional.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string UserName { get; set; }
        [DataMember(IsRequired = true)]
        public string SettingName { get; set; }
        [DataMember(IsRequired = true)]
        public string SettingValue { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetUserSettingResponse : BaseGetResponse
    {
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetContentMatchRequest : BaseRequest
    {
        [DataMember(IsRequired=true)]
        public Nordato.Domain.Types.ContentMatch Match { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetContentMatchResponse : BaseResponse
    {
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetContentValidationSettingRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Nordato.Domain.Types.ContentValidationSetting TargetSetting { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetContentValidationSettingResponse : BaseResponse
    {
    }
}
