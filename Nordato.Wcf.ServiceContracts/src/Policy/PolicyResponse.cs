/*
 * Policy evaluation result: request and response times, status and outcome codes, actions, error
 * text and rule diagnostics. GetActionsXml renders the actions as an XML fragment, HTML-encoding
 * action names, rule names and parameter pairs into single-quoted attributes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class PolicyResponse : BaseResponse
    {
        [DataMember]
        public DateTime RequestDate { get; set; }

        [DataMember]
        public DateTime ResponseDate { get; set; }

        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }

        [DataMember]
        public string OutcomeCode { get; set; }

        [DataMember]
        public IList<PolicyResultAction> Actions { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public RuleDiagnostics RuleDiagnostics { get; set; }

        public string GetActionsXml()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<Actions>");
            // Actions must be non-null, as must each action's Parameters; an empty list gives
            // <Actions></Actions>.
            foreach (PolicyResultAction p in Actions)
            {
                // HtmlEncode also escapes apostrophes, keeping values inside the single-quoted
                // attributes; RuleId is written through ToString without encoding.
                sb.Append("<Action Name='"+System.Web.HttpUtility.HtmlEncode(p.ActionName)+"' SourceRuleName='"+System.Web.HttpUtility.HtmlEncode(p.RuleName)+"' SourceRuleId='"+p.RuleId.ToString()+"'>");
                // Only the key Matches, compared ordinally and so case-sensitively, is left out; a
                // key matches would still be written. Example: parameters Matches=x and Level=2
                // give one Parameter element with Name='Level' and Value='2'.
                foreach (KeyValuePair<string, string> kvp in p.Parameters.Where(x => !String.Equals(x.Key, "Matches", StringComparison.Ordinal)).ToList())
                {
                    sb.Append("<Parameter Name='" + System.Web.HttpUtility.HtmlEncode(kvp.Key) + "' Value='"+System.Web.HttpUtility.HtmlEncode(kvp.Value)+"' />");
                }
                sb.Append("</Action>");
            }
            sb.Append("</Actions>");
            return sb.ToString();
        }
    }
}
