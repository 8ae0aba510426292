/*
 * Abstract base for request messages, carrying caller identity, a receive time, language,
 * correlation and audit flags through the data contract. The constructor fills defaults, but the
 * serializer does not run constructors when it rebuilds a message, so these defaults hold only for
 * objects built in code. License, request type and the license-summary flag are explicit
 * IRequestContext members marked IgnoreDataMember, so they are set on the receiving side and are
 * not serialized.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Claims;
using Nordato.Domain.Types.Licensing;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts {
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public abstract class BaseRequest : IRequestContext
    {
        protected BaseRequest()
        {
            ServiceUser = Environment.UserDomainName + "\\" + Environment.UserName;
            // Stamped in UTC at construction; the private setter leaves only the serializer able
            // to change it afterwards.
            RequestReceivedAt = DateTime.UtcNow;
            IsAuditable = true;
        }

        [DataMember]
        public ClaimsIdentity UserClaims { get; set; }

        [DataMember]
        public DateTime RequestReceivedAt { get; private set; }

        [DataMember]
        public string ServiceUser { get; set; }

        [DataMember]
        public bool IsLdapDisabled { get; set; }

        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string CorrelationId { get; set; }

        [DataMember]
        public Guid RequestId { get; set; }

        [DataMember]
        public bool IsAuditable { get; set; }

        [IgnoreDataMember]
        License IRequestContext.License { get; set; }

        [IgnoreDataMember]
        RequestContextType IRequestContext.RequestType { get; set; }

        [IgnoreDataMember]
        bool IRequestContext.ReturnsLicenseSummary { get; set; }

        /// <summary>
        /// Runs after all members are filled, so a sender that leaves RequestId as Guid.Empty still
        /// gets a unique id.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // if request Id is empty generate new Id.
            RequestId = Guid.Empty.Equals(RequestId) ? Guid.NewGuid() : RequestId;
        }
    }
}
