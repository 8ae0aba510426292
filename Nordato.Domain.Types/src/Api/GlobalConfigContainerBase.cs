/*
 * Abstract base for global configuration containers, holding the Guid key, who last modified the
 * container and when, and an optional license.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;
    using Licensing;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public abstract class GlobalConfigContainerBase : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid GlobalConfigContainerId { get; set; }

        [DataMember]
        public string ModifiedBy { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// LicenseId is nullable, so a container can exist without a license, while License carries
        /// the linked object itself.
        /// </summary>
        [DataMember]
        public Guid? LicenseId { get; set; }

        [DataMember]
        public License License { get; set; }
   }
}
