using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Represents the runtime execution status of a rule.
    /// This is essentially the reflection of a compiled Rule.
    /// The state is not known until the policy engine has processed a request.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/policy")]
    public class RuleExecutionStatus
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RuleExecutionStatus()
        {
        }

        /// <summary>
        /// The enabled and result flags start as false. They are set after the engine has processed
        /// the request.
        /// </summary>
        public RuleExecutionStatus(
            Guid ruleId,
            string rulePath, 
            string ruleName, 
            Guid parentRuleId)
        {
            this.RuleId = ruleId;
            this.RulePath = rulePath;
            this.RuleName = ruleName;
            this.ParentId = parentRuleId;
        }

        /// <summary>
        /// Gets or sets the rule ID.
        /// </summary>
        [DataMember]
        public Guid RuleId { get; set; }

        /// <summary>
        /// Gets or sets the rule name.
        /// </summary>
        [DataMember]
        public string RuleName { get; set; }

        /// <summary>
        /// If this rule is split into sub-rules gets the path (ID) of this rule,
        /// otherwise this rule ID.
        /// Example:  Let's say a rule called apps was split for each product.
        /// so the rule apps test might exist 3 times and the path to each version
        /// like this:
        /// 
        ///     <RulePath>/63cc8718-e7a0-4b29-9172-0bc23a5907f7</RulePath>
        ///     <RulePath>/291cd2ec-90d2-4dd9-8210-5704213bf3df</RulePath>
        ///     <RulePath>/01bbc937-631f-45d0-8431-5dab378758dd</RulePath>
        /// 
        /// </summary>
        public string RulePath { get; set; }

        /// <summary>
        /// Gets or sets the parent rule ID.
        /// </summary>
        [DataMember]
        public Guid ParentId { get; set; }

        /// <summary>
        /// Gets or sets whether the rule was enabled
        /// </summary>
        [DataMember]
        public bool WasEnabled { get; set; }

        /// <summary>
        /// Gets or sets whether the context filter was evaluated
        /// </summary>
        [DataMember]
        public bool HasContextFilter { get; set; }

        /// <summary>
        /// Gets or sets the context filter result
        /// </summary>
        [DataMember]
        public bool ContextFilterResult { get; set; }

        /// <summary>
        /// Gets or sets whether the condition was evaluated
        /// </summary>
        [DataMember]
        public bool HasCondition { get; set; }

        /// <summary>
        /// Gets or sets the condition result
        /// </summary>
        [DataMember]
        public bool ConditionResult { get; set; }

        /// <summary>
        /// This property is not a data member, so it is not sent over the wire. It keeps its
        /// default of false after deserialization. RulePath is not sent either.
        /// </summary>
        public bool IsInSplit { get; set; }
    }
}
