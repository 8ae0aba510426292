/*
 * Static helpers that render policy request properties and result actions as compact JSON arrays
 * for log text, escaping each name and value with JavaScriptStringEncode. Both return an empty
 * string, not [], when the list passed in is null. The protected constructor blocks direct
 * construction but still allows derived classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    public class LoggingHelper
    {
        protected LoggingHelper()
        {
        }

        public static string GetContextPropertiesJson(IList<PolicyRequestProperty> properties)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (properties != null)
            {
                foreach (PolicyRequestProperty p in properties)
                {
                    // Only the first property named Context in any casing that has sub-properties
                    // is rendered; break stops the scan there. Every property's Name must be
                    // non-null, since Equals is called on it. With no such property the result is
                    // empty.
                    if (p.Name.Equals("Context", StringComparison.InvariantCultureIgnoreCase) && p.SubProperties != null)
                    {
                        sb.Clear();
                        sb.Append("[");
                        int idx = 0;
                        foreach (PolicyRequestProperty pi in p.SubProperties)
                        {
                            // The counter puts a separator before every element but the first.
                            // Example: subs a=1 and b=2 give [{"name":"a", "value":"1"},
                            // {"name":"b", "value":"2"}]; an empty sub-list gives [].
                            if (idx > 0)
                            {
                                sb.Append(", ");
                            }
                            sb.Append("{\"name\":\"" + EncodeString(pi.Name)+"\", \"value\":\"" + EncodeString(pi.Value)+"\"}");
                            idx++;
                        }
                        sb.Append("]");
                        break;
                    }
                }
            }
            return sb.ToString();
        }

        public static string GetActionsJson(IList<PolicyResultAction> actions)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (actions != null)
            {

                // A non-null but empty list yields []; each action writes its ActionName as type
                // and its Name as name.
                int idx = 0;
                sb.Clear();
                sb.Append("[");
                foreach (PolicyResultAction p in actions)
                {
                    if (idx > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("{\"type\":\"" + EncodeString(p.ActionName)+"\", \"name\":\"" + EncodeString(p.Name)+"\"}");
                    idx++;
                }
                sb.Append("]");

            }
            return sb.ToString();
        }

        internal static string EncodeString(string inputValue)
        {
            // Escapes quotes, backslashes and control characters without adding surrounding
            // quotes, which the callers add; a null input returns an empty string.
            return System.Web.HttpUtility.JavaScriptStringEncode(inputValue);
        }
    }
}
