using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Web;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Holds the execution status of every rule evaluated for a request.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/policy")]
    public class RuleDiagnostics
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RuleDiagnostics()
        {
            // Starts empty, so ToXml works on a new instance.
            this.RuleExecutionStatus = new List<RuleExecutionStatus>();
        }

        /// <summary>
        /// Gets or sets the execution status of each rule.
        /// </summary>
        [DataMember]
        public IList<RuleExecutionStatus> RuleExecutionStatus { get; set; }

        /// <summary>
        /// Returns the rule execution statuses as an XML fragment.
        /// </summary>
        public string ToXml()
        {
            // Built by hand rather than with an XML writer. Each attribute value is wrapped in
            // single quotes.
            var xml = new StringBuilder();
            xml.Append("<RuleExecution>");
            foreach (var status in this.RuleExecutionStatus)
            {
                // Only the rule name is encoded. The id is a Guid and the flags are "1" or "0", so
                // they need no encoding.
                xml.Append("<Rule Id='").Append(status.RuleId.ToString())
                    .Append("' Name='").Append(HttpUtility.HtmlEncode(status.RuleName))
                    .Append("' Enabled='").Append(AsFlag(status.WasEnabled))
                    .Append("' HasContextFilter='").Append(AsFlag(status.HasContextFilter))
                    .Append("' ContextFilterResult='").Append(AsFlag(status.ContextFilterResult))
                    .Append("' HasCondition='").Append(AsFlag(status.HasCondition))
                    .Append("' ConditionResult='").Append(AsFlag(status.ConditionResult))
                    .Append("' />");
            }
            // With no statuses the result is "<RuleExecution></RuleExecution>".
            xml.Append("</RuleExecution>");
            return xml.ToString();
        }

        /// <summary>
        /// Writes booleans as "1" or "0" to keep the attributes short.
        /// </summary>
        private static string AsFlag(bool value)
        {
            return value ? "1" : "0";
        }
    }
}
