using System.Runtime.Serialization;

namespace Nordato.Wcf.FaultContracts
{
    /// <summary>
    /// The namespace is part of the serialized contract; changing it breaks callers bound to the
    /// existing fault schema.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public class ServiceFault
    {
        /// <summary>
        /// The default reason to use if none have been provided.
        /// </summary>
        [IgnoreDataMember]
        public const string DefaultReason = "An unexpected Service Error was encountered.";

        /// <summary>
        /// Only members marked DataMember are serialized to callers, so DefaultReason never
        /// travels.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public string ExceptionType { get; set; }
    }
}
