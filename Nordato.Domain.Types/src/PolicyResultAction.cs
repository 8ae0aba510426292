using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Policy;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Contains service response data for an action after policy engine execution.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/policy")]
    public class PolicyResultAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyResultAction"/> class.
        /// </summary>
        /// <param name="actionName">Name of the action.</param>
        public PolicyResultAction(String actionName)
        {
            // The name is stored as given, with no null check.
            this.ActionName = actionName;
            // Starts with an empty parameter map, so callers can add parameters without checking
            // for null.
            this.Parameters = new Dictionary<String, String>();
        }

        /// <summary>
        /// Gets or sets the name of the policy action.
        /// (See <see cref="WellKnownPolicyActionNames"/>.)
        /// </summary>
        [DataMember]
        public string ActionName { get; set; }

        /// <summary>
        /// Gets or sets the name of the rule that produced this result.
        /// </summary>
        [DataMember]
        public string RuleName { get; set; }

        /// <summary>
        /// Gets or sets the ID of the rule that produced this result.
        /// </summary>
        [DataMember]
        public Guid RuleId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the policy action.
        /// </summary>
        [DataMember]
        public Guid PolicyActionId { get; set; }

        /// <summary>
        /// Gets or sets the action parameters.
        /// </summary>
        [DataMember]
        public Dictionary<string,string> Parameters { get; set; }

        /// <summary>
        /// Gets or sets the name of the action, if policy action entity is specified.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets a value indicating whether user justification is required for any operation relying on this result.
        /// </summary>
        /// <value>
        ///   <c>true</c> if justification is required; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool RequiresJustification { get; set; }
    }
}
