/*
 * Returns a user's product configuration with a license summary, the id, name and last-modified
 * time of its config container, and an integer error code.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetLoggedInUserConfigurationByProductResponse : BaseGetResponse, ILicenseResponse
    {
        [DataMember]
        public ProductConfiguration Configuration { get; set; }

        /// <summary>
        /// Never written to the wire; only LicenseSummary reaches the caller, so License is
        /// populated and read on the server side.
        /// </summary>
        [IgnoreDataMember]
        public License License { get; set; }

        [DataMember]
        public LicenseSummary LicenseSummary { get; set; }
        
        [DataMember]
        public Guid ConfigContainerId { get; set; }

        [DataMember]
        public DateTime ConfigContainerLastModified { get; set; }
        
        [DataMember]
        public string ConfigContainerName { get; set; }

        [DataMember]
        public int ErrorCode { get; set; }
    }
}
