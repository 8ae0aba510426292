using System.Runtime.Serialization;
using Nordato.Bus.Messages;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Base class for read-style requests. It only changes how a request prints.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class BaseGetRequest : BaseRequest
    {
        /// <summary>
        /// Custom ToString here displays the data objects more nicely than the Object.ToString() that the BaseRequest inherits
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Two spaces per nesting level in the dumped text.
            const string indent = "  ";

            // Lists the request's members, which makes logged requests readable.
            return ObjectDumper.ObjectToString(this, indent);
        }
    }
}
