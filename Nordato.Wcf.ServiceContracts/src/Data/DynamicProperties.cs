/*
 * Defines the data contracts for reading, writing and reordering rules, policy actions and dynamic
 * properties, and for removing a policy action reference. Get requests name an item by Guid, and
 * their responses return the item together with a matching context object. Position requests pair
 * an item id with a MoveDirection. Set requests carry the item plus a configuration id, apart from
 * SetRuleDtoRequest. The write responses add no members of their own, except
 * SetDynamicPropertyDtoResponse, which returns a property and its context.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;
namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetDynamicPropertyAssignmentDtoResponse : BaseGetResponse
    {
        /// <summary>
        /// IsRequired = true makes the DataContractSerializer reject a message in which this
        /// element is absent. A null value is still written as an explicit nil element and passes
        /// that check.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DynamicPropertyAssignmentDto DynamicPropertyAssignment { get; set; }
        [DataMember(IsRequired = true)]
        public DynamicPropertyContext Context { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetDynamicPropertyDtoRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public System.Guid DynamicPropertyId { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetDynamicPropertyDtoResponse : BaseGetResponse
    {
        [DataMember(IsRequired = true)]
        public DynamicPropertyDto DynamicProperty { get; set; }
        [DataMember(IsRequired = true)]
        public DynamicPropertyContext Context { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetPolicyActionDtoRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public System.Guid PolicyActionId { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetPolicyActionDtoResponse : BaseGetResponse
    {
        [DataMember(IsRequired = true)]
        public PolicyActionDto PolicyAction { get; set; }
        [DataMember(IsRequired = true)]
        public PolicyActionContext Context { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetRootRuleDtoRequest : BaseGetRequest
    {
        /// <summary>
        /// This request names its target by configuration id, where GetRuleDtoRequest uses a rule
        /// id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Guid NordatoConfigurationId { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetRuleDtoRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public System.Guid RuleId { get; set; }
        /// <summary>
        /// Both flags are optional; when the sender omits them, they deserialize as false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IncludeSubRules { get; set;}
        [DataMember(IsRequired = false)]
        public bool IgnoreRuleContext { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetRuleDtoResponse : BaseGetResponse
    {
        [DataMember(IsRequired = true)]
        public RuleDto Rule { get; set; }
        [DataMember(IsRequired = true)]
        public RuleContext Context { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class PositionDynamicPropertyDtoRequest : BaseRequest
    {
        /// <summary>
        /// Pairs the property id with a MoveDirection. Both members are required.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Guid DynamicPropertyId { get; set; }
        [DataMember(IsRequired = true)]
        public MoveDirection Direction { get; set; }
    }
    /// <summary>
    /// Position responses add no members of their own, so any result data comes only from
    /// BaseResponse.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class PositionDynamicPropertyDtoResponse : BaseResponse { }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class PositionPolicyActionDtoRequest : BaseRequest
    {
        /// <summary>
        /// Policy actions are positioned and removed by a reference id, not by the PolicyActionId
        /// used in GetPolicyActionDtoRequest.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Guid PolicyActionReferenceId { get; set; }
        [DataMember(IsRequired = true)]
        public MoveDirection Direction { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class PositionPolicyActionDtoResponse : BaseResponse { }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class PositionRuleDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public System.Guid RuleId { get; set; }
        [DataMember(IsRequired = true)]
        public MoveDirection Direction { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class PositionRuleDtoResponse : BaseResponse { }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class RemovePolicyActionFromRuleBranchDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public System.Guid PolicyActionReferenceId { get; set; }
        /// <summary>
        /// The reference id and the configuration id must both be present for the message to
        /// deserialize.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Guid NordatoConfigurationId { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class RemovePolicyActionFromRuleBranchDtoResponse : BaseResponse { }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetDynamicPropertyAssignmentDtoRequest : BaseRequest
    {
        /// <summary>
        /// Set requests here carry the whole DTO together with a required configuration id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DynamicPropertyAssignmentDto DynamicPropertyAssignment { get; set; }
        [DataMember(IsRequired = true)]
        public System.Guid NordatoConfigurationId { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetDynamicPropertyAssignmentDtoResponse : BaseResponse { }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetDynamicPropertyDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public DynamicPropertyDto DynamicProperty { get; set; }
        [DataMember(IsRequired = true)]
        public System.Guid NordatoConfigurationId { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetDynamicPropertyDtoResponse : BaseResponse
    {
        /// <summary>
        /// Unlike the other write responses in this file, this one returns a DynamicPropertyDto and
        /// its context, the same pair that GetDynamicPropertyDtoResponse returns.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DynamicPropertyDto DynamicProperty { get; set; }
        [DataMember(IsRequired = true)]
        public DynamicPropertyContext Context { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetPolicyActionDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public PolicyActionDto PolicyAction { get; set; }
        [DataMember(IsRequired = true)]
        public System.Guid NordatoConfigurationId { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetPolicyActionDtoResponse : BaseResponse { }
    /// <summary>
    /// Similar to SetPolicyActionDtoRequest, but it does not assume that the
    /// rule affected is located in the currently selected configuration profile.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetRuleDtoRequest : BaseRequest
    {
        /// <summary>
        /// Carries only the rule, without the configuration id that the other Set requests in this
        /// file include.
        /// </summary>
        [DataMember(IsRequired = true)]
        public RuleDto Rule { get; set; }
    }
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class SetRuleDtoResponse : BaseResponse { }
}
