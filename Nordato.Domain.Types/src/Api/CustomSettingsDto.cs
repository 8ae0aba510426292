namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The custom settings data transfer class.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class CustomSettingsDto : DtoBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSettingsDto"/> class.
        /// </summary>
        public CustomSettingsDto()
        {
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        [DataMember]
        public Guid CustomSettingsId { get; set; }

        /// <summary>
        /// Gets or sets the category for this custom setting.
        /// </summary>
        [DataMember]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the name of this custom setting.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of this custom setting.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
