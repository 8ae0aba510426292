/*
 * Abstract base of service replies, carrying a creation timestamp and the Guid of the request
 * being answered.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public abstract class BaseResponse
    {
        protected BaseResponse()
        {
            // Local time taken when an instance is built in code; DataContractSerializer skips
            // constructors, so received replies keep the sent value.
            ResponseReceivedAt = DateTime.Now;
        }

        [DataMember]
        public DateTime ResponseReceivedAt { get; set; }

        [DataMember]
        public Guid RequestId { get; set; }
    }
}
