namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The dynamic property assignment data transfer class.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class DynamicPropertyAssignmentDto : DtoBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyAssignmentDto"/> class.
        /// </summary>
        public DynamicPropertyAssignmentDto()
        {
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        [DataMember]
        public Guid DynamicPropertyAssignmentId { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier for the dynamic property.
        /// </summary>
        [DataMember]
        public Guid DynamicPropertyId { get; set; }

        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of the parameter
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
