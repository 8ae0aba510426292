using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Encapsulates the result of an access evaluation.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/policy")]
    public class PolicyResult
    {
        /// <summary>
        /// The ID of the request associated with this result.
        /// </summary>
        [DataMember]
        public Guid RequestId { get; set; }

        /// <summary>
        /// Gets or sets the date of the request (values are outside requestor's control).
        /// </summary>
        [DataMember]
        public DateTime RequestDate { get; set; }

        /// <summary>
        /// Gets or sets the date of the response (values are outside requestor's control).
        /// </summary>
        [DataMember]
        public DateTime ResponseDate { get; set; }

        /// <summary>
        /// Gets or sets a value representing execution result.
        /// </summary>
        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the response code specified by the policy OutcomeCode action.
        /// </summary>
        [DataMember]
        public String OutcomeCode { get; set; }

        /// <summary>
        /// Gets or sets the actions applied by the policy engine.
        /// </summary>
        [DataMember]
        public IList<PolicyResultAction> Actions { get; set; }

        /// <summary>
        /// Gets or sets the exception message.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Contains diagnostic information about how the rules were executed
        /// </summary>
        [DataMember]
        public RuleDiagnostics RuleDiagnostics { get; set; }
    }
}
